/*
 * Shows one cash mall item in a fixed popup: its icon, name, type, price or FREE!, sale price,
 * MEMBERS ONLY flag, description, a close button and a BUY NOW button that hands the purchase to
 * CashmallGUI.TryToBuy. ShowPopup has to run first, because DrawPopup reads the item, the
 * CashmallGUI instance and the styles and rects that ShowPopup sets. The Display* predicates
 * decide from the item's iType, bundle flag and inner item type which details apply. TryOn builds
 * a separate avatar wearing the player's current equipment plus the item (or every item of a
 * bundle), and TryonRender draws it with turn buttons.
 */
using UnityEngine;

public class CashmallPopup : BagicPopup 
{
	public GUISkin skin;
	/// <summary>
	/// The entry being shown, taken from cmg.currentPopupItem in ShowPopup and read by DrawPopup,
	/// every Display* predicate that takes no argument, and TryOn.
	/// </summary>
	CashmallGUI.DisplayItem item;
	[HideInInspector] public cnItemDisplayInfo other;
	public CashmallGUI.GUIelement popupbackground 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemName 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemPrice 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemPriceIcon 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement freeItemPrice 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement salePrice 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement salePriceIcon 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement membersOnly 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement limitedEdition 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemtype 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement icon 					= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement descriptionBar 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement descriptionTextfield 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement onetimeuseTextfield 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement temporaryTextfield 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundleArea 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemBundleBarBlue 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemBundleBarWhite 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemBundleName 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemBundleLevel 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement itemBundleMouseOver   = new CashmallGUI.GUIelement();

	public CashmallGUI.GUIelement bundlePopupIcon 			 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupItemtype 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupItemName 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupItemPrice 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupItemPriceIcon 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupFreeItemPrice 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupSalePrice 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupSalePriceIcon 			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupInformationbar 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupInformationFieldRightLabel = new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement bundlePopupInformationFieldLeftLabel 	= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement informationBar 			  			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement informationFieldRightLabel  			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement informationFieldLeftLabel   			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement rentalInformationBar 					= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement rentalInformationText 				= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement rentalBottomBar 						= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement buynowButton 				  			= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement giftToFriendButton 			 		= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement playerNameTryonLabel					= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement sidebar								= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement sidebarFriends						= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement sidebarFriendsName					= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement buddyList								= new CashmallGUI.GUIelement();
	public CashmallGUI.GUIelement buddyListEntry						= new CashmallGUI.GUIelement();

	/// <summary>
	/// IMGUI keeps no scroll state of its own: BeginScrollView returns the new position, so each
	/// view's position has to be stored between frames.
	/// </summary>
	Vector2 descriptionScrollPos = Vector2.zero;
	Vector2 oneTimeUseScrollPos = Vector2.zero;
	Vector2 bundleAreaScrollPos = Vector2.zero;
	Vector2 temporaryScrollPos = Vector2.zero;
	Vector2 friendsListScrollPos = Vector2.zero;

	/// <summary>
	/// Set by ShowPopup and applied as GUI.depth at the top of DrawPopup.
	/// </summary>
	private int depth;
	/// <summary>
	/// Relative to the popup group, not the screen, because it is drawn inside BeginGroup: x 258
	/// plus width 24 ends at 282, inside the 290-wide window.
	/// </summary>
	private Rect rectClose;
	public GUIStyle close;

	private InventoryManagerScript script;
	private Camera cmOwnAvatar;
	/// <summary>
	/// bShowFriends is cleared by the friends list close button; bTryon is set at the end of TryOn
	/// and cleared by the try-on close button.
	/// </summary>
	private bool bShowFriends=false;
	private bool bTryon=false;
	
	/// <summary>
	/// Turn rate in degrees per second for the try-on avatar; it is scaled by Time.smoothDeltaTime,
	/// so at 50 fps (0.02 s) a held turn button rotates it 0.5 degrees per frame.
	/// </summary>
	float fSpeed = 25.0f;
	public Rect rectTryonRender;
	public Rect rectLeftTurn;
	public Rect rectRightTurn;
	public Rect rectTryonClose;
	public Rect rectFriendsClose;
	public Rect rectTryonBut;
	public Rect rectBuyBut;
	private GUIStyle rightTurn;
	private GUIStyle leftTurn;
	private GUIStyle tryonback;

