/*
 * Draws the hover panel for an active booster. Init loads two hover textures, picks the skin and
 * stores the time left, the start rect and the booster type string. Draw draws the inventory or
 * normal background and then shifts that one rect in place to place each label. The title comes
 * from the type string, "Super" gets the DX line instead of an expiry, and the INFO block appears
 * only outside the inventory. Because Draw moves mActiveTextureRect itself, Init has to supply the
 * start rect again before each Draw.
 */
using System;
using UnityEngine;

public class FMBoosterMouseOver
{
	public GUISkin		mBoosterSkin;	
	private int   		mTimeRemaining;	
	private Rect  		mActiveTextureRect; 	
	private string		mBoosterType;
	private Texture     mBoostActiveMouseOver; 		// For normal FM screen
	private Texture     mBoostActiveInvMouseOver; 	// For inventory screen
	private bool        mIsInventory;
	private InventoryManagerScript mInventoryManagerScript;
	
	public CashmallGUI.GUIelement rentalInformationText = new CashmallGUI.GUIelement();
	
	public FMBoosterMouseOver()
	{
		
	}
	
	public void Init( int timeRemaining, Rect activeTextureRect, string boosterType, bool isInventory, GUISkin boosterSkin )
	{
		mIsInventory = isInventory;
		mBoosterSkin = boosterSkin;
			
		mBoostActiveInvMouseOver = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_inventory_active_mouseover.png", typeof(Texture)) as Texture;
		mBoostActiveMouseOver = AssetLoader.Load("UIAssets/UI_boosts/FMBoosts_hud_active_mouseover.png", typeof(Texture)) as Texture;		
		rentalInformationText.style = mBoosterSkin.GetStyle("Label");
		mTimeRemaining = timeRemaining;
		mActiveTextureRect = activeTextureRect; 
		mBoosterType = boosterType;
	}
	
	public void Draw()
	{
		GUI.depth = 2;
		GUIStyle whiteLabel = new GUIStyle(mBoosterSkin.GetStyle("WhiteLabel"));
		GUIStyle blueLabel = new GUIStyle(mBoosterSkin.GetStyle("BlueLabel"));
		GUIStyle smallWhiteLabel = new GUIStyle(mBoosterSkin.GetStyle("smallWhiteLabel"));
		
		if (mIsInventory)
		{
			GUI.DrawTexture( mActiveTextureRect, mBoostActiveInvMouseOver );
			// The text starts 8 pixels down on the inventory background and 20 on the normal one,
			// and 18 pixels in on both.
			mActiveTextureRect.y = mActiveTextureRect.y + 8;
		}
		else
		{
			GUI.DrawTexture( mActiveTextureRect, mBoostActiveMouseOver );
			mActiveTextureRect.y = mActiveTextureRect.y + 20;
		}
		
		// "Super" alone marks the DX variant; it decides both the second title line and whether
		// the expiry is drawn.
		bool isDX = "Super" == mBoosterType;
		mActiveTextureRect.x = mActiveTextureRect.x + 18;
		// Type strings other than the four checked below show this text as the title.
		string title = "unassigned text";
		if ("Race" == mBoosterType)
		{
			title = "Infected Zone Racer";
		}
		else if ("Hunter" == mBoosterType)
		{
			title = "Fusion Hunter";
		}
		else if ("Quest" == mBoosterType)
		{
			title = "Quester";
		}
		else if( isDX )
		{
			title = "Super";
		}
		GUI.Label(mActiveTextureRect, title, whiteLabel);
		mActiveTextureRect.y = mActiveTextureRect.y + 15;
		GUI.Label(mActiveTextureRect, !isDX ?  "Booster": "Booster DX" , whiteLabel);

		// The INFO block steps the rect 40 down and 45 right before its grid; the last two steps
		// (20 down, 45 left, then 30 down, 30 right) line up the final line.
		if(!mIsInventory)
		{
			mActiveTextureRect.y = mActiveTextureRect.y + 40;
			GUI.Label(mActiveTextureRect, "INFO", whiteLabel);
			
			mActiveTextureRect.x = mActiveTextureRect.x + 45;
			mActiveTextureRect.y = mActiveTextureRect.y + 18;
			mActiveTextureRect.width = 50;
			GUI.Label(mActiveTextureRect, "Type", blueLabel);

			mActiveTextureRect.x = mActiveTextureRect.x + 90;
			GUI.Label(mActiveTextureRect, "FM Booster", smallWhiteLabel);

			mActiveTextureRect.y = mActiveTextureRect.y + 20;
			GUI.Label(mActiveTextureRect, "150", smallWhiteLabel);

			mActiveTextureRect.x = mActiveTextureRect.x - 90;
			GUI.Label(mActiveTextureRect, mBoosterType + " FM", blueLabel);

			mActiveTextureRect.y = mActiveTextureRect.y + 20;
			mActiveTextureRect.x = mActiveTextureRect.x - 45;
			GUI.Label( mActiveTextureRect, "RENTAL PERIOD", whiteLabel );
			mActiveTextureRect.y = mActiveTextureRect.y + 30;
			mActiveTextureRect.x = mActiveTextureRect.x + 30;
		}
		else
		{
			mActiveTextureRect.y = mActiveTextureRect.y + 30;		
		}
		
		if( isDX )
		{
			GUI.Label( mActiveTextureRect, "Extra 25% Bonus", mBoosterSkin.GetStyle("yellowlabel"));
		}
		else
		{
			DrawTimeRemainingString(mActiveTextureRect, mTimeRemaining);	
		}
			
	}
		
	/// <summary>
	/// Expiry is the current local time plus itemTimeRemaining seconds, e.g. 3600 gives one hour
	/// from now. The date is drawn 10 pixels above the given rect and the time 10 below, with a
	/// zone name from TimeZoneName.
	/// </summary>
	private void DrawTimeRemainingString(Rect rectTimeLabel, int itemTimeRemaining)
	{
		DateTime serverNow = System.DateTime.Now;
		DateTime expirationDateServerTime = serverNow.AddSeconds(itemTimeRemaining);
		DateTime expirationDateLocal = expirationDateServerTime.ToLocalTime();
		
		string displayDate = "Expires " + expirationDateLocal.ToString("MMMM d, yyyy");
		string displayTime = " At " + expirationDateLocal.ToString("hh:mm tt ") + TimeZoneName(expirationDateLocal);
		
		Rect rectDate = rectTimeLabel;
		rectDate.y = rectDate.y - 10;
		GUI.Label(rectDate, displayDate, mBoosterSkin.GetStyle("yellowlabel"));
	
		Rect rectTime = rectTimeLabel;
		rectTime.y = rectTime.y + 10;
		GUI.Label(rectTime, displayTime, mBoosterSkin.GetStyle("yellowLabel"));
	}
			
	/// <summary>
	/// Uses the system's current standard zone name, not dt. A single-word name is returned whole;
	/// a longer one becomes its initials, e.g. "Pacific Standard Time" gives "PST", and empty
	/// pieces from repeated spaces are skipped.
	/// </summary>
	public string TimeZoneName(DateTime dt)
    {
        string tzname = System.TimeZone.CurrentTimeZone.StandardName;
        string str = "";
        string[] split = tzname.Split(" ".ToCharArray());
        if (split.Length == 1)
        {
            return tzname;
        }
        foreach (string s in split)
        {
            if (s.Length >= 1)
            {
                str += s[0];
            }
        }
        return str;
     }
}
