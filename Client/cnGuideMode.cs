/*
 * Runs a guide picker screen: an event dispatcher sets it up and passes it server replies, and
 * OnGUI draws either a leave-academy prompt or a four-slot guide chooser. InitMode works out the
 * player's current guide, the preselected slot and the change cost. The chooser's buttons open a
 * confirmation overlay, and confirming sends a change-mentor request. ReceivePacket handles the
 * success or failure reply, and Exit restores the camera and cursor and asks the main frame to
 * change game mode. The flags bSelect, bSend and bConfirm, shared by all of these, decide what is
 * drawn and which inputs respond.
 */
using UnityEngine;
using System;

public class cnGuideMode : MonoBehaviour
{
	public enum FuncType
	{
		InitMode,
		ReceivePacket,
		Max
	};

	/// <summary>
	/// Awake gives the GameObject this name.
	/// </summary>
	public static string OwnName = "GuideMode";

	/// <summary>
	/// Only the width and height are used as set; OnGUI recomputes the position every frame to
	/// centre the window on screen.
	/// </summary>
	public Rect WindowRect;
	public GUISkin pMenuSkin;
	/// <summary>
	/// Guide the screen opened with; 0 means the player has no guide yet, which switches OnGUI and
	/// OnChange into first-choice mode.
	/// </summary>
	public int iGuide;

	/// <summary>
	/// The player's guide read in InitMode; a value of 5 is stored as 0.
	/// </summary>
	private int iOwnGuide;
	/// <summary>
	/// Selected display slot, 1-based, with 0 meaning nothing is selected. GuideName,
	/// ConfirmTexture and GuideNumber are indexed with OwnSelectGuide-1.
	/// </summary>
	private int OwnSelectGuide;
	public Texture[] GuideSelectTexture;
	public Texture[] ConfirmTexture;
	public Texture[] GuideSelectIcon;
	public Rect GWRect;
	public Rect CommentRect;

	// Start fills the names and the rest reads both per display slot; neither was allocated, so
	// Start threw. A slot's guide number is the guide-table row OnChange shows for that slot.
	private string[] GuideName = new string[4];
	/// <summary>
	/// Because OwnSelectGuide stores slot+1, guide 2 (slot 1) gives OwnSelectGuide 2, while guide 4
	/// (slot 0) gives 1.
	/// </summary>
	private int[] GuideNumber = new int[4]{4,2,3,1};
	public Vector2[] GuidePos;
	
	private Texture SelectBack;
	private Texture ChangeBack;
	public Texture MemberBack;
	private Texture GuideBack;
	public Texture SelectedEffect;
	public Texture AlertTex;
	public Texture GuideTex;
	public Texture BlackTexture;
	public Texture barTexture;
	public Texture FMIcon;
	public Texture TarosIcon;
	public Texture CompuTexture;

	/// <summary>
	/// Set once the leave-academy prompt is accepted, so OnGUI moves on to OnChange.
	/// </summary>
	private bool bSelect;
	private bool bCursor;
	/// <summary>
	/// True from sending the change request until the screen exits. It greys out the GUI and blocks
	/// the cancel key.
	/// </summary>
	private bool bSend;
	/// <summary>
	/// True while the confirmation overlay is shown. Toggles, the action buttons and the bottom
	/// cancel button ignore clicks meanwhile.
	/// </summary>
	private bool bConfirm;

	/// <summary>
	/// Change cost returned by the inventory manager and shown in the cost bar.
	/// </summary>
	private int iGuideChangeFM;
	
	public delegate void ManagerFunc(cnEvent myevent);
	// LIST OF FUNCTIONS THE MODE CAN CALL
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	
	void Awake()
	{		
		transform.name = OwnName;
		// The dispatch table must be filled before any event arrives, which is why it is done in
		// Awake rather than Start.
		arrayCallFunc[(int)FuncType.InitMode] = InitMode;
		arrayCallFunc[(int)FuncType.ReceivePacket] = ReceivePacket;		
	}

