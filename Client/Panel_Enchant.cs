/// <summary>
/// Enchanting constants of the enchant screen: the bands of a row's success chance and the result
/// flag of the enchant reply.
/// </summary>
public class Panel_Enchant
{
	/// <summary>
	/// Upper bounds, in percent, of EnchantElement.m_iProbability for chance levels 1 to 5.
	/// </summary>
	public enum ENCHANT_PROBABILITY
	{
		ENCHANT_PROBABILITY_LEVEL1 = 20,
		ENCHANT_PROBABILITY_LEVEL2 = 40,
		ENCHANT_PROBABILITY_LEVEL3 = 60,
		ENCHANT_PROBABILITY_LEVEL4 = 80,
		ENCHANT_PROBABILITY_LEVEL5 = 100,
	}

	/// <summary>
	/// sP_FE2CL_REP_PC_ITEM_ENCHANT_SUCC.iSuccessFlag.
	/// </summary>
	public enum ENCHANT_RETURN
	{
		ENCHANT_RETURN_FAIL = 0,
		ENCHANT_RETURN_SUCC = 1,
	}
}