	private CashmallGUI cmg;
	private cnBuddySystemManager pBuddyMngr;
	
	/// <summary>
	/// Opens on the item that the cash mall screen last clicked (CashmallGUI.currentPopupItem).
	/// </summary>
	public void ShowPopup(int iDepth, InventoryManagerScript inventory)
	{
		depth = iDepth;
		script = inventory;
		// When no CashmallGUI exists, cmg is null and item keeps whatever it held before.
		cmg = Object.FindObjectOfType(typeof(CashmallGUI)) as CashmallGUI;
		if (cmg != null)
			item = cmg.currentPopupItem;
		// its look: the inventory's skin, a 290x470 window over the mall's list (left of where an equipped item's
		// comparison opens): the item's icon, name and kind, its price in points (or FREE!), MEMBERS ONLY, its
		// description, and BUY NOW at its foot
		skin = script.FFGuiSkin;
		popupbackground.style = skin.box;
		// GUIStyle is a reference type, so this chain makes all seven elements share the skin's
		// single label style, and changing one of them changes them all and the skin.
		itemName.style = itemtype.style = itemPrice.style = freeItemPrice.style = salePrice.style = membersOnly.style = icon.style = skin.label;
		// A copy is made here so that turning on word wrap for the description does not also wrap
		// the other labels that share skin.label.
		descriptionTextfield.style = new GUIStyle(skin.label);
		descriptionTextfield.style.wordWrap = true;
		// The close button and BUY NOW share the skin's button style by reference.
		buynowButton.style = close = skin.button;
		// The only rect in screen coordinates; all the rects below are offsets inside it, e.g. the
		// icon at (20, 40) lands at screen (40, 174).
		popupbackground.pos = new Rect(20, 134, 290, 470);
		rectClose = new Rect(258, 8, 24, 24);
		icon.pos = new Rect(20, 40, 64, 64);
		itemName.pos = new Rect(100, 40, 170, 24);
		itemtype.pos = new Rect(100, 68, 170, 20);
		itemPrice.pos = freeItemPrice.pos = new Rect(100, 92, 80, 20);
		salePrice.pos = new Rect(190, 92, 80, 20);
		membersOnly.pos = new Rect(20, 120, 250, 20);
		descriptionTextfield.pos = new Rect(20, 150, 250, 200);
		// 50 plus a width of 190 leaves 50 on the right as well, centring the button in the
		// 290-wide window.
		buynowButton.pos = new Rect(50, 420, 190, 30);
	}

	/// <summary>
	/// The item's facts and BUY NOW, which asks the cash mall to buy it (CashmallGUI.TryToBuy:
	/// the password first).
	/// </summary>
	public override void DrawPopup()
	{
		GUI.depth = depth;
		// Opens a group at the window rect, which clips drawing to it and makes later rects
		// relative to it; the EndGroup at the end of the method must stay paired with it.
		GUI.BeginGroup(popupbackground.pos, popupbackground.style);
		// The close button is handled before anything else is drawn; after HidePopup the rest of
		// this pass still draws the popup.
		UpdateBut();
		GUI.Label(icon.pos, item.Icon, icon.style);
		GUI.Label(itemName.pos, item.Name, itemName.style);
		GUI.Label(itemtype.pos, item.TypeName, itemtype.style);
		// Only a price above zero is printed; 0 (or a negative value) shows the FREE! text in the
		// same spot.
		if (item.CashmallPrice > 0)
			GUI.Label(itemPrice.pos, "" + item.CashmallPrice, itemPrice.style);
		else
			GUI.Label(freeItemPrice.pos, TextManager.GetStr("FREE!"), freeItemPrice.style);
		// The sale price is added at x 190 next to the normal price rather than replacing it.
		if (item.IsOnSale)
			GUI.Label(salePrice.pos, "" + item.SaleCost, salePrice.style);
		if (item.MemberOnly)
			GUI.Label(membersOnly.pos, TextManager.GetStr("MEMBERS ONLY"), membersOnly.style);
		GUI.Label(descriptionTextfield.pos, item.Description, descriptionTextfield.style);
		// GUI.Button reports true only in the pass where the click is released, so TryToBuy runs
		// once per click.
		if (GUI.Button(buynowButton.pos, TextManager.GetStr("BUY NOW"), buynowButton.style))
		{
			SoundUtil.ButtonSound();
			cmg.TryToBuy();
		}
		GUI.EndGroup();
	}

