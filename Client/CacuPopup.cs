/*
 * Shows a keypad for typing an amount of Taros and, in trade mode, sends that amount to the trade
 * through its ADD TO TRADE button. ShowPopup has to run before DrawPopup. It sets both the
 * starting value and the upper limit to the clicked item's iOpt, allocates the key arrays and lays
 * out the window. On each GUI pass DrawPopup draws the header, calls DrawStack for the keypad, and
 * reads iCacuNums when the button is pressed.
 */
using UnityEngine;

public class CacuPopup : BagicPopup
{
	private Rect rectWindow;
	private GUIStyle dlgBack;
	private Texture itemIcon;
	private GUISkin skin;
	private GUIStyle close;
	private InventoryManagerScript script;
	private GUIStyle centerLabel;
	private GUIStyle rightLabel;
		
	public Rect rectTitle;
	public Rect rectInfo;
	public Rect rectClose;
	
	public Vector2 vecInPos;
	public Vector2 vecOutPos;

	public Rect[] rectCacuBut;
	public Rect rectValueType;   //Amount 字段
	public Rect rectCacuWindow;  //不包含 > Amount 的数量块
	public Rect rectCacuValRect; //数量闪动的块
	public Rect rectCacuEnter;
	private Rect rectTarosIcon;
	private GUIStyle cacuTexture;
	private GUIStyle[] butstyle;

	private long iMaxNums;
	private long iCacuNums;

	/// <summary>
	/// Appends digit i to the amount, or clears it when i is -1, and clamps the result to iMaxNums.
	/// With a limit of 100, pressing 4, 2 and 7 gives 4, then 42, then 427, which is clamped to
	/// 100. Because the amount starts at the limit, a digit pressed before C is appended to that
	/// prefilled value.
	/// </summary>
	void CacuNums( int i)
	{
		if(i == -1)
		{
			iCacuNums = 0;
			return ;
		}

		iCacuNums *= 10;
		iCacuNums += i;
		if(iCacuNums > iMaxNums)
			iCacuNums = iMaxNums;
	}

	void DrawStack()
	{
		GUIStyle rightLabel = new GUIStyle(this.rightLabel);
		rightLabel.font =  butstyle[0].font;

		GUI.BeginGroup(rectCacuWindow, cacuTexture);
		
		// Each text is drawn twice, black first and then coloured. The keys below draw their black
		// copy one pixel down and right, so it shows as a shadow.
		GUI.color = Color.black;
// 计算 铁盒上的数量
		GUI.Label(rectCacuValRect, iCacuNums.ToString(), rightLabel);
		GUI.color = Color.yellow;
		GUI.Label(rectCacuValRect, iCacuNums.ToString(), rightLabel);
		for( int i= 0 ; i < 10 ; i ++)
		{
			GUI.color = Color.black;
			Rect rectShadow = new Rect(rectCacuBut[i].x+1,rectCacuBut[i].y+1,rectCacuBut[i].width,rectCacuBut[i].height);
			GUI.Label(  rectShadow, i.ToString(), butstyle[i]);

			Color color = new Color(0.78f, 1.0f, 1.0f);
			GUI.color = color;
			
			if(GUI.Button(rectCacuBut[i], i.ToString(), butstyle[i]))
			{
				// The int overload of Random.Range excludes the upper bound, so the clip index
				// runs from 1 to 5.
				SoundUtil.Playsound("Mouse_Click0" +( UnityEngine.Random.Range(0, 5) + 1));
				CacuNums(i);
			}
		}
		GUI.color = Color.black;
		Rect rectShadowC = new Rect(rectCacuBut[10].x+1,rectCacuBut[10].y+1,rectCacuBut[10].width,rectCacuBut[10].height);
		GUI.Label(  rectShadowC, "c", butstyle[10]);
		Color colorC = new Color(0.78f, 1.0f, 1.0f);
		GUI.color = colorC;
		if(GUI.Button(rectCacuBut[10], "c" , butstyle[10]))
		{
			CacuNums( -1 );
		}

		// The twelfth key only fills the last cell of the grid, and its click is ignored.
		GUI.Button(rectCacuBut[11],"", butstyle[11]);

		GUI.EndGroup();        
	}
	
