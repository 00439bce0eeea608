/*
 * Shows first-use hint popups one at a time and queues the rest. AddToIconArray turns a table ID
 * into an sHintInfo and either shows it through SetCurrentHint or queues it. UpdateFirstUse,
 * called each frame, replaces an expired hint with the next queued one, and OnExitPressed does the
 * same at once when the player closes the popup. OnFirstUseGUI draws the current hint while
 * bDrawHint is set and routes the close, Escape and Learn More inputs. Hint IDs 2, 11, 15, 62 and
 * 63 stay in the queue until the mode reported by GET_CURRENT_MODE is MainGame.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class cnGuiFirstUse : MonoBehaviour
{
	public struct sHintInfo
	{
		public int		iTableID;
		/// <summary>
		/// Holds the table duration in seconds until SetCurrentHint adds Time.time to it; after
		/// that it is the absolute expiry time that UpdateFirstUse compares against.
		/// </summary>
		public float	fTimeToStay;
		public string	strName;
		public string	strDesc;
		public string	strSoundFile;
		public string	strBackgroundImg;
		public int		iLinkHelpPageMain;
		public int		iLinkHelpPageSub;
	};

	/// <summary>
	/// Waiting hints in arrival order; a deferred hint is put back at the tail.
	/// </summary>
	public Queue<sHintInfo>		queHints = new Queue<sHintInfo>();

	/// <summary>
	/// Starts with fTimeToStay 0, so UpdateFirstUse treats it as already expired. It is not cleared
	/// on hide, because OnMoreInfo reads its help links after hiding the popup.
	/// </summary>
	private sHintInfo	sCurInfo = new sHintInfo();

	public Texture		tHostCharacterTexture;
	public Rect			BackgroundRect;

	/// <summary>
	/// Bound to the "Don't show tips." toggle; it only takes effect when SetDrawTip hides the
	/// popup.
	/// </summary>
	public bool			bSkipFirstUse = false;
	public bool			bDrawHint = false;
	public int			MidPoint = 300;
	public GUISkin		OptionsSkin;
	public GUISkin		HUDSkin;
	private GUIStyle	FontStyle;
	private GUIStyle	TipStyle;
	private GUIStyle	InfoStyle;

	private GameObject   SoundObject;

	public void ClearFirstUse()
	{
		queHints.Clear();
	}

	/// <summary>
	/// Acts only when the state changes. Hiding drops the texture and, if the toggle is ticked,
	/// turns off the Game Hint option both in memory and through SetValue. After that,
	/// cnFirstUseSysManager.CheckCondition returns early.
	/// </summary>
	public void SetDrawTip( bool bDraw )
	{
		if (bDraw == bDrawHint)
			return;

		bDrawHint = bDraw;

		if (bDraw)
		{
		}
		else
		{
			tHostCharacterTexture = null;

			if (bSkipFirstUse)
			{
				cnOption.displayOption.bGameHint = false;
				cnOption.SetValue("Game Hint", false);
			}
			
		}
	}

	public void OnFirstUseGUI()
	{
		GUI.depth = 5;

       
		//	게임가이드 키
		if( Input.GetKeyDown( KeyCode.Equals ) ) //Was gameguide, but since that now inserts = for some reason ... we need it
		{
			// Clearing both bit sets lets every condition fire its hint again in
			// cnFirstUseSysManager.CheckCondition; no packet is sent from here.
			cnFirstUseSysManager.iFirstUseFlag1 = 0;
			cnFirstUseSysManager.iFirstUseFlag2 = 0;
			bSkipFirstUse = false;
		}

        if (bDrawHint == true)
		{
			Rect FirstUsePos = new Rect(0, 0, 235, 500);
			GUI.BeginGroup(FirstUsePos);
			GUI.color = Color.white;
			
			if( tHostCharacterTexture == null )
			{
				// Without a texture, a 200 by 200 box showing the image name takes its place.
				Logger.LogError( "tHostCharacterTexture is null " + sCurInfo.strBackgroundImg );
				
				BackgroundRect.width = 200.0f;
				BackgroundRect.height = 200.0f;
				// Keeps the image bottom 3 pixels below MidPoint, above the text box; for example,
				// MidPoint 300 and a 200-pixel image give y 103.
				BackgroundRect.y = MidPoint + 3 - BackgroundRect.height;
				
				GUI.Box( BackgroundRect, sCurInfo.strBackgroundImg, OptionsSkin.box );
			}
			else
			{
				BackgroundRect.width = tHostCharacterTexture.width;
				BackgroundRect.height = tHostCharacterTexture.height;
			
				BackgroundRect.y = MidPoint + 3 - BackgroundRect.height;
				GUI.DrawTexture( BackgroundRect, tHostCharacterTexture );
			}
			
			
			Color LightBoxColor = new Color(1, 1, 1, .7f);
			GUI.color = LightBoxColor;
			Rect LightBoxRect = new Rect(0, MidPoint, 225, 120);
			GUI.Box(LightBoxRect, "", OptionsSkin.GetStyle("darkbox"));
			
			Color NormalColor = new Color(1, 1, 1, 1.0f);
			GUI.color = NormalColor;
			
			GUI.Box( new Rect( 15, MidPoint + 10, 200, 100 ), sCurInfo.strDesc, FontStyle );
			
			GUI.color = Color.white;
			
			// Both Escape in the GUI event and the close button go through OnExitPressed, which
			// may show the next queued hint at once.
			if( (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape) || GUI.Button(new Rect( 209, MidPoint - 21, 16, 16 ), "", HUDSkin.GetStyle("closebutton")) )
			{
				OnExitPressed();
			}
			
			
			if( GUI.Button( new Rect(10, MidPoint + 105, 205, 10), "Learn More", InfoStyle ) )
			{
				OnMoreInfo();	
			}
			
			GUI.Label( new Rect(48, MidPoint + 105 + 6, 120, 35), "Don't show tips.", TipStyle );
			
			bSkipFirstUse = GUI.Toggle(new Rect(26, MidPoint + 105 + 17, 16, 14), bSkipFirstUse, "", OptionsSkin.GetStyle("IconToggle"));
			
			GUI.EndGroup();
		}
	}

	void GoToGuideSelection()
	{
		// Creates the Guide game mode first, then sends SEND_TO_ELEMENT with value 0 through the
		// main frame.
		cnEvent evtNew = null;
		
		evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		evtNew[0] = (object)((int)eGameMode.Guide);
		cnEvent.SendEvent(evtNew);
		
		evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, 0);
		evtNew[0] = (object)0;
		cnEvent.SendEvent(evtNew);
	}


	public void AddToIconArray(int iTableID)
	{
		// Index 0 of FirstUseTable gives the hint's row, and index 1 gives the string row that its
		// m_iString points to.
		FirstUseTableElement pData = (FirstUseTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.FirstUseTable, 0, iTableID);
		
		sHintInfo compInfo = new sHintInfo();
		
		compInfo.iTableID = iTableID;	// on purpose :)
		compInfo.fTimeToStay = pData.m_iCompDuration;
		compInfo.iLinkHelpPageMain = pData.m_iHelpMain;
		compInfo.iLinkHelpPageSub = pData.m_iHelpSub;
		
		StringTableElement pStrInfo = (StringTableElement)TableContainer.GetTableData((int)TableContainer.TableObject.FirstUseTable, 1, pData.m_iString);
		
		compInfo.strName = pStrInfo.m_strName;
		compInfo.strDesc = pStrInfo.m_strComment;
		compInfo.strBackgroundImg = pStrInfo.m_strComment2;
		compInfo.strSoundFile = pStrInfo.m_strComment1;// Important to remember that Name and Desc are strings...

		// While a hint is on screen, new ones wait in order behind it.
		if (bDrawHint == true)
		{
			queHints.Enqueue( compInfo );
		}
		else
		{
						
			cnEvent evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
			cnEvent.SendEvent(evtNew);
			// The handler is expected to write the current mode into slot 0 during SendEvent,
			// because the value is read straight back.
			int iEvent = (int)evtNew[0];
		
		
			if ((iEvent != (int)eGameMode.MainGame) &&
				((iTableID == 2) || (iTableID == 62) || (iTableID == 63) || (iTableID == 11) || (iTableID == 15)))
			{
				queHints.Enqueue( compInfo );
			}
			else
			{
			
				SetCurrentHint( compInfo );
		}
	}
}

	public void SetCurrentHint(sHintInfo compInfo)
	{
		SetDrawTip(true);

		sCurInfo = compInfo;
		// Turns the duration into an absolute time: a 10-second hint set at Time.time 50 expires
		// once Time.time passes 60.
		sCurInfo.fTimeToStay += Time.time;

		StartCoroutine(FirstUseSoundLoad("FU Sound/" + sCurInfo.strSoundFile + ".wav"));
		
		if (sCurInfo.strBackgroundImg.Length > 0)
		{
			tHostCharacterTexture = AssetLoader.Load("UIAssets/UI_FU/" + (sCurInfo.strBackgroundImg) + ".png", typeof(Texture)) as Texture;
	}
			
		if (tHostCharacterTexture == null)
		{
			// The fallback image is used both when no name is given and when the named one fails
			// to load, and the error log fires in both cases.
			tHostCharacterTexture = AssetLoader.Load("UIAssets/UI_FU/fu_finn2.png", typeof(Texture)) as Texture;
			Logger.LogError("FirstUse index: " + sCurInfo.iTableID + " failed to load Background Texture: " + sCurInfo.strBackgroundImg );
		
	}
	}

	public void OnMoreInfo()
	{
		// Learn More also drops the whole queue, then opens the help academy page linked from the
		// current hint.
		SetDrawTip(false);
		queHints.Clear();
		StopFirstUseSound();
		
		Logger.Log("OnMoreInfo");
        cnEvent evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE_ACADEMY);
		evtNew[0] = sCurInfo.iLinkHelpPageMain;
		evtNew[1] = sCurInfo.iLinkHelpPageSub;
		cnEvent.SendEvent(evtNew);
	}

    public void UpdateFirstUse()
    {
		// Runs every frame. When the queue is empty and the popup is already hidden,
		// SetDrawTip(false) returns at once.
		if (sCurInfo.fTimeToStay < Time.time)
        {
            if (queHints.Count > 0)
            {
				sHintInfo compInfo = queHints.Dequeue();
				
				cnEvent evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
				cnEvent.SendEvent(evtNew);
				int iEvent = (int)evtNew[0];
				// The dequeued hint is tested as AddToIconArray tests a new one. A deferred hint
				// goes to the back of the queue, so the order rotates.
				if ((iEvent != (int)eGameMode.MainGame) &&
					((compInfo.iTableID == 2) || (compInfo.iTableID == 62) || (compInfo.iTableID == 63) || (compInfo.iTableID == 11) || (compInfo.iTableID == 15)))
				{
					// bDrawHint is cleared directly rather than through SetDrawTip, so the texture
					// and the skip option are left untouched. Because the expiry time stays in the
					// past, this branch runs again on each later call.
					bDrawHint = false;
					queHints.Enqueue( compInfo );
				}
				else
				{
					SetCurrentHint( compInfo );
				}
            }
            else
            {
                SetDrawTip(false);
            }
        }

        cnEvent evtNewGet = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_HELP_ONOFF);
        cnEvent.SendEvent(evtNewGet);
    }

	public void OnGameGuidePressed()
	{
		// With a hint on screen, the guide key acts as Learn More; otherwise it opens the general
		// guide at page 1, sub-page 0.
		if (bDrawHint == true )
		{
			OnMoreInfo();
		}
		else
		{
			cnEvent evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.INIT_HELP_GUIDE);
			evtNew[0] = 1;
			evtNew[1] = 0;
			cnEvent.SendEvent( evtNew );
		}
	}

	//	true 면 튜토리얼 중지패킷을 보낸다
	public bool OnExitPressed()
	{
		bool bSendTutorialPacket = false;
		
		if (bDrawHint == true )
		{
			bSendTutorialPacket = true;
		}

		SetDrawTip( false );

		// Closing shows the next hint at once unless it must wait for MainGame. Sound is stopped
		// only when the queue is empty, since a new hint's sound load replaces the old sound
		// object.
		if (queHints.Count > 0)
        {
			sHintInfo compInfo = queHints.Dequeue();
			
			cnEvent evtNew = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);
			cnEvent.SendEvent(evtNew);
			int iEvent = (int)evtNew[0];
			if ((iEvent != (int)eGameMode.MainGame) &&
				((compInfo.iTableID == 2) || (compInfo.iTableID == 62) || (compInfo.iTableID == 63) || (compInfo.iTableID == 11) || (compInfo.iTableID == 15)))
			{
				queHints.Enqueue( compInfo );
			}
			else
			{
				SetCurrentHint( compInfo );
				bSendTutorialPacket = true;
			}
		}
		else
		{
			StopFirstUseSound();
		}

		return bSendTutorialPacket;
	}

	private IEnumerator FirstUseSoundLoad(string name)
	{
		// Polls once per frame until the loader accepts UI loads. If the clip fails to load, the
		// coroutine ends with no new sound and leaves the previous sound object as it is.
		for( ; !AssetLoader.IsReadyFor( AssetLoader.Mode.UILoad ) ; ) {
			yield return 0;
		}
		AssetLoader.ResultHolder resultHolder = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad( name, typeof(AudioClip), resultHolder );

		if( resultHolder.result == null ) {
			yield break;
		}

		Logger.Log("Firstuse sound loaded : "+name);

		// Only one hint sound exists at a time, because the previous object is destroyed before
		// the new one is built.
		if(SoundObject)
			GameObject.Destroy(SoundObject);
		SoundObject = null;

		SoundObject = new GameObject("FirstUseSoundObject");
		SoundObject.AddComponent(typeof(AudioSource));
		SoundObject.audio.playOnAwake = false;
		SoundObject.audio.loop = false;
		
		SoundObject.AddComponent(typeof(SoundShotManager));
		SoundObject.audio.volume = cnOption.soundOption.GetMasterVolume();
		// A rolloff of 0 keeps the volume independent of distance from the listener, so the hint
		// plays at master volume.
		SoundObject.audio.rolloffFactor = 0f;
		SoundObject.audio.clip = (AudioClip)resultHolder.result;

		SoundObject.audio.Play();
		SoundShotManager temp;
		temp = SoundObject.GetComponent(typeof(SoundShotManager)) as SoundShotManager;
		if(temp)
		{
			temp.bUISound = true;
			temp.bPlay = true;
		}

		SoundUtil.IncSndCount(SoundObject);
	}

	public void StopFirstUseSound()
	{
		// Destroying the whole object stops the clip and removes its SoundShotManager with it.
		if(SoundObject)
			GameObject.Destroy(SoundObject);
	}

}