	void DisplayFriendsList()
	{
		GUI.BeginGroup(sidebarFriends.pos, sidebarFriends.style);
			GUI.Label(sidebarFriendsName.pos, TextManager.GetStr("FRIENDS LIST"), sidebarFriendsName.style);
			
			if (GUI.Button(rectFriendsClose, "", close))
			{
				bShowFriends = false;
			}

			// The content is as tall as all rows or the view, whichever is more: 12 entries of
			// height 20 give 240 inside a 200-high view, so it scrolls; 19 pixels of width are
			// kept back for the vertical scrollbar, which the last argument always shows.
			friendsListScrollPos = GUI.BeginScrollView(
				buddyList.pos, 
				friendsListScrollPos, 
				new Rect(0, 0, buddyList.pos.width - 19, Mathf.Max(buddyList.pos.height, (pBuddyMngr.m_iBuddyListNum * buddyListEntry.pos.height)) ), 
				false, 
				true);

				// One row for each of the m_iBuddyListNum buddy entries, each one entry height
				// below the last.
				for (int iLoop = 0; iLoop < pBuddyMngr.m_iBuddyListNum; iLoop++)
				{
					// Rows are stacked by index: row n starts at n times the entry height, in
					// scroll-view coordinates.
					Rect testRect = new Rect(0, iLoop * buddyListEntry.pos.height, buddyList.pos.width - 19, buddyListEntry.pos.height);
					GUI.Button(testRect, pBuddyMngr.m_sBuddyList[iLoop].szFirstName + " " + pBuddyMngr.m_sBuddyList[iLoop].szLastName, buddyListEntry.style);	

				}

			GUI.EndScrollView();

		GUI.EndGroup();
	}
	

	void UpdateBut()
	{
		if (GUI.Button(rectClose, "", close))
		{
			PopupControll.HidePopup(this);
			SoundUtil.ButtonSound();
		}
	}
	/// <summary>
	/// Temporary items are the same set as booster items, so this returns DisplayBoosterType.
	/// </summary>
	bool DisplayTemporary()
	{
		return DisplayBoosterType();
	}


	bool DisplayBundleValue()
	{
		// Reads the current item, unlike the predicates below that test the DisplayItem they are
		// given.
		return item.IsBundle;
	}

	/// <summary>
	/// True only for a positive stack count; 0 hides the stack count.
	/// </summary>
	bool DisplayStackCount()
	{
		return (item.StackCount > 0);
	}

	/// <summary>
	/// One-time-use items are the same set as the inner type 3 test in DisplayNanotype.
	/// </summary>
	bool DisplayOneTimeUse()
	{
		return DisplayNanotype();
	}

	bool DisplayRental()
	{
		// An empty rental period string means the item is not a rental.
		return (item.RentalPeriod != "");
	}

	bool DisplaySpeed(CashmallGUI.DisplayItem di)
	{
		// True only for iType 10 when the item is not a bundle.
		if (di.iType == 10 && !di.IsBundle)
		{
			return true;
		}
		return false;
	}

	bool DisplayRarity(CashmallGUI.DisplayItem di)
	{
		// True for iType 0 through 6 and 10 on non-bundle items; iType 7 is left out here but is
		// included in the next two tests.
		if ((di.iType == 0 || di.iType == 1 || di.iType == 2 || di.iType == 3 
			|| di.iType == 4 || di.iType == 5 || di.iType == 6 || di.iType == 10) 
			&& !di.IsBundle)
		{
			return true;
		}
		return false;
	}
	
