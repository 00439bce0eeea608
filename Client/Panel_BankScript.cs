/*
 * Draws the bank vault panel with Unity's immediate-mode GUI. ShowWindow resets a slide-in timer
 * and loads the two background textures, and DoGUI, called on every GUI pass, draws them. DoGUI
 * then advances the slide-in through ScrollWindow, disables input while busy, modal or popup
 * states hold, and draws the title group and the slot grid inside BankPanelRect. DrawBankItem
 * looks up each slot's item in the inventory manager's shared list and draws it as a drag button.
 * The style of that button depends on equip eligibility, premium or cash status and the half-bank
 * limit. FreeAssets drops the texture references so the next ShowWindow loads them again.
 */
using UnityEngine;

public partial class Panel_BankScript : MonoBehaviour {
	
	public GameObject mInventoryManager;
	
	/// <summary>
	/// Outer group for DoGUI, so every rect drawn inside it, such as bankDlgRect and rectBankInfo,
	/// is relative to it.
	/// </summary>
	public Rect BankPanelRect;
	public Rect BankPanelContentRect;
	public Rect BankUpSlot;
	public Rect BankDownSlot;

	public Rect BankContentShadowRect;

	/// <summary>
	/// Supplies the skin, item box styles, the shared item list and the drag state, so it must be
	/// set before DoGUI runs.
	/// </summary>
	public InventoryManagerScript mInventoryManagerScript;

	/// <summary>
	/// Kept between frames so the scroll view remembers its offset, and Scroll moves it.
	/// </summary>
	public Vector2 vecScrollPos;
	public Texture backFillImage, backImage;

	GUIStyle shadowStyle;
	public Rect rectBankInfo;
	public Rect rectBankTitle;
	public Rect rectNpcName;

	public Rect bankDlgRect;

	public Rect rectBankTab;

	/// <summary>
	/// Recomputed on every DrawBankItem call; the mouse position it tests is relative to
	/// BankPanelRect because the check runs inside that group.
	/// </summary>
	public bool bInArea;

	public Texture infoTexture;
	public bool bSend;

	/// <summary>
	/// Slide-in progress from 0 to 1, advanced by ScrollWindow.
	/// </summary>
	private float fWindowScroll = 0;
	public float fScrollFos;

	/// <summary>
	/// When true and the half-bank option is on, slots with index above 100 are drawn red and
	/// passed useremain = false.
	/// </summary>
	private bool bHalf;
	public bool Half
	{
		get { return bHalf; }
		set { bHalf = value; }
	}

	public void ShowWindow()
	{
		// Restarts the slide-in, so the panel takes no input again until fWindowScroll reaches 1.
		fWindowScroll = 0;

		if(backFillImage == null)
			backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
		if(backImage == null)
			backImage =	AssetLoader.Load("UIAssets/UI_backgrounds/tradeback.psd", typeof(Texture)) as Texture;
	}

	/// <summary>
	/// Nulls both textures so ShowWindow's null checks reload them next time, then asks for a
	/// collection.
	/// </summary>
	public void FreeAssets()
	{
		if (backFillImage != null) {
			backFillImage = null;
		}

		if (backImage != null) {
			backImage = null;
		}

		JalvelorLoader.GabageCollect();
		Logger.Log("Panel_BankScript Gabage Collect");

	}

