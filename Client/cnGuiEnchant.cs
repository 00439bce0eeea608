/*
 * Draws the item enchant screen with Unity's immediate-mode GUI. Each OnGUI call lays out the main
 * window first, then paints a full-screen waiting overlay or success overlay on top of it,
 * according to flags on the cnEnchantMode component of the same GameObject. Slot contents are not
 * stored here: every call rebuilds the five slots by searching the inventory manager's
 * PlayerInventoryList for slot types 21 to 25. Text and costs come from public fields that this
 * class only reads. The Preview, Clear, Enchant and success buttons call back into cnEnchantMode.
 * Awake must run before the first OnGUI, because both cached references are used without checks.
 */
using UnityEngine;

public class cnGuiEnchant : MonoBehaviour {

	/// <summary>
	/// When true, OnGUI turns GUI.enabled off for the frame. The window is still drawn but its
	/// controls ignore input.
	/// </summary>
	public bool bSend;

	/// <summary>
	/// Cached in Awake from the same GameObject. It supplies every attached/error flag, the
	/// required material IDs and counts, both NPC cameras, the success item data and the action
	/// methods this GUI calls.
	/// </summary>
	private cnEnchantMode enchantmode;
	
	/// <summary>
	/// Public, but Awake overwrites it through GlobalManager, so any Inspector assignment is
	/// replaced. Its script owns the inventory list, the slot box styles and the drag state that
	/// are read every frame.
	/// </summary>
	public GameObject mInventoryManager;
    private InventoryManagerScript mInventoryManagerScript;
	
	public GUISkin skinCurSkin;
	
	public Texture texEnchantBG;
	/// <summary>
	/// Stretched over the whole screen at 75% alpha behind the waiting and success popups, to dim
	/// the main window.
	/// </summary>
	public Texture texBlackShade;
	
	// Enchant item
	public Texture2D texEnchantItem;
	/// <summary>
	/// Drawn only while the attached item has error 0. Nothing in this class assigns them; they are
	/// shown as they stand.
	/// </summary>
	public string strEnchantItemName;
	public string strEnchantItemDesc;

	// Material needed				
	public Texture texWpnRawItem;
	public string strWpnRawItemName;
	public string strWpnRawItemDesc;
	public Texture texArmorRawItem;
	public string strArmorRawItemName;
	public string strArmorRawItemDesc;
	
	// Help Items				
	public Texture texHelpItem1;
	public string strHelpItemName1;
	public string strHelpItemDesc1;
	public Texture texHelpItem2;
	public string strHelpItemName2;
	public string strHelpItemDesc2;
	
	/// <summary>
	/// strChance is drawn verbatim under CHANCE, and iTaros is drawn as a number under TAROS. Both
	/// appear only when the attached item has error 0.
	/// </summary>
	public string strChance;
	public int iChanceLevel;
	public int iTaros;
						
	/// <summary>
	/// Drawn darkened over a material slot when cnEnchantMode reports that no material of that kind
	/// is needed (ID 0).
	/// </summary>
	public Texture texXMark;
	
	// Enchant success
	public int iEnchantLevel;
	
	// Color
	public Color clrStatSingle;
	public Color clrStatMulti;
	public Color clrStatDefense;
	public Color clrDefault;

	// Enchant waiting
	public Texture texEchantWaitingProgress;

	/// <summary>
	/// Resolves both dependencies once. If cnEnchantMode is not on this GameObject, GetComponent
	/// yields null and the first OnGUI access fails.
	/// </summary>
	void Awake() {
		enchantmode = (cnEnchantMode) GetComponent (typeof(cnEnchantMode));

		mInventoryManager = GlobalManager.GetManager((int)cnEvent.ManagerType.Inventory);
        mInventoryManagerScript = (InventoryManagerScript)mInventoryManager.GetComponent(typeof(InventoryManagerScript));
	}
	
	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// Unity may call this several times per frame (layout, repaint, input). All drawing is
	/// therefore recomputed from current state on each call, and nothing here is cached between
	/// calls.
	/// </summary>
	void OnGUI() {
		GUI.skin = skinCurSkin;
		
		// Each of the conditions below only ever turns GUI.enabled off: a pending request, the
		// help screen, a modal inventory popup, or a system or generic popup. Nothing in OnGUI
		// turns it back on, so they combine as a logical OR.
		if (bSend || GameFrame.bHelp) {
            GUI.enabled = false;
        }
        // Lower depth values are drawn on top in Unity, so this window sits behind GUI scripts
        // that use depth below 9.
        GUI.depth = 9;

        if (mInventoryManagerScript.PopupWindowIsModal) {
			GUI.enabled = false;
		}
		
		if (cnSystemMessageManager.IsSysPopUp() || PopupControll.IsShowPopup()) {
			GUI.enabled = false;
		}

		// The window is drawn before the overlays so that they paint over it within the same call.
		DoEnchantWnd();
		
		// Success
		if (enchantmode.bEnchantSucc) {
			DoEnchantSucc();
		}
		
		// Waiting
		if (enchantmode.bEnchantWaiting) {
			DoEnchantWaiting();
		}
	}
	