	bool DisplayTradeAvailability(CashmallGUI.DisplayItem di)
	{
		// True for iType 0 through 7 and 10 on non-bundle items, the same set as DisplayItemtype.
		if ((di.iType == 0 || di.iType == 1 || di.iType == 2 || di.iType == 3 
			|| di.iType == 4 || di.iType == 5 || di.iType == 6 || di.iType == 7 
			|| di.iType == 10) 
			&& !di.IsBundle)
		{
			return true;
		}
		return false;
	}
	
	bool DisplayItemtype(CashmallGUI.DisplayItem di)
	{
		// Same test as DisplayTradeAvailability: iType 0 through 7 or 10, and not a bundle.
		if ((di.iType == 0 || di.iType == 1 || di.iType == 2 || di.iType == 3 
			|| di.iType == 4 || di.iType == 5 || di.iType == 6 || di.iType == 7 
			|| di.iType == 10) 
			&& !di.IsBundle)
		{
			return true;
		}
		return false;
	}

	
	bool DisplayNanotype()
	{
		// Needs both the outer iType 7 and the inner type 3 from item.gie.
		if (item.iType == 7 && item.gie.m_iItemType == 3)
		{
			return true;
		}
		return false;
	}

	bool DisplayBoosterType()
	{
		// Outer iType 7 with any inner type from 11 to 14.
		if (item.iType == 7 && (item.gie.m_iItemType == 11 || item.gie.m_iItemType == 12 
			|| item.gie.m_iItemType == 13 || item.gie.m_iItemType == 14))
		{
			return true;
		}
		return false;
	}
	
	bool DisplayArmorValue(CashmallGUI.DisplayItem di)
	{
		// The DamageEvent casts are only the numbers 1, 2 and 3, so this is true for non-bundle
		// items of iType 1 to 3.
		if ((di.iType == (int) DamageEvent.Corruption_Tie || di.iType == (int) DamageEvent.Corruption_Win 
			|| di.iType == (int) DamageEvent.Corruption_Lose) && !di.IsBundle)
		{
			return true;
		}
		return false;
	}
	
	bool DisplayWeaponValues(CashmallGUI.DisplayItem di)
	{
		// AvatarType.eMOB is 0, so only non-bundle items of iType 0 qualify.
		if (di.iType == (int) AvatarType.eMOB && !di.IsBundle)
		{
			return true;
		}
		return false;
	}

