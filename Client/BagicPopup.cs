using UnityEngine;

public class BagicPopup
{
	public int uiMode;
	public int popupType;
	public eInout mInout;
	public int depth;
	public InventoryManagerScript.PlayerInventoryItem mClickItem;
	
	public bool bSecondPopup = false;
	public GameObject OwnAvatar=null;
	
	public Rect rectPrice;
	public Rect rectTaros;
	
		
	public string TimeZoneName(System.DateTime dt)
	{
		string fullName = System.TimeZone.CurrentTimeZone.StandardName;
		string zoneName = "";
		
		// Abbreviates multi-word standard names from their initials; a one-word name is returned
		// unchanged, and the dt argument is ignored.
		string[] strName = fullName.Split(" ".ToCharArray());
		if(strName.Length == 1)
			return fullName;
			
		foreach(string str in strName)
		{
           if(str.Length >= 1)
           		zoneName += str[0];
        }
        return zoneName;
	}


	/// <summary>
	/// Opens the popup for the clicked item (arrO[0]; then the owner's status and the inventory
	/// manager, where given) in the given inventory mode, at Pos unless Pos.x is negative.
	/// </summary>
	public virtual void ShowPopup(int iUiMode, int iPopupType, eInout inout, Rect Pos, int iDepth, params object[] arrO)
	{
		uiMode = iUiMode;
		popupType = iPopupType;
		mInout = inout;
		depth = iDepth;
		mClickItem = arrO.Length > 0 ? arrO[0] as InventoryManagerScript.PlayerInventoryItem : null;
	}

	/// <summary>
	/// The item's display facts, read from its table.
	/// </summary>
	protected cnItemDisplayInfo ItemInfo()
	{
		cnItemDisplayInfo info = new cnItemDisplayInfo();
		if (mClickItem != null)
			info.SetData((int)mClickItem.ItemType, mClickItem.iID, mClickItem.iOpt);
		return info;
	}

	protected static T Arg<T>(object[] arrO, int i) where T : class
	{
		return arrO.Length > i ? arrO[i] as T : null;
	}

	// the skin's label style, aligned as given (the popups' centred and right-aligned labels)
	protected static GUIStyle Label(GUISkin skin, TextAnchor alignment)
	{
		GUIStyle style = new GUIStyle(skin.label);
		style.alignment = alignment;
		return style;
	}

	protected static Rect At(Rect rect, Rect Pos)
	{
		if (Pos.x >= 0)
		{
			rect.x = Pos.x;
			rect.y = Pos.y;
		}
		return rect;
	}

	public virtual void DrawPopup()
	{

	}


	public virtual void RemoveTry()
	{
		// Destroys the preview avatar if one was created; calling again leaves the field set to
		// the destroyed object.
		if(OwnAvatar!=null)
			GameObject.Destroy(OwnAvatar);		
	}
}
