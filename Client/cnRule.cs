/*
 * Shows a paged rules window: an init event names a rule row, and that row's text and pictures are
 * drawn on each GUI pass until the player leaves. ReceiveEvent routes by the event's function
 * number into arrayCallFunc, whose single entry is ReceiveInit. ReceiveInit copies the row's
 * previous and next ids, seven strings and four icon textures into fields that OnGUI reads. The
 * Previous and Next buttons call ReceiveInit again with those ids, so paging swaps the content in
 * place. Exit is reached from the cancel key, the close button or Back, and asks the main frame
 * for a game mode change.
 */
using UnityEngine;

internal class cnRule : MonoBehaviour
{
	private void Awake()
	{
		this.arrayCallFunc[0] = new cnRule.ManagerFunc(this.ReceiveInit);
		// The close button's skin is the inventory manager's (the scene's mInventoryManager).
		this.mInventoryManagerScript = (InventoryManagerScript)this.mInventoryManager.GetComponent(typeof(InventoryManagerScript));
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		// The array has one slot, matching FuncType.Init, so any function number other than 0
		// throws IndexOutOfRangeException.
		this.arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}

	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData csSocketData = (csSocketData)myEvent[0];
		if (csSocketData != null)
		{
			csSocketData.GetPacketType();
		}
	}

	private void ReceiveInit(cnEvent myevent)
	{
		// The two backdrop textures load only once. Later calls, such as those from the paging
		// buttons, keep what is already loaded.
		if (this.BackPannel == null)
		{
			this.BackPannel = (AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture);
		}
		if (this.RuleBack == null)
		{
			this.RuleBack = (AssetLoader.Load("UIAssets/UI_backgrounds/RuleBack.png", typeof(Texture)) as Texture);
		}
		// The event's first value is the rule id. Lookups use table 32: sub-table 0 holds the rule
		// row and sub-table 1 the strings.
		int iRuleID = (int)myevent[0];
		RulesTableElement rulesTableElement = (RulesTableElement)TableContainer.GetTableData(32, 0, iRuleID);
		this.iPrev = rulesTableElement.m_iPrev;
		this.iNext = rulesTableElement.m_iNext;
		// The seven strings sit in consecutive string rows starting at m_iString, in the order
		// OnGUI draws them: title, subtitle, subtitle, body, subtitle, body, closing line. For an
		// m_iString of 100 they are rows 100 to 106.
		for (int i = 0; i < 7; i++)
		{
			StringTableElement stringTableElement = (StringTableElement)TableContainer.GetTableData(32, 1, rulesTableElement.m_iString + i);
			this.strRule[i] = stringTableElement.m_strName;
		}
		// Image rows start at m_iImage. Each row's m_strComment is a file name under Icons/ with
		// .png added, giving the four pictures drawn at imgRect.
		for (int j = 0; j < 4; j++)
		{
			StringTableElement stringTableElement2 = (StringTableElement)TableContainer.GetTableData(32, 1, rulesTableElement.m_iImage + j);
			this.imgRule[j] = (Texture)AssetLoader.Load("Icons/" + stringTableElement2.m_strComment + ".png", typeof(Texture));
		}
	}

	private void Update()
	{
		// The cursor is released on every frame while this screen runs; Exit sets it back from
		// bOldLockCursor.
		Screen.lockCursor = false;
		// The main frame answers the CLOSE_FIRSTUSECONPUTRESS query through iReturn, and only a
		// reply of 1 lets the cancel key leave. Nothing happens while a system popup is open.
		if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL) && !cnSystemMessageManager.IsSysPopUp() && ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
		{
			cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
			cnEvent.SendEvent(cnEvent);
			if (cnEvent.iReturn == 1)
			{
				this.Exit();
			}
		}
	}

	private void OnGUI()
	{
		// Each axis shrinks only below the 1020 by 638 reference and never grows. At 510 by 638
		// the scale is (0.5, 1), and at 1920 by 1080 it is (1, 1). Scaling happens around the
		// screen centre, so the centred window stays centred.
		Vector2 scale = new Vector2(Mathf.Clamp01((float)Screen.width / 1020f), Mathf.Clamp01((float)Screen.height / 638f));
		Vector2 pivot = new Vector2((float)Screen.width, (float)Screen.height) * 0.5f;
		GUIUtility.ScaleAroundPivot(scale, pivot);
		GUI.skin = this.pSkin;
		GUI.depth = 9;
		// The 1920 by 1440 backdrop is centred by halving the spare space with integer division,
		// which goes negative on smaller screens: at a width of 1280, x is -320.
		Rect position = new Rect((float)((Screen.width - 1920) / 2), (float)((Screen.height - 1440) / 2), 1920f, 1440f);
		GUI.DrawTexture(position, this.BackPannel, ScaleMode.ScaleToFit);
		// Controls stop responding while a system popup or the help screen is up.
		if (cnSystemMessageManager.IsSysPopUp() || GameFrame.bHelp)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		GUI.depth = 12;
		GUI.skin = this.pSkin;
		Rect windowRect = this.WindowRect;
		windowRect.x = ((float)Screen.width - windowRect.width) / 2f;
		windowRect.y = ((float)Screen.height - windowRect.height) / 2f;
		// Inside this group, coordinates are relative to the centred window. FrameRect's nested
		// group shifts the text and images by another 192, 32.
		GUI.BeginGroup(windowRect);
		GUI.DrawTexture(this.RuleBackRect, this.RuleBack);
		Rect frameRect = this.FrameRect;
		GUI.Label(this.Title, this.strRule[0], "CyanTitle");
		GUI.BeginGroup(frameRect);
		GUI.Label(this.SubTitle1, this.strRule[1], "BlueTitleMid");
		GUI.Label(this.SubTitle2, this.strRule[2], "BlueTitle");
		GUI.TextArea(this.Content1, this.strRule[3], 10, "BlueText");
		GUI.Label(this.SubTitle3, this.strRule[4], "BlueTitle");
		GUI.TextArea(this.Content2, this.strRule[5], 10, "BlueText");
		GUI.Label(this.LastComment, this.strRule[6], "BlueTitleMid");
		for (int i = 0; i < 4; i++)
		{
			GUI.DrawTexture(this.imgRect[i], this.imgRule[i]);
		}
		GUI.EndGroup();
		if (cnSystemMessageManager.IsSysPopUp() || GameFrame.bHelp)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		// The close button and Back both call Exit and then play the click sound.
		if (GUI.Button(this.ExitButton, string.Empty, this.mInventoryManagerScript.FFGuiSkin.GetStyle("closebut")))
		{
			this.Exit();
			SoundUtil.ButtonSound();
		}
		if (GUI.Button(this.BackRect, TextManager.GetStr("BACK"), "BlueButton"))
		{
			this.Exit();
			SoundUtil.ButtonSound();
		}
		// An id of zero or less means there is no neighbouring page, and && keeps the button from
		// being drawn at all. Pressing it builds a fresh event carrying the id in slot 0 and
		// reloads the page through ReceiveInit.
		if (this.iPrev > 0 && GUI.Button(this.rPrev, TextManager.GetStr("PREVIOUS")))
		{
			cnEvent cnEvent = new cnEvent();
			cnEvent[0] = this.iPrev;
			SoundUtil.ButtonSound();
			this.ReceiveInit(cnEvent);
		}
		if (this.iNext > 0 && GUI.Button(this.rNext, TextManager.GetStr("NEXT")))
		{
			cnEvent cnEvent2 = new cnEvent();
			cnEvent2[0] = this.iNext;
			SoundUtil.ButtonSound();
			this.ReceiveInit(cnEvent2);
		}
		GUI.EndGroup();
	}

	private void Exit()
	{
		Screen.lockCursor = this.bOldLockCursor;
		cnEvent cnEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(cnEvent);
	}

	/// <summary>
	/// One handler slot for each FuncType entry before Max.
	/// </summary>
	private cnRule.ManagerFunc[] arrayCallFunc = new cnRule.ManagerFunc[1];

	public GUISkin pSkin;

	private Texture BackPannel;

	private Texture RuleBack;

	private Rect WindowRect = new Rect(0f, 0f, 1408f, 1200f);

	private Rect FrameRect = new Rect(192f, 32f, 1040f, 1152f);

	private Rect ExitButton = new Rect(1120f, 7f, 62f, 62f);

	private Rect BackRect = new Rect(520f, 1100f, 272f, 63f);

	private Rect RuleBackRect = new Rect(0f, 0f, 1408f, 1200f);

	private Rect Title = new Rect(50f, 12f, 900f, 50f);

	private Rect SubTitle1 = new Rect(20f, 75f, 600f, 30f);

	private Rect SubTitle2 = new Rect(20f, 245f, 600f, 30f);

	private Rect Content1 = new Rect(40f, 130f, 600f, 100f);

	private Rect SubTitle3 = new Rect(20f, 440f, 600f, 30f);

	private Rect Content2 = new Rect(40f, 290f, 600f, 100f);

	private Rect LastComment = new Rect(20f, 630f, 600f, 30f);

	private string[] strRule = new string[7];

	/// <summary>
	/// Picture rectangles, relative to FrameRect's group; index i draws imgRule[i].
	/// </summary>
	public Rect[] imgRect = new Rect[]
	{
		new Rect(57f, 140f, 600f, 130f),
		new Rect(57f, 300f, 600f, 130f),
		new Rect(57f, 470f, 600f, 120f),
		new Rect(57f, 630f, 600f, 120f)
	};

	private Texture[] imgRule = new Texture[4];

	/// <summary>
	/// The paging buttons use window-group coordinates because they are drawn after the frame group
	/// ends.
	/// </summary>
	public Rect rPrev = new Rect(560f, 1010f, 100f, 32f);

	public Rect rNext = new Rect(768f, 1010f, 100f, 32f);

	/// <summary>
	/// Rule ids of the neighbouring pages, taken from the current row. A value of 0 or less hides
	/// the matching button.
	/// </summary>
	private int iPrev;

	private int iNext;

	private bool bOldLockCursor;

	public Rect rectClose = new Rect(0f, 0f, 0f, 0f);

	public GameObject mInventoryManager;

	private InventoryManagerScript mInventoryManagerScript;

	public enum FuncType
	{
		Init,
		Max
	}

	public delegate void ManagerFunc(cnEvent myevent);
}
