/*
 * Shows a letterboxed "acquired" banner and a three-choice tuning popup for a newly obtained nano
 * while bShow is true. SetNanoInfo gets the player's Transform through a cnEvent, reads that
 * player's Status level, and loads the nano's name and three tune entries into curNanoInfo. OnGUI
 * then draws from curNanoInfo every GUI pass. Each of the three SELECT buttons stores its index in
 * iSendSkill and sends that index to the main frame as a ReceiveNanoFreeTune event. OnGUI reads
 * arrTuneInfo entries 0 to 2 directly, so curNanoInfo needs three entries whenever bShow is true.
 */
using UnityEngine;


public class CnGuiNanoFreeTuning : MonoBehaviour
{	
	public GUISkin NanoSkin;
	public Texture texNextNanoPopupBG;	
	public bool 	bShow;
	public Texture BlackTextue;
	private float fStartTimer;	
	/// <summary>
	/// SetNanoInfo resets this to -1, and each SELECT button stores its own index (0, 1 or 2), so
	/// it holds the last choice made for the current nano.
	/// </summary>
	public int 		iSendSkill 	= 0;
	
	public cnNanoDisplayInfo curNanoInfo = new cnNanoDisplayInfo();
	public bool bGUIEnabled = true;
	
	public int rr;
	
	private void Awake()
	{
		rr = 215;
	}
	
	void Update()
	{
	}
	
	public void SetNanoInfo(int iNano)
	{
		// The event comes back with slot 0 filled in by the user manager, which is why it is read
		// right after SendEvent.
		cnEvent OwnerDataCheckEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
		cnEvent.SendEvent(OwnerDataCheckEvent);		

		Transform tMyUser = (Transform)OwnerDataCheckEvent[0];
		Status OwnerStatus = (Status)tMyUser.GetComponent( typeof(Status) );
		
		// The player's current level is passed with the nano ID, so the tune data reflects the
		// owner at the moment SetNanoInfo runs.
		curNanoInfo.SetData((int)eItemType.eItemType_Nano, iNano, 0, OwnerStatus.iLevel, false);
		iSendSkill = -1;
	}
	
	
	
