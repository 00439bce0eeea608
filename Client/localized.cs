/*
 * Holds process-wide static settings that choose which game features and UI variants are active,
 * plus fixed store-refusal texts. SetLocalState feeds each text line to LocalState, which reads a
 * "Local:<number>" pair, stores the number in local and, for US or KOREA, overwrites the whole
 * feature group at once. The field initializers equal the US group, so before any call the
 * settings already match US.
 */
using UnityEngine;



public	class localized
{
	/// <summary>
	/// LocalState casts the parsed number straight into this enum, so a number with no named eLocal
	/// value is stored without error but matches neither branch.
	/// </summary>
	public static eLocal local = eLocal.US;
	public static eLocalSysInOut Upsell = eLocalSysInOut.eLocalSysIn;
	public static eBankHalf bankhalf = eBankHalf.eBankHalfOff;
	public static eSkillTarget skilltarget = eSkillTarget.eView;
	public static eExpBar expBartype = eExpBar.eCircleType;
	public static eAlarm alarmtype = eAlarm.eFullScreen;
	public static eJobMatchedWeapon weapon = eJobMatchedWeapon.eNone;
	public static eSideJump sidejump = eSideJump.eNone;
	public static eQuickSlot quickSlot = eQuickSlot.eNone;
	public static eChatModify ChatModify = eChatModify.eNone;
	public static eMacroChat MacroChat = eMacroChat.eNone;
	public static KeyCode MacroChatKey = KeyCode.LeftShift;
	public static eWpnOverheat WpnOverheat = eWpnOverheat.eNone;
	public static eUserSkill UserSkill = eUserSkill.eNone;
	public static eLevelExpansion LevelExpansion = eLevelExpansion.eNone;
	public static eWarpAwayEp WarpAwayEp = eWarpAwayEp.eNormal;
	public static eDisplayNameOption DisplayOpt = eDisplayNameOption.eHide;
	public static eUseCashItem cashitem = eUseCashItem.eNone;
	public static eXcomPos xcomPos = eXcomPos.eAny;
	public static eKorEnchant korEnchant = eKorEnchant.eNone;
	public static eDeathPenalty deadPenalty = eDeathPenalty.eNone;
	public static eCombine combine = eCombine.eUse;
	public static eChatWindowStyle chatWindowStyle = eChatWindowStyle.eSmall;
	public static eSpecRamp specRamp = eSpecRamp.eNone;
	public static eNewInv newInv = eNewInv.eUse;
	public static int DefaultSpeed = 600;
	public static ePVP pvp = ePVP.eNone;
	public static bool bIsFontLoad = false;
	/// <summary>
	/// Taken from csDefines when the type loads; LocalState never changes it.
	/// </summary>
	public static int BankCount = (int)csDefines.SIZEOF_BANK_SLOT;

	// Texts of the store (bazaar) refusals that CnEquip shows.
	public static class TalkBox
	{
		public static class Message
		{
			public const string MSG_FAILURE_NOT_ENOUGH_SPACE_DISPLAY = "There is not enough space here to open a store.";
			public const string MSG_FAILURE_BAZAAR_COOLTIME_ERROR = "You cannot open a store again yet.";
			public const string MSG_FAILURE_OTHER_BAZAAR = "Another store is open here.";
		}
	}
	
