// Values the tutorial script (cntutorialscript) names.

// The tutorial's event code in the cut-scene text table (TextManager.GetSceneText); event 1 is
// the ship scene's (cnDexterShipEventScene reads its lines 1 to 10).
public enum eTutoScenario
{
	TUT = 2
}

// NPC-table rows of the NPCs the tutorial places (AddNpc): its camera target and field objects.
// The field objects are the numbers SkipEventScene and Chapter_07 place for the same NPC ids at the
// same spots (1001 2674, 5000 2677, 4000 2678, 4001 2696, 5101 2800, 1004 2897, 3000 2902,
// 1005 2675); the camera target has no such twin, so its number is chosen beside them.
public enum eMobs
{
	CN_CAMERA = 2668,
	CNFIELD_OBJECT1 = 2674,
	CNFIELD_OBJECT2 = 2677,
	CNFIELD_OBJECT3 = 2696,
	CNFIELD_OBJECT4 = 2897,
	CNFIELD_OBJECT5 = 2675,
	CNFIELD_OBJECT6 = 2678,
	CNFIELD_OBJECT7 = 2902,
	CNFIELD_OBJECT8 = 2800
}

// A character's class (Status.iClass): the class-table rows the creation screen offers (2 to 4).
public enum ePCClass
{
	STREETWALKER = 0,
	EPC_ADVENTURE = 2,
	EPC_ARMS = 3,
	EPC_SCIENCE = 4
}

// sP_CL2LS_REQ_SAVE_CHAR_TUTOR.iTutorialFlag: character selection starts the tutorial while it is 0;
// the creation screens' skip sends 1.
public enum eTutorialFlag
{
	NOT_DONE = 0,
	SKIPPED = 1,
	FINISHED = 2
}

// The instance (EP) ids of the tutorial's maps (cnOwnAvatarStatus.iEp_ID).
public enum eMapLoad
{
	TUTO_HYPERLAIR = 1,
	TUTO_FUSION = 2
}

// Chapters and steps the tutorial reports through Reporter.sendTutorialProgress.
public static class ReportDefine
{
	public static class TutorialChapter
	{
		public const int Chapter_03 = 3;
		public const int Chapter_04 = 4;
		public const int Chapter_05 = 5;
		public const int Chapter_06 = 6;
		public const int Chapter_07 = 7;
	}
	public static class TutorialStep
	{
		public const int Step_01 = 1;
	}
}

// Slots of the tutorial's start event, as the main game gets it through SEND_TO_MODE (the mode's
// number taken off): the avatar, the character's UID.
public enum eMainUserEventData
{
	Avatar = 0
}
public enum eNetworkEventData
{
	UNIQUEID = 1
}

// The kind of value CoordUtil.ClientToServer_Viit converts.
public enum eViitType
{
	PLAYER_ANGLE = 0
}