	void OnGUI()
	{
		// Nothing is drawn, and no choice can be sent, until the game frame reports it is ready
		// for play.
		if(!GameFrame.IsReadyForPlay()) return;
		
				if(bShow)
		{
			// GUI.enabled is global GUI state, so false here greys out and blocks all three SELECT
			// buttons.
			if(bGUIEnabled)			
				GUI.enabled = true;
			else
				GUI.enabled = false;
				
			GUI.depth = 9;
			
			// The caller's skin is kept so it can be put back at the end and NanoSkin does not
			// leak into other GUI scripts.
			GUISkin previousSkin = GUI.skin;
			GUI.skin = NanoSkin;
			
			
		// 사진
			Rect rectCinematicBlack = new Rect(0.0f,0.0f,(float)Screen.width, 0.15673982f*(float)Screen.height);
			// Both bars are 0.15673982 of the screen height; on a 1080-pixel screen each is about
			// 169.3 pixels, at the top and bottom edges.
			GUI.DrawTexture(rectCinematicBlack,BlackTextue);
			Rect rectCinematicBlack2 = new Rect(0.0f,(float)Screen.height-(0.15673982f*(float)Screen.height),(float)Screen.width,0.15673982f*(float)Screen.height);
			GUI.DrawTexture(rectCinematicBlack2,BlackTextue);
			
			Rect rhFacerect = new Rect(0.0f,0.0f,(float)Screen.width,0.15673982f*(float)Screen.height);
			// The banner area matches the top bar, and flexible space on all four sides centres
			// the three labels inside it.
			GUILayout.BeginArea(rhFacerect);					
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(TextManager.GetStr("YOU HAVE ACQUIRED")+" ",GUI.skin.GetStyle("bigblue"));
			GUILayout.Label(" "+curNanoInfo.Name+" ",GUI.skin.GetStyle("bigyellow"));
			GUILayout.Label(" !",GUI.skin.GetStyle("bigblue"));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
			
		// 창
			Rect BackRect = new Rect(0.0f,0.0f,356,460);
			BackRect.x = (Screen.width*3/4)-178 ;
			BackRect.y = (Screen.height/2)-230;
			
		// 팝업 창 
			Rect NextRect = new Rect(Screen.width/2+100, Screen.height/2-230, 356, 460)		;
			
			// The popup's left edge sits 100 pixels right of screen centre and it is centred
			// vertically for its 460-pixel height; the rects below are relative to this group.
			GUI.BeginGroup(NextRect,texNextNanoPopupBG);
			
			//title
			Rect SelectRect = new Rect(100,100,300,15);
			GUI.Label(SelectRect,TextManager.GetStr("SELECT A POWER"),"TransparentLightBlue");
			
			//1번
			Rect PictureRect = new Rect(18,139,35,35);
			GUI.Label(PictureRect,curNanoInfo.arrTuneInfo[0].texTuneIcon);
			Rect Name1Rect = new Rect(50,143,200,15);
			GUI.Label(Name1Rect,curNanoInfo.arrTuneInfo[0].strTuneName,"TransparentLightBlue");
			Rect Category1Rect = new Rect(50,158,150,12);
			GUI.Label(Category1Rect,curNanoInfo.arrTuneInfo[0].strTuneType,"TransparentYellowSmall");
			Rect DescRect1 = new Rect(20,180,317,25);
			GUI.Label(DescRect1,curNanoInfo.arrTuneInfo[0].strTuneDesc,"TransparentBlue");

			
			Rect btn01Rect= new Rect(237,145,97,20);
			// GUI.Button returns true only in the pass where the click lands, so each press sends
			// one event.
			if(GUI.Button(btn01Rect,TextManager.GetStr("SELECT")))
			{
				cnEvent evSendGUI = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)NanoFreeTuningMode.FuncType.ReceiveNanoFreeTune);
				// Payload slot 0 carries the chosen tune index for the receiving mode.
				evSendGUI[0] = 0;
				iSendSkill = 0;
				cnEvent.SendEvent(evSendGUI);
			}
			
				
			//2번
			Rect PictureRect2 = new Rect(18,221,35,35);				
			GUI.Label(PictureRect2,curNanoInfo.arrTuneInfo[1].texTuneIcon);
			Rect Name2Rect = new Rect(51,226,200,15);
			GUI.Label(Name2Rect,curNanoInfo.arrTuneInfo[1].strTuneName,"TransparentLightBlue");
			Rect Category2Rect = new Rect(51,241,150,12);
			GUI.Label(Category2Rect,curNanoInfo.arrTuneInfo[1].strTuneType,"TransparentYellowSmall");
			Rect DescRect2 = new Rect(20,261,315,25);
			GUI.Label(DescRect2,curNanoInfo.arrTuneInfo[1].strTuneDesc,"TransparentBlue");
			
			Rect btn02Rect= new Rect(237,232,97,20);
			if(GUI.Button(btn02Rect,TextManager.GetStr("SELECT")))
			{
				cnEvent evSendGUI = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)NanoFreeTuningMode.FuncType.ReceiveNanoFreeTune);
				evSendGUI[0] = 1;
				iSendSkill = 1;
				cnEvent.SendEvent(evSendGUI);
			}	
			
			
			
			//3번
			Rect PictureRect3 = new Rect(18,304,35,35);
			GUI.Label(PictureRect3,curNanoInfo.arrTuneInfo[2].texTuneIcon);
			Rect Name3Rect = new Rect(51,309,200,15);
			GUI.Label(Name3Rect,curNanoInfo.arrTuneInfo[2].strTuneName,"TransparentLightBlue");
			Rect Category3Rect = new Rect(51,324,150,12);
			GUI.Label(Category3Rect,curNanoInfo.arrTuneInfo[2].strTuneType,"TransparentYellowSmall");
			Rect DescRect3 = new Rect(20,345,315,25);
			GUI.Label(DescRect3,curNanoInfo.arrTuneInfo[2].strTuneDesc,"TransparentBlue");
			
			Rect btn03Rect= new Rect(237,317,97,20);
			if(GUI.Button(btn03Rect,TextManager.GetStr("SELECT")))
			{
				cnEvent evSendGUI = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)NanoFreeTuningMode.FuncType.ReceiveNanoFreeTune);
				evSendGUI[0] = 2;		
				iSendSkill = 2;
				cnEvent.SendEvent(evSendGUI);
			}	
		
			// The skin is restored before EndGroup so later GUI code sees the caller's skin.
			GUI.skin = previousSkin;	
			GUI.EndGroup();
		}
	}
}
