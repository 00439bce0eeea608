// A character's gender as its style carries it (sPCStyle.iGender, avatar status): 1 boy, 2 girl.
public enum eGender
{
	NONE = 0,
	MALE = 1,
	FEMALE = 2
}
