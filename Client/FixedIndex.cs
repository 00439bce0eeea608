/// <summary>
/// The fixed rows of the rules table that an NPC's service number opens from its menu: city
/// information, help and the tutorial rules. Only HELP and TUTORIAL get a rules button, so they
/// rank above CITYINFO.
/// </summary>
public enum FixedIndex
{
	CITYINFO = 0,
	HELP = 1,
	TUTORIAL = 2,
}
