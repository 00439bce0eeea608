/// <summary>
/// Declares an empty public class, cn_define_withClient, with no members.
/// </summary>
public class cn_define_withClient
{
}