	private void DrawBankItem()
	{
		bInArea = false;
		
		if( bankDlgRect.Contains(Event.current.mousePosition) &&
			rectBankInfo.Contains(Event.current.mousePosition) == false)
		{
			bInArea = true;
		}
		
		GUI.BeginGroup(bankDlgRect, mInventoryManagerScript.FFBankBack);
		{
			GUI.Label(rectBankTab, TextManager.GetStr("MY VAULT"));
			// The content area is a fixed 402 pixels wide, which is 6 columns × 67 pixels, and
			// 2278 pixels high whatever BankCount is.
			vecScrollPos = GUI.BeginScrollView(BankPanelContentRect, vecScrollPos, new Rect(0, 0, 402, 2278));

				// X is the column from 0 to 5 and Y the row; each cell sits at (X*67, Y*67) with a
				// 66-pixel button, leaving a 1-pixel gap.
				int X = 0;
				int Y = 0;

				for (int ctr = 0; ctr < localized.BankCount; ctr++)
				{
					// Takes the first bank-type item whose SlotID equals ctr; null means the slot
					// is empty.
					InventoryManagerScript.PlayerInventoryItem bankItem = mInventoryManagerScript.PlayerInventoryList.Find(delegate(InventoryManagerScript.PlayerInventoryItem PII) { return PII.iSlotType == (int)eSlotType.eSlotType_Bank && PII.SlotID == ctr; });

					if (bankItem != null)
					{
						// Style priority: red if an equipment or vehicle item fails EnableEquip,
						// then premium gold or else cash silver overrides it, and the half-bank
						// red overrides all of these.
						GUIStyle g = mInventoryManagerScript.FFGuiSkin.button;

						if (bankItem.ItemType < InventoryManagerScript.sItemType.eItemType_General ||
							bankItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
						{
							if (mInventoryManagerScript.EnableEquip((int)bankItem.ItemType, bankItem.iID, bankItem.iOpt, bankItem.serialNumber) == false)
							{
								g = mInventoryManagerScript.redItemBox;
							}
						}

						//캐쉬
						bool bcash = bankItem.serialNumber.IsCashItem();
						bool bpremium = bankItem.serialNumber.IsPremiumMemberItem();

						if (bpremium)
						{
							g = mInventoryManagerScript.goldItemBox;
						}
						else if (bcash)
						{
							g = mInventoryManagerScript.silverItemBox;
						}

						bool useremain = true;
						//은행반반
						if (localized.bankhalf == eBankHalf.eBankHalfOn && bHalf && ctr > 100)
						{
							useremain = false;
							g = mInventoryManagerScript.redItemBox;
						}
						else
						{

						//캐쉬
						bool bcash2 = bankItem.serialNumber.IsCashItem();
						bool bpremium2 = bankItem.serialNumber.IsPremiumMemberItem();

						if (bpremium2)
						{
							g = mInventoryManagerScript.goldItemBox;
						}
						else if (bcash2)
						{
							g = mInventoryManagerScript.silverItemBox;
						}
						}

						// The slot whose item is being dragged is drawn at half alpha.
						if (mInventoryManagerScript.mDraggedControlID > 0 && mInventoryManagerScript.mActiveDragItem.SlotID == ctr)
						{
							Color prev = new Color(1, 1, 1, 0.5f);
							GUI.color = prev;

							mInventoryManagerScript.DragButton(new Rect(X * 67, Y * 67, 66, 66), new GUIContent(bankItem.icon), g, bankItem, true, useremain, InventoryManagerScript.sItemType.eItemType_Bank);
							if ((int)bankItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
							{
								short nkey = 0;
								// iOpt packs two values: the high 16 bits are a combine key and
								// the low 16 bits an enchant value. For iOpt 0x00030004 the
								// combine badge shows, because the key is 3, and the label reads
								// "+3", because 4 - 1 = 3.
								nkey = (short)(bankItem.iOpt >> 16 & 0xFFFF);
								if (localized.combine == eCombine.eUse
									&& nkey > 0)
								{
									Rect rectcombi = new Rect(X * 67 + 36, Y * 67 + 36, 26, 26);
									GUI.Label(rectcombi, "", "combi");
								}
								if (localized.korEnchant == eKorEnchant.eUse
									&& (bankItem.iOpt & 0xFFFF) > 1)
								{
									int nCuenchLevle = 0;
									nCuenchLevle = bankItem.iOpt & 0xFFFF;
									nCuenchLevle--;
									Rect rectlevl = new Rect(X * 67, Y * 67 + 55, 25, 12);
									GUI.Label(rectlevl, "+" + nCuenchLevle.ToString(), "enchantlevel");
								}
							}

							//한정
							if (bankItem.serialNumber.IsLimitedEditionItem())
							{
								Rect rect2 = new Rect(X * 67, Y * 67, 62, 62);
								GUI.Label(rect2, "", "limiteded");
							}


							// Restores full opacity so the controls drawn after this slot are not
							// translucent.
							Color prev2 = new Color(1, 1, 1);
							GUI.color = prev2;
						}
						else
						{
							mInventoryManagerScript.DragButton(new Rect(X * 67, Y * 67, 66, 66), new GUIContent(bankItem.icon), g, bankItem, true, useremain, InventoryManagerScript.sItemType.eItemType_Bank);

							if ((int)bankItem.ItemType < (int)InventoryManagerScript.sItemType.eItemType_General)
							{
								short nkey = 0;
								nkey = (short)(bankItem.iOpt >> 16 & 0xFFFF);
								if (localized.combine == eCombine.eUse
									&& nkey > 0)
								{
									Rect rectcombi = new Rect(X * 67 + 36, Y * 67 + 36, 26, 26);
									GUI.Label(rectcombi, "", "combi");
								}
								if (localized.korEnchant == eKorEnchant.eUse
									&& (bankItem.iOpt & 0xFFFF) > 1)
								{
									int nCuenchLevle = 0;
									nCuenchLevle = bankItem.iOpt & 0xFFFF;
									nCuenchLevle--;
									Rect rectlevl = new Rect(X * 67, Y * 67 + 55, 25, 12);
									GUI.Label(rectlevl, "+" + nCuenchLevle.ToString(), "enchantlevel");
								}
							}

							//한정
							if (bankItem.serialNumber.IsLimitedEditionItem())
							{
								Rect rect2 = new Rect(X * 67, Y * 67, 62, 62);
								GUI.Label(rect2, "", "limiteded");
							}
						}
						// General items show iOpt as text over their button.
						if (bankItem.ItemType == InventoryManagerScript.sItemType.eItemType_General)
						{
							GUI.Label(new Rect(X * 67, Y * 67, 66, 66), bankItem.iOpt.ToString());
						}

						
					}
					else
					{
						// An empty slot still gets a drag button holding a placeholder item with
						// SlotID ctr, so a drop can target that slot.
						GUIStyle g = mInventoryManagerScript.FFGuiSkin.button;
						bool useremain = true;
						//은행반반
						if (localized.bankhalf == eBankHalf.eBankHalfOn && bHalf && ctr > 100)
						{
							useremain = false;
							g = mInventoryManagerScript.redItemBox;
						}

						if (mInventoryManagerScript.mDraggedControlID > 0)
						{
							// While any drag is active, empty slots are tinted grey, and the tint
							// is reset right after the button is drawn.
							Color mdcBack = new Color(0.7f, 0.7f, 0.7f);
							GUI.backgroundColor = mdcBack;
							mInventoryManagerScript.DragButton(new Rect(X * 67, Y * 67, 66, 66), new GUIContent(""), g,
																new InventoryManagerScript.PlayerInventoryItem(
																	(int)InventoryManagerScript.sItemType.eItemType_Hand,
																	ctr, "", 0, 0, null, InventoryManagerScript.sItemType.eItemType_Hand, 0, 0, false), false, useremain, InventoryManagerScript.sItemType.eItemType_Bank);
							Color etBack = new Color(1, 1, 1);
							GUI.backgroundColor = etBack;
						}
						else
						{
							mInventoryManagerScript.DragButton(new Rect(X * 67, Y * 67, 66, 66), new GUIContent(""), g,
																new InventoryManagerScript.PlayerInventoryItem(
																	(int)InventoryManagerScript.sItemType.eItemType_Hand,
																	ctr, "", 0, 0, null, InventoryManagerScript.sItemType.eItemType_Hand, 0, 0, false), false, useremain, InventoryManagerScript.sItemType.eItemType_Bank);
						}
					}

					// Wraps after column 5; for example ctr 5 is at (5,0) and ctr 6 is at (0,1).
					if (X == 5)
					{
						X = 0;
						Y++;
					}
					else
					{
						X++;
					}
				}

			GUI.EndScrollView();
			
			// Drawn after EndScrollView so the shadow sits over the scrolled content without
			// scrolling with it.
			GUI.Label(BankContentShadowRect, "", shadowStyle);

		}
		GUI.EndGroup();
	}	

	void RenderNpc()
	{
		GUI.BeginGroup(rectBankInfo, infoTexture);
		{
			GUI.Label(rectBankTitle, TextManager.GetStr("VAULT"));
		}
		GUI.EndGroup();
	}

	public void DoGUI()
	{
		// Nothing in DoGUI sets GUI.enabled back to true; each later check can only disable input
		// further for the rest of the pass.
		if(bSend   || GameFrame.bHelp)
		{
			GUI.enabled=false;
		}

		GUI.skin = mInventoryManagerScript.FFGuiSkin;

		GUI.depth = 9;

		// Centers a 1920×1440 backdrop, so on a 1280×720 screen it starts at (-320,-360) and
		// overfills the screen.
		Rect backRect = new Rect((Screen.width-1920)/2, (Screen.height-1440)/2, 1920f, 1440f);
		GUI.DrawTexture(backRect, backFillImage, ScaleMode.StretchToFill);

		// Centers a 1036-pixel-wide span but draws only its left 585 pixels; for a 1920-wide
		// screen, x is 442.
		Rect backRect2 = new Rect((Screen.width-1036) / 2, (Screen.height - 653) / 2, 585f, 653f);
		GUI.DrawTexture(backRect2, backImage, ScaleMode.StretchToFill);

		// Must run before the panel draws, so input stays disabled while the window is still
		// sliding in.
		ScrollWindow ();

		if(mInventoryManagerScript.PopupWindowIsModal)
		{
			GUI.enabled = false;
		}

		if(cnSystemMessageManager.IsSysPopUp() == true  || PopupControll.IsShowPopup() )
		{
			GUI.enabled= false;
		}

		GUI.BeginGroup(BankPanelRect);
		{
			RenderNpc();
			DrawBankItem();
		}
		GUI.EndGroup();
	}

	public void Scroll(float fValue)
	{
		// A positive fValue moves the scroll view up.
		vecScrollPos.y -= fValue;
	}

	/// <summary>
	/// The window's slide-in after ShowWindow: fWindowScroll runs from 0 to 1 at fScrollFos per
	/// second, and the panel takes no input until it arrives. A speed of 0 shows it at once.
	/// </summary>
	void ScrollWindow()
	{
		if (fWindowScroll < 1f)
		{
			fWindowScroll += Time.deltaTime * fScrollFos;
			if (fWindowScroll >= 1f || fScrollFos <= 0f)
				fWindowScroll = 1f;
			else
				GUI.enabled = false;
		}
	}
}
