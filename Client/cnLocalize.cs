/// <summary>
/// The kinds of icon an icon table row names (IconElement.m_iIconType), each with its own icon
/// files (AvatarUtil.GetIconTexture).
/// </summary>
public class cnLocalize
{
	public enum eIconType
	{
		WPNICON = 0,
		NANOICON,
		SKILLICON,
		COSICON,
		NPCICON,
		NANOREADY_ICON,
		QUESTITEM_ICON,
		GENERALITEM_ICON,
		MOB_ICON,
		FUSION_ICON,
		HNPC_ICON,
		VEHICLE_ICON,
		VEHICLEIMAGE_ICON,
	}
}
