// The row of clothes icons that CnGuiCharCreation.UpdateIcons redraws.
public enum eCreationItemIconType
{
	SHIRT,
	PANTS,
	SHOES
}
