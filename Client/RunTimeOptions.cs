/// <summary>
/// Adds no members, so it offers only what it inherits from BaseOptions.
/// </summary>
public class RunTimeOptions : BaseOptions
{

}
