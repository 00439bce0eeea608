/*
 * Shows a Unity IMGUI popup for an equipped item: its icon frame, name, level, description, stat
 * values, rental expiry and info table, with a close button and, for most popup types, an unequip
 * button. ShowPopup must run first, because it fills the item info and inventory script that
 * DrawPopup reads each frame. DrawPopup draws everything inside two nested groups and calls
 * UpdateBut for the buttons. The unequip button goes through SendEquip, which asks the user
 * container for a target slot and then forwards the unequip event.
 */
using UnityEngine;
using System;

public partial class UnequipPopup : BagicPopup
{
	public GUISkin skin;
	public Rect rectWindow;
	public Rect rect;
	public Rect rectEquipInfo;
	public Rect rectIcon;
	public Rect rectName;
	public Rect rectLevel;
	public Rect rectComment;
	public Rect rectClose;
	public Rect rectStatus;
	public Rect rectAccuracy;
	public Rect rectPower;
	public Rect rectDefense;
	public Rect rectDodge;
	public Rect rectAccuracyVal;
	public Rect rectPowerVal;
	public Rect rectDefenseVal;
	public Rect rectDodgeVal;
	public Rect rentalLabel;
	public Rect rentalInfo;
	public Rect rectOneLabel;
	public Rect rectGroupLabel;
	public Rect rectDefenseLabel;
	public Rect rectInfo;
	public Rect rectType;
	public Rect rectRate;
	public Rect rectRarity;
	public Rect rectTrade;
	public Rect rectTypeVal;
	public Rect rectRateVal;
	public Rect rectRarityVal;
	public Rect rectTradeVal;
	public Rect rectTrashBut;
	public Rect rectUnEquipBut;
	public Color colorGreen;
	public Color colorRed;
	public Color colorW;
	
	/// <summary>
	/// Per-stat text colors, reset and set by ValueColor and read in DrawPopup.
	/// </summary>
	private Color colorAcc;
	private Color colorPow;
	private Color colorDef;
	private Color colorDod;

	public GUIStyle window;
	public GUIStyle equipinfo;

	/// <summary>
	/// Display data for the clicked item, filled by ShowPopup; DrawPopup reads it with no null
	/// check.
	/// </summary>
	private cnItemDisplayInfo info;
	private GUIStyle close;
	private GUIStyle Trash;
	private GUIStyle centerLabel;
	private GUIStyle centerLabelYellow;
	private GUIStyle rightLabel;
	private GUIStyle leftLabel;
	private GUIStyle redBox;
	private GUIStyle goldItemBox;
	private GUIStyle silverItemBox;
	/// <summary>
	/// Inventory manager passed in as the third popup argument; gives the equip check and the icon
	/// frame styles.
	/// </summary>
	private InventoryManagerScript script;

