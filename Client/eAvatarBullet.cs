// Skill-table rows whose bullet GameFrame shows for a result that has no skill of its own: the
// heal a draining (eST_BloodSucking) skill gives its caster is drawn as the heal skill's bullet
// (row 3 of the skill table, a heal-HP skill).
public enum eAvatarBullet
{
	FEMALE_HEAL_HP = 3
}