	public override void ShowPopup(int iUiMode, int iPopupType, eInout inout, Rect Pos, int iDepth, params object[] arrO)
	{
		base.ShowPopup(iUiMode, iPopupType, inout, Pos, iDepth, arrO);
		script = Arg<InventoryManagerScript>(arrO, 2);
		if (mClickItem != null)
			iCacuNums = iMaxNums = mClickItem.iOpt;
		if (rectCacuBut == null) rectCacuBut = new Rect[12];
		if (butstyle == null) butstyle = new GUIStyle[12];
		// its look: the inventory's skin, and a 360x400 window in the middle of the screen (the title at its top, the
		// keypad of three columns under it: 7 8 9, 4 5 6, 1 2 3, 0 C, the action at its foot)
		skin = script != null ? script.FFGuiSkin : GUI.skin;
		dlgBack = cacuTexture = skin.box;
		close = skin.button;
		centerLabel = Label(skin, TextAnchor.MiddleCenter);
		rightLabel = Label(skin, TextAnchor.MiddleRight);
		rectWindow = At(new Rect(332, 184, 360, 400), Pos);
		rectTitle = new Rect(20, 15, 280, 24);
		rectInfo = new Rect(20, 45, 320, 20);
		rectTarosIcon = new Rect(300, 40, 32, 32);
		rectClose = new Rect(328, 8, 24, 24);
		rectCacuWindow = new Rect(80, 75, 200, 230);
		rectCacuValRect = new Rect(10, 10, 180, 30);
		LayKeypad(rectCacuBut, butstyle, skin.button);
		rectCacuEnter = new Rect(100, 355, 160, 30);
	}

	// the keypad's keys 0-9, C and a blank one, in three columns (7 8 9, 4 5 6, 1 2 3, 0 C), in its window
	public static void LayKeypad(Rect[] keys, GUIStyle[] styles, GUIStyle button)
	{
		// The index is the key and the value is its cell, counted row by row from the top left.
		// Key 0 sits in cell 9 (column 0, row 3) at x 10, y 182, and key 7 in cell 0 at x 10, y
		// 50. The lowest row ends at y 222, inside the 230-high keypad group.
		int[] cell = { 9, 6, 7, 8, 3, 4, 5, 0, 1, 2, 10, 11 };	// each key's place
		for (int i = 0; i < 12; i++)
		{
			keys[i] = new Rect(10 + 62 * (cell[i] % 3), 50 + 44 * (cell[i] / 3), 56, 40);
			styles[i] = button;
		}
	}

	public override void DrawPopup()
	{
		GUI.depth = depth;
		
		// The previous skin is kept and put back at the end, so this popup's skin does not carry
		// over into other GUI code.
		GUISkin push = GUI.skin;
		GUI.skin = skin;
		Color colorPush = GUI.color;

		GUIStyle titleLabel = new GUIStyle(GUI.skin.GetStyle("label"));
		titleLabel.font = butstyle[0].font;

		GUI.BeginGroup(rectWindow, dlgBack);
		
		GUI.color = Color.black;

		//陰影
		Rect rectShadowT = new Rect(rectTitle.x+1,rectTitle.y+1,rectTitle.width,rectTitle.height);
		GUI.Label(rectShadowT, TextManager.GetStr("ADD TAROS"), titleLabel);

		Rect rectShadowI = new Rect(rectInfo.x+1,rectInfo.y+1,rectInfo.width,rectInfo.height);
		GUI.Label(rectShadowI, TextManager.GetStr("Amount to Add"), centerLabel);

		Color color = new Color(0.78f, 1.0f, 1.0f);
		GUI.color = color;
		GUI.Label(rectTitle, TextManager.GetStr("ADD TAROS"), titleLabel);
		GUI.Label(rectInfo, TextManager.GetStr("Amount to Add"), centerLabel);
		GUI.DrawTexture (rectTarosIcon, script.TarosIcon);
		
		DrawStack();

		if(GUI.Button(rectClose, "", close))
			PopupControll.HidePopup(this);

		ePopupType ePopup = (ePopupType)popupType;
		
		switch(ePopup)
		{
		case ePopupType.eEquip:
			break;

		case ePopupType.eTrade:

			GUI.color = Color.black;
			Rect rectShadowAdd = new Rect(rectCacuEnter.x+1,rectCacuEnter.y+1,rectCacuEnter.width,rectCacuEnter.height);
			GUI.Label(rectShadowAdd, TextManager.GetStr("ADD TO TRADE"));
			Color colorAdd = new Color(0.78f, 1.0f, 1.0f);
			GUI.color = colorAdd;
			if(GUI.Button(rectCacuEnter, TextManager.GetStr("ADD TO TRADE")))
			{
				// Sends the typed amount to the trade as its Taros value, then closes the popup.
				cnEvent NormalEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT,
				                                  (int)cnTrade.FuncType.SetTaros);
				Logger.Log("iCacuNums " + iCacuNums );
				cnEvent.SendEvent(NormalEvent, iCacuNums);
				PopupControll.HidePopup(this);
				SoundUtil.ButtonSound();
			}
			
			break;
			
		case ePopupType.eVendor:
			break;
		}
		GUI.EndGroup();
		GUI.skin = push;
	}
}
