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