	public static string[] attachStr = new string[]{""};
	public static string[] attachFolderNameStr = new string[]{"1us_"};
	/// <summary>
	/// Passes each line of strData to LocalState in order; a null strData throws
	/// NullReferenceException on Split, while an empty string still yields one empty line.
	/// </summary>
	public static void SetLocalState(string strData)
	{
		Logger.Log("SetLocalState");
		string[] data = new string[0];
		data = strData.Split('\n');
		string ccData;
		string[] array = data;
		for (int i = 0; i < array.Length; i++)
		{
			ccData = array[i];
			Logger.Log("SetLocalState: " + ccData);
			// Stops only when '#' appears after the first character: a line starting with '#'
			// gives 0 and is still processed. For "Local:1\nA#B\nLocal:0" only the first line
			// reaches LocalState.
			if(ccData.IndexOf("#") > 0)
				break;
			LocalState(ccData);
		}
	}
	/// <summary>
	/// Runs LocalState directly, without the line splitting and '#' check of SetLocalState.
	/// </summary>
	public static void SetEditerMode()
	{
		LocalState("Local:0");
	}
	private static void LocalState(string strType)
	{		
		Logger.Log("LocalState");
		// The argument is replaced here, so every call parses "Local:0" and sets local to
		// (eLocal)0, whatever was passed in.
		strType = "Local:0";
		
		if(strType.Length > 0)
		{
			string[] localized2 = strType.Split(':');
			if(localized2[0] == "Local")
			{
				// ToInt32 reads decimal text; text that is not a number would throw
				// FormatException.
				int     result 		=  System.Convert.ToInt32 (localized2[1]) ;
				
				local = (eLocal) result;
				
				Logger.Log("Local " + local);
				// Both branches assign the same fields, so switching region leaves no value from
				// the other region behind; any other eLocal value changes only local and keeps the
				// earlier settings.
				if(local == eLocal.US)
				{
					Upsell = eLocalSysInOut.eLocalSysIn;
					bankhalf = eBankHalf.eBankHalfOff;
					skilltarget = eSkillTarget.eView;
					expBartype = eExpBar.eCircleType;
					alarmtype = eAlarm.eFullScreen;
					weapon = eJobMatchedWeapon.eNone;
					sidejump = eSideJump.eNone;
					quickSlot = eQuickSlot.eNone;
					ChatModify = eChatModify.eNone;
					MacroChat = eMacroChat.eNone;
					MacroChatKey = KeyCode.LeftShift;
					WpnOverheat = eWpnOverheat.eNone;
					UserSkill = eUserSkill.eNone;
					LevelExpansion = eLevelExpansion.eNone;
					WarpAwayEp = eWarpAwayEp.eNormal;
					DisplayOpt = eDisplayNameOption.eHide;
					cashitem = eUseCashItem.eNone;
					xcomPos = eXcomPos.eAny;
					korEnchant = eKorEnchant.eNone;
					deadPenalty = eDeathPenalty.eNone;
					combine = eCombine.eUse;
					specRamp = eSpecRamp.eNone;
					DefaultSpeed = 600;
					chatWindowStyle = eChatWindowStyle.eSmall;
					newInv = eNewInv.eUse;
				}
				else if (local == eLocal.KOREA)
				{
					// The KOREA group differs from US in most fields; skilltarget, MacroChatKey
					// and newInv keep the US values.
					Upsell = eLocalSysInOut.eLocalSysOut;
					bankhalf = eBankHalf.eBankHalfOn;
					skilltarget = eSkillTarget.eView;
					expBartype = eExpBar.eBarType;
					alarmtype = eAlarm.eMinimap;
					weapon = eJobMatchedWeapon.eUseJob;
					sidejump = eSideJump.eUse;
					quickSlot = eQuickSlot.eQuick;
					ChatModify = eChatModify.eModifyType1;
					MacroChat = eMacroChat.eUse;
					MacroChatKey = KeyCode.LeftShift;
					WpnOverheat = eWpnOverheat.eUse;
					UserSkill = eUserSkill.eUse;
					LevelExpansion = eLevelExpansion.eUse;
					WarpAwayEp = eWarpAwayEp.eCancel;
					DisplayOpt = eDisplayNameOption.eView;
					cashitem = eUseCashItem.eUse;
					xcomPos = eXcomPos.eInJalvelor;
					korEnchant = eKorEnchant.eUse;
					deadPenalty = eDeathPenalty.eUse;
					combine = eCombine.eNone;
					specRamp = eSpecRamp.eUse;
					// Lower than the US value of 600.
					DefaultSpeed = 500;
					chatWindowStyle = eChatWindowStyle.eLarge;
					newInv = eNewInv.eUse;
				}
			}
		}
	}
}
