/*
 * Draws a full-screen server and channel picker with Unity's immediate-mode GUI and forwards the
 * player's choices to the CnServerSelectionMode component found in Awake. Each OnGUI pass draws
 * the background, then the scrollable list of six servers, where each server can be expanded to
 * show 25 channels, and then the account, homepage and quit buttons. Clicking a channel stores its
 * server and channel numbers. Connect only proceeds to Login once both numbers are non-zero. The
 * list's scrollable height is measured while drawing and fed back into the next frame's scroll
 * view.
 */
using UnityEngine;
using System.Collections;

public class CnGuiServerSelection : MonoBehaviour
{

	public Texture bgTexture;
	private Rect fullWindowPos;	

	public GUISkin skinCurSkin;
	
	public Vector2 scrollpos;
	public int iScrollViewHeight;  // the true height of the scroll view
	
	// Server select info
	private CnServerSelectionMode serverSelectionMode;
	
	/// <summary>
	/// Servers are numbered from 1 to iSERVER_NUM, so arrays sized iSERVER_NUM + 1 leave index 0
	/// unused and a selection of 0 means nothing was chosen.
	/// </summary>
	private int iSERVER_NUM = 6;
	/// <summary>
	/// Origin of the first row inside the scroll content; its y is also the baseline that the
	/// content height is measured from.
	/// </summary>
	private Rect rectButtonPos;
	
	public System.Collections.ArrayList arrServerList;
	/// <summary>
	/// Both stay 0 until a channel button is clicked, and OnConnect treats 0 as no selection.
	/// </summary>
	public int iServerSelected;
	public int iShardSelected;
	
	/// <summary>
	/// Expanded state per server, kept across frames by storing GUI.Toggle's returned value back
	/// each pass.
	/// </summary>
	private bool[] bButtonPressed;
	
	/// <summary>
	/// Status codes 0 to 3 show CLOSED, EMPTY, NORMAL or BUSY; any other value draws no status
	/// label.
	/// </summary>
	public struct stServerInfo
	{
		public int iStatus;
		public int[] iShardStatus;
	}

	
	// The screen's state that OnGUI reads: its mode, the full-screen rect, the first row's rect and
	// one entry per server (1-based) with 25 channels, all closed until the shard list arrives.
	void Awake()
	{
		serverSelectionMode = GetComponent(typeof(CnServerSelectionMode)) as CnServerSelectionMode;
		fullWindowPos = new Rect(0, 0, Screen.width, Screen.height);
		rectButtonPos = new Rect(45, 55, 240, 18);
		arrServerList = new System.Collections.ArrayList();
		for (int i = 0; i < iSERVER_NUM + 1; ++i)
		{
			stServerInfo info = new stServerInfo();
			// 26 slots so channels 1 to 25 index the array directly, leaving slot 0 unused.
			info.iShardStatus = new int[26];
			arrServerList.Add(info);
		}
		bButtonPressed = new bool[iSERVER_NUM + 1];
	}

