/// <summary>
/// Kinds that the item tables' m_iEquipType column takes, as cnAvatarStatus reads
/// them to dress the avatar. The numbers follow cnAvatarStatus's comments where it gives them;
/// the hat and back kinds are numbered here in the order cnAvatarStatus tests them.
/// </summary>
public class ItemConstData
{
	/// <summary>
	/// A weapon's m_iEquipType: 1 SMG, 2 handgun, 3 rifle, 4 cudgel, 11 launcher ball.
	/// </summary>
	public enum WPNTYPE
	{
		SMG = 1,
		HANDGUN = 2,
		RIFLE = 3,
		CUDGEL = 4,
		LAUNCHERBALL = 11,
	}
}

/// <summary>
/// A hat's m_iEquipType: how the hat sits with the hair, the face and the glasses.
/// </summary>
public enum HatEquipType
{
	Normal = 0,
	Hide,
	HideMask,
	AddMask,
	AddHat,
	Add,
}

/// <summary>
/// A back item's m_iEquipType: Normal is worn as clothing, any other kind as an attached object.
/// </summary>
public enum BackEquipType
{
	Normal = 0,
}