	/// <summary>
	/// Draws the whole enchant window inside one group: fixed captions, the five drag slots, the
	/// state-dependent detail text, and three buttons whose availability is derived from
	/// cnEnchantMode flags.
	/// </summary>
	void  DoEnchantWnd() {
		// Enchant window
		Rect Rc = new Rect((Screen.width - 1036)/2, (Screen.height - 653)/2, 585.0f, 653.0f);
		GUI.BeginGroup(Rc);
		Rect RcRegion = new Rect(15.0f, 19.0f, 481.0f, 600.0f);
		GUI.DrawTexture(RcRegion, texEnchantBG);

		// label
		Rect RcLabel = new Rect(28.0f, 28.0f, 299.0f, 16.0f);
		GUI.Label(RcLabel, TextManager.GetStr("ITEM ENCHANT"), "Jeff12LightBlue");
		RcLabel = new Rect(28.0f, 38.0f, 327.0f, 49.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Select an item. We'll display your chance for a successful enchant."), "Cha12Yellow");

		// camera
		RcRegion = new Rect(355.0f, 2.0f, 148.0f, 147.0f);
		// Renders the cNPC camera from cnEnchantMode into the top-right corner of the group.
		AvatarUtil.DrawCamera(RcRegion, enchantmode.cNPC);

		// Enchant item
		RcLabel = new Rect(28.0f, 155.0f, 150.0f, 20.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Item to enchant"), "Cha12Yellow");

		// Material Needed
		RcLabel = new Rect(28.0f, 268.0f, 110.0f, 20.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Items needed"), "Cha12Yellow");

		// Help items
		RcLabel = new Rect(28.0f, 390.0f, 110.0f, 20.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Helping items"), "Cha12Yellow");

		// Chance			
		RcLabel = new Rect(100.0f, 519.0f, 143.0f, 25.0f);
        GUI.Label(RcLabel, TextManager.GetStr("CHANCE"), "Jeff12LightBlueRight");
		
		// Taros
		RcLabel = new Rect(365.0f, 519.0f, 112.0f, 25.0f);
		GUI.Label(RcLabel, TextManager.GetStr("TAROS"), "Jeff12LightBlueRight");
		
		// PII and redBG are reused for each of the five slots below. Every slot is looked up
		// afresh on each call, so inventory changes show up immediately.
		InventoryManagerScript.PlayerInventoryItem PII;
		GUIStyle redBG;

		// Enchant item
        PII = mInventoryManagerScript.PlayerInventoryList.Find((InventoryManagerScript.PlayerInventoryItem _PII) => _PII.iSlotType == 21);
        // Find returns the first entry with slot type 21, or null when the slot is empty. If
        // several entries shared type 21, only the first would be drawn.
        if (PII != null) {
			// Box style precedence: red when EnableEquip rejects the item, otherwise gold for a
			// premium-member serial, otherwise silver for a cash serial, otherwise the plain
			// FFSlot box.
			redBG = mInventoryManagerScript.FFSlot;
			if (!mInventoryManagerScript.EnableEquip((int)PII.ItemType, PII.iID, PII.iOpt, PII.serialNumber)) {
				redBG = mInventoryManagerScript.redItemBox;
			}
			else if (PII.serialNumber.IsPremiumMemberItem())
			{
				redBG = mInventoryManagerScript.goldItemBox;
			}
			else if (PII.serialNumber.IsCashItem())
			{
				redBG = mInventoryManagerScript.silverItemBox;
			}
			
			// A positive mDraggedControlID means an inventory drag is in progress. The occupied
			// slot is then drawn at half alpha, and GUI.color is reset to white afterwards so
			// later controls are not faded.
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Logger.Log("ItemAttached-Drag");

				Color faded = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				GUI.color = faded;
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 189, 64, 64),
					new GUIContent(PII.icon),
					redBG,
					PII, true,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				// The high 16 bits of iOpt are read as a signed short, and any positive value adds
				// the CIcon badge in combine mode eUse. For iOpt = 0x00030005 the high half is 3,
				// so the badge is shown.
				if (localized.combine == eCombine.eUse) {
					short iMinor = (short)(PII.iOpt >> 16);
					if (iMinor > 0) {
						RcLabel = new Rect(64, 225, 26, 26);
						GUI.Label(RcLabel, "", "CIcon");
					}
				}

				// The low 16 bits are displayed minus one as the level badge. A low half of 5
				// prints "+4", and 0 or 1 prints nothing.
				if ((PII.iOpt & 0xFFFF) > 1) {
					int iEnchant = PII.iOpt & 0xFFFF;
					--iEnchant;
					RcLabel = new Rect(28, 241, 25, 12);
					GUI.Label(RcLabel, "+" + iEnchant, "EnchantLevel");
				}

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.color = normal;
			}
			else {
				// Same drawing as the drag branch, but at full opacity.
				Logger.Log("ItemAttached");
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 189, 64, 64),
					new GUIContent(PII.icon),
					redBG,
					PII, true,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				if (localized.combine == eCombine.eUse) {
					short iMinor = (short)(PII.iOpt >> 16);
					if (iMinor > 0) {
						RcLabel = new Rect(64, 225, 26, 26);
						GUI.Label(RcLabel, "", "CIcon");
					}
				}

				if ((PII.iOpt & 0xFFFF) > 1) {
					int iEnchant = PII.iOpt & 0xFFFF;
					--iEnchant;
					RcLabel = new Rect(28, 241, 25, 12);
					GUI.Label(RcLabel, "+" + iEnchant, "EnchantLevel");
				}
			}
		}
		else {
			// For an empty slot, DragButton still gets a placeholder PlayerInventoryItem whose
			// first constructor argument is 21, the same slot type the Find above looks for.
			// During a drag the empty box is tinted to 70% grey, then restored.
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Color darker = new Color(0.7f, 0.7f, 0.7f);
				GUI.backgroundColor = darker;
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 189, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(21, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.backgroundColor = normal;
			}
			else {
				mInventoryManagerScript.DragButton(
					new Rect(28, 189, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(21, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);
			}
		}
		
		// Enchant material : Enchant Crystal
		PII = mInventoryManagerScript.PlayerInventoryList.Find((InventoryManagerScript.PlayerInventoryItem _PII) => _PII.iSlotType == 22);
		// Slot type 22 is the left material position. Unlike the item slot, it always uses the
		// plain FFSlot box and prints the item's iOpt value as text over the icon.
		if (PII != null) {
			redBG = mInventoryManagerScript.FFSlot;
			
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Logger.Log("ItemAttached-Drag");

				Color faded = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				GUI.color = faded;
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 302, 64, 64),
					new GUIContent(PII.icon),
					redBG,
					PII, true,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				RcLabel = new Rect(33, 307, 64, 64);
				GUI.Label(RcLabel, PII.iOpt.ToString());

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.color = normal;
			}
			else {
				Logger.Log("ItemAttached");
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 302, 64, 64),
					new GUIContent(PII.icon),
					redBG,
					PII, true,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				RcLabel = new Rect(33, 307, 64, 64);
				GUI.Label(RcLabel, PII.iOpt.ToString());
			}
		}
		else {
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Color darker = new Color(0.7f, 0.7f, 0.7f);
				GUI.backgroundColor = darker;
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 302, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(22, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.backgroundColor = normal;
			}
			else {
				mInventoryManagerScript.DragButton(
					new Rect(28, 302, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(22, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);
			}
		}

		// Enchant material : Enchant Stone
		PII = mInventoryManagerScript.PlayerInventoryList.Find((InventoryManagerScript.PlayerInventoryItem _PII) => _PII.iSlotType == 23);
		// Slot type 23 is the right material position at x 273. It follows the same pattern as
		// slot 22, with the text offset by 5 pixels.
		if (PII != null) {
			redBG = mInventoryManagerScript.FFSlot;
			
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Logger.Log("ItemAttached-Drag");
				
				Color faded = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				GUI.color = faded;
				
				mInventoryManagerScript.DragButton(
					new Rect(273, 302, 64, 64),
					new GUIContent(PII.icon),
					redBG, 
					PII, true,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);
				
				RcLabel = new Rect(278, 307, 64, 64);
				GUI.Label(RcLabel, PII.iOpt.ToString());

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.color = normal;
			}
			else {
				Logger.Log("ItemAttached");
				
				mInventoryManagerScript.DragButton(
					new Rect(273, 302, 64, 64),
					new GUIContent(PII.icon),
					redBG, 
					PII, true,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				RcLabel = new Rect(278, 307, 64, 64);
				GUI.Label(RcLabel, PII.iOpt.ToString());
			}
		}
		else {
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Color darker = new Color(0.7f, 0.7f, 0.7f);
				GUI.backgroundColor = darker;
				
				mInventoryManagerScript.DragButton(
					new Rect(273, 302, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(23, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.backgroundColor = normal;
			}
			else {
				mInventoryManagerScript.DragButton(
					new Rect(273, 302, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(23, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);
			}
		}

		// Help item 1
			PII = mInventoryManagerScript.PlayerInventoryList.Find((InventoryManagerScript.PlayerInventoryItem _PII) => _PII.iSlotType == 24);
			// Help slots 24 (left) and 25 (right) follow the same drag and empty handling, but
			// have no overlay text.
			if (PII != null) {
				redBG = mInventoryManagerScript.FFSlot;

				if (mInventoryManagerScript.mDraggedControlID > 0) {
					Logger.Log("ItemAttached-Drag");
					
					Color faded = new Color(1.0f, 1.0f, 1.0f, 0.5f);
					GUI.color = faded;
					
					mInventoryManagerScript.DragButton(
						new Rect(28, 425, 64, 64),
						new GUIContent(PII.icon),
						redBG, 
						PII, true,
						true,
						InventoryManagerScript.sItemType.eItemType_General
					);

					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
				}
				else {
					Logger.Log("ItemAttached");
					
					mInventoryManagerScript.DragButton(
						new Rect(28, 425, 64, 64),
						new GUIContent(PII.icon),
						redBG, 
						PII, true,
						true,
						InventoryManagerScript.sItemType.eItemType_General
					);
				}
		}
		else {
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Color darker = new Color(0.7f, 0.7f, 0.7f);
				GUI.backgroundColor = darker;
				
				mInventoryManagerScript.DragButton(
					new Rect(28, 425, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(24, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.backgroundColor = normal;
			}
			else {
				mInventoryManagerScript.DragButton(
					new Rect(28, 425, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(24, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);
			}
		}
		
		// Help item 2
			PII = mInventoryManagerScript.PlayerInventoryList.Find((InventoryManagerScript.PlayerInventoryItem _PII) => _PII.iSlotType == 25);
			if (PII != null) {
				redBG = mInventoryManagerScript.FFSlot;

				if (mInventoryManagerScript.mDraggedControlID > 0) {
					Logger.Log("ItemAttached-Drag");
					
					Color faded = new Color(1.0f, 1.0f, 1.0f, 0.5f);
					GUI.color = faded;
					
					mInventoryManagerScript.DragButton(
						new Rect(273, 425, 64, 64),
						new GUIContent(PII.icon),
						redBG, 
						PII, true,
						true,
						InventoryManagerScript.sItemType.eItemType_General
					);
					
					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
				}
				else {
					Logger.Log("ItemAttached");
					
					mInventoryManagerScript.DragButton(
						new Rect(273, 425, 64, 64),
						new GUIContent(PII.icon),
						redBG, 
						PII, true,
						true,
						InventoryManagerScript.sItemType.eItemType_General
					);
				}
		}
		else {
			if (mInventoryManagerScript.mDraggedControlID > 0) {
				Color darker = new Color(0.7f, 0.7f, 0.7f);
				GUI.backgroundColor = darker;
				
				mInventoryManagerScript.DragButton(
					new Rect(273, 425, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(25, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);

				Color normal = new Color(1.0f, 1.0f, 1.0f);
				GUI.backgroundColor = normal;
			}
			else {
				mInventoryManagerScript.DragButton(
					new Rect(273, 425, 64, 64),
					new GUIContent(""),
					mInventoryManagerScript.FFSlotEmpty,
					new InventoryManagerScript.PlayerInventoryItem(25, 0, "", 0, 0, 0, InventoryManagerScript.sItemType.eItemType_Hand, false), false,
					true,
					InventoryManagerScript.sItemType.eItemType_General
				);
			}
		}

		// Detail text has three states. Attached with error 0 shows everything. Attached with an
		// error and no drag shows the warning covers. Not attached shows only the prompt to pick
		// an item. An error during a drag draws nothing extra.
		if (enchantmode.bItemAttached) {
			if (enchantmode.iEnchantItemError == 0) {
				// Enchant item
				RcLabel = new Rect(100.0f, 192.0f, 100.0f, 60.0f);
				GUI.Label(RcLabel, strEnchantItemName, "Jeff8LightBlueLeft");
				RcLabel = new Rect(100.0f, 219.0f, 380.0f, 40.0f);
				GUI.Label(RcLabel, strEnchantItemDesc, "Cha10SkyBlue");
				
				// Enchant chance
				RcLabel = new Rect(100.0f, 545.0f, 143.0f, 20.0f);
				GUI.Label(RcLabel, strChance, "Cha12YellowRight");
				
				// Need of taros
				RcLabel = new Rect(365.0f, 545.0f, 112.0f, 20.0f);
				GUI.Label(RcLabel, iTaros.ToString(), "Cha12YellowRight");
				
				// Material needed - principal material (blade, orb, armor)
				if (enchantmode.iWpnMaterialNeededID == 0) {
					Color faded = new Color(0.3f, 0.3f, 0.3f);
					GUI.color = faded;
					
					RcRegion = new Rect(29.0f, 303.0f, 62.0f, 62.0f);
					GUI.DrawTexture(RcRegion, texXMark);

					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
				}
				else if (enchantmode.bWpnRawItemAttached) {
					if (enchantmode.iWpnRawItemError == 0) {
						RcLabel = new Rect(100.0f, 304.0f, 100.0f, 60.0f);
						GUI.Label(RcLabel, strWpnRawItemName, "Jeff8LightBlueLeft");
						RcLabel = new Rect(100.0f, 331.0f, 130.0f, 40.0f);
						GUI.Label(RcLabel, strWpnRawItemDesc, "Cha10SkyBlue");
					}
					else {
						RcRegion = new Rect(95.0f, 300.0f, 147.0f, 68.0f);
						GUI.Label(RcRegion, "", "RawCover2");
						RcLabel = new Rect(115.0f, 326.0f, 120.0f, 37.0f);
						GUI.Label(RcLabel, TextManager.GetStr("Item is not enough. Please check again."), "Cha10Blue");
					}
				}
				else {
					Color faded = new Color(0.3f, 0.3f, 0.3f);
					GUI.color = faded;
					
					// An unset or destroyed Texture converts to false, so the hint image is
					// skipped and only the text is drawn.
					if (texWpnRawItem) {
						RcRegion = new Rect(28.0f, 302.0f, 64.0f, 64.0f);
						GUI.DrawTexture(RcRegion, texWpnRawItem);
					}
					
					RcLabel = new Rect(100.0f, 304.0f, 100.0f, 60.0f);
					GUI.Label(RcLabel, strWpnRawItemName, "Jeff8LightBlueLeft");
					RcLabel = new Rect(100.0f, 331.0f, 130.0f, 40.0f);
					GUI.Label(RcLabel, strWpnRawItemDesc, "Cha10SkyBlue");

					// Colour is reset before the count so the required number stays at full
					// brightness over the dimmed hint; for example, iWpnMaterialNeededNum 3 prints
					// "3".
					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
					RcLabel = new Rect(28.0f, 302.0f, 64.0f, 64.0f);
					GUI.Label(RcLabel, enchantmode.iWpnMaterialNeededNum.ToString(), "Jeff40LightBlue");					
				}
				
				// Material needed - second material
				if (enchantmode.iArmorMaterialNeededID == 0) {
					Color faded = new Color(0.3f, 0.3f, 0.3f);
					GUI.color = faded;
					RcRegion = new Rect(274.0f, 303.0f, 62.0f, 62.0f);
					GUI.DrawTexture(RcRegion, texXMark);

					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
				}
				else if (enchantmode.bArmorRawItemAttached) {
					if (enchantmode.iArmorRawItemError == 0) {
						RcLabel = new Rect(345.0f, 304.0f, 100.0f, 60.0f);
						GUI.Label(RcLabel, strArmorRawItemName, "Jeff8LightBlueLeft");
						RcLabel = new Rect(345.0f, 331.0f, 130.0f, 40.0f);
						GUI.Label(RcLabel, strArmorRawItemDesc, "Cha10SkyBlue");
					}
					else {
						RcRegion = new Rect(340.0f, 300.0f, 147.0f, 68.0f);
						GUI.Label(RcRegion, "", "RawCover2");
						RcLabel = new Rect(365.0f, 326.0f, 120.0f, 37.0f);
						GUI.Label(RcLabel, TextManager.GetStr("Item is not enough. Please check again."), "Cha10Blue");
					}
				}
				else {
					Color faded = new Color(0.3f, 0.3f, 0.3f);
					GUI.color = faded;
					
					if (texArmorRawItem) {
						RcRegion = new Rect(273.0f, 302.0f, 64.0f, 64.0f);
						GUI.DrawTexture(RcRegion, texArmorRawItem);
					}
					
					RcLabel = new Rect(345.0f, 304.0f, 100.0f, 60.0f);
					GUI.Label(RcLabel, strArmorRawItemName, "Jeff8LightBlueLeft");
					RcLabel = new Rect(345.0f, 331.0f, 130.0f, 40.0f);
					GUI.Label(RcLabel, strArmorRawItemDesc, "Cha10SkyBlue");

					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
					RcLabel = new Rect(273.0f, 302.0f, 64.0f, 64.0f);
					GUI.Label(RcLabel, enchantmode.iArmorMaterialNeededNum.ToString(), "Jeff40LightBlue");				
				}

				// Help items are optional. When a slot is empty its hint is only dimmed, not
				// blocked, and help items never affect the Enchant button.
				if (enchantmode.bHelpItem1Attached) {	
					RcLabel = new Rect(100.0f, 427.0f, 100.0f, 60.0f);
					GUI.Label(RcLabel, strHelpItemName1, "Jeff8LightBlueLeft");
					RcLabel = new Rect(100.0f, 451.0f, 130.0f, 40.0f);
					GUI.Label(RcLabel, strHelpItemDesc1, "Cha10SkyBlue");
				}
				else {
					Color faded = new Color(0.3f, 0.3f, 0.3f);
					GUI.color = faded;
					
					if (texHelpItem1) {
						RcRegion = new Rect(28.0f, 425.0f, 64.0f, 64.0f);
						GUI.DrawTexture(RcRegion, texHelpItem1);
					}

					RcLabel = new Rect(100.0f, 427.0f, 100.0f, 60.0f);
					GUI.Label(RcLabel, strHelpItemName1, "Jeff8LightBlueLeft");
					RcLabel = new Rect(100.0f, 451.0f, 130.0f, 40.0f);
					GUI.Label(RcLabel, strHelpItemDesc1, "Cha10SkyBlue");

					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
				}
	
				if (enchantmode.bHelpItem2Attached) {
					RcLabel = new Rect(345.0f, 427.0f, 100.0f, 60.0f);
					GUI.Label(RcLabel, strHelpItemName2, "Jeff8LightBlueLeft");
					RcLabel = new Rect(345.0f, 451.0f, 130.0f, 40.0f);
					GUI.Label(RcLabel, strHelpItemDesc2, "Cha10SkyBlue");
				}
				else {
					Color faded = new Color(0.3f, 0.3f, 0.3f);
					GUI.color = faded;
					
					if (texHelpItem2) {
						RcRegion = new Rect(273.0f, 425.0f, 64.0f, 64.0f);
						GUI.DrawTexture(RcRegion, texHelpItem2);
					}

					RcLabel = new Rect(345.0f, 427.0f, 100.0f, 60.0f);
					GUI.Label(RcLabel, strHelpItemName2, "Jeff8LightBlueLeft");
					RcLabel = new Rect(345.0f, 451.0f, 130.0f, 40.0f);
					GUI.Label(RcLabel, strHelpItemDesc2, "Cha10SkyBlue");

					Color normal = new Color(1.0f, 1.0f, 1.0f);
					GUI.color = normal;
				}
			}
			else if (enchantmode.iEnchantItemError != 0 && mInventoryManagerScript.mDraggedControlID <= 0){
				RcRegion = new Rect(100.0f, 190.0f, 385.0f, 68.0f);
				GUI.Label(RcRegion, "", "ItemCover");
				RcLabel = new Rect(142.0f, 200.0f, 325.0f, 46.0f);
				// A newline is supplied as the argument for the %s in the text key, which splits
				// the warning over two lines.
				GUI.Label(RcLabel, TextManager.GetStr("Warning%sThis item cannot be enchanted.", new string[] {"\n"}), "Char12Blue");

				RcRegion = new Rect(16.0f, 266.0f, 479.0f, 237.0f);
				GUI.Label(RcRegion, "", "RawCover");
				RcLabel = new Rect(115.0f, 384.0f, 280.0f, 20.0f);
				GUI.Label(RcLabel, TextManager.GetStr("Please Select Item to Enchant First."), "Char12Blue");
			}
		}
		else {
			// RawCover hides the material and help area until an item is attached.
			RcRegion = new Rect(16.0f, 266.0f, 479.0f, 237.0f);
			GUI.Label(RcRegion, "", "RawCover");
			RcLabel = new Rect(115.0f, 384.0f, 280.0f, 20.0f);
			GUI.Label(RcLabel, TextManager.GetStr("Please Select Item to Enchant First."), "Char12Blue");
		}

		// Preview
		Rect RcButton = new Rect(24.0f, 585.0f, 142.0f, 24.0f);
		// Preview needs an attached item with error 0. Otherwise the button is still drawn, but
		// disabled, so the layout never shifts.
		if (enchantmode.bItemAttached && enchantmode.iEnchantItemError == 0) {
			if (GUI.Button(RcButton, TextManager.GetStr("PREVIEW")))
				enchantmode.Preview();
		}
		else {
			// Saving and restoring GUI.enabled keeps whatever OnGUI decided. The enabled branches
			// simply inherit it, so bSend or a popup still blocks these buttons.
			bool bEnabled = GUI.enabled;
			GUI.enabled = false;
			GUI.Button(RcButton, TextManager.GetStr("PREVIEW"));
			GUI.enabled = bEnabled;
		}

		// Clear
		RcButton = new Rect(185.0f, 585.0f, 142.0f, 24.0f);
		// Clear becomes available as soon as any of the five attached flags is set, and it calls
		// ClearAll with 0.
		if (enchantmode.bItemAttached || enchantmode.bWpnRawItemAttached || enchantmode.bArmorRawItemAttached || enchantmode.bHelpItem1Attached || enchantmode.bHelpItem2Attached) {
			if (GUI.Button(RcButton, TextManager.GetStr("CLEAR")))
				enchantmode.ClearAll(0);
		}
		else {
			bool bEnabled = GUI.enabled;
			GUI.enabled = false;
			GUI.Button(RcButton, TextManager.GetStr("CLEAR"));
			GUI.enabled = bEnabled;
		}

		// Enchant
		bool bCanEnchant = true;
		if (enchantmode.bItemAttached && enchantmode.iEnchantItemError == 0) {
			if (enchantmode.iWpnMaterialNeededID > 0) {
				if (!enchantmode.bWpnRawItemAttached || enchantmode.iWpnRawItemError != 0)
					bCanEnchant = false;
			}
			if (enchantmode.iArmorMaterialNeededID > 0) {
				if (!enchantmode.bArmorRawItemAttached || enchantmode.iArmorRawItemError != 0)
					bCanEnchant = false;
			}
		}
		else {
			bCanEnchant = false;
		}

		RcButton = new Rect(345.0f, 585.0f, 142.0f, 24.0f);
		if (bCanEnchant) {
			if (GUI.Button(RcButton, TextManager.GetStr("ENCHANT")))
				enchantmode.EnchantReady();
		}
		else {
			bool bEnabled = GUI.enabled;
			GUI.enabled = false;
			GUI.Button(RcButton, TextManager.GetStr("ENCHANT"));
			GUI.enabled = bEnabled;
		}

		GUI.EndGroup();
	}
	
	/// <summary>
	/// Forces GUI.enabled on so the overlay is not greyed out by the main window's conditions. It
	/// then dims the screen and shows a progress bar and the cNPC2 camera inside a centred 434x435
	/// group.
	/// </summary>
	private void DoEnchantWaiting() {
		bool bEnabledOriginal = GUI.enabled;
		GUI.enabled = true;
		GUI.depth = 6;

		Color backup = Color.white;
		backup.a = 0.75f;
		GUI.color = backup;

		Rect Rc = new Rect (0, 0, Screen.width, Screen.height);
		GUI.DrawTexture(Rc, texBlackShade);
		GUI.color = Color.white;

        Rc = new Rect((Screen.width - 434) * 0.5f, (Screen.height - 435) * 0.5f, 434.0f, 435.0f);
        GUI.BeginGroup(Rc, "", "EnchantWaiting");

		// Progress bar
		Rect RcProgress = new Rect(12.0f, 386.0f, 414.0f, 13.0f);
		// Width scales linearly with fEnchantTimer divided by 4. A timer of 1 gives 414 * 0.25 =
		// 103.5 pixels, and a timer of 4 gives the full 414.
		RcProgress.width *= enchantmode.fEnchantTimer / 4.0f;
		GUI.DrawTexture(RcProgress, texEchantWaitingProgress);

		// The caption is tinted black, then white is restored so the camera view is drawn with
		// normal colours.
		GUI.color = Color.black;
			
		// Enchanting
		Rect RcLabel = new Rect(25.0f, 20.0f, 170.0f, 22.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Enchanting...."), "Cha12Yellow");

		GUI.color = Color.white;

		Rect RcRegion = new Rect(18.0f, 69.0f, 403.0f, 288.0f);
		AvatarUtil.DrawCamera(RcRegion, enchantmode.cNPC2);
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Applies the same dimming as the waiting overlay, then a centred 352x550 card built from
	/// cnEnchantMode.EnchantItemInfo. The saved GUI.enabled is restored at the end for any GUI
	/// drawn later in the call.
	/// </summary>
	private void DoEnchantSucc() {
		bool bEnabledOriginal = GUI.enabled;
		GUI.enabled = true;
		GUI.depth = 6;
		
		Color backup = Color.white;
		backup.a = 0.75f;
		GUI.color = backup;
		
		Rect Rc = new Rect (0, 0, Screen.width, Screen.height);
		GUI.DrawTexture(Rc, texBlackShade);
		GUI.color = Color.white;
		
        Rc = new Rect((Screen.width - 352) * 0.5f, (Screen.height - 550) * 0.5f, 352.0f, 550.0f);
        GUI.BeginGroup(Rc, "", "CombiSucc");

		// Enchant success
		Rect RcNPC = new Rect(10.0f, 10.0f, 64.0f, 64.0f);
		GUI.Label(RcNPC, "", "CombiNpc");

		// HOORAY!
		Rect RcLabel = new Rect(80.0f, 7.0f, 98.0f, 18.0f);
		GUI.Label(RcLabel, TextManager.GetStr("HOORAY!"), "Jeff12SkyBlue");
		RcLabel = new Rect(80.0f, 28.0f, 250.0f, 36.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Enchant was a success! Your new item is ready and piping hot."), "Cha10LightBlueLeft");
		
		// Enchant new item
		Rect RcTexture = new Rect(38.0f, 102.0f, 60.0f, 60.0f);
		// The icon and the "+" level come from this class's public fields, while the name, level,
		// stats and text come from EnchantItemInfo.
		GUI.DrawTexture(RcTexture, texEnchantItem);
		RcLabel = new Rect(38.0f, 151.0f, 25.0f, 12.0f);
		GUI.Label(RcLabel, "+"+iEnchantLevel.ToString(), "EnchantLevel");
		
		RcLabel = new Rect(106.0f, 101.0f, 201.0f, 25.0f);
		GUI.Label(RcLabel, enchantmode.EnchantItemInfo.Name, "Jeff8LightBlueLeft");	
		
		GUI.color = Color.yellow;
		RcLabel = new Rect(106.0f, 138.0f, 81.0f, 14.0f);
		GUI.Label(RcLabel, TextManager.GetStr("LEVEL ")+enchantmode.EnchantItemInfo.iLevel, "Jeff8LightBlueLeft");	
		GUI.color = Color.white;
		
		RcLabel = new Rect(32.0f, 180.0f, 285.0f, 40.0f);
		GUI.Label(RcLabel, enchantmode.EnchantItemInfo.Description, "Cha10SkyBlue");
		
		// The three ratings are drawn at x 58, 146 and 236, each in its own public tint.
		GUI.color = clrStatSingle;	
		RcLabel = new Rect(58.0f, 305.0f, 59.0f, 14.0f);
		GUI.Label(RcLabel, enchantmode.EnchantItemInfo.iPointRat.ToString(), "Jeff8LightBlue");
		GUI.color = Color.white;
		
		GUI.color = clrStatMulti;	
		RcLabel = new Rect(146.0f, 305.0f, 59.0f, 14.0f);
		GUI.Label(RcLabel, enchantmode.EnchantItemInfo.iGroupRat.ToString(), "Jeff8LightBlue");
		GUI.color = Color.white;
		
		GUI.color = clrStatDefense;	
		RcLabel = new Rect(236.0f, 305.0f, 59.0f, 14.0f);
		GUI.Label(RcLabel, enchantmode.EnchantItemInfo.iDefenseRat.ToString(), "Jeff8LightBlue");
		GUI.color = Color.white;
		
		RcLabel = new Rect(127.0f, 348.0f, 27.0f, 14.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Type"), "Cha10SkyBlue");
		RcLabel = new Rect(120.0f, 368.0f, 34.0f, 14.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Range"), "Cha10SkyBlue");
		RcLabel = new Rect(122.0f, 389.0f, 32.0f, 14.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Rarity"), "Cha10SkyBlue");
		RcLabel = new Rect(66.0f, 408.0f, 88.0f, 14.0f);
		GUI.Label(RcLabel, TextManager.GetStr("Trade Availability"), "Cha10SkyBlue");
		
		Color NormalItemColor = new Color(204.0f, 255.0f, 255.0f);
		GUI.color = NormalItemColor;
		// Values for the Type, Range, Rarity and Trade captions, aligned in a column at x 168. The
		// Range row shows RateOfFire.
		RcLabel = new Rect(168.0f, 348.0f, 115.0f, 14.0f);
		GUI.Label(RcLabel,enchantmode.EnchantItemInfo.TypeName, "Cha10LightBlue");
		RcLabel = new Rect(168.0f, 368.0f, 115.0f, 14.0f);
		GUI.Label(RcLabel,enchantmode.EnchantItemInfo.RateOfFire, "Cha10LightBlue");
		RcLabel = new Rect(168.0f, 388.0f, 115.0f, 14.0f);
		GUI.Label(RcLabel,enchantmode.EnchantItemInfo.Rarity, "Cha10LightBlue");
		RcLabel = new Rect(168.0f, 408.0f, 115.0f, 14.0f);
		GUI.Label(RcLabel,enchantmode.EnchantItemInfo.Trade, "Cha10LightBlue");
		GUI.color = Color.white;
		
		
		Rect RcButton = new Rect(70.0f, 478.0f, 210.0f, 25.0f);
		// Both buttons hand control to cnEnchantMode. The popup stays on screen for as long as
		// enchantmode.bEnchantSucc is true.
		if (GUI.Button(RcButton, TextManager.GetStr("ENCHANT MORE ITEMS")))
			enchantmode.EnchantMoreItem();
	
		RcButton = new Rect(70.0f, 513.0f, 210.0f, 25.0f);
		if (GUI.Button(RcButton, TextManager.GetStr("GO TO MY STUFF")))
			enchantmode.GoToMyStuff();
		
		GUI.EndGroup();
		GUI.enabled = bEnabledOriginal;
	}
}