	void Update()
	{
	}
	
	
	void OnGUI()
	{		
		GUI.depth = 10;
	  	GUI.skin = skinCurSkin;
		
		
		// Background
		GUI.DrawTexture(fullWindowPos, bgTexture, ScaleMode.ScaleToFit);
		
		
		// Sever select
		DoShardSelectWindow();
		
		
		// My account button
		Rect rectServerBtn  = new Rect(Screen.width / 2 +160, Screen.height / 2 +180, 200, 27);
		
		if ( GUI.Button(rectServerBtn, "My Account") )
			OnMyAccount();
			
			
		// Home page button
		Rect rectHomePageBtn  = new Rect(Screen.width / 2 +160, Screen.height / 2 +212, 200, 27);
		
		if ( GUI.Button(rectHomePageBtn, "Homepage") )
			OnHomepage();
			
		
		// Quit button
		Rect rectQuitBtn  = new Rect(Screen.width / 2 +198, Screen.height / 2 +244, 125, 27);
		
		if ( GUI.Button(rectQuitBtn, "Quit", "RedButton") )
			OnQuit();

		
	}

	
	void DoShardSelectWindow()
	{
		// Server select 
		Rect rectSeverenBoxPos = new Rect(Screen.width / 2 +73 , Screen.height / 2 -160, 375, 330);
		// Every rect until EndGroup is relative to this box's top-left corner.
		GUI.BeginGroup(rectSeverenBoxPos,"", "SSbox");
		
		Rect rectSubject = new Rect(45,15,120,26);
		GUI.Label(rectSubject, "Server / Channel");
		
		Rect rectSubject2 = new Rect(275,15,50,26);
		GUI.Label(rectSubject2, "Status");
		
		Rect rectBorder = new Rect(37,46,295,235); 
		GUI.Label(rectBorder, "", "SSBoxInside");

		// The content height comes from the previous frame's layout, so expanding a server
		// lengthens the scrollable area one frame later.
		scrollpos = GUI.BeginScrollView(	new Rect(37,50,293,227), 
											scrollpos, 
											new Rect(37,50,272, iScrollViewHeight) );

		// Work on a copy so every frame's layout restarts from the same first-row position.
		Rect rectCurButtonPos = rectButtonPos;
		stServerInfo tempServerInfo;
		for ( int i = 1; i < iSERVER_NUM + 1; ++ i)
		{
			tempServerInfo = (stServerInfo)arrServerList[i];
			bButtonPressed[i] = GUI.Toggle ( rectCurButtonPos, bButtonPressed[i], "", "SSButtonServer" );
			
			GUI.color = Color.white;
			if ( bButtonPressed[i] )
			{
				Rect rectButton = new Rect(63, rectCurButtonPos.y, 175, 18);
				GUI.Label(rectButton, "- Server " + i + " ----------------", "Font16");
			}
			else
			{
				Rect rectButton = new Rect(63, rectCurButtonPos.y, 175, 18);
				GUI.Label(rectButton, "+ Server " + i + " ----------------", "Font16");
			}
			
			if ( tempServerInfo.iStatus == 0 ) 
			{ 
				GUI.color = Color.gray;
				Rect rectStatus = new Rect(232, rectCurButtonPos.y, 50, 18);
				GUI.Label(rectStatus, "CLOSED", "Font16");
				GUI.color = Color.white;
			}
			else if ( tempServerInfo.iStatus == 1 )
			{
				GUI.color = Color.green;
				Rect rectStatus = new Rect(232, rectCurButtonPos.y, 50, 18);
				GUI.Label(rectStatus, "EMPTY", "Font16");
				GUI.color = Color.white;
			}
			else if ( tempServerInfo.iStatus == 2 )
			{
				GUI.color = Color.yellow;
				Rect rectStatus = new Rect(232, rectCurButtonPos.y, 50, 18);
				GUI.Label(rectStatus, "NORMAL", "Font16");
				GUI.color = Color.white;
			}
			else if ( tempServerInfo.iStatus == 3 )
			{
				GUI.color = Color.red;
				Rect rectStatus = new Rect(232, rectCurButtonPos.y, 50, 18);
				GUI.Label(rectStatus, "BUSY", "Font16");
				GUI.color = Color.white;
			}
			
			// An expanded server takes 22 + 25 × 18 + 20 = 492 pixels of height.
			if ( bButtonPressed[i] )
			{
				// Add shard list
				rectCurButtonPos.y += 22;
				
				for ( int j = 1; j < 26; ++ j)
				{
					Rect rectButton = new Rect(rectCurButtonPos.x, rectCurButtonPos.y, rectCurButtonPos.width, 16);				
					// The button is drawn first so the selection frame and text labels render on
					// top of it.
					if ( GUI.Button(rectButton, "", "SSButtonServer") )
					{
						ServerSelected(i, j);
					}
					
					// Rect around selected button
					if ( (i == iServerSelected) && (j == iShardSelected) )
					{
						Rect rectButton2 = new Rect(rectCurButtonPos.x, rectCurButtonPos.y, rectCurButtonPos.width, 16);					
						GUI.Label(rectButton2, "", "SSButtonSelected");					
					}
					

					// Reset so the channel name is always white, whatever colour the previous row
					// left set.
					GUI.color = Color.white;	
					
					Rect rectChannel = new Rect(91, rectCurButtonPos.y, 112, 18);
					GUI.Label(rectChannel, "- Channel "+j + "  -------", "Font14");
					
					if ( tempServerInfo.iShardStatus[j] == 0 )
					{
						GUI.color = Color.gray;
						
						Rect rectStatus = new Rect(205, rectCurButtonPos.y, 45, 16);
						GUI.Label(rectStatus, "CLOSED", "Font14");
						GUI.color = Color.white;
					}
					else if ( tempServerInfo.iShardStatus[j] == 1 )
					{
						GUI.color = Color.green;
						
						Rect rectStatus = new Rect(205, rectCurButtonPos.y, 45, 16);
						GUI.Label(rectStatus, "EMPTY", "Font14");
						GUI.color = Color.white;
					}
					else if ( tempServerInfo.iShardStatus[j] == 2 )
					{
						GUI.color = Color.yellow;
						
						Rect rectStatus = new Rect(205, rectCurButtonPos.y, 45, 16);
						GUI.Label(rectStatus, "NORMAL", "Font14");
						GUI.color = Color.white;
					}
					else if ( tempServerInfo.iShardStatus[j] == 3 )
					{
						GUI.color = Color.red;
						
						Rect rectStatus = new Rect(205, rectCurButtonPos.y, 45, 16);
						GUI.Label(rectStatus, "BUSY", "Font14");
						GUI.color = Color.white;
					}
		
					
					rectCurButtonPos.y += 18;
				}
			}
			else
			{
				// A collapsed server takes 10 + 20 = 30 pixels of height.
				rectCurButtonPos.y += 10;
			}
			
			rectCurButtonPos.y += 20;
		}	
		
		
		GUI.EndScrollView();
		
		Rect rectLoginBtn = new Rect(113, 290, 135, 28);

		if ( GUI.Button(rectLoginBtn, "Connect") )
		{
			OnConnect();
		}

		GUI.EndGroup();
		
		// With all servers collapsed this gives 6 × 30 = 180. With only server 2 expanded it gives
		// 5 × 30 + 492 = 642.
		iScrollViewHeight = (int)(rectCurButtonPos.y - rectButtonPos.y);
	}
	
	
	void ServerSelected( int iServer, int iShard )
	{
		iServerSelected = iServer;
		iShardSelected = iShard;
	}


	void OnConnect()
	{
		// Either number still at 0 means no channel was picked, so a system message box (id 250)
		// is shown instead of logging in.
		if ( iServerSelected == 0 || iShardSelected == 0 )
		{
			cnSystemMessageManager.SendSystemMessageBox(this.gameObject, 250, "", "", null );
		}
		else
		{
			serverSelectionMode.Login();
		}
	}
	
	void OnMyAccount()
	{
		serverSelectionMode.MyAccount();
	}
	
	void OnHomepage()
	{
		serverSelectionMode.Homepage();
	}
	
	void OnQuit()
	{
		serverSelectionMode.Quit();
	}
	
}
