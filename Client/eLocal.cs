/// <summary>
/// The locale profile that localized.LocalState applies; its value indexes localized.attachStr.
/// </summary>
public enum eLocal
{
	US = 0,
	KOREA = 1,
	JPN,
	GERMAN,
	FRS,
	POR,
	SPN,
	RU,
	chinese,
}

// The settings of a locale profile (localized.LocalState sets one value of each).
public enum eLocalSysInOut { eLocalSysIn, eLocalSysOut }
public enum eBankHalf { eBankHalfOff, eBankHalfOn }
/// <summary>
/// eView is the profile setting; Enemy, Ally and Self are the target kinds of a skill row
/// (SkillElement.m_iTargetType).
/// </summary>
public enum eSkillTarget { eView = 0, Enemy = 1, Ally = 2, Self = 3 }
public enum eExpBar { eCircleType, eBarType }
public enum eAlarm { eFullScreen, eMinimap }
public enum eJobMatchedWeapon { eNone, eUseJob }
public enum eSideJump { eNone, eUse }
public enum eQuickSlot { eNone, eQuick }
public enum eChatModify { eNone, eModifyType1 }
public enum eMacroChat { eNone, eUse }
public enum eWpnOverheat { eNone, eUse }
public enum eUserSkill { eNone, eUse }
public enum eLevelExpansion { eNone, eUse }
public enum eWarpAwayEp { eNormal, eCancel }
public enum eDisplayNameOption { eHide, eView }
public enum eUseCashItem { eNone, eUse }
public enum eXcomPos { eAny, eInJalvelor }
public enum eKorEnchant { eNone, eUse }
public enum eDeathPenalty { eNone, eUse }
public enum eCombine { eNone, eUse }
public enum eChatWindowStyle { eSmall, eLarge }
public enum eSpecRamp { eNone, eUse }
public enum eNewInv { eNone, eUse }
public enum ePVP { eNone }
