/*
 * Runs a modal sequence of a sponsor screen, then a hints screen, then exit, started by an Init
 * event that records a level number and unlocks the cursor. SetUpsellState stores the new state
 * and calls BuildScreen. OnGUI redraws every frame and dispatches on that state, and each draw
 * method moves the state on when a button is pressed or when no image is available. Images are
 * read from AssetPreloader's static fields; two static coroutines can also fetch a sponsor image
 * and a list of hint images over WWW, with retries. Exit restores the saved cursor lock, requests
 * a game-mode change, drops texture references and clears inUse.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

partial class cnUpsell : MonoBehaviour
{
    private const int OFF_SCREEN = -1000;

    public enum FuncType
    {
        Init = 0,
        Max = 1,
    };
	
    public delegate void ManagerFunc(cnEvent myevent);
    /// <summary>
    /// Dispatch table sized FuncType.Max and indexed by an event's ElementFuncNumber; only the Init
    /// slot is filled.
    /// </summary>
    ManagerFunc[] arrayCallFunc;
	
	public GUISkin pSkin;
	public Texture backFillImage;
	private Rect back;
	private Rect rectDlg;
	private Rect rectCloseButton;
	private Rect rectCancelButton;
	private Rect rectUpsellButton;
	private Rect rectContinueButton;
	private Rect rectadvertis;
	private Rect rectTimeMachine;
	private Rect rectShopNowButton;

    private bool bOldLockCursor;

    private bool bPlaySound = false;
	
	public Texture backText;
	private int iLevel;
	private int iOldLevel;
	private int iImageIndex;

    public int iNumUpsellScreens;

	public static bool inUse = true;
	public static bool bDisplayUpsell = true;
 
    /// <summary>
    /// Static index into AssetPreloader.levelImage that selects the image shown on the hints
    /// screen.
    /// </summary>
    public static int iCurrentSlot = -1;

	private UpsellState upsellState;
	private static Texture2D sponsorImage = null;
	private Texture currentDisplayImage = null;
	static private Texture2D[] screen;
	
	/// <summary>
	/// Awake resets both flags to true, and the preload coroutines set them to false when fetching
	/// fails.
	/// </summary>
	private static bool hasSponsor = true;
	private static bool hasHints = true;
	
	// Use this for initialization
	void Awake()
	{
		hasSponsor = true;
		hasHints = true;

        arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
        arrayCallFunc[(int)FuncType.Init] = ReceiveInit;
	}
	
	IEnumerator Start() {
        yield break;
	}

	/// <summary>
	/// Fetches in two steps: the first response body, trimmed, is the address of the image, which
	/// is then fetched itself.
	/// </summary>
	static IEnumerator PreloadSponsorImage()
	{
		String url = "sponsor.php";
		
		sponsorImage = null;
		hasSponsor = true;
		
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			url = "sponsor.php";
		}
		else
		{
			url = "http://content.example/unity/unstable/sponsor.php";
		}
		
		Logger.Log("Connecting to " + url );
		WWW www = new WWW(url);
		yield return www;
		
		int k = 0;
		// After the first failure, each retry increments k and is followed by a 0.5 s wait. The
		// sixth retry (k = 6) ends the coroutine: seven requests in all, logged as k+1 = 7.
		while(www.error != null)
		{
			Logger.LogError("Error loading texture from "+url+": " +www.error);
			k++;
			www = new WWW(url);
			yield return www;
			if(k > 5)
			{
				Logger.LogError("Failed fetch "+(k+1)+" times. i give up");
				sponsorImage = null;
				hasSponsor = false;
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		url = www.data.Trim();
		
		www = new WWW(url);
		yield return www;
		k=0;
		while(www.error != null)
		{
			Logger.LogError("Error loading texture from "+url+": " +www.error);
			k++;
			www = new WWW(url);
			yield return www;
			if(k > 5)
			{
				Logger.LogError("Failed fetch "+(k+1)+" times. i give up");
				sponsorImage = null;
				hasSponsor = false;
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		
		// A response that succeeds but has no texture still counts as having no sponsor.
		if(www.texture != null)
		{
			Logger.Log("Added sponsor texture: "+url);
			sponsorImage = www.texture;
			hasSponsor = true;
		}
		else
		{
			sponsorImage = null; 
			hasSponsor = false;
		}
	}
	
	/// <summary>
	/// Fetches a newline-separated list of image addresses, then one texture per line into
	/// screen[j]. Slot j always matches line j, so hint images can be looked up by index.
	/// </summary>
	static IEnumerator PreloadImages()
	{
		screen = null;
		hasHints = true;
		
		String url = "images.php";
		
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			url = "images.php";
		}
		else
		{
			url = "http://content.example/unity/unstable/images.php";
		}
		
		Logger.Log("Connecting to " + url );
		WWW www = new WWW(url);
		yield return www;
		
		int k = 0;
		while(www.error != null)
		{
			Logger.LogError("Error loading hint screen list from "+url+": " +www.error);
			k++;
			www = new WWW(url);
			yield return www;
			if(k > 5)
			{
				Logger.LogError("Failed url fetch "+k+" times. i give up");
				screen = null;
				hasHints = false;
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
		}
		// An empty list body disables hints rather than producing an empty array.
		if(www.data.Length == 0)
		{
			Logger.LogError(url + " has a zero length.  Using default login server info");
			
			screen = null;
			hasHints = false;
			yield break;
		}
		else
		{
			String[] lines = www.data.Split((char)'\n'); 
			
			// The array is sized by line count. A trailing newline adds an empty last entry that
			// is skipped and stays null, e.g. "a\nb\n" gives three slots with slot 2 null.
			screen = new Texture2D[lines.Length];
			Logger.Log("There are "+lines.Length+"hint screns, 0 is warp to past and then one for each level 1 through "+(lines.Length-1));
			for(int j= 0; j < lines.Length; j++)
			{
				if(screen[j] != null)
					screen[j]= null;
				
				url= lines[j].Trim();
				if(string.IsNullOrEmpty(url)) 
					continue;
				else
				{
					www = new WWW(url);
					yield return www;
					
					k=0;
					// Each image gets its first request plus up to six retries. A slot that still
					// fails stays null and the loop moves on to the next line instead of aborting
					// the list.
					while(www.error != null && k <= 5)
					{
						Logger.LogError("Error loading texture from "+url+": " +www.error);
						k++;
						www = new WWW(url);
						if(k <= 5)
							yield return new WaitForSeconds(0.5f);
						yield return www;
					}
					if(k > 5 && www.error != null) Logger.LogError("Failed fetch "+k+" times. i give up");
					if(www.error == null && www.texture != null)
					{
						Logger.Log("Added texture to array: "+url);
						screen[j] = www.texture;
					}
				}
			}
			
			// Hints count as available even when some individual images failed to load.
			hasHints = true;
		}	
	}
	
	public void ReceiveEvent(cnEvent myevent)
	{
	    // An ElementFuncNumber outside 0..Max-1 throws IndexOutOfRangeException.
	    arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}

    public void ReceivePacket(cnEvent myEvent)
    {
        // Returns early when element 0 of the event carries no packet.
        csSocketData rPacketData = (csSocketData)myEvent[0];
        if (rPacketData == null)
        {
            return;
        }

        uint i_Type = rPacketData.GetPacketType();
    }

	void ReceiveInit(cnEvent myevent)
	{
        // The cursor lock is saved before it is cleared so that Exit can put it back.
        bOldLockCursor = Screen.lockCursor;
        Screen.lockCursor = false;

        bPlaySound = false;
		
		bDisplayUpsell = false;
		
		// Element 0 of the Init event carries the level number.
		iLevel = (int)myevent[0];
		
		SetUpsellState(UpsellState.SponsorScreen);
	}
	
	void Update()
	{	
		if(GameFrame.IsReadyForPlay())
		{
			if (!bPlaySound)
			{
				bPlaySound = true;	
			}
		}
		
		// Forces the cursor unlocked every frame while this component runs.
		Screen.lockCursor = false;
		
		if(cnSystemMessageManager.IsSysPopUp())
		{
			GUI.enabled = false;
		}
		else if(GameFrame.bHelp)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		
		// Cancel first asks MainFrame to close the first-use screen. Only when that returns 1 and
		// no system popup is open does it ask Inventory for the exit popup, and a 0 in element 0
		// ends the sequence.
		if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
		{
            //player open menu
             cnEvent me = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
             cnEvent.SendEvent(me);
             if(me.iReturn == 1)
             {
				 if(cnSystemMessageManager.IsSysPopUp()==false)
				 {
					 me.Clear();
					 me = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.PopupExit);
					 cnEvent.SendEvent(me);
			
					 if ((int)me[0] == 0)
					 {
					 		Exit();
					 }
				 }

             }
		}
	}
	#region gui events
	void OnGUI()
	{
		// The custom skin is swapped in here and restored at the end, so other OnGUI code keeps
		// the default skin.
		ScrollWindow();
		
		GUISkin defaultSkin = GUI.skin;
        GUI.skin  = pSkin;
		
		GUI.depth = 9;
		
		// 1920x1440 background area
		Rect destRect = new Rect((Screen.width - 1920) / 2, (Screen.height - 1440) / 2, 1920, 1440);
		
		if(backFillImage != null)
		{
			GUI.DrawTexture(destRect,backFillImage,ScaleMode.ScaleToFit);
		}
		
		if(currentDisplayImage != null)
		{
			GUI.DrawTexture(rectDlg,currentDisplayImage,ScaleMode.ScaleToFit);
		}
		
		// Buttons drawn by the state methods use coordinates relative to rectDlg inside this
		// group.
		GUI.BeginGroup (rectDlg);
		
		switch(upsellState)
		{
			case UpsellState.SponsorScreen:
				DrawSponsorScreen();
				break;
			case UpsellState.HelpfulHintsScreen:
				DrawHelpfulHintsScreen();
				break;
			case UpsellState.ExitUpsell:
				Exit();
				break;
			default:
				// An unknown state pauses the editor and then exits.
				UnityEngine.Debug.Break();
				Exit();
				break;
		}
		
		GUI.EndGroup();
		
		GUI.skin = defaultSkin;
		
	}
	#endregion
	/// <summary>
	/// A value not matched by the switch leaves the state unchanged but still rebuilds the screen.
	/// </summary>
	private void SetUpsellState(UpsellState state)
	{
		switch(state)
		{
			case UpsellState.SponsorScreen:
				this.upsellState = UpsellState.SponsorScreen;
				break;
			case UpsellState.HelpfulHintsScreen:
				this.upsellState = UpsellState.HelpfulHintsScreen;
				break;
			case UpsellState.ExitUpsell:
				this.upsellState = UpsellState.ExitUpsell;
				break;
		}
		BuildScreen();	
	}
	
	void DrawSponsorScreen()
	{
		// The local flag is overwritten from AssetPreloader, so that value decides whether this
		// screen is shown.
		hasSponsor = AssetPreloader.hasSponsorImage;
		
		if (hasSponsor == false)
			SetUpsellState(UpsellState.HelpfulHintsScreen);
		else
		{
			// If the preloader's list did not succeed, the last static sponsorImage is kept.
			if (AssetPreloader.sponsorImageList.success)
				sponsorImage = AssetPreloader.sponsorImage;
			
			currentDisplayImage = sponsorImage;
			
			// Any of the three buttons advances to hints. The display image is cleared so the
			// sponsor art is not drawn behind the hints.
			if (GUI.Button(rectCancelButton, TextManager.GetStr("CONTINUE"), pSkin.GetStyle("button")) 
				|| GUI.Button(rectCloseButton, "", pSkin.GetStyle("close"))
				|| GUI.Button(rectContinueButton,TextManager.GetStr("CONTINUE PLAYING"), pSkin.GetStyle("continueplaying")))
			{
				SetUpsellState(UpsellState.HelpfulHintsScreen);
				currentDisplayImage = null;
			}
		}
	}
	
	void DrawHelpfulHintsScreen()
	{
		// A missing image array or an empty slot skips straight to exit.
		if((AssetPreloader.levelImage == null) || (AssetPreloader.levelImage[iCurrentSlot] == null))
		{
			SetUpsellState(UpsellState.ExitUpsell);
		}
		else
		{
			screen = AssetPreloader.levelImage;
			
			bool shouldExit = false;
			
			if (GUI.Button(rectCloseButton, "", pSkin.GetStyle("close")))
			{
				shouldExit = true;
			}
			else
			{					
				if(screen != null)
				{
					if(screen[iCurrentSlot] != null)
					{
						currentDisplayImage = screen[iCurrentSlot];			
						
						if (GUI.Button(rectCancelButton, TextManager.GetStr("CONTINUE PLAYING"), pSkin.GetStyle("CancelButton")))
						{
							shouldExit = true;
						}
					}
					else
					{
						shouldExit = true;
					}
				}
			}
			
			if(shouldExit)
			{
				SetUpsellState(UpsellState.ExitUpsell);
			}
		}
	}
	#region build functions
	private void BuildScreen()
	{
		Logger.Log("Loading background image");
		
		if ( backFillImage == null )
		{	
			// The background texture is loaded only once and kept across state changes until
			// FreeAssets clears it.
			backFillImage = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
		}
		
		switch(upsellState)
		{
			case UpsellState.SponsorScreen:
				Logger.Log("Building the sponsor page ...");
				BuildSponsorScreen();
				break;
			case UpsellState.HelpfulHintsScreen:
				Logger.Log("Building the hints page ...");
				BuildHelpfulHintsScreen();
				break;
			case UpsellState.ExitUpsell:
				Logger.Log("Exiting the upsell pages ...");
				Exit();
				break;
			default:
				UnityEngine.Debug.Break();
				Exit();
				break;
		}
	}

	private void BuildHelpfulHintsScreen()
	{
		ShowWindow();
	}
	#endregion
	
	/// <summary>
	/// Sends teardown events in a fixed order: disconnect the network, remove users, NPCs, buses,
	/// shinies and the player, reset music, then clear first use. Outside the editor it also moves
	/// focus out, skips world updates and calls the page's "PayPage" function through
	/// Application.ExternalCall.
	/// </summary>
	private void OnPayPage() 
	{
		cnEvent registMy = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
		cnEvent.SendEvent(registMy);

        registMy = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemoveAll);
        cnEvent.SendEvent(registMy);

		registMy = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(registMy);

		registMy = new cnEvent((int)cnEvent.ManagerType.Bus, (int)cnBusContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(registMy);			

		registMy = new cnEvent((int)cnEvent.ManagerType.Shiny, (int)cnShinyContainer.FuncType.RemoveAll);
		cnEvent.SendEvent(registMy);

        registMy = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.RemovePlayer);
        cnEvent.SendEvent(registMy);

        registMy = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
        cnEvent.SendEvent(registMy);
		
		registMy = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_CLEAR);
        cnEvent.SendEvent(registMy);		
					
		if(!Application.isEditor)
		{
			cnSystemMessageManager.SetFocusOUt(true);

            registMy = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
            cnEvent.SendEvent(registMy);
			
			WorldDataContainer.SkipUpdate(true);
			
			GameFrame.bSaveResolution = false;
			
			Application.ExternalCall("PayPage",gameObject);
		}

        Screen.lockCursor = false;
	}
	
	public void GoToTimeLab()
	{
		// Builds an empty warp request struct, sizes the packet buffer with Marshal.SizeOf, writes
		// the struct at offset 0 and passes it as element 0 of a Network SendPacket event.
		cnEvent registMy = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		
		sP_CL2FE_REQ_PC_TIME_TO_GO_WARP gotPacket = new sP_CL2FE_REQ_PC_TIME_TO_GO_WARP();
		
		csSocketData tmpData = new csSocketData();
		
		tmpData.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_TIME_TO_GO_WARP)), 318767240);
		
		tmpData.SetStruct(gotPacket, 0);
		
		registMy[0] = tmpData;
		
		cnEvent.SendEvent(registMy);		
	}
	
	public void FreeAssets()
	{
		currentDisplayImage = null;
		
		backFillImage = null;
		
		// sponsorImage is static, so clearing it also affects other instances and the next use of
		// this screen.
		sponsorImage = null;
		
		JalvelorLoader.GabageCollect();
		
		Logger.Log("cnUpsell Garbage Collect");
	}
	#region guievents
	private void Exit()
	{
        // The cursor lock is restored before the mode change is sent, and assets are freed
        // afterwards.
        Screen.lockCursor = bOldLockCursor;

        cnEvent registMy = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
        cnEvent.SendEvent(registMy);

        FreeAssets();

        // Marks the screen as no longer in use before the player-start checks run.
        inUse = false;
		
        OnPlayerStart();
    }
	#endregion
	private void OnPlayerStart()
	{
        cnFirstUseSysManager.CheckCondition(88);
		
		// The result is used without a null check, so a cnNanoWheel must exist in the scene when
		// this runs.
		cnNanoWheel NanoWheel = GameFrame.FindObjectOfType(typeof(cnNanoWheel)) as cnNanoWheel;
	    NanoWheel.CheckNanoIcon();
	}
}
