/*
 * Declares an attribute name/value pair and callback delegates for element start, character data
 * and end.
 */
namespace xmlthing
{
    public struct attr
    {
        public string attrName;
        public string attrVal;
    }

    public delegate void OnElementDataD(string name, string CData);
    public delegate void OnElementEndD(string name);
    public delegate void OnElementStartD(string name, string ns, int numAttribs, System.Array attribs);
}