	void ValueColor()
	{
		// Every stat starts at colorW, so stats stay neutral for item types outside the checked
		// range and for zero values.
		colorDod = colorAcc = colorPow = colorDef = colorW;

		// Only item types from Hand through Back in enum order get colored stats; the sign of each
		// rating picks green or red.
		if (mClickItem.ItemType >= InventoryManagerScript.sItemType.eItemType_Hand && mClickItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back)
		{
			cnItemDisplayInfo tempInfo = new cnItemDisplayInfo();
			tempInfo.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);

			if (tempInfo.iPointRat > 0)
			{
				colorAcc = colorGreen;
			}else if (tempInfo.iPointRat < 0)
			{
				colorAcc = colorRed;
			}

			if (tempInfo.iGroupRat > 0)
			{
				colorPow = colorGreen;
			}else if (tempInfo.iGroupRat < 0)
			{
				colorPow = colorRed;
			}

			if (tempInfo.iDefenseRat > 0)
			{
				colorDef = colorGreen;
			}else if (tempInfo.iDefenseRat < 0)
			{
				colorDef = colorRed;
			}
		}
	}

	/// <summary>
	/// bEquip true builds a target slot from the item type, while false asks the user container for
	/// a free slot before sending an unequip.
	/// </summary>
	void SendEquip(bool bEquip, int iEquipOpt)
	{
		if(bEquip)
		{
			int Slot = (int)mClickItem.ItemType;

			if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)	// 탈것은 특별 슬롯에 넣지만 실제 착용 부위는 Vehicle이 아니다.
			{
				Slot = (int)csDefines.EQUIP_SLOT_VEHICLE;
			}

			// Any positive option sends the item to the backup weapon slot, overriding both the
			// item type slot and the vehicle slot.
			if(iEquipOpt > 0)
				Slot = (int)InventoryManagerScript.sItemType.eItemType_BackupWeapon;

			cnEvent _Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
			cnEvent.SendEvent(_Event, 1, mClickItem.SlotID, 0, Slot, mClickItem);
		}
		else
		{
			// The receiving handler writes the chosen slot back into the event; it is read through
			// _Event[0] after SendEvent returns.
			cnEvent _Event = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.ReceiveSlot, 6);
			cnEvent.SendEvent(_Event, 1, 0);

			int forUnequip = (int)_Event[0];

			// A negative result means no slot was given, so no unequip event is sent.
			if(forUnequip > -1)
			{
				_Event = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 1);
				cnEvent.SendEvent(_Event, 0, mClickItem.SlotID, 1, forUnequip, mClickItem);
			}
		}
	}

	void UpdateBut()
	{
		if(GUI.Button(rectClose, "", close))
		{
			PopupControll.HidePopup(this);
			SoundUtil.ButtonSound();
		}

		// For popup type 8 the unequip button is not drawn, so only the close button is offered.
		if(popupType != 8)
		{
			if(GUI.Button(rectUnEquipBut, TextManager.GetStr("UNEQUIP")))
			{
				SendEquip(false, 0);
				PopupControll.HidePopup(this);
				SoundUtil.ButtonSound();
			}
		}
	}

	public override void DrawPopup ()
	{
		// The current skin is saved and restored at the end so other GUI code keeps its own skin.
		GUISkin g_temp = GUI.skin;
		GUI.skin = skin;

		GUIStyle AlignCenter = new GUIStyle(GUI.skin.GetStyle("label"));
		AlignCenter.alignment = TextAnchor.MiddleCenter;

		GUI.depth = depth; // 깊이

		GUI.BeginGroup(rectWindow, window);

		Color alpha = GUI.color;
		GUI.color = Color.black;
		Rect rectEquip = new Rect(10f, -2f, 100f, 20f);
		GUI.Label(rectEquip, TextManager.GetStr("Equipped"));
		GUI.color = alpha;

		if(mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
		{
			GUI.Label(rectEquipInfo, "", equipinfo);
		}

		// The inner group is 15 pixels shorter than the window; a 300 pixel window gives a 285
		// pixel content area.
		rect.height = rectWindow.height - 15;
		GUI.BeginGroup(rect);
		{
			// Equipable slot types and vehicles get a red frame when EnableEquip fails; other
			// types skip that check. Otherwise premium items get gold, cash items silver, and the
			// rest the default slot frame.
			if ((mClickItem.ItemType <= InventoryManagerScript.sItemType.eItemType_Back) || mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				if (!script.EnableEquip((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt, mClickItem.serialNumber))
				{
					GUI.Label(rectIcon, "", redBox);
				}
				else
				{
					if (mClickItem.serialNumber.IsPremiumMemberItem())
					{
						GUI.Label(rectIcon, "", script.goldItemBox);
					}
					else if (mClickItem.serialNumber.IsCashItem())
					{
						GUI.Label(rectIcon, "", script.silverItemBox);
					}
					else
					{
						GUI.Label(rectIcon, "", script.FFSlot);
					}
				}
			}
			else
			{
				if (mClickItem.serialNumber.IsPremiumMemberItem())
				{
					GUI.Label(rectIcon, "", script.goldItemBox);
				}
				else if (mClickItem.serialNumber.IsCashItem())
				{
					GUI.Label(rectIcon, "", script.silverItemBox);
				}
				else
				{
					GUI.Label(rectIcon, "", script.FFSlot);
				}
			}

			GUI.DrawTexture(rectIcon, info.Icon);

			if ((int)mClickItem.ItemType <= (int)InventoryManagerScript.sItemType.eItemType_Back)
			{
				// The upper 16 bits of iOpt hold the combine count, read as a signed short; values
				// of 0x8000 and above go negative and show no badge.
				int combiniteItemsCount = (short)((mClickItem.iOpt >> 16) & 0xFFFF);
				if (localized.combine == eCombine.eUse)
				{
					if (combiniteItemsCount > 0)
					{
						Rect rect3 = new Rect(rectIcon.x + 36, rectIcon.y + 36, 26, 26);
						GUI.Label(rect3, "", "combi");
						Logger.Log("Combined item 2 CreateType is " + mClickItem.serialNumber.CreateType.ToString());
					}
				}
				if (localized.korEnchant == eKorEnchant.eUse)
				{
					// The lower 16 bits hold the enchant value, shown one less: iOpt 0x00030004
					// has combine count 3 and shows "+3".
					int enchantNum = mClickItem.iOpt & 0xFFFF;
					if (enchantNum > 1)
					{
						enchantNum = enchantNum - 1;
						Rect rect6 = new Rect(rectIcon.x, rectIcon.y + 55, 25, 12);
						GUI.Label(rect6, "+" + enchantNum.ToString(), "enchantlevel");
					}
				}
			}

			if (mClickItem.serialNumber.IsLimitedEditionItem())
			{
				Rect limitedItemImageRect = new Rect(rectIcon.x, rectIcon.y, 62, 62);
				GUI.Label(limitedItemImageRect, "", "limiteded");
			}

			GUI.Label(rectName, info.Name);

			// GUI.color carries over between labels, so each block sets it before drawing and
			// resets it afterward.
			Color textColor = new Color(1, 1, 0);

			GUI.color = textColor;
			GUI.Label(rectLevel, TextManager.GetStr("Level") + " " + info.iLevel.ToString());

			Color textColor2 = new Color(1, 1, 1);
			GUI.color = textColor2;
			GUI.Label(rectComment, info.Description, leftLabel);

			if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				GUI.color = colorAcc;
				GUI.Label(rectOneLabel, info.iPointRat.ToString(), AlignCenter);

				GUI.color = colorPow;
				GUI.Label(rectGroupLabel, info.iGroupRat.ToString(), AlignCenter);

				GUI.color = colorDef;
				GUI.Label(rectDefenseLabel, info.iDefenseRat.ToString(), AlignCenter);

				GUI.color = colorW;
			}

			if (mClickItem.iTimeLimit > 0)
			{
				GUI.Label(rentalLabel, TextManager.GetStr("RENTAL PERIOD"));

				System.DateTime unixStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
				System.DateTime timeLimit = unixStartTime.AddSeconds(mClickItem.iTimeLimit);

				String strExpiredDate = "";
				String strExpiredDate2 = null;

				// With outward popup type 3, iTimeLimit is a duration: 90061 seconds reads as 1
				// day 1 hour 1 minute 1 second, and zero parts are left out.
				if (mInout == eInout.eOut && popupType == 3)
				{
					strExpiredDate = "Expires: ";
					System.TimeSpan diffTime = timeLimit - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

					if (diffTime.Days > 0)
					{
						strExpiredDate += diffTime.Days + TextManager.GetStr(" DAYS ");
					}
					if (diffTime.Hours > 0)
					{
						strExpiredDate += diffTime.Hours + TextManager.GetStr(" HOURS ");
					}
					if (diffTime.Minutes > 0)
					{
						strExpiredDate += diffTime.Minutes + TextManager.GetStr(" MINUTES ");
					}
					if (diffTime.Seconds > 0)
					{
						strExpiredDate += diffTime.Seconds + TextManager.GetStr(" SECONDS");
					}
					strExpiredDate += TextManager.GetStr("\nFrom time of purchase");
				}
				else
				{
					// Otherwise iTimeLimit is seconds since 1970, treated as UTC by ToLocalTime
					// because its kind is unspecified, and printed as a local date and time.
					System.DateTime localTime = timeLimit.ToLocalTime();
					strExpiredDate = "Expires " + localTime.ToString("MMMM d, yyyy");
					strExpiredDate2 = " At " + localTime.ToString("hh:mm tt ") + TimeZoneName(localTime);
				}
				// When strExpiredDate2 is null, string concatenation treats it as empty, so only
				// the first line shows.
				GUI.Label(rentalInfo, strExpiredDate + "\n" + strExpiredDate2, centerLabelYellow);
			}

			GUI.Label(rectInfo, TextManager.GetStr("INFO"));

			Color textColor3 = new Color(0.78f, (float)1, (float)1);
			GUI.color = textColor3;

			GUI.Label(rectType, TextManager.GetStr("Type"), rightLabel);
			// Vehicles use the rate row for speed, taken from the vehicle item table by the item
			// ID.
			if (mClickItem.ItemType != InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				GUI.Label(rectRate, TextManager.GetStr("Range"), rightLabel);
			}
			else
			{
				GUI.Label(rectRate, TextManager.GetStr("Speed"), rightLabel);
			}
			GUI.Label(rectRarity, TextManager.GetStr("Rarity"), rightLabel);
			GUI.Label(rectTrade, TextManager.GetStr("Trade Availability"), rightLabel);

			GUI.color = Color.white;
			GUI.Label(rectTypeVal, info.TypeName, centerLabel);
			if (mClickItem.ItemType == InventoryManagerScript.sItemType.eItemType_Vehicle)
			{
				ItemElement elem = (ItemElement)(TableContainer.GetTableData((int)TableContainer.TableObject.VehicleItemTable, 0, info.iID));
				GUI.Label(rectRateVal, elem.m_iUp_runSpeed + " Class", centerLabel);
			}
			else
			{
				// The color choice compares against the localized text, so it follows whatever
				// TextManager returns for the current language.
				if (info.RateOfFire == TextManager.GetStr("N/A"))
				{
					GUI.color = Color.blue;
					GUI.Label(rectRateVal, info.RateOfFire, centerLabel);
					GUI.color = Color.white;
				}
				else
				{
					GUI.Label(rectRateVal, info.RateOfFire, centerLabel);
				}
			}
			GUI.Label(rectRarityVal, info.Rarity, centerLabel);
			if (info.Trade == TextManager.GetStr("Not tradable"))
			{
				GUI.color = Color.red;
				GUI.Label(rectTradeVal, info.Trade, centerLabel);
				GUI.color = Color.white;
			}
			else
			{
				GUI.color = Color.green;
				GUI.Label(rectTradeVal, info.Trade, centerLabel);
				GUI.color = Color.white;
			}

			// Buttons are drawn inside the inner group, so their rectangles are relative to that
			// group.
			UpdateBut();
		}
		// The two EndGroup calls close the inner group and then the window group, matching the
		// BeginGroup order.
		GUI.EndGroup();
		GUI.EndGroup();

		GUI.skin = g_temp;
	}

	public override void ShowPopup(int iUiMode, int iPopupType, eInout inout, Rect Pos, int iDepth, params object[] arrO)
	{
		// The base call runs first so the popup state it sets is in place before the item info is
		// built.
		base.ShowPopup(iUiMode, iPopupType, inout, Pos, iDepth, arrO);
		info = ItemInfo();
		script = Arg<InventoryManagerScript>(arrO, 2);
		// The saved window rectangle is placed relative to the position passed in, so its layout
		// values stay unchanged.
		rectWindow = At(rectWindow, Pos);
	}
}