	void TryOn()
	{
		sPCStyle sStyle = script.status.GetStyle();
		cnAvatarStatus status = script.status;
		
		// Any earlier try-on avatar is destroyed so each call starts from a new object; Unity's
		// overloaded bool test on the next check then sees it as missing and creates it.
		if (OwnAvatar != null)
		{
			Object.Destroy(OwnAvatar);
			OwnAvatar = null;
		}

		if (!OwnAvatar)
		{
			OwnAvatar = new GameObject("OwnUserAvatar");
			OwnAvatar.AddComponent(typeof(cnAvatarStatus));
		}
		
		cnAvatarStatus cnAvatarTry = OwnAvatar.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		// Slots 0 to 6 are copied from the player's live status so the try-on avatar starts in
		// their current outfit before the item is put on.
		cnAvatarTry.iEquipSlot[2] 	= status.iEquipSlot[2];
		cnAvatarTry.iEquipSlot[1] 	= status.iEquipSlot[1];
		cnAvatarTry.iEquipSlot[3] 	= status.iEquipSlot[3];
		cnAvatarTry.iEquipSlot[0] 	= status.iEquipSlot[0];
		cnAvatarTry.iEquipSlot[6] 	= status.iEquipSlot[6];
		cnAvatarTry.iEquipSlot[5] 	= status.iEquipSlot[5];
		cnAvatarTry.iEquipSlot[4] 	= status.iEquipSlot[4];
		
		// Each bundled item writes the slot that its type maps to, so when two items share a slot
		// the later one in bundledItems wins.
		if (item.IsBundle)
		{
			foreach (CashmallGUI.DisplayItem di in item.bundledItems)
			{
				// The high 16 bits of iOpt hold an alternate item id; when combining is on and
				// that field of the bundled item is nonzero it replaces its iID.
				if (localized.combine == eCombine.eUse && ((di.iOpt >> 16) & 0xffff) > 0)
				{
					cnAvatarTry.iEquipSlot[(int) AvatarUtil.GetItemTypeToSlotNumber(di.iType)] = di.iOpt >> 16;
				}
				else
				{
					cnAvatarTry.iEquipSlot[(int) AvatarUtil.GetItemTypeToSlotNumber(di.iType)] = di.iID;
				}
			}
		}
		else
		{
			if (localized.combine == eCombine.eUse && ((item.iOpt >> 16) & 0xffff) > 0)
			{
				// For example, iOpt 0x00050003 gives 5 from its high 16 bits, so slot gets 5
				// instead of the item's iID.
				cnAvatarTry.iEquipSlot[(int) AvatarUtil.GetItemTypeToSlotNumber(item.iType)] = item.iOpt >> 16;
			}
			else
			{
				cnAvatarTry.iEquipSlot[(int) AvatarUtil.GetItemTypeToSlotNumber(item.iType)] = item.iID;
			}
		}
		
		// Called only after every slot is filled, so the look is built from the final equipment.
		cnAvatarTry.SetLook(sStyle);
				
		cnAvatarTry.Model.animation.wrapMode = WrapMode.Loop;
		
		// Placed far below the origin; the try-on camera is aimed at it through SetAvatar below.
		OwnAvatar.transform.position = new Vector3(0, -2000, 0);
		
		cmOwnAvatar = script.cmTryOn;
		cnSimpleCharRenderCamera test = cmOwnAvatar.GetComponent(typeof(cnSimpleCharRenderCamera)) as cnSimpleCharRenderCamera;
		test.Distance = 2.2f;
		test.SetAvatar(OwnAvatar.transform);

		cmOwnAvatar.enabled = false;
		bTryon = true;
		
		// Bullet_Status values are 0 to 3: 0 and 1 play stand1, 2 pistolstand1, 3 riflestand1, 4
		// rocketstand1, and any other value falls back to stand1.
		if (cnAvatarTry.iAniStyle == (int) Bullet_Status.Move)
		{
			cnAvatarTry.Model.animation.Play("stand1");	
		}
		else if (cnAvatarTry.iAniStyle == (int) Bullet_Status.End)
		{
			cnAvatarTry.Model.animation.Play("stand1");		
		}
		else if (cnAvatarTry.iAniStyle == (int) Bullet_Status.Hide)
		{
			cnAvatarTry.Model.animation.Play("pistolstand1");			
		}
		else if (cnAvatarTry.iAniStyle == (int) Bullet_Status.Start)
		{
			cnAvatarTry.Model.animation.Play("riflestand1");		
		}
		else if (cnAvatarTry.iAniStyle == 4)
		{
			cnAvatarTry.Model.animation.Play("rocketstand1");		
		}
		else
		{
			cnAvatarTry.Model.animation.Play("stand1");			
		}
	}
	
	void TryonRender()
	{
		// The sidebar group makes the render, close and turn rects relative to sidebar.pos.
		GUI.BeginGroup(sidebar.pos, sidebar.style);
		script.RenderTryOn(rectTryonRender);
		
		if (GUI.Button(rectTryonClose, "", close))
		{
			bTryon = false;
		}
		// RepeatButton stays true in every pass while held, so the avatar keeps turning about Y by
		// fSpeed times smoothDeltaTime degrees; the other button turns it the opposite way.
		if (GUI.RepeatButton(rectLeftTurn, "", rightTurn))
		{
			OwnAvatar.transform.Rotate(0, Time.smoothDeltaTime * fSpeed, 0.0f);
		}
		if (GUI.RepeatButton(rectRightTurn, "", leftTurn))
		{
			OwnAvatar.transform.Rotate(0, Time.smoothDeltaTime * (-fSpeed), 0.0f);
		}

		// draw player name on top of try on window
		GUI.Label(playerNameTryonLabel.pos, cmg.characterInfo.character_nameString, playerNameTryonLabel.style);
		GUI.EndGroup();
	}
}