	// Use this for initialization
	void Start ()
	{
		GuideName[0] = TextManager.GetStr("BEN TENNYSON");
		GuideName[1] = TextManager.GetStr("DEXTER");
		GuideName[2] = TextManager.GetStr("MOJO JOJO");
		GuideName[3] = TextManager.GetStr("EDD");
	}

	void Update()
	{
		if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL))
		{
			// The main frame answers through iReturn; only a return of 1 lets the cancel key close
			// the screen.
			cnEvent escEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
			cnEvent.SendEvent(escEvent);

			// Closing is held back while a change request is pending or a system popup is up.
			if((int)escEvent.iReturn == 1 && !bSend && !cnSystemMessageManager.IsSysPopUp())
			{
				Exit();
			}
		}
	}

	#region ReceiveEvent
	private void InitMode(cnEvent myevent)
	{
		bSend = false;

		// Event slot 0 carries the requested guide, but it stands only when the player's own guide
		// is 5.
		iGuide = (int)myevent[0];

		GameObject Player = GameObject.FindGameObjectWithTag("Player");
		cnOwnAvatarStatus Own = Player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		iOwnGuide = Own.iGuide;

		// Example: own guide 3 makes iGuide 3 whatever the event said; own guide 0 makes iGuide 0,
		// which leads to the leave-academy prompt.
		if(iOwnGuide != 5)
		{
			iGuide = iOwnGuide;
		}
		
		if( iGuide == 0 )
		{
			// Resetting bSelect makes each opening with no guide show the leave-academy prompt
			// again.
			bSelect = false;
		}
		else
		{
			// The inventory manager reads the guide number from slot 0 and writes the change cost
			// back into the same slot.
			cnEvent getevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.GetGuideChangeFM);
			getevent[0] = iGuide;
			cnEvent.SendEvent(getevent);
			iGuideChangeFM = (int)getevent[0];
		}

		// A player guide of 5 leaves no slot preselected.
		if( iOwnGuide == 5 )
		{
			iOwnGuide = 0;
			OwnSelectGuide = iOwnGuide;
		}
		else
		{
			// This finds the slot holding iGuide; for example iGuide 1 matches GuideNumber[3] and
			// gives OwnSelectGuide 4. If nothing matches, the previous value stays.
			for( int i = 0; i < 4; i++ )
			{
				if( GuideNumber[i] == iGuide )
				{
					OwnSelectGuide = i+1;
				}
			}
		}

		// Saves the cursor lock so Exit can put it back.
		bCursor = Screen.lockCursor;
		bConfirm = false;
		
		// The backgrounds load only when missing, so reopening after FreeAssets reloads them and a
		// repeat InitMode without Exit does not.
		if(ChangeBack == null)
		{
			ChangeBack = AssetLoader.Load("UIAssets/UI_backgrounds/panelback.png", typeof(Texture)) as Texture;
		}

		if(SelectBack==null)
		{
			SelectBack  = AssetLoader.Load("UIAssets/UI_backgrounds/charcreationBG.png", typeof(Texture)) as Texture;
		}

		if(GuideBack==null)
		{
			GuideBack  = AssetLoader.Load("UIAssets/UI_backgrounds/select back.psd", typeof(Texture)) as Texture;
		}
	}

	/// <summary>
	/// Drops the background references so the next InitMode loads them again, then asks the loader
	/// to collect.
	/// </summary>
	public void FreeAssets()
	{
		if(ChangeBack != null)
		{
			ChangeBack = null;
		}

		if(SelectBack!=null)
		{
			SelectBack  = null;
		}
		
		if(GuideBack!=null)
		{
			GuideBack  = null;
		}

		JalvelorLoader.GabageCollect();
	}

	public void OnWarpFromTraining()
	{
		CnCharSelectionMode.iPayzoneFlag = (int)enPayzoneFlags.NEW_MENTOR_ACADEMY_LIMIT_CLEARING_STEP_1;

		cnFirstUseSysManager.CheckCondition((int)cnFirstUseSysManager.eConditon.Welcome);
	}
	
	/// <summary>
	/// Event slot 0 must hold a csSocketData; a null packet is ignored.
	/// </summary>
	public void ReceivePacket(cnEvent myEvent)
	{
		csSocketData stPacket = (csSocketData)myEvent[0];
		
		if (stPacket == null) return;
		
		switch( stPacket.GetPacketType() )
		{
			case (int)csDefines.P_FE2CL_REP_PC_CHANGE_MENTOR_SUCC:
        	{
                sP_FE2CL_REP_PC_CHANGE_MENTOR_SUCC recv = stPacket.GetStructT<sP_FE2CL_REP_PC_CHANGE_MENTOR_SUCC>(0);

				// With a mentor count of 1 the screen stays open: the player's attributes refresh,
				// the Vendor first-use step is added, and a portal effect plays at the player.
				if( recv.iMentorCnt == 1 ) 
				{
					cnEvent udevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.UpdateAttrib);
					cnEvent.SendEvent(udevent);

					cnEvent msgevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FIRST_USE_ADD);		                					
					msgevent[0] = (int)cnFirstUseSysManager.eConditon.Vendor;
					cnEvent.SendEvent(msgevent);					

					Transform effuser = GameObject.FindGameObjectWithTag("Player").transform;
					int effect = (int)EffectsIndex.FX_PORTAL;
					EffectController.InstantiateEffect(effect, effuser.position, effuser.rotation);			

					OnWarpFromTraining();
				}
				else
				{
					// Any other count restarts the lobby music and closes the screen.
					cnEvent Bgevent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.PlayLobbyMusic);
					cnEvent.SendEvent(Bgevent);

					Exit();
				}
			}
			break;
		case (int)csDefines.P_FE2CL_REP_PC_CHANGE_MENTOR_FAIL:
			{
				// Shows system message 154 and then closes.
				cnSystemMessageManager.SendSystemMessageBox(gameObject, 154, "Exit", "", null);
				Exit();
			}
			break;
		}
	}
	
	public void ReceiveEvent(cnEvent myevent)
	{
		// Throws for a function number outside the table, including FuncType.Max.
		arrayCallFunc[(int)myevent.ElementFuncNumber](myevent);
	}
	
	/// <summary>
	/// Undoes what InitMode set up: ends the camera's sub-target, restores the saved cursor lock,
	/// asks the main frame to change game mode, then frees the backgrounds.
	/// </summary>
	private void Exit()
	{
		cnPlayerCamera Pcamera = Camera.main.gameObject.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;

		Pcamera.EndSubTarget();

		Screen.lockCursor = bCursor;
		cnEvent destroyEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(destroyEvent);
		FreeAssets();
	}
	#endregion ReceiveEvent

	#region Draw
	void OnGUI()
	{
		// The whole GUI is inert while a popup, a pending request or help is showing, so no second
		// request can start.
		if (cnSystemMessageManager.IsSysPopUp() || bSend || GameFrame.bHelp) GUI.enabled = false;
		else GUI.enabled = true;

		GUI.skin = pMenuSkin;
		GUI.depth = 9;
		Rect tRect = WindowRect;

		// Example: a 1024×768 window on a 1920×1080 screen sits at x=448, y=156.
		tRect.x = (Screen.width - WindowRect.width)/2;
		tRect.y = (Screen.height - WindowRect.height)/2;

		if(iGuide == 0 && !bSelect)
		{
			OnSelect(tRect);
		}
		else			// iGuide==0 && bSelect==true   ,  iGuide != 0
		{			
			OnChange( tRect );
		}
	}

	/// <summary>
	/// Takes a guide number, not a slot. Picking the guide the player already has shows message 155
	/// and sends nothing.
	/// </summary>
	private void SendSelectGuide(int i)
	{
		if(i == iOwnGuide)
		{
			cnSystemMessageManager.SendSystemMessageBox(gameObject, 155,"", "", null);
			return;
		}

		// Setting bSend before sending disables the GUI until ReceivePacket handles the reply.
		bSend = true;

		sP_CL2FE_REQ_PC_CHANGE_MENTOR packetData = new sP_CL2FE_REQ_PC_CHANGE_MENTOR();
		packetData = new sP_CL2FE_REQ_PC_CHANGE_MENTOR();
		packetData.iMentor = (short)i;
		// The packet length is the marshalled size of the request struct.
		cnEvent.SendPacket(System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_CHANGE_MENTOR)),(uint)csDefines.P_CL2FE_REQ_PC_CHANGE_MENTOR, packetData);
	}

	private void OnSelect( Rect nRect )
	{
		Rect ScreenRect = new Rect( (Screen.width-1920)/2, (Screen.height-1440)/2, 1920, 1440 );

		GUI.BeginGroup( nRect ); 
		const int GuideSelectWidth = 520;
		const int GuideSelectHeight = 164;
		// The 520×164 dialog is centred inside the window group, and its buttons use coordinates
		// local to it.
		Rect CSWindowRect = new Rect((nRect.width - GuideSelectWidth)/2,(nRect.height-GuideSelectHeight)/2,GuideSelectWidth,GuideSelectHeight);

		GUI.BeginGroup(CSWindowRect);

		Rect tRect = new Rect(0,0,GuideSelectWidth,GuideSelectHeight);
		GUI.Box(tRect,"");

		tRect = new Rect(60,27,62,62);
		GUI.DrawTexture(tRect, AlertTex);

		

		tRect = new Rect(280,124,200,25);
		if(GUI.Button(tRect,TextManager.GetStr("LEAVE ACADEMY")))
		{	
			SoundUtil.Playsound("Yes_Button");
			// From the next frame OnGUI draws OnChange instead of this prompt.
			bSelect = true;
		}
		tRect = new Rect(44, 124, 150, 25);
		if (GUI.Button(tRect, TextManager.GetStr("CANCEL"), pMenuSkin.GetStyle("CancelButton")))
		{
			SoundUtil.Playsound("No_Button");
			Exit();
		}

		GUI.EndGroup();

		// The text area sits 140 in from the dialog's left and 20 down, leaving room for the alert
		// icon and the buttons: 340×104.
		CSWindowRect.x = CSWindowRect.x + 140;
		CSWindowRect.y = CSWindowRect.y+20;
		CSWindowRect.width = CSWindowRect.width - 180;
		CSWindowRect.height = CSWindowRect.height - 60;

		GUILayout.BeginArea(CSWindowRect);

		GUILayout.Label(TextManager.GetStr("READY TO FIGHT FUSE?"));

		GUILayout.Space(10);

		GUILayout.Label(TextManager.GetStr("Once you leave the academy, you will be unable to return to this area."), GUI.skin.GetStyle("imagewindow"));

		GUILayout.FlexibleSpace();

		GUILayout.EndArea();

		GUI.EndGroup();
	}

	private void OnChange( Rect nRect )
	{
		Rect ScreenRect = new Rect( (Screen.width-1920)/2, (Screen.height-1440)/2, 1920, 1440 );
		// The background is drawn at a fixed 1920×1440, centred on the screen, outside the window
		// group.
		GUI.DrawTexture( ScreenRect, ChangeBack );

		GUI.BeginGroup( nRect ); 

		GUI.DrawTexture( WindowRect, GuideBack );
		GUI.color = Color.yellow;
		GUI.color = Color.white;

		Rect CBWindowRect = new Rect(12,12,365,110);
		GUI.Box(CBWindowRect, TextManager.GetStr("COMPUTRESS")+":",GUI.skin.GetStyle("compubox"));

		Rect CBIconWindowRect = new Rect(22, 22, 64, 64);
		GUI.Box( CBIconWindowRect, CompuTexture, GUI.skin.GetStyle("iconbox") );

		if( iGuide == 0 )
		{
			GUI.color = Color.yellow;

			Rect CBWindowRect2 = new Rect(0, 45, nRect.width, 30);

			GUI.Label( CBWindowRect2, TextManager.GetStr("CHOOSE A GUIDE")+":", GUI.skin.GetStyle("BigFont16") );

			GUI.color = Color.white;
			Rect CBCommentWindowRect = new Rect( 95, 35, 265, 70 );

			GUI.Label( CBCommentWindowRect, TextManager.GetStr("You need to select your guide before proceeding. Each guide offers unique missions and guide-specific reward items. Choose wisely."), GUI.skin.GetStyle("imagewindow") );
		}
		else
		{
			GUI.color = Color.yellow;

			Rect CBWindowRect2 = new Rect(0, 45, nRect.width, 30);

			GUI.Label( CBWindowRect2, TextManager.GetStr("CHOOSE A NEW GUIDE")+":", GUI.skin.GetStyle("BigFont16") );

			GUI.color = Color.white;
			Rect CBCommentWindowRect = new Rect( 95, 35, 265, 70);
			GUI.Label( CBCommentWindowRect, TextManager.GetStr("If you change your guide, you will start receiving new guide missions. Any active guide missions you have now will be removed from your journal. Any guide items that you own can no longer be equipped."), GUI.skin.GetStyle("imagewindow") );
		}

		// Same slot order as GuideNumber; it selects each slot's row in the guide table.
		int[] arrayGuide = new int[4]{4,2,3,1};

		for( int i = 0; i < 4; i++ )
		{
			Rect WindowRect = GWRect;
			// Each card is centred 100 to the left of the slot's GuidePos x, at a fixed y of 166.
			WindowRect.x = GuidePos[i].x - 100;
			WindowRect.y = 166;

			GUI.Box(WindowRect,GuideName[i], GUI.skin.GetStyle("window"));

			// The frame is grown 15 upward to make room for the "CURRENT GUIDE" caption above the
			// card.
			if( GuideNumber[i] == iOwnGuide && iGuide != 0 )
			{
				Rect OGWindowRect = WindowRect;
				OGWindowRect.y -= 15;
				OGWindowRect.height += 15;

				GUI.Box( OGWindowRect, TextManager.GetStr("CURRENT GUIDE"),GUI.skin.GetStyle("FrameWindow") );
			}

			GUI.BeginGroup(WindowRect);

			// The icon's x is minus half its width, so inside the card group it is centred on the
			// card's left edge.
			Rect texRt = new Rect( -GuideSelectIcon[i].width/2, 0, GuideSelectIcon[i].width, GuideSelectIcon[i].height );
			GUI.DrawTexture( texRt, GuideSelectIcon[i] );
				
			// b is recomputed from OwnSelectGuide every frame, so the toggles act as a radio
			// group. Clicking the checked one off changes nothing, because only a switch to on is
			// handled.
			bool b = ( i+1 == OwnSelectGuide );

			Rect tglRt = new Rect(GWRect.width-30,5,22,22);
			// This local shadows the bSelect field.
			bool bSelect = GUI.Toggle(tglRt, b, "");

			if( b != bSelect )
			{
				if( bSelect && !bConfirm )
				{
					SoundUtil.ButtonSound();

					OwnSelectGuide = i+1;
					
					// Selecting a slot fetches that guide's change cost right away, so the cost
					// bar follows the selection.
					cnEvent gevent = new cnEvent((int)cnEvent.ManagerType.Inventory, (int)InventoryManagerScript.FuncType.GetGuideChangeFM);
					gevent[0] = GuideNumber[i];
					cnEvent.SendEvent(gevent);

					iGuideChangeFM = (int)gevent[0];
				}
			}

			cnEvent cevent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
			// The table manager fills slot 0 with the table chosen by argument 4, which is cast to
			// the guide table.
			cnEvent.SendEvent(cevent, 4);

			GuideTableScript GuideTable = (GuideTableScript)cevent[0];
			// Sub-table 0 holds the guide rows; the row's m_iSelect indexes sub-table 1 for the
			// card's description text.
			GuideElement Guide = (GuideElement)GuideTable.GetAt(0,arrayGuide[i]);

			if( Guide != null )
			{
				GuideStringElement pStringData = null;
				pStringData = (GuideStringElement)GuideTable.GetAt(1,Guide.m_iSelect);
				GUI.Label(CommentRect, (string)pStringData.m_pszString, GUI.skin.GetStyle("imagewindow"));
			}
			
			GUI.EndGroup();

			if( i+1 == OwnSelectGuide )
			{
			// The highlight is drawn with its bottom centre at the slot's GuidePos.
			Rect EffectRect = new Rect( GuidePos[i].x - SelectedEffect.width/2, GuidePos[i].y-SelectedEffect.height, SelectedEffect.width, SelectedEffect.height );
				GUI.DrawTexture( EffectRect, SelectedEffect );
			}

			Rect texture = new Rect( GuidePos[i].x - GuideSelectTexture[i].width/2, GuidePos[i].y - GuideSelectTexture[i].height , GuideSelectTexture[i].width, GuideSelectTexture[i].height );
			GUI.DrawTexture( texture, GuideSelectTexture[i] );
		}

		if( iGuide != 0  )
		{
			Rect tRt = new Rect( 0, 572, nRect.width, 20 );
			GUI.DrawTexture( tRt, barTexture );

			String str;
			// The cost shows only when changing, not on a first choice.
			str = TextManager.GetStr("cost")+" : "+iGuideChangeFM;

			GUI.color = Color.black;

			Vector2 tVec;

			tVec = GUI.skin.label.CalcSize( new GUIContent(str) );

			// The label is centred with a 15 shift left, and the icon goes after it. Example:
			// window width 1000 and text width 60 put the label at 455–515 and the icon at 545.
			Rect tRect = new Rect(nRect.width/2-tVec.x/2-15, 572,  tVec.x, 20);
			GUI.Label( tRect, str );

			GUI.color = Color.white;
			Rect tRt2 = new Rect( nRect.width/2+tVec.x -15, 567, 31, 31 );
			GUI.DrawTexture( tRt2, FMIcon );
		}

		if( iGuide != 0 )
		{
			Rect ChangeButtonWindowRect = new Rect(840,605,180,35);

			if(GUI.Button(ChangeButtonWindowRect,TextManager.GetStr("CHANGE GUIDE"),GUI.skin.GetStyle("Bigbutton")))
			{
				// Unlike the first-choice button, this one opens the confirmation even for the
				// current guide; SendSelectGuide then rejects that choice.
				if( !bConfirm )
				{
					SoundUtil.Playsound("Yes_Button");
					bConfirm = true;
				}
			}
		}
		else
		{
			Rect ChooseButtonWindowRect = new Rect(840,605,180,35);

			if(GUI.Button(ChooseButtonWindowRect,TextManager.GetStr("CHOOSE GUIDE"),GUI.skin.GetStyle("Bigbutton")))
			{
				if( !bConfirm )
				{
					// A first choice needs a selected slot before the confirmation opens.
					if( OwnSelectGuide > 0 )
					{
						SoundUtil.Playsound("Yes_Button");
						bConfirm = true;
					}
				}
			}
		}

		Rect CancelButton = new Rect(10, 617, 150, 25);
		if (GUI.Button(CancelButton, TextManager.GetStr("cancel"), pMenuSkin.GetStyle("CancelButton")))
		{
			if (!bConfirm)
			{
				SoundUtil.Playsound("No_Button");
				Exit();
			}
		}

		Rect CancelRect = new Rect(nRect.width-42,10,32,32);

		// The close button exits even while the confirmation overlay is up.
		if(GUI.Button(CancelRect,"",GUI.skin.GetStyle("CloseButton")))
		{
			SoundUtil.ButtonSound();

			Exit();
		}

		Rect HelpRect = new Rect(987,530,32,32);
		
		if( GUI.Button(HelpRect,"",GUI.skin.GetStyle("HelpButton")) )
		{
			SoundUtil.ButtonSound();
			
			ClickHelp();
		}

		GUI.EndGroup();
		
		// The overlay is drawn after the window group closes, so its half-transparent black covers
		// the whole screen before the group is reopened for the dialog.
		if( OwnSelectGuide > 0 && bConfirm )
		{
			const int GuideSelectWidth = 520;
			const int GuideSelectHeight = 164;

			Color tColor = Color.white;
			tColor.a = 0.5f;
			GUI.color = tColor;

			Rect tRect2 = new Rect( 0,0,Screen.width, Screen.height );
			GUI.DrawTexture(tRect2, BlackTexture);

			GUI.color = Color.white;

			GUI.BeginGroup( nRect ); 

			Rect CSWindowRect = new Rect((nRect.width - GuideSelectWidth)/2,(nRect.height-GuideSelectHeight)/2,GuideSelectWidth,GuideSelectHeight);

			// The selected guide's confirm image is centred horizontally and placed just above the
			// dialog box.
			Rect tInfoRect = new Rect((nRect.width - ConfirmTexture[OwnSelectGuide-1].width)/2, CSWindowRect.y - ConfirmTexture[OwnSelectGuide-1].height, ConfirmTexture[OwnSelectGuide-1].width, ConfirmTexture[OwnSelectGuide-1].height );
			GUI.DrawTexture( tInfoRect, ConfirmTexture[OwnSelectGuide-1] );


			GUI.BeginGroup(CSWindowRect);

			Rect tRect = new Rect(0,0,GuideSelectWidth,GuideSelectHeight);
			GUI.Box(tRect,"");

			Rect tRt = new Rect(60,27,62,62);
			GUI.DrawTexture(tRt, GuideTex);
			Rect ConfirmRect = new Rect(320,124,150,25);
			if(GUI.Button(ConfirmRect,TextManager.GetStr("CONFIRM")))
			{
				SoundUtil.Playsound("Yes_Button");
				bConfirm = false;
				// Clears bConfirm and sends the selected slot's guide number. For example,
				// OwnSelectGuide 1 sends guide 4.
				SendSelectGuide( GuideNumber[OwnSelectGuide-1] );
			}
			Rect CancelRect2 = new Rect(44, 124, 150, 25);
			if (GUI.Button(CancelRect2, TextManager.GetStr("CANCEL"), pMenuSkin.GetStyle("CancelButton")))
			{
				SoundUtil.Playsound("No_Button");
				bConfirm = false;
			}

			GUI.EndGroup();

			CSWindowRect.x = CSWindowRect.x + 140;
			CSWindowRect.y = CSWindowRect.y+20;
			CSWindowRect.width = CSWindowRect.width - 180;
			CSWindowRect.height = CSWindowRect.height - 60;

			GUILayout.BeginArea(CSWindowRect);

			if( iGuide == 0 )
			{
				GUILayout.Label(TextManager.GetStr("GUIDE CONFIRMATION"));
				GUILayout.Space(10);
				// The selected slot's name fills the %s placeholder in the message.
				GUILayout.Label(TextManager.GetStr("Are you sure that you want to choose %s as your guide?", new string[]{GuideName[OwnSelectGuide-1]}), GUI.skin.GetStyle("imagewindow"));
			}
			else
			{
				GUILayout.Label(TextManager.GetStr("ALERT"));
				GUILayout.Space(10);
				GUILayout.Label(TextManager.GetStr("Are you sure you want to change your guide to %s? Remember, once you change guides, you will no longer be able to equip your current guide items, and any guide items that your currently have equipped will no longer be functional.", new string[]{GuideName[OwnSelectGuide-1]}), GUI.skin.GetStyle("imagewindow"));
				
			}

			GUILayout.FlexibleSpace();

			GUILayout.EndArea();

			GUI.EndGroup();
		}
	}

	private void ClickHelp()
	{
		// Opens the help for the GuideChanger condition through the main frame.
		cnEvent eventBase = new cnEvent ((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_FIELDOFJUDGEMENT);
		cnEvent.SendEvent (eventBase, (int)cnFirstUseSysManager.eConditon.GuideChanger);
	}
	#endregion Draw
}
