// A character's gender as the server and the tables give it (iGender: 1 boy, 2 girl; an item's
// m_iReqSex 0 = either).
public enum eGender
{
	NONE = 0,
	MALE = 1,
	FEMALE = 2
}
