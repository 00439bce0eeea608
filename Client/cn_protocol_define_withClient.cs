/// <summary>
/// Declares an empty public class, cn_protocol_define_withclient, with no members.
/// </summary>
public class cn_protocol_define_withclient
{
}
