// The kind of attack GameFrame hands to UserMoveController.Attack and NpcMoveController.Attack
// when an attack packet arrives: eCR_ATTACK_SUCC (2) is an attack on players, so the target is
// looked up among the players; any other value looks it up among the NPCs.
public static class AI
{
	public static class CombatDice
	{
		public enum CombatResult
		{
			eCR_ATTACK_HITMELEE = 1,
			eCR_ATTACK_SUCC = 2
		}
	}
}
