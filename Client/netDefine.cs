/// <summary>
/// Declares an empty public class, netDefine, that holds no members.
/// </summary>
public class netDefine 
{
}
