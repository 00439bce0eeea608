/*
 * Runs the in-game cash shop window inside Unity's immediate-mode GUI. ShowWindow starts the
 * category download and then the hot-sellers item download; DoGUI draws the tabs, the scrolling
 * item rows and the categories dropdown each frame. Both downloads share the isLoading flag, so
 * one waits until the other finishes. Clicking a row stores it in currentPopupItem, which the
 * purchase path (TryToBuy, TryReallyToBuy, PurchaseItem) reads through GetUrl. The persistState
 * machine ensures the inventory is reloaded only after the player was saved to the server before a
 * purchase.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public partial class CashmallGUI : MonoBehaviour{
	/// <summary>
	/// One skinned GUI piece: Start fills style from the skin by styleName, and pos is its layout
	/// rectangle inside the shop group.
	/// </summary>
	[Serializable]
	public class GUIelement{
		[HideInInspector]
		public GUIStyle style;
		public Rect pos;
		public string styleName;
	}
	/// <summary>
	/// One top-level category from the categories feed; its subCategories array is filled from that
	/// node's child elements, in document order.
	/// </summary>
	public class Category{
		public String name;
		public SubCategory[] subCategories; 
	}
	/// <summary>
	/// link is a path relative to the shop base URL; LoadSelectionItems appends ".xml" to it before
	/// downloading.
	/// </summary>
	public class SubCategory{
		public string id;
		public string link;
		public string name;
	}
	/// <summary>
	/// One shop row built by ParsePublishedItem; bundles also carry the parsed contents in
	/// bundledItems.
	/// </summary>
	public class DisplayItem : cnItemDisplayInfo
	{
		
		public string rarityString;
		public string levelString;
		/// <summary>
		/// Price actually charged: the sale price when the item is on sale, otherwise the normal
		/// cost.
		/// </summary>
		public int CashmallPrice = 0;
		public bool MemberOnly = false;
		/// <summary>
		/// On sale this holds the normal cost, drawn with a cross-over texture next to the charged
		/// price; otherwise 0.
		/// </summary>
		public int SaleCost = 0;
		public bool IsOnSale = false;
		public bool IsBundle = false;
		public bool LimitedEdition = false;
		public bool LastChance = false;
		public bool IsRecommended = false;
		public int ActivePeriod = 0;
		public int StackCount = 0;
		public int BoostAmount = 0;
		
		
		/// <summary>
		/// DisplayItem entries added by ParseBundledItem, one per bundle_item child that has a
		/// bundle element.
		/// </summary>
		public ArrayList bundledItems = new ArrayList();
		
		public string bundleID = "";
		public string RentalPeriod = "";
		public string StatOrStyleString = "";
		public string CategoryName = "";
		public string SubcategoryName = "";
	}
	

		
	public GUISkin skin;
	public Texture backFillImage;
	public Texture bundleIcon;
	private Vector2 scrollPos;
	/// <summary>
	/// Rows of the current selection as DisplayItem; replaced with an empty list when a new
	/// selection starts loading.
	/// </summary>
	public ArrayList items;
	private cnCashmallMode cashmallMode;
	private InventoryManagerScript mInventoryManagerScript;
	/// <summary>
	/// Vertical distance between rows; each row's element rectangles are shifted down by row index
	/// times this value.
	/// </summary>
	public int itemRowHeight;
	
	
	public GUIelement  currentCategory = new GUIelement();
	public GUIelement  currentCategorySelection = new GUIelement();
	public GUIelement  loading = new GUIelement();
	
	public GUIelement  background = new GUIelement();
	public GUIelement  itembar = new GUIelement();
	public GUIelement  itemPrice = new GUIelement();
	public GUIelement	freeItemPrice = new GUIelement();
	public Texture 		onSaleCrossOverTexture;
	public GUIelement 	salePrice = new GUIelement();
	public GUIelement  itemCategory = new GUIelement();
	public GUIelement  itemName = new GUIelement();
	public GUIelement  itemType = new GUIelement();
	
	public GUIelement  hotSellersButton = new GUIelement();
	public GUIelement  viewAllButton = new GUIelement();
	public GUIelement  CategoriesButton = new GUIelement();
	public GUIelement  list = new GUIelement();
	public GUIelement  catagoriesDropdownOne = new GUIelement();
	public GUIelement  catagoriesDropdownOneButtonOne = new GUIelement();
	public GUIelement  catagoriesDropdownOneButtonTwo = new GUIelement();
	public GUIelement  catagoriesDropdownTwo = new GUIelement();
	public GUIelement  catagoriesDropdownTwoButtonOne = new GUIelement();
	public GUIelement  lastChance = new GUIelement();
	public GUIelement  onSale = new GUIelement();
	public GUIelement  limitedEdition = new GUIelement();
	public GUIelement  membersOnly = new GUIelement();
	public GUIelement  advertisment = new GUIelement();
	public GUIelement  scrollViewBackground = new GUIelement();
	public GUIelement  itemIcon = new GUIelement();
	public GUIelement  membersonlyicon = new GUIelement();
	public GUIelement  itemStackCount = new GUIelement();
	public Rect gotoStuffButton;
	public Rect testrect;
	/// <summary>
	/// Tab states drawn as toggles in DoGUI; hot sellers starts true because ShowWindow loads hot
	/// sellers first.
	/// </summary>
	private bool hotSellersButtonPressed = true;
	private bool viewAllButtonPressed;
	private bool CategoriesButtonPressed;
	private bool SubCatagoriesSelected;
	/// <summary>
	/// Stays false until a key or click hides the advertisement overlay; nothing here sets it back
	/// to false.
	/// </summary>
	private bool haveDisplayedAdvertisment;
	/// <summary>
	/// Shared by LoadCategories and LoadSelectionItems: each waits while it is set, so only one
	/// shop download runs at a time.
	/// </summary>
	private bool isLoading;
	private String currentCategoryText = "";
	private string categoriesUrl = "items/categories";
	public Category[] categories;
	
	/// <summary>
	/// Purchase cycle: TryReallyToBuy moves from PersistRequested to PlayerPersisted,
	/// ReloadInventoryRoutine moves to ReloadRequested, then back to NotPersisting.
	/// </summary>
	private enum PersistState
	{
		NotPersisting,
		PersistRequested,
		PlayerPersisted,
		ReloadRequested,
	}
	
	/// <summary>
	/// Finds the collaborating components once and resolves every GUIelement style from the skin;
	/// DoGUI needs skin and these styles set before it runs.
	/// </summary>
	void Start(){
		
		cashmallMode = (cnCashmallMode)GetComponent(typeof(cnCashmallMode));
		loginMode = (CnLoginMode)FindObjectOfType(typeof(CnLoginMode));
		
		charSelection = (CnCharSelectionMode)FindObjectOfType(typeof(CnCharSelectionMode));
		
		confirmPassword = (ConfirmPasswordGUI) FindObjectOfType(typeof(ConfirmPasswordGUI));
		
		userContainer = (UserContainer) FindObjectOfType(typeof(UserContainer));
		
		GameObject ShopContainer = GlobalManager.GetManager(11);
		mInventoryManagerScript = (InventoryManagerScript)ShopContainer.GetComponent(typeof(InventoryManagerScript));
		
		scrollViewBackground.style = skin.GetStyle(scrollViewBackground.styleName);
		advertisment.style = skin.GetStyle(advertisment.styleName);
		membersOnly.style = skin.GetStyle(membersOnly.styleName);
		currentCategory.style = skin.GetStyle(currentCategory.styleName);
		currentCategorySelection.style = skin.GetStyle(currentCategorySelection.styleName);
		
		
			
		loading.style = skin.GetStyle(loading.styleName);
		background.style = skin.GetStyle(background.styleName);
		
		itembar.style		= skin.GetStyle(itembar.styleName);
		itemPrice.style		= skin.GetStyle(itemPrice.styleName);
		freeItemPrice.style	= skin.GetStyle(freeItemPrice.styleName);
		salePrice.style 	= skin.GetStyle(salePrice.styleName);
		itemCategory.style	= skin.GetStyle(itemCategory.styleName);
		itemName.style		= skin.GetStyle(itemName.styleName);
		itemType.style		= skin.GetStyle(itemType.styleName);
		
		hotSellersButton.style	= skin.GetStyle(hotSellersButton.styleName);
		viewAllButton.style		= skin.GetStyle(viewAllButton.styleName);
		CategoriesButton.style	= skin.GetStyle(CategoriesButton.styleName);
		list.style				= skin.GetStyle(list.styleName);
		
		catagoriesDropdownOne.style					= skin.GetStyle(catagoriesDropdownOne.styleName);
		catagoriesDropdownTwo.style					= skin.GetStyle(catagoriesDropdownTwo.styleName);
		catagoriesDropdownOneButtonOne.style		= skin.GetStyle(catagoriesDropdownOneButtonOne.styleName);
		catagoriesDropdownOneButtonTwo.style		= skin.GetStyle(catagoriesDropdownOneButtonTwo.styleName);
		catagoriesDropdownTwoButtonOne.style		= skin.GetStyle(catagoriesDropdownTwoButtonOne.styleName);
		
		lastChance.style 		= skin.GetStyle(lastChance.styleName);
		onSale.style 			= skin.GetStyle(onSale.styleName);
		limitedEdition.style	= skin.GetStyle(limitedEdition.styleName);
		itemIcon.style			= skin.GetStyle(itemIcon.styleName);
		membersonlyicon.style	= skin.GetStyle(membersonlyicon.styleName);
		itemStackCount.style	= skin.GetStyle(itemStackCount.styleName);
	}
	
	/// <summary>
	/// Starting LoadCategories first lets it set isLoading before its first yield, so the
	/// hot-sellers coroutine started next waits until the categories are in. Missing textures are
	/// reloaded here, which restores what FreeAssets dropped.
	/// </summary>
	public void 	ShowWindow (){
		StartCoroutine(LoadCategories());
		OnHotSellers (); 
		
		characterInfo = (CnGuiCharacter_info) FindObjectOfType(typeof(CnGuiCharacter_info));
		
		if(backFillImage == null){
			backFillImage = (Texture) AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png",typeof(Texture));
		}
		
		if(bundleIcon == null){
			bundleIcon = (Texture) AssetLoader.Load("Icons/generalitemicon_79.png",typeof(Texture));
		}
		
		cnFirstUseSysManager.CheckCondition( 74 );
		
	}
	
	
	/// <summary>
	/// Waits for any running download, then fetches base URL + selectionUrl + ".xml" and adds each
	/// published_item child through ParsePublishedItem. Items are rebuilt into a new list, and
	/// DoGUI shows the loading label until isLoading clears.
	/// </summary>
	private IEnumerator LoadSelectionItems(string selectionUrl){
		
		while(isLoading){
			yield return 0;
		}
		
		// Counted per selection: ParsePublishedItem and ParseBundledItem increase it for each item
		// or bundled item they drop.
		failedLoading = 0;
		
		isLoading = true;
		items = new ArrayList();
		
		Logger.Log("Cashmall item load start "+CnLoginMode.strCashmallBaseUrl+selectionUrl+".xml");
		
		WWW www2 = new WWW(CnLoginMode.strCashmallBaseUrl+selectionUrl+".xml");
		
		yield return www2;
		
		XmlDocument doc2=new XmlDocument();
		doc2.XmlResolver = null;
		doc2.LoadXml(www2.data);
		XmlNode topNode2 = doc2.DocumentElement;
		
		XmlNode statusNode = topNode2.SelectSingleNode("status").SelectSingleNode("code");
		// On any status other than SUCCESS the list stays empty and the shop shows no rows.
		if(statusNode.InnerText == "SUCCESS"){
			Logger.Log("XML Load Success");
			XmlNode itemsNode = topNode2.SelectSingleNode("items");
			if(itemsNode != null){
				for(int i = 0; i < itemsNode.ChildNodes.Count; i++){
					
					if(itemsNode.ChildNodes[i].Name == "published_item"){
						ParsePublishedItem(itemsNode.ChildNodes[i]);
					}
				}
			}
			Logger.Log("Created "+items.Count+" Items");
		}
		Logger.Log("Cashmall load finish  - failed loading "+failedLoading);
		isLoading = false;
	}
	
	/// <summary>
	/// Any exception while reading an item, such as a missing element, drops just that item, logs
	/// it and counts it in failedLoading.
	/// </summary>
	void ParsePublishedItem(XmlNode currentItem){
		try{
			DisplayItem item = new DisplayItem();
			
			// The "0" prefix makes empty text parse as 0: "" becomes "0" and "25" becomes "025",
			// which is 25.
			item.SetData(Convert.ToInt32("0"+currentItem.SelectSingleNode("item_type_id").InnerText),Convert.ToInt32("0"+currentItem.SelectSingleNode("item_key").InnerText),0);
			
			int normalCost = Convert.ToInt32("0"+currentItem.SelectSingleNode("cost").InnerText);
			int saleCost = Convert.ToInt32("0"+currentItem.SelectSingleNode("sale_cost").InnerText);
			
			// Example: cost 100 and sale_cost 80 give IsOnSale true, CashmallPrice 80 and SaleCost
			// 100; sale_cost 0 gives CashmallPrice 100 and SaleCost 0.
			item.IsOnSale		= saleCost>0;
			item.CashmallPrice	= !item.IsOnSale ? normalCost : saleCost;
			item.SaleCost		= !item.IsOnSale ? 0 : normalCost;
			
			// Flags are true whenever the element has any text at all, so even "0" counts as true.
			item.MemberOnly			= currentItem.SelectSingleNode("is_members_only").InnerText.Length>0;
			item.IsRecommended		= currentItem.SelectSingleNode("is_recommended").InnerText.Length>0;
			item.IsBundle			= currentItem.SelectSingleNode("is_bundle").InnerText.Length>0;
			item.LimitedEdition		= currentItem.SelectSingleNode("is_limited_edition").InnerText.Length>0;
			item.LastChance			= currentItem.SelectSingleNode("is_last_chance").InnerText.Length>0;
			
			item.RentalPeriod		= currentItem.SelectSingleNode("rental_period").InnerText;
		
			item.ActivePeriod		= currentItem.SelectSingleNode("active_period") != null ? Convert.ToInt32(currentItem.SelectSingleNode("active_period").InnerText):0;
			item.StackCount			= currentItem.SelectSingleNode("stack_quantity") != null ? Convert.ToInt32("0"+currentItem.SelectSingleNode("stack_quantity").InnerText):0;
			
			SetStatOrStyleString(currentItem, item);
		
			// A category_family whose category has an empty parent_id gives the top category name,
			// any other gives the subcategory; a later family overwrites an earlier one.
			for(int i = 0; i < currentItem.ChildNodes.Count;i++){
				if(currentItem.ChildNodes[i].Name == "category_family" && currentItem.ChildNodes[i].SelectSingleNode("category") != null){
					if(currentItem.ChildNodes[i].SelectSingleNode("category").SelectSingleNode("parent_id").InnerText.Length == 0){
						item.CategoryName = currentItem.ChildNodes[i].SelectSingleNode("category").SelectSingleNode("name").InnerText;
					}else{
						item.SubcategoryName = currentItem.ChildNodes[i].SelectSingleNode("category").SelectSingleNode("name").InnerText;
					}
				}
			}
			
			// Bundles take their name, description, level and id from the XML directly and use the
			// shared bundle icon; the stat or style label is cleared so the row shows the level
			// instead.
			if(item.IsBundle){
				item.Icon		= bundleIcon;
				item.Description= currentItem.SelectSingleNode("description").InnerText;
				item.Name		= currentItem.SelectSingleNode("name").InnerText;
				
				item.StatOrStyleString = "";
				item.levelString	= currentItem.SelectSingleNode("level").InnerText;
				item.rarityString	= "";
				item.bundleID		= currentItem.SelectSingleNode("id").InnerText;
				
				for(int i = 0; i < currentItem.ChildNodes.Count;i++){
					if(currentItem.ChildNodes[i].Name == "bundle_item" && currentItem.ChildNodes[i].SelectSingleNode("bundle") != null){
						ParseBundledItem(currentItem.ChildNodes[i].SelectSingleNode("bundle"), item);
					}
				}
			} else if(currentItem.SelectSingleNode("stats") != null && currentItem.SelectSingleNode("stats").SelectSingleNode("boost") != null){
				item.BoostAmount = Convert.ToInt32("0"+currentItem.SelectSingleNode("stats").SelectSingleNode("boost").SelectSingleNode("value").InnerText);
			}
			
			items.Add(item);
			
			
		}catch(Exception e){
			failedLoading ++;
			Logger.Log(e.ToString());
		}
	}
	
	/// <summary>
	/// Sets a label only for a level-0 "style" item or a higher-level "stat" item; any other
	/// combination leaves the string empty, and DrawItemBar then shows a level line.
	/// </summary>
	void SetStatOrStyleString(XmlNode currentItem, DisplayItem item){
		if(item.iLevel == 0 && currentItem.SelectSingleNode("special_item").InnerText == "style"){
			item.StatOrStyleString = TextManager.GetStr("STYLE ITEM");
		}else if(item.iLevel > 0 && currentItem.SelectSingleNode("special_item").InnerText == "stat"){			
			item.StatOrStyleString = TextManager.GetStr("STAT ITEM");			
		}
	}
	
	/// <summary>
	/// A bundled entry that fails to parse is only counted in failedLoading, not logged; the bundle
	/// itself is still listed.
	/// </summary>
	void ParseBundledItem(XmlNode currentItem, DisplayItem bundle){
		try{
			DisplayItem item = new DisplayItem();
			
			item.SetData(Convert.ToInt32("0"+currentItem.SelectSingleNode("item_type_id").InnerText),Convert.ToInt32("0"+currentItem.SelectSingleNode("item_key").InnerText),0);
			SetStatOrStyleString(currentItem, item);
			bundle.bundledItems.Add(item);
			
			
		}catch{
			failedLoading ++;
		}
	}
	
	/// <summary>
	/// Fetches the category tree (this URL gets no ".xml" suffix) and rebuilds categories. Each
	/// child of categories becomes a Category from its name attribute; each of its children becomes
	/// a SubCategory from the id and link attributes plus its trimmed first text child.
	/// </summary>
	private IEnumerator LoadCategories(){
		
		while(isLoading){
			yield return 0;
		}
		
		isLoading = true;		
		
		WWW www2 = new WWW(CnLoginMode.strCashmallBaseUrl+categoriesUrl);
		
		yield return www2;
		
		XmlDocument doc2=new XmlDocument();
		doc2.XmlResolver = null;
		doc2.LoadXml(www2.data);
		XmlNode topNode2 = doc2.DocumentElement;
		
		XmlNode statusNode = topNode2.SelectSingleNode("status").SelectSingleNode("code");
		if(statusNode.InnerText == "SUCCESS"){
			Logger.Log("XML Load Success");
			XmlNode catagoriesNode = topNode2.SelectSingleNode("categories");
			categories = new Category[catagoriesNode.ChildNodes.Count];
			for(int i = 0; i < catagoriesNode.ChildNodes.Count; i ++){
				XmlNode itemNode = catagoriesNode.ChildNodes[i];
				Category category = new Category();
				category.name = itemNode.Attributes.GetNamedItem("name").Value;
				category.subCategories = new SubCategory[itemNode.ChildNodes.Count];
				
				for(int j = 0; j < itemNode.ChildNodes.Count; j ++){
					XmlNode subCat = itemNode.ChildNodes[j];
					SubCategory sc = new SubCategory();
					sc.id = subCat.Attributes.GetNamedItem("id").Value;
					sc.link = subCat.Attributes.GetNamedItem("link").Value;
					sc.name = subCat.FirstChild.Value.Trim();
					category.subCategories[j] = sc;
				}
				categories[i] = category;
			}
		}
		isLoading = false;
	}
	
	/// <summary>
	/// tal is the row index inside the scroll view: every element rectangle is shifted down by tal
	/// * itemRowHeight, so with a row height of 80 row 3 is drawn 240 pixels lower.
	/// </summary>
	private void DrawItemBar(DisplayItem di, int tal){
		
		int y = tal*itemRowHeight;
		
		Rect itembarRect = new Rect(itembar.pos.x, itembar.pos.y+y, itembar.pos.width, itembar.pos.height);
		
		
		// The whole row is a button; clicking it records the item for the purchase path and opens
		// popup 2 with the inventory manager.
		if(GUI.Button(itembarRect,"",itembar.style)){
			
			GameObject ShopContainer = GlobalManager.GetManager(11);
			InventoryManagerScript mInventoryManagerScript = (InventoryManagerScript)ShopContainer.GetComponent(typeof(InventoryManagerScript));
							
			
			currentPopupItem = di;
			PopupControll.Popup( 2, mInventoryManagerScript );
		
			// For single items, looks for an equipped inventory item in the matching slot to show
			// a comparison popup; type 10 is compared against slot 8, and type 7 skips the
			// comparison for the gie item types listed below.
			if(!di.IsBundle){
				int slotType = di.iType;
				if(slotType == 10){
					slotType = 8;
					cnFirstUseSysManager.CheckCondition( 69 );
				}
				
				bool skipCompare = false;
				if(slotType == 7){
					if(di.gie.m_iItemType == 3){
						skipCompare = true;
					}
					if(di.gie.m_iItemType == 11 || di.gie.m_iItemType == 12 || di.gie.m_iItemType == 13 || di.gie.m_iItemType == 14){
						skipCompare = true;
					}
				}
				
				if(!skipCompare){
					// Only inventory entries with iSlotType 0 that are equipped and have the same
					// SlotID are compared; with no match no comparison popup opens.
					InventoryManagerScript.PlayerInventoryItem equippedItem = mInventoryManagerScript.PlayerInventoryList.Find(inventoryItem => inventoryItem.iSlotType == 0 && inventoryItem.IsEquipped && inventoryItem.SlotID == slotType);
					if(equippedItem != null){
						mInventoryManagerScript.mClickItem = new InventoryManagerScript.PlayerInventoryItem( 0,0,di.Name,0,0,null,(InventoryManagerScript.sItemType)di.iType, di.iID,0,false);
						Rect popupRect = new Rect(-1,-1,0,0);
						PopupControll.SecondPopup( 0, 2, popupRect, 2, eInout.eIn, new object[]{ equippedItem, mInventoryManagerScript.ownstatus, mInventoryManagerScript } );
					}
				}
			}
		}
		
		if(di.MemberOnly){
			Rect itemIconRect = new Rect(membersonlyicon.pos.x, membersonlyicon.pos.y+y, membersonlyicon.pos.width, membersonlyicon.pos.height);
			GUI.Label(itemIconRect,di.Icon,membersonlyicon.style);
		}else{
			Rect itemIconRect = new Rect(itemIcon.pos.x, itemIcon.pos.y+y, itemIcon.pos.width, itemIcon.pos.height);
			GUI.Label(itemIconRect,di.Icon,itemIcon.style);
			
		}
		
		
		// Stack size is drawn as, for example, "x5" only when the feed gave a stack_quantity above
		// zero.
		if(di.StackCount > 0){
			Rect stackRect = new Rect(itemStackCount.pos.x, itemStackCount.pos.y+y, itemStackCount.pos.width, itemStackCount.pos.height);
			GUI.Label(stackRect,"x"+di.StackCount,itemStackCount.style);
		}
				
		
		// A charged price of 0 or less shows the localized free label in its own style instead of
		// a number.
		if(di.CashmallPrice > 0){			
			Rect itemPriceRect = new Rect(itemPrice.pos.x, itemPrice.pos.y+y, itemPrice.pos.width, itemPrice.pos.height);
			GUI.Label(itemPriceRect,""+di.CashmallPrice,itemPrice.style);
		}else{
			Rect itemPriceRect = new Rect(freeItemPrice.pos.x, freeItemPrice.pos.y+y, freeItemPrice.pos.width, freeItemPrice.pos.height);
			GUI.Label(itemPriceRect,TextManager.GetStr("FREE!"),freeItemPrice.style);
		}
		
		
		Rect nameRect = new Rect(itemName.pos.x, itemName.pos.y+y, itemName.pos.width, itemName.pos.height);
		GUI.Label(nameRect,di.Name,itemName.style);
		
		Rect categoryRect = new Rect(itemCategory.pos.x, itemCategory.pos.y+y, itemCategory.pos.width, itemCategory.pos.height);
		GUI.Label(categoryRect,di.CategoryName+" / "+di.SubcategoryName,itemCategory.style);
		
		// Rows of type 7 show no type line; all others show either the stat or style label or
		// "Level" with the item level, or the feed's level text for bundles.
		if(di.iType != 7)
		{
		if(di.StatOrStyleString.Length > 0){
			Rect typeRect = new Rect(itemType.pos.x, itemType.pos.y+y, itemType.pos.width, itemType.pos.height);
			GUI.Label(typeRect, di.StatOrStyleString ,itemType.style);
			
		}if(di.StatOrStyleString.Length == 0){
			Rect typeRect = new Rect(itemType.pos.x, itemType.pos.y+y, itemType.pos.width, itemType.pos.height);
			GUI.Label(typeRect, "Level "+(!di.IsBundle ? ""+di.iLevel:di.levelString) ,itemType.style);
			
		}
		}		
		
		
		if(di.MemberOnly){
			Rect membersOnlyRect = new Rect(membersOnly.pos.x, membersOnly.pos.y+y, membersOnly.pos.width, membersOnly.pos.height);
			GUI.Label( membersOnlyRect,"",membersOnly.style);
		}
		
		
		// The sale price label is right-aligned: measuring its text lets the rectangle end at the
		// salePrice right edge, so with x 300, width 60 and a text width of 24 it starts at 336.
		Vector2 saleTextWidth = salePrice.style.CalcSize(new GUIContent(""+di.SaleCost)); 
		float saleWidth = saleTextWidth.x;
		
		if(di.IsOnSale){
			
			Rect saleRect = new Rect(salePrice.pos.x+salePrice.pos.width-saleWidth, salePrice.pos.y+y, saleWidth, salePrice.pos.height);
		
			GUI.Label(saleRect,""+di.SaleCost,salePrice.style);
		}
		//salePrice
		Rect onSaleCrossOverRect = new Rect(salePrice.pos.x+salePrice.pos.width-saleWidth-4,salePrice.pos.y+y+2,saleWidth+8,salePrice.pos.height);
		if(di.IsOnSale)
		{
			// Converts the cross-over position from scroll content into visible coordinates by
			// subtracting scrollPos.y; the texture is drawn only when that point and a point one
			// limitedEdition height below it both lie inside the visible list area.
			Rect testRect = new Rect(0, 0, scrollViewRect.width, scrollViewRect.height);
			Vector2 pointTest = new Vector2(onSaleCrossOverRect.x, onSaleCrossOverRect.y-scrollPos.y);
			
			if(testRect.Contains(pointTest))
			{
				Rect testRectTwo = new Rect(0, 0, scrollViewRect.width, scrollViewRect.height);
				Vector2 pointTestTwo = new Vector2(onSaleCrossOverRect.x, onSaleCrossOverRect.y-scrollPos.y+limitedEdition.pos.height);
				
				if(testRectTwo.Contains(pointTestTwo))
				{
				
					GUI.DrawTexture( onSaleCrossOverRect,onSaleCrossOverTexture );
				}
			}
		}	
		
		if(di.IsOnSale){
			Rect onsaleRect = new Rect(onSale.pos.x, onSale.pos.y+y, onSale.pos.width, onSale.pos.height);
			GUI.Label(onsaleRect,"",onSale.style);
		}
		
		if(di.LimitedEdition){
			Rect limitedEditionRect = new Rect(limitedEdition.pos.x, limitedEdition.pos.y+y, limitedEdition.pos.width, limitedEdition.pos.height);
			GUI.Label(limitedEditionRect,"",limitedEdition.style);
		}
		
		
		if(di.LastChance){
			
			
			Rect lastChanceRect = new Rect(lastChance.pos.x, lastChance.pos.y+y, lastChance.pos.width, lastChance.pos.height);
			GUI.Label(lastChanceRect,"",lastChance.style);
		
		}
		
		
		
	}
	
	/// <summary>
	/// Applies mouse-wheel scrolling when the mouse is over the shop window rectangle, the same one
	/// DoGUI computes.
	/// </summary>
	public void DoUpdate(){
		Rect windowRect = new Rect(Screen.width*.5f-background.pos.x, Mathf.Floor((Screen.height-background.pos.y )*.5f), background.pos.width, background.pos.height);
		
		if(windowRect.Contains(Input.mousePosition) && GUI.enabled)
		{
			// The wheel value is clamped to [-1, 1] and scaled by 4000 per second, so 0.1 at 60
			// frames per second moves the list about 6.7 pixels; subtracting makes a positive
			// wheel value scroll up.
			float mouseScroll = Mathf.Clamp(ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseScrollWheel), -1f, 1f);
			
			mouseScroll *= 4000f * Time.deltaTime;
			
			scrollPos.y -= mouseScroll;
		}
	}
	
	
	
	
	/// <summary>
	/// Called from DoGUI every frame the advertisement is showing; while any key or mouse button is
	/// held it schedules the hide 0.2 seconds later.
	/// </summary>
	private void Advertisment(int i){
		if(Input.anyKey){
			Invoke("HideAdvertisment",0.2f);
		}
	}
	private void HideAdvertisment(){
		haveDisplayedAdvertisment = true;
	}
	
	
	/// <summary>
	/// Clears the category caption and switches the tab toggles before loading; the download itself
	/// waits behind any running load.
	/// </summary>
	void OnHotSellers(){
		currentCategoryText = "";
		
		hotSellersButtonPressed = true;
		viewAllButtonPressed = false;
		StartCoroutine(LoadSelectionItems("items/index/hot_sellers"));
	}
	
	void OnViewAll(){
		currentCategoryText = "";
		
		hotSellersButtonPressed = false;
		viewAllButtonPressed = true;
		StartCoroutine(LoadSelectionItems("items/all"));
	}
	
	
	
	/// <summary>
	/// Opens the dropdown as GUI window 0 at pos with the list rectangle's size and an empty style;
	/// the int overload draws its contents.
	/// </summary>
	void DrawCatagories(Vector2 pos){
		
		int ID = 0;
		
		Rect popUpRect = new Rect(pos.x, pos.y, list.pos.width, list.pos.height);
		
		GUI.Window(ID,popUpRect,DrawCatagories,"",new GUIStyle());
		
	
	}
	
	/// <summary>
	/// The categories window: a button per category and, beside them, the chosen category's
	/// subcategories; a subcategory loads its items.
	/// </summary>
	void DrawCatagories(int windowID){
		GUI.Label(catagoriesDropdownOne.pos, "", catagoriesDropdownOne.style);
		Rect r = catagoriesDropdownOneButtonOne.pos;
		for(int i = 0; i < categories.Length; i++){
			GUIStyle style = i == categorySelection ? catagoriesDropdownOneButtonTwo.style : catagoriesDropdownOneButtonOne.style;
			if(GUI.Button(new Rect(r.x, r.y + i * r.height, r.width, r.height), categories[i].name, style)){
				categorySelection = i;
			}
		}
		// Returns early when the stored selection is out of range, for example after FreeAssets
		// replaced categories with an empty array.
		if(categorySelection >= categories.Length || categories[categorySelection].subCategories == null)
			return;
		SubCategory[] subs = categories[categorySelection].subCategories;
		GUI.Label(catagoriesDropdownTwo.pos, "", catagoriesDropdownTwo.style);
		r = catagoriesDropdownTwoButtonOne.pos;
		for(int j = 0; j < subs.Length; j++){
			if(GUI.Button(new Rect(r.x, r.y + j * r.height, r.width, r.height), subs[j].name, catagoriesDropdownTwoButtonOne.style)){
				// Picking a subcategory closes the dropdown, clears both tab toggles and loads
				// that subcategory's link.
				currentCategoryText = categories[categorySelection].name + " / " + subs[j].name;
				hotSellersButtonPressed = false;
				viewAllButtonPressed = false;
				CategoriesButtonPressed = false;
				SubCatagoriesSelected = true;
				StartCoroutine(LoadSelectionItems(subs[j].link));
			}
		}
	}
	
	/// <summary>
	/// Draws the shop from cnCashmallMode.OnGUI: the hot sellers, all items and categories tabs,
	/// the current selection, its items and the way back to the inventory.
	/// </summary>
	public void DoGUI(){
		GUI.depth = 10;
		GUI.skin = skin;
		if(backFillImage != null){
			// The back image is a 1920 by 1440 rectangle centered on the screen, so on smaller
			// screens its origin is negative.
			GUI.DrawTexture(new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440), backFillImage, ScaleMode.ScaleToFit);
		}
		// The same window rectangle that DoUpdate scrolls in.
		Rect windowRect = new Rect(Screen.width*.5f-background.pos.x, Mathf.Floor((Screen.height-background.pos.y )*.5f), background.pos.width, background.pos.height);
		GUI.BeginGroup(windowRect, "", background.style);
		
		// A tab reacts only when it is clicked while off; clicking the active tab reloads nothing.
		if(GUI.Toggle(hotSellersButton.pos, hotSellersButtonPressed, TextManager.GetStr("HOT SELLERS"), hotSellersButton.style) && !hotSellersButtonPressed){
			OnHotSellers();
		}
		if(GUI.Toggle(viewAllButton.pos, viewAllButtonPressed, TextManager.GetStr("VIEW ALL"), viewAllButton.style) && !viewAllButtonPressed){
			OnViewAll();
		}
		CategoriesButtonPressed = GUI.Toggle(CategoriesButton.pos, CategoriesButtonPressed, TextManager.GetStr("CATEGORIES"), CategoriesButton.style);
		GUI.Label(currentCategory.pos, currentCategoryText, currentCategory.style);
		
		// Stored each frame so DrawItemBar can test the cross-over position against the visible
		// list size.
		scrollViewRect = scrollViewBackground.pos;
		GUI.Label(scrollViewRect, "", scrollViewBackground.style);
		if(isLoading){
			GUI.Label(loading.pos, TextManager.GetStr("LOADING"), loading.style);
		}else if(items != null){
			// Content height is one itemRowHeight per item; the width is 16 pixels narrower than
			// the view, leaving room for the vertical scrollbar.
			scrollPos = GUI.BeginScrollView(scrollViewRect, scrollPos, new Rect(0, 0, scrollViewRect.width - 16, items.Count * itemRowHeight));
			for(int i = 0; i < items.Count; i++){
				DrawItemBar((DisplayItem)items[i], i);
			}
			GUI.EndScrollView();
		}
		
		if(GUI.Button(gotoStuffButton, TextManager.GetStr("GO TO MY STUFF"))){
			OnGoToStuff();
		}
		// Drawn after the list and the button so the dropdown window lies over them.
		if(CategoriesButtonPressed && categories != null){
			DrawCatagories(new Vector2(CategoriesButton.pos.x, CategoriesButton.pos.y + CategoriesButton.pos.height));
		}
		GUI.EndGroup();
		
		// The advertisement covers the shop until a key or click (Advertisment).
		if(!haveDisplayedAdvertisment){
			GUI.Label(advertisment.pos, "", advertisment.style);
			Advertisment(0);
		}
	}
	
	/// <summary>
	/// Leaves the shop: starts an inventory reload if a purchase persisted the player, exits the
	/// shop mode, hides popups and sends the events that switch the main frame and run the
	/// inventory's vehicle first-use check.
	/// </summary>
	void OnGoToStuff(){
		ReloadInventory();
		cashmallMode.Exit();

		PopupControll.HideAll();

		cnEvent tevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);

		cnEvent.SendEvent(tevent, 7);
		tevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		cnEvent.SendEvent(tevent, 2);
		cnFirstUseSysManager.CheckCondition( 3 );

		tevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.CheckVehicleFirstuse);
		cnEvent.SendEvent(tevent);
	}
	
	/// <summary>
	/// Drops loaded data and textures; categories becomes an empty array rather than null, so DoGUI
	/// still opens the dropdown but draws no entries. ShowWindow loads the textures again.
	/// </summary>
	public void FreeAssets(){
		
		categories = new Category[0];
		items = new ArrayList();
		
		if(backFillImage != null){
			backFillImage = null;
		}
		if(bundleIcon != null){
			bundleIcon = null;
		}
		
		JalvelorLoader.GabageCollect();
		
	}
	
	
	private UnityEngine.GUIStyle backgroundShadow;
	
	/// <summary>
	/// Static, so all instances of this class share one count.
	/// </summary>
	private static int failedLoading; 
	
	private CnLoginMode loginMode;
	
	/// <summary>
	/// Item last clicked in DrawItemBar; GetUrl reads it to build the validation and purchase URLs.
	/// </summary>
	public DisplayItem currentPopupItem;
	
	
	/// <summary>
	/// Saves the player to the server first, then asks the shop whether the current item can be
	/// bought. A valid answer leads to PurchaseItem; otherwise a message box names the first
	/// failing check in order: membership, one-per-character, funds, inventory space, then gender
	/// or level. Box buttons call methods of this object by name.
	/// </summary>
	private IEnumerator TryReallyToBuy(){
		
		userContainer.RequestPlayerPersist();
		persistState = PersistState.PersistRequested;
		
		while(userContainer.IsPlayerPersisedtStateRequested())
		{
			yield return 0;
		}
		
		if(userContainer.IsPlayerPersistedStateSuccess()){
			// PlayerPersisted is what allows ReloadInventory to reload the inventory later.
			persistState = PersistState.PlayerPersisted;
			
			WWW checkValid = new WWW(GetUrl(false));
										
			yield return checkValid;
			
			XmlDocument doc2=new XmlDocument();
			doc2.XmlResolver = null;
			doc2.LoadXml(checkValid.data);
			XmlNode topNode2 = doc2.DocumentElement;
			
			XmlNode statusNode = topNode2.SelectSingleNode("status").SelectSingleNode("code");
			
			if(statusNode.InnerText == "SUCCESS"){
				
				XmlNode validationNode = topNode2.SelectSingleNode("validation");
				
				
				if(validationNode != null){
					BuyFeedback bf = new BuyFeedback();
					// Each flag is true when its element has any text.
					bf.member_eligible = validationNode.SelectSingleNode("member_eligible").InnerText.Length>0;
					
					bf.has_character = validationNode.SelectSingleNode("has_character").InnerText.Length>0;
					bf.has_funds = validationNode.SelectSingleNode("has_funds").InnerText.Length>0;
					bf.has_space = validationNode.SelectSingleNode("has_space").InnerText.Length>0;
					bf.character_chosen = validationNode.SelectSingleNode("character_chosen").InnerText.Length>0;
					bf.has_char_space = validationNode.SelectSingleNode("has_char_space").InnerText.Length>0;
					bf.is_redeemable = validationNode.SelectSingleNode("is_redeemable").InnerText.Length>0;
					bf.meets_gender = validationNode.SelectSingleNode("meets_gender").InnerText.Length>0;
					bf.meets_level = validationNode.SelectSingleNode("meets_level").InnerText.Length>0;					
					if(bf.IsValid()){
						OnPurchaseItem();
					}else if(!bf.member_eligible){
						
						cnSystemMessageManager.SendSystemMessageBox(
										gameObject,
										"GetMembership", 
										"ReloadInventory",
										"YOU CANNOT PURCHASE THIS ITEM\nThis item can only be purchased by players with Premium Membership.",
										"GET PREMIUM MEMBERSHIP",
										260,
										"KEEP SHOPPING",
										150,
										new Rect(0,0,523,162)
										);	
										
								
										
					}else if(!bf.is_redeemable){
						
						cnSystemMessageManager.SendSystemMessageBox(
										gameObject,
										"", 
										"ReloadInventory",
										"YOU CANNOT PURCHASE THIS ITEM\nThis item can only be purchased once per character.",
										"",
										110,
										"KEEP SHOPPING",
										150,
										new Rect(0,0,523,162)
										);	
					}else if(!bf.has_funds){
						cnSystemMessageManager.SendSystemMessageBox(
										gameObject,
										"ConfirmAddCNPoints", 
										"ReloadInventory",
										"YOU NEED MORE CN POINTS\nYou do not have enough CN POINTS to buy this item. Please add CN POINTS to your account to complete this purchase.",
										"ADD POINTS",
										110,
										"KEEP SHOPPING",
										150,
										new Rect(0,0,523,162)
										);	
					}else if(!bf.has_char_space){
						cnSystemMessageManager.SendSystemMessageBox(
										gameObject,
										"OnGoToStuff", 
										"ReloadInventory",
										"YOU CANNOT PURCHASE THIS ITEM\nYou do not have enough room in your inventory to buy this item. Please make room in your inventory to complete this purchase.",
										"GO TO MY STUFF",
										161,
										"KEEP SHOPPING",
										150,
										new Rect(0,0,523,162)
										);
					}else if(!bf.meets_gender || !bf.meets_level){
						// Unlike the other checks, a gender or level mismatch still lets the
						// player buy: the second button calls OnPurchaseItem.
						cnSystemMessageManager.SendSystemMessageBox(
										gameObject,
										"ReloadInventory", 
										"OnPurchaseItem",
										"YOU CANNOT USE THIS ITEM\nYour character would not be able to equip this item or trade it with other players.",
										"CANCEL",
										110,
										"PURCHASE ITEM",
										150,
										new Rect(0,0,523,162)
										);
					}
					
				}
			}
				
				
				
				
			
		}else if(userContainer.IsPlayerPersistedStateFailed()){
			// Without a saved player no validation is requested and the state goes back to the
			// start.
			persistState = PersistState.NotPersisting;
			cnSystemMessageManager.SendSystemMessageBox(
											cnSystemMessageElement.Type.eMsg_Ok, 
											null, 
											"", 
											"",
											"ERROR!\nIt was not possible to save the player to the server. This is needed prior to purchasing an item."
											);
		}
		
	}
	
	
	/// <summary>
	/// Set when a purchase attempt starts and cleared only by ReloadInventory, which blocks a
	/// second concurrent TryToBuy.
	/// </summary>
	bool tryBuyRunning=false;
	public CnGuiCharacter_info	characterInfo;
	
	
	private CnCharSelectionMode charSelection;
	
	private UserContainer userContainer;
	
	public ConfirmPasswordGUI confirmPassword;
	
	private int firstEmptyInventorySlot = -1;
	
	private  Rect scrollViewRect;
	
	private int categorySelection = 0;
	
	/// <summary>
	/// Without a confirmed password it shows the password popup with itself as the callback, so the
	/// purchase starts again once the password is accepted.
	/// </summary>
	public void	TryToBuy (){
		
		if(!ConfirmPasswordGUI.Confirmed){
			
			confirmPassword.ShowPopup(2, new ConfirmPasswordGUI.PasswordAccepted(TryToBuy));
			
		}else if(!tryBuyRunning){
			tryBuyRunning=true;
			StartCoroutine(TryReallyToBuy());
		}
	}
	
	
	
	private PersistState persistState = PersistState.NotPersisting;
	public void	OnPurchaseItem (){
		
		StartCoroutine(PurchaseItem());
	}
	
	
	
	/// <summary>
	/// Sends the purchase request and, without reading its reply, reloads the inventory.
	/// </summary>
	private IEnumerator PurchaseItem(){
		
		WWW getInv = new WWW(GetUrl(true));
										
		yield return getInv;
		
		ReloadInventory();
	}
		
	/// <summary>
	/// Builds base + "items/purchase/" or "items/is_valid/", then the bundle id or the item type
	/// followed directly by its id (type 4 and id 123 give "4123"), then "/G", the login id, and
	/// the one-based character index (index 0 gives "/1") with ".xml" and a key query.
	/// </summary>
	private string GetUrl(bool forPurchase){
		string url =CnLoginMode.strCashmallBaseUrl;
		if(forPurchase){
			url +="items/purchase/";
		}else{
			url +="items/is_valid/";
		}
		
		if(currentPopupItem.IsBundle){
			url += currentPopupItem.bundleID;
		}else{
			url += currentPopupItem.iType +""+ currentPopupItem.iID;
		}
		url +="/G"+loginMode.GetTEGid()+"/"+(charSelection.iCurCharacterIndex+1)+".xml?key=YOUR_API_KEY";
		
		return url;
	}
	
	/// <summary>
	/// Explains adding points; its two buttons call AddCNPoints or ReloadInventory.
	/// </summary>
	public void	ConfirmAddCNPoints(){
		cnSystemMessageManager.SendSystemMessageBox(
							gameObject,
							"AddCNPoints", 
							"ReloadInventory",										
							"ADD CN POINTS\nAdd CN Points to your account at shop.example. When you are finished press RETURN TO GAME to continue shopping.",
							"CONTINUE TO ADD POINTS",
							230,
							"RETURN TO GAME",
							170,
							new Rect(0,0,523,162)
							);
		
	}
	
	/// <summary>
	/// The first reload inside GetMembership sets persistState to ReloadRequested at once, so the
	/// second call here starts no second reload and only clears tryBuyRunning.
	/// </summary>
	public void	AddCNPoints (){
		GetMembership();
		ReloadInventory();
		
	}
	
	/// <summary>
	/// Reloads, then opens the pay page through the first cnGUINanocom found in the scene.
	/// </summary>
	public void GetMembership(){
		ReloadInventory();
		cnGUINanocom nano = (cnGUINanocom)FindObjectOfType(typeof(cnGUINanocom));	// (the HUD's)
		nano.OnPayPage();
	}
	

	
	
	/// <summary>
	/// Clears tryBuyRunning even when no reload is started, so a new purchase attempt is allowed.
	/// </summary>
	public void ReloadInventory(){
		tryBuyRunning=false;
		
		if(persistState == PersistState.PlayerPersisted){
		  //only call update when player database has been persisted.
		  //otherwise the inventory wouldnt be consistent anyway
		  StartCoroutine(ReloadInventoryRoutine());
		}
	}
	
	/// <summary>
	/// Requests a reload and waits for it; on success it refreshes the inventory slots and CN
	/// points and closes popups. The state returns to NotPersisting in every case, so the next
	/// purchase saves the player again.
	/// </summary>
	private IEnumerator ReloadInventoryRoutine(){
		persistState = PersistState.ReloadRequested;
		userContainer.RequestPlayerReload();
		while(userContainer.IsPlayerReloadedStateRequested()){
			yield return 0;
		}
		
		if(userContainer.IsPlayerReloadedStateFailed()){
			Logger.Log("Reload failed");	
			cnSystemMessageManager.SendSystemMessageBox(
											cnSystemMessageElement.Type.eMsg_Ok, 
											null, 
											"", 
											"",
											"ERROR!\nIt was not possible to reload the player inventory from the server. To update the inventory, try to log out and log in again."
											);
		}else if(userContainer.IsPlayerReloadedStateSuccess()){
			Logger.Log("Player successfully reloaded.");
			mInventoryManagerScript.GetInventorySlot();
			StartCoroutine( mInventoryManagerScript.ownstatus.UpdateCNPoints() );
			PopupControll.HideAll();
		}
		
		persistState = PersistState.NotPersisting;
	}
}
