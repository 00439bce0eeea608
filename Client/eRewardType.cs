/// <summary>
/// The reward a GM reward-rate request reads or sets (sP_CL2FE_GM_REQ_REWARD_RATE.iRewardType):
/// Taros (BONUS) or fusion matter, in the order the reply lists their rates.
/// </summary>
public enum eRewardType
{
	BONUS = 0,
	FUSIONMATTER = 1,
}
