// Index of an equipment slot in a character's item array (iEquipSlot, arrItems):
// 0 hand, 1 upper body, 2 lower body, 3 foot, 4 head, 5 face, 6 back.
// CnCharSelectionMode names it EquipSlot.
public enum Player
{
	HAND = 0,
	UPPER_BODY = 1,
	LOWER_BODY = 2,
	FOOT = 3,
	HEAD = 4,
	FACE = 5,
	BACK = 6
}
