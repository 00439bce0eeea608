/*
 * Runs a scripted tutorial as a state machine that is polled once per frame. InitTutorial builds a
 * local player from a hand-made enter-success record, and InitStartChapter stages audio, NPCs and
 * flags; from then on Update calls the chapter function held in scriptmain on every frame that is
 * not paused. Each chapter reads its step number from pFlag, tests conditions through CheckEvent,
 * CheckNpcDistance, CheckUI and IsInteractNpc, and moves on with InitStep or InitChapter, often
 * starting a cut-scene coroutine that SkipEventScene can end early. Gameplay systems report into
 * RecieveEvent, which fills pEventFlag for those checks, while the static lock table with IsLock
 * and FilterInput lets other code gate player input. ExitTutorial or the final cut-scene saves the
 * tutorial flag and requests character select, and ReceivePacket carries that through shard select
 * and front-end entry before it clears tutorial state.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Runtime.InteropServices;

public partial class cntutorialscript : MonoBehaviour {
	/// <summary>
	/// One flag per eLock slot, indexed by (int)eLock; true blocks that input while bTutorial is
	/// set. LockInput takes a raw index, so LockInput(5, …) is Attack, 17 is Mouse and 18 is
	/// NanoActive.
	/// </summary>
	public static bool[] bInputLock = new bool[(int)eLock.Max];
	/// <summary>
	/// Single snapshot slot written by PushInputFilter and read back by PopInputFilter.
	/// </summary>
	public static bool[] bInputLockTemp = new bool[(int)eLock.Max];
	/// <summary>
	/// Registered in Awake; IsSceneEvent reads the instance's CurSceneNumber through it.
	/// </summary>
	public static cntutorialscript ms_Script = null;
	/// <summary>
	/// Master switch. While it is false, IsLock and FilterInput pass everything, OnGUI draws
	/// nothing and Update disables the component. InitTutorial sets it and front-end entry success
	/// clears it.
	/// </summary>
	public static bool bTutorial = false;
	/// <summary>
	/// True while Update has paused the chapter script, and again after ExitTutorial. IsLock then
	/// reports every slot as locked, and FilterInput zeroes all movement.
	/// </summary>
	private static bool bBackground = false;
    /// <summary>
    /// Marks a cut-scene in progress. While it is true, Update pauses the chapter script, forces
    /// full view distance and lets SkipEventScene check the skip key. SkipEventScene clears it.
    /// </summary>
    private static bool bEventScene = false;
    /// <summary>
    /// Raised by MinimapEvent while the waypoint hint is showing; Chapter_04 and InitStartChapter
    /// clear it.
    /// </summary>
    public static bool bWayPointEvent = false;
    /// <summary>
    /// Raised by MinimapEvent during the own-position hint, then cleared when the waypoint hint
    /// starts.
    /// </summary>
    public static bool bMyPointEvent = false;
    /// <summary>
    /// Chapter_07's first step sets this to true for the US locale and false otherwise;
    /// InitStartChapter resets it.
    /// </summary>
    public static bool bDontKill = false;
	
	/// <summary>
	/// Input slots gated by bInputLock. Max sizes both lock arrays and bounds every lock loop, so
	/// new slots must go before it.
	/// </summary>
	public enum eLock {
		Front,
		Back,
		Side,
		Turn,
		Jump,
		Attack,
		NanoPower,
		WpnChange,
		Menu,
		Inventory,
		Option,
		Journal,
		Social,
		WorldMap,
		EMail,
		Quit,
		ModeChange,
		Mouse,
		NanoActive,
		Max,
	};

	/// <summary>
	/// Cut-scene identifiers. CurSceneNumber holds one, and SkipEventScene switches on it to apply
	/// that scene's end state; None means no skippable scene.
	/// </summary>
	public enum eSceneNumber {
        None,
		BasicMoveEvent,
		BasicCombatEvent_A,
		BasicCombatEvent_B,
		BasicCombatEvent_C,
		Infection_Event_A,
		Infection_Event_B,
		Infection_Event_C,
		Infection_Event_D,
		NanoPower_Event_A,
        NanoPower_Event_A2,
		NanoPower_Event_B,
	};
	
	/// <summary>
	/// Named indexes into pFlag: slot 1 holds the current step and slot 2 the chapter table index.
	/// Other slots, such as 6, 7 and 9, are used directly by number.
	/// </summary>
	enum eFlagType {
		None,
		StepNum,
		ChapterNum,
	};

	/// <summary>
	/// Direction an arrow hint points. OnGUI uses it to shift the icon's tip onto its target and to
	/// choose the axis it bobs along; None draws a still texture.
	/// </summary>
	enum eAnidirection {
		None,
		Left,
		Right,
		Up,
		Down,
	};

	/// <summary>
	/// Gameplay events that RecieveEvent records and CheckEvent tests. Each value indexes
	/// pEventFlag, so Max sizes that array and the reset loop in ClearVar.
	/// </summary>
	public enum eCheckEvent {
		CameraAngle,
		MoveEvent,
		TurnEvent,
		JumpEvent,
		UseSkill,
		DeadNpc,
		DamageNpc,
		DamageUser,
		EquipWpn,
		ChangeWpn,
		FreeChat,
		NnanoEquip,
		NanoUnequip,
		NanoActive,
		NanoEquipcount,
		NanoCharge,
		VendorStart,
		VendorBuy,
		UseJumpPad,
		UseLauncher,
		UseZipLine,
		UseMoveplatform,
		UseSlide,
		QuestEnd,
		EquipHat,
		ItemChange,
		OpenInventory,
		BuffShiny,
		TaskStart,
		ActiveNanoID,
		OpenNanoManager,
		EquipWpn2,
		NpcWarp,
		NpcIconClose,
		Max,
	};

	/// <summary>
	/// UI identifiers used by ShowUI, HideUI and CheckUI. Each of those handles only some values
	/// and silently ignores the rest.
	/// </summary>
	public enum eControlUI {
		None,
		NanoCom,
		NanoComMenu,
		MenuChat,
		Inventory,
		NanoManager,
		NPC_Info,
		NanoWheel,
		Mob_Info,
		WorldMap,
		NpcInteraction,
		MissionAccept,
		MissionReward,
		MissionJournal,
		Max,
	};
	
	/// <summary>
	/// One hint texture held in TextureList. When b3DPos is set, OnGUI reprojects vPos into TexRect
	/// every frame; otherwise TexRect is used as given.
	/// </summary>
	private class TutDisplay {
		public Texture ShowTexture;
		public Rect TexRect;
		public eAnidirection dir;
		public Vector3 vPos;
		public bool b3DPos;
	};
	
	/// <summary>
	/// One text line in StringList. OnGUI draws it across the full screen width at TextPos.y with a
	/// black 1-pixel shadow; TextPos.x is not read.
	/// </summary>
	private class StringDisplay {	
		public string strSubText;
		public Vector2 TextPos;
		public Color subColor;
	};
	
	/// <summary>
	/// Spawn position copied into the hand-made enter record by InitTutorial, scaled by 100 with y
	/// and z swapped.
	/// </summary>
	Vector3 StartPos = Vector3.zero;
	/// <summary>
	/// Spawn angle for the same record; BasicMoveEvent recomputes it from the avatar's current yaw.
	/// </summary>
	int iStartAngle = 0;
	
	/// <summary>
	/// A 200x100 box. The two screen-center checks shift a copy of it by half the difference
	/// between the screen size and the box size.
	/// </summary>
	Rect ScreenRect = new Rect(-100, -50, 200, 100);
	
	/// <summary>
	/// Selects the movie-only path in InitTutorial and Update; as a readonly false, the scripted
	/// chapters run instead.
	/// </summary>
	readonly bool bMovieTutorial = false;
	/// <summary>
	/// Skin set before each OnGUI pass. Its named styles BigFont16, LeftBigFont16, centerbox,
	/// smallfont2 and smallfont are looked up by string.
	/// </summary>
	public GUISkin pTextSkin;
	
	/// <summary>
	/// Stretched over the screen for the letterbox bars and the full-screen black fade.
	/// </summary>
	public Texture pBlackTex;
	
	bool bOldEventScene = false;
	
	/// <summary>
	/// Scene whose end state SkipEventScene applies. The skip prompt and the letterbox voice
	/// subtitles appear only while this is not None.
	/// </summary>
	eSceneNumber CurSceneNumber = eSceneNumber.None;
	
	/// <summary>
	/// Signature of the chapter functions stored in arrayFunc and polled through scriptmain.
	/// </summary>
	delegate void ScriptFunc();
	
	/// <summary>
	/// Seconds timer started by TimerOn. Update copies whole elapsed seconds into
	/// pFlag[iTimerFlag], and SetNpcAnimation reads fStartTime directly.
	/// </summary>
	bool bTimer = false;
	float fStartTime = 0f;
	int iTimerFlag = 0;
	
	/// <summary>
	/// Pause state. While bDelay is set, Update skips the chapter script until Time.time passes
	/// fDelayTimer; bCancleKey also lets any key press end the pause.
	/// </summary>
	bool bDelay = false;
	bool bCancleKey = false;
	float fDelayTimer = 0f;
	
	//string in Voice Script
	string VOSubTitle = "";
	/// <summary>
	/// VoiceOut stamps these two values, and Update clears the voice subtitle once Time.time -
	/// start exceeds max. VOSubtitleOut leaves them untouched, so its text lasts only for the
	/// window left by the last VoiceOut.
	/// </summary>
	float VOSubTitleStartTime = 0;
	float SubTitleMaxTime = 0;
	
	/// <summary>
	/// Speaker and dialog halves of VOSubTitle, split on ':' and drawn inside the bottom letterbox
	/// by OnGUI.
	/// </summary>
	string VOName = "";
	string VODialog = "";

//Targetting Control
	Transform CameraTarget;
	/// <summary>
	/// Custom camera state (distance, look-at point and orientation) read by CameraCustumControll,
	/// EventCameraControll and FromToCamera.
	/// </summary>
	float fCameraDist = 0f;
	Vector3 kCTargetPosition;
	Quaternion kCTargetRotation = Quaternion.identity;
//Targetting Control

	ArrayList TextureList = new ArrayList();	
	/// <summary>
	/// TextureList holds hint pictures and StringList holds text lines, both drawn each OnGUI pass.
	/// InitStep and InitChapter empty both through HidePic and ClearSubText.
	/// </summary>
	ArrayList StringList = new ArrayList();

	/// <summary>
	/// Large lower-left subtitle. OnGUI draws it with a shadow above alpha 0.9 and faded without
	/// one below that.
	/// </summary>
	string SubTitle;
	float fSubTitleAlpha = 0f;

	/// <summary>
	/// Damage that AttackNpc reports for each scripted NPC hit.
	/// </summary>
	int iMobAttack;
	
	/// <summary>
	/// General script flags, allocated with 1024 entries in InitStartChapter. Slot 1 is the step,
	/// slot 2 the chapter index and slot 6 the timer seconds; BasicMoveEvent uses slots 7 and 9 for
	/// its phases.
	/// </summary>
	int[] pFlag;
	/// <summary>
	/// Per-eCheckEvent counters. RecieveEvent, AttackNpc, StartTask and EndTask fill them, and
	/// ClearVar zeroes them on every step or chapter change.
	/// </summary>
	int[] pEventFlag;

	/// <summary>
	/// Main camera controller. Assigning its pCustomControll delegate hands positioning to this
	/// script's camera functions; assigning null gives control back to the player camera.
	/// </summary>
	cnPlayerCamera PlayerCamera;

	GameObject pSoundObject = null;
	/// <summary>
	/// Effects spawned by AddEffect, all destroyed together by ClearEffect.
	/// </summary>
	ArrayList arrEffect = new ArrayList();
	
	/// <summary>
	/// Player object, found by its "Player" tag. Nearly every check and staging helper dereferences
	/// it, so it must exist before chapter code runs.
	/// </summary>
	GameObject myuser;
	/// <summary>
	/// Reference point for CheckDistance and move events. ClearVar resets it, and so does each
	/// counted move.
	/// </summary>
	Vector3 kPosition;
	
	/// <summary>
	/// Player rotation, captured by ClearVar together with kPosition.
	/// </summary>
	Quaternion kRotation;
	
	/// <summary>
	/// HUD components, found once in Start. Push_HideHUD, Pop_ShowHUD, ShowUI, HideUI and CheckUI
	/// toggle or read them.
	/// </summary>
	CnGuiChat pGUIChat;		
	cnGUINanocom pGUINanocom;
	cnNanoWheel pNanoWheel;
	CnGuiMonster_info	pMobInfo;
	CnGuiCharacter_info	pCharInfo;
	CnGuiNano_info pNanoInfo;
	cnMissionJournal journal;

	/// <summary>
	/// Eight panorama panels, loaded by BasicMoveEvent and scrolled by OnGUI while bPanScene is
	/// set.
	/// </summary>
	Texture[] PanTexture;

	/// <summary>
	/// Chapter function that Update calls on each frame the script is not paused.
	/// </summary>
	ScriptFunc scriptmain;

	/// <summary>
	/// Chapter table filled in Awake. InitChapter indexes it directly, so valid indexes are 0 to 5.
	/// </summary>
	ScriptFunc[] arrayFunc = new ScriptFunc[6];

	/// <summary>
	/// Looping sources created in InitStartChapter. PlayAmbient and PlayBGM cross-fade through
	/// them, and ExitTutorial stops them.
	/// </summary>
	AudioSource AmbientAudio;
	AudioSource MusicAudio;
	
	/// <summary>
	/// True while the intro movie plays. Update then only watches for a key press or the movie's
	/// end and skips all script logic.
	/// </summary>
	public bool bPlayMovie = false;
	/// <summary>
	/// Movie player returned by cnMoviePlayer.Play; Update destroys its object when playback ends
	/// or is skipped.
	/// </summary>
	private cnMoviePlayer Player;
	/// <summary>
	/// Player animation component, forced into its stand pose when a cut-scene is skipped.
	/// </summary>
	private cnAvatarAnimation userani;
	/// <summary>
	/// Character unique ID taken from the init event. It is sent with the tutorial-save and
	/// character-select requests.
	/// </summary>
	private long iUniqueID;  
	
	private bool bInit = false;
	
	/// <summary>
	/// Saved view distance. Update restores it when a cut-scene ends, and ExitTutorial and
	/// NanoPower_Event_B restore it on the way out.
	/// </summary>
	float cameraCull;

	cnMainGame maingame;

	/// <summary>
	/// Staged nano and dome, created parked off the map in InitStartChapter. The infection
	/// cut-scene, the end of combat and ExitTutorial destroy them.
	/// </summary>
	GameObject pNewNano;
	Transform Dome;

	/// <summary>
	/// Saved enabled states for the single-level Push_HideHUD and Pop_ShowHUD pair.
	/// </summary>
	bool bCharInfo;
	bool bMobInfo;
	bool bNanoWheel;
	bool bNanoCom;
	bool bChat;
	bool bNanoInfo;

	/// <summary>
	/// Cut-scene overlay state. CinematicScreenFalg draws the letterbox bars at fScreenAlpha, and
	/// bFadeIn draws a full-screen black at fFadeAlpha once loading is ready.
	/// </summary>
	bool CinematicScreenFalg;
	bool bFadeIn;
	float fFadeAlpha;
	float fScreenAlpha;

	/// <summary>
	/// Chooses between the easing branch and the snapping branch in EventCameraControll and
	/// FromToCamera.
	/// </summary>
	bool bForawrd;

	/// <summary>
	/// Panorama state. fPanStartTime anchors the 23-second scroll that OnGUI computes.
	/// </summary>
	bool bPanScene;
	float fPanStartTime;

	/// <summary>
	/// A tutorial-only input gate: outside the tutorial nothing is ever locked; inside it, every
	/// lock reads as set while bBackground is true (delays, pop-ups, loading, cut-scenes),
	/// otherwise the per-slot flag decides.
	/// </summary>
	public static bool IsLock(eLock elock)
	{
		if(false == bTutorial)
		{
			return false;
		}

		if(false == bInputLock[(int)elock])
		{
			if (true == bBackground)
			{
				return true;
			}	
		}
		else
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True only while the tutorial runs and the cut-scene flag is raised; unlike IsSceneEvent, it
	/// does not care which scene.
	/// </summary>
	public static bool IsEvent()
	{
		if(true == bTutorial && true == bEventScene)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Also requires a numbered scene, read from the instance registered in ms_Script.
	/// </summary>
	public static bool IsSceneEvent()
	{
		if(IsEvent() && eSceneNumber.None != ms_Script.CurSceneNumber)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Clamps a movement vector in place. Front and Back only zero the z component in their own
	/// direction, so locking Front still lets the player walk backwards; Side zeroes x in both
	/// directions.
	/// </summary>
	public static void FilterInput(ref Vector3 KeyMove)
	{
		if(false == bTutorial)
		{			
			return;
		}

		// While the script is in the background state all movement is dropped, whatever the
		// individual locks say.
		if(true == bBackground)
		{
			KeyMove = Vector3.zero;
			return;
		}
		
		// Positive z is forward and negative z is backward, matching the Front and Back slots.
		if(true == bInputLock[(int)eLock.Front])
		{
			if(0.0f < KeyMove.z)
				KeyMove.z = 0.0f;
		}
		
		if(true == bInputLock[(int)eLock.Back])
		{
			if(0.0f > KeyMove.z)			
				KeyMove.z = 0.0f;
		}
		
		if(true == bInputLock[(int)eLock.Side])
		{
			KeyMove.x = 0.0f;
		}
	}
	
	/// <summary>
	/// Single-level save of the lock table. A second push overwrites the first snapshot, so pushes
	/// and pops must alternate or earlier lock states are lost.
	/// </summary>
	public static void PushInputFilter()
	{
		for(int i = 0 ; i < (int)eLock.Max; ++i)
			bInputLockTemp[i] = bInputLock[i];
		
	}
	
	/// <summary>
	/// Restores the last snapshot taken by PushInputFilter; popping without a prior push restores
	/// whatever the temp array last held, initially all unlocked.
	/// </summary>
	public static void PopInputFilter()
	{
		for(int i = 0 ; i < (int)eLock.Max; ++i)
			bInputLock[i] = bInputLockTemp[i];
	}
		
	/// <summary>
	/// Caches the HUD components and the main camera's controller by type search, once. The HUD, UI
	/// and camera helpers then use these fields.
	/// </summary>
	void Start () {	
		pGUIChat = FindObjectOfType(typeof(CnGuiChat)) as CnGuiChat;
		pGUINanocom = FindObjectOfType(typeof(cnGUINanocom)) as cnGUINanocom;
		pNanoWheel = FindObjectOfType(typeof(cnNanoWheel)) as cnNanoWheel;
		pMobInfo = FindObjectOfType(typeof(CnGuiMonster_info)) as CnGuiMonster_info;
		pCharInfo = FindObjectOfType(typeof(CnGuiCharacter_info)) as CnGuiCharacter_info;
		pNanoInfo = FindObjectOfType(typeof(CnGuiNano_info)) as CnGuiNano_info;
		journal = FindObjectOfType(typeof(cnMissionJournal)) as cnMissionJournal;
		
		PlayerCamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;		
	}
	
	/// <summary>
	/// Each call starts a new FadeInNewAudio coroutine. StopAllCoroutines in ExitTutorial also
	/// cancels any fade still running.
	/// </summary>
	void PlayBGM(string name, bool bLoop)
	{
		StartCoroutine(FadeInNewAudio(MusicAudio, name, bLoop));
	}
	
	/// <summary>
	/// Ambient clips always loop.
	/// </summary>
	void PlayAmbient(string name)
	{
		StartCoroutine(FadeInNewAudio(AmbientAudio, name, true));
	}    
    
	/// <summary>
	/// Cross-fades an audio source to a new clip over about 0.5 s out and 0.5 s in (10 steps of
	/// 0.05 s). Asking for the clip that is already assigned does nothing.
	/// </summary>
	IEnumerator FadeInNewAudio(AudioSource audioSource, string songName, bool bLoop)
	{
		if (audioSource && audioSource.clip && audioSource.clip.name == songName)
		{
			yield break;
		}

        // The fade is scaled by the user's option volume, e.g. music volume 0.6 gives steps of
        // 0.54, 0.48 ... down to 0.
        float fVolume = 1;
        if (audioSource == MusicAudio) { fVolume = cnOption.soundOption.GetMusicVolume(); }
        if (audioSource == AmbientAudio) { fVolume = cnOption.soundOption.GetAmbientVolume(); }

		// Fade fraction shared by both loops: it steps from 1 down to about 0, then back up to
		// about 1.
		float fFade = 1;

        // If no song name set, quickly fade out current song
		if (songName.Contains("none"))
		{
			// Any name containing "none" takes this branch, and it does nothing unless a clip is
			// already playing.
			if (audioSource.clip && audioSource.isPlaying)
			{
				float targetVolume = 1;

                for (int a = 0; a < 10; ++a)
				{
					// Volume goes 0.9, 0.8 … 0.0 of the option volume, 0.05 s apart.
					targetVolume -= 0.1f;
					audioSource.volume = fVolume * targetVolume;

					yield return new WaitForSeconds(0.05f);
				}

				// Songs fully faded out
				audioSource.Stop();
				audioSource.clip = null;
			}
 		}
		else
		{
	        ////////////// new sound loading ////////////////
	        AudioClip audioClip = audioSource.clip;

	        AssetLoader.ResultHolder resultHolder = new AssetLoader.ResultHolder();

	        // The clip is loaded from the tutorial sound folder with an .mp3 suffix added to the
	        // given name.
	        yield return AssetLoader.RequestLoad("Tut Sound/" + songName + ".mp3", typeof(AudioClip), resultHolder);

	        if (resultHolder.result == null)
	            Logger.LogError("Failed Loading music");

	        audioClip = resultHolder.result as AudioClip;

	        // A failed load does not abort here; the old clip is still faded out and the source is
	        // left with a null clip.
	        if (audioClip == null)
	        {
	            yield return 0;
	        }
	        //////////////////////////////////////////////

			// Fade previously playing song out first.
			for (int a = 0; a < 10; ++a)
			{
				fFade -= 0.1f;
				audioSource.volume = fVolume * fFade;
				yield return new WaitForSeconds(0.05f);
			}
			// Set to exactly 0, because ten float steps of 0.1 can leave a small remainder.
			audioSource.volume = 0;

			audioSource.Stop();
			audioSource.clip = audioClip;
			// With no loaded clip, the source stays stopped until the final line sets the option
			// volume.
			if (audioClip)
			{
				audioSource.loop = bLoop;

				audioSource.Play();
	            for (int a = 0; a < 10; ++a)
	            {
	                fFade += 0.1f;
	                audioSource.volume = fVolume * fFade;
	                yield return new WaitForSeconds(0.05f);
	            }
	        }

			audioSource.volume = fVolume;
		}

        // The option volume is read again at the end so a volume change made during the fade is
        // applied.
        if (audioSource == MusicAudio) { fVolume = cnOption.soundOption.GetMusicVolume(); }
        if (audioSource == AmbientAudio) { fVolume = cnOption.soundOption.GetAmbientVolume(); }
        audioSource.volume = fVolume;
	}	
	
	/// <summary>
	/// Runs before Start, so ms_Script and the chapter table are ready before any static query or
	/// chapter switch.
	/// </summary>
	void Awake()
	{
		// Static helpers such as IsSceneEvent reach instance state through this reference.
		ms_Script = this;

		// Chapter table indexed by InitChapter: index 0 is Chapter_02, so InitChapter(n) runs
		// Chapter_0(n+2), e.g. InitChapter(2) selects Chapter_04.
		arrayFunc[0] = new ScriptFunc(Chapter_02);
		arrayFunc[1] = new ScriptFunc(Chapter_03);
		arrayFunc[2] = new ScriptFunc(Chapter_04);
		arrayFunc[3] = new ScriptFunc(Chapter_05);
		arrayFunc[4] = new ScriptFunc(Chapter_06);
		arrayFunc[5] = new ScriptFunc(Chapter_07);

		scriptmain = arrayFunc[0];

		// Dedicated voice source parented to the main camera; VoiceOut reuses it so only one voice
		// line plays at a time.
		pSoundObject = new GameObject();
		pSoundObject.AddComponent("AudioSource");
		pSoundObject.transform.parent = Camera.main.transform;

	}
	
	void Update () {
		// Once a voice clip finishes, release it and decrement the sound count exactly once;
		// VoiceOff does the same for lines stopped early.
		if(null != pSoundObject && null != pSoundObject.audio && null != pSoundObject.audio.clip
		 && true != pSoundObject.audio.isPlaying )
		{
			pSoundObject.audio.clip = null;
			SoundUtil.DecSndCount(pSoundObject);	
		}		
		
		// The component disables itself when the tutorial ends, so Update stops running.
		enabled = (bTutorial);
		
		if(false == bTutorial)
		{
			return;
		}
		
		if(false == bInit)
		{
			return;
		}

		// Movie mode: any key or the end of the movie exits the tutorial; the script logic below
		// never runs while a movie plays.
		if(bPlayMovie)
		{
			if(Input.anyKeyDown)
			{
				bPlayMovie = false;
				Destroy(Player.gameObject);
				ExitTutorial();				
			}

			if(Player.IsDone())
			{
				bPlayMovie = false;
				Destroy(Player.gameObject);
				ExitTutorial();							
			}
			return;
		}
		
		// In the movie-only mode, the tutorial exits as soon as no movie is playing.
		if (bMovieTutorial)
		{
			if(Player == null || bPlayMovie == false)
				ExitTutorial();
			
			return;
		}

		// Looked up again every frame until the player object exists.
		if(myuser == null)
		{
			myuser = GameObject.FindGameObjectWithTag("Player");			
		}
		
		// Voice subtitles auto-hide after the duration passed to VoiceOut.
		if(Time.time - VOSubTitleStartTime > SubTitleMaxTime)
			VOSubtitleOff();
		
		// The chapter script is paused while a delay, a system pop-up, asset loading or a
		// cut-scene is active; bBackground then makes IsLock report every input as locked.
		if(true == bDelay || cnSystemMessageManager.IsSysPopUp() || 
			false == JalvelorLoader.IsReadyForPlay() || true == bEventScene)
		{
			// Delay expires on time; KeyDelay additionally lets any key press end it early.
			if (fDelayTimer < Time.time)
			{
				bDelay = false;
			}
	
			bBackground = true;
			
			if (true == bCancleKey)
			{
				if(true == Input.anyKeyDown)
				{
					bDelay = false;
				}
			}
			
			// Cut-scene skipping is only checked in this paused branch, since cut-scenes set
			// bEventScene.
			SkipEventScene();
		}
		else
		{
			bBackground = false;
			
			// The current chapter function is polled every frame and moves on only when its step
			// conditions hold.
			if (scriptmain != null)
			{
				scriptmain();
			}
		}

		// Exit-tutorial and NanoCom menu keys are only honored while the script is running in the
		// foreground.
		if(false == bBackground && false == bDelay && false == cnSystemMessageManager.IsSysPopUp() &&
			true == JalvelorLoader.IsReadyForPlay())
		{
			// Asks for confirmation through a system message box, passing this object and the
			// method name ExitTutorial.
			if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.INPUT_EXIT_TUTORIAL) && 
				false == cnSystemMessageManager.IsSysPopUp() &&
				GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame))
			{
				cnSystemMessageManager.SendSystemMessageBox(gameObject, 47, "ExitTutorial", "", null);				
			}

			if(	ConfigurableInput.GetKeyDown(ConfigurableInput.Key.INPUT_UI_NANOCOM) &&
				false == pGUIChat.enabled &&
				false == IsLock(eLock.Menu) &&
				GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame))
			{
				// Toggles the NanoCom menu by its current view state. This works only when chat is
				// closed and the Menu slot is not locked.
				if(false == pGUINanocom.bViewMenu)
				{						
					SendMessage("ShowNanoMenu",true);						
				}
				else
				{							
					SendMessage("ShowNanoMenu",false);
				}
			}
		}
		
		// While the timer runs, pFlag[iTimerFlag] holds whole elapsed seconds; steps use pFlag[6]
		// > 25 to repeat hints after 25 s of no progress.
		if (bTimer)
		{
			float diff = Time.time - fStartTime;
			pFlag[iTimerFlag] = (int) diff;			
		}		
		
		// Entering a cut-scene forces full view distance and remembers the previous setting;
		// leaving restores it. bOldEventScene makes each change apply only once per transition.
		if(true == bEventScene && bEventScene != bOldEventScene)
		{
			cameraCull = cnOption.graphicOption.fVisibility;
			cnOption.graphicOption.fVisibility = 1.0f;
			cnOption.graphicOption.Apply();
			
			Logger.Log("bEventScene == true && bEventScene != bOldEventScene");
			bOldEventScene = bEventScene;
		}
		if(false == bEventScene && bEventScene != bOldEventScene)
		{
			cnOption.graphicOption.fVisibility = cameraCull;			
			cnOption.graphicOption.Apply();

			Logger.Log("bEventScene == false && bEventScene != bOldEventScene");
			bOldEventScene = bEventScene;
		}
	}

	/// <summary>
	/// Leaves the tutorial early: tears down staged objects and audio, marks the tutorial as
	/// skipped on the login server, then asks to select the character so the normal server hand-off
	/// in ReceivePacket follows.
	/// </summary>
	void ExitTutorial()
	{
		// Aborts the tutorial. All teardown runs first, then the save and select requests go out,
		// and graphics are restored last.
		cnSystemMessageManager.SetFocusOUt(true);
		
		if(Dome)
		{
			Destroy(Dome);
		}
		if(pNewNano)
		{
			Destroy(pNewNano);
		}
		// Stops every cut-scene, hint and audio-fade coroutine on this component before anything
		// is torn down.
		StopAllCoroutines();
        if (AmbientAudio && AmbientAudio.clip && AmbientAudio.isPlaying) AmbientAudio.Stop();
		if (MusicAudio && MusicAudio.clip && MusicAudio.isPlaying) MusicAudio.Stop();

		// Requires myuser to be set; it is looked up by tag in Update and InitTutorial.
		cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
		// Clears the instance-map flag that Chapter_06 sets on entering the lair.
		ava.bInsMap = false;
		
		// Keeps all input locked until the live game load takes over.
		bBackground = true;
		// Reverses the VServerFlag that InitTutorial set to true.
		cnEvent eve = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.VServerFlag);
		eve[0] = false;
		cnEvent.SendEvent(eve);
		//Game End
		sP_CL2LS_REQ_SAVE_CHAR_TUTOR SendData = new sP_CL2LS_REQ_SAVE_CHAR_TUTOR();
		SendData.iPC_UID = iUniqueID;
		SendData.iTutorialFlag = (int)eTutorialFlag.SKIPPED;
		
		cnEvent.SendPacket(
			Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)),
			(int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR,
			SendData);

		// The character-select reply arrives in ReceivePacket and starts the shard-select step.
		sP_CL2LS_REQ_CHAR_SELECT EnterData = new sP_CL2LS_REQ_CHAR_SELECT();
		EnterData.iPC_UID = iUniqueID;
		
		cnEvent.SendPacket (
			Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)),
			(int)csDefines.P_CL2LS_REQ_CHAR_SELECT,
			EnterData);
		
		// Resets world music once the tutorial sources have been stopped.
		cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
		
		cnEvent.SendEvent(myEvent);
		
		// Restores the view distance saved when the tutorial started.
		cnOption.graphicOption.fVisibility = cameraCull;
		cnOption.graphicOption.Apply();
	}
	
	/// <summary>
	/// Drives the hand-off to the live servers: character select success leads to shard select,
	/// shard select success connects to the front-end server, and entering succeeds by clearing
	/// local tutorial state and loading the real map.
	/// </summary>
	public void ReceivePacket(cnEvent myEvent)
	{
		// Slot 0 carries the raw socket packet. Only the three hand-off reply types are handled;
		// any other type falls through without effect.
		csSocketData Packet = (csSocketData) myEvent[0];
		
		switch (Packet.GetPacketType())
		{
			case (int) csDefines.P_LS2CL_REP_CHAR_SELECT_SUCC :
			{				
				//Shard 선택
				int iShardNum = 0;
				// Shard choice depends on the client's locale; any other locale sends shard 0.
				if(localized.local == eLocal.US)
				{
					// For the US locale, asks the login mode for its selected server, with the
					// slot seeded with 1; for Korea, asks the server-selection mode instead.
					cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnLoginMode.FuncType.GetSelectedServer);
					myevent[0] = 1;
					cnEvent.SendEvent(myevent);
					// The handler writes its answer back into slot 0 of the same event.
					iShardNum = (int) myevent[0];
				}
				else if(localized.local == eLocal.KOREA)
				{
					cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)CnServerSelectionMode.FuncType.GetSelectedServer);
					myevent[0] = (int)eGameMode.ServerSelection;
					cnEvent.SendEvent(myevent);
					iShardNum = (int) myevent[0];
				}
				
				Logger.Log ("P_LS2CL_REP_CHAR_SELECT_SUCC");
				sP_CL2LS_REQ_SHARD_SELECT Shard = new sP_CL2LS_REQ_SHARD_SELECT();
				// Narrowed to sbyte for the packet field, so shard numbers above 127 would wrap.
				Shard.ShardNum = (sbyte)iShardNum; //서버 nNum 사용
				
				cnEvent.SendPacket (
					Marshal.SizeOf(typeof(sP_CL2LS_REQ_SHARD_SELECT)),
					(int)csDefines.P_CL2LS_REQ_SHARD_SELECT,
					Shard);
				
				break;
			}
			
			case (int)csDefines.P_LS2CL_REP_SHARD_SELECT_SUCC :
			{
				Logger.Log ("sP_LS2CL_REP_SHARD_SELECT_SUCC");
				sP_LS2CL_REP_SHARD_SELECT_SUCC Login_Succ = Packet.GetStructT<sP_LS2CL_REP_SHARD_SELECT_SUCC>(0);					
				
				// The serial key from the login server must be stored and then sent with the
				// front-end enter request.
				long iUniqueKey = Login_Succ.iEnterSerialKey;
				
				cnEvent TempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SET_SERIALKEY);
				TempEvent[0] = iUniqueKey;
				cnEvent.SendEvent (TempEvent);					
				
				// Reads the world number that the main frame stored, used to offset the port.
				TempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_SERVERPORTNUM);
				cnEvent.SendEvent(TempEvent);					
				
				int iWorldNum = (int)TempEvent[0];
				
				TempEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Connect);
				
				System.Text.Encoding encoding = System.Text.Encoding.Default;
				// The IP arrives as a byte array and is decoded with the platform default
				// encoding.
				string strIP = encoding.GetString(Login_Succ.g_FE_ServerIP);
				 
				TempEvent[0] = strIP;
				// The front-end port is the base port offset by the world number, e.g. base 23000
				// and world 2 give 23002.
				TempEvent[1] = (Login_Succ.g_FE_ServerPort + iWorldNum);
				cnEvent.SendEvent(TempEvent);
				
				// The enter request is only sent when the connect event reports success (0).
				if(0 == TempEvent.iReturn)
				{
					TempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_ID);
					cnEvent.SendEvent (TempEvent);
					string strLoginID = (string) TempEvent[0];
				
					sP_CL2FE_REQ_PC_ENTER EnterData = new sP_CL2FE_REQ_PC_ENTER();
					EnterData.szID = strLoginID;
					EnterData.iEnterSerialKey = iUniqueKey;
					
					cnEvent.SendPacket (
					Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ENTER)),
					(int)csDefines.P_CL2FE_REQ_PC_ENTER,
					EnterData);
				
				}
											
				// Marks the incoming event as handled, whether or not the connect succeeded.
				myEvent.iReturn = 1;
				break;
			}
			
			case (int) csDefines.P_FE2CL_REP_PC_ENTER_SUCC :
			{					
				//HUD OFF
				cnSystemMessageManager.SetFocusOUt(false);				
				// Stops any voice line before the HUD menu comes back.
				VoiceOff();
				
				cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.ShowMenu);
				cnEvent.SendEvent(tempEvent);	
				
				// Both tutorial connections are dropped and local data cleared before the real map
				// load, so no tutorial state leaks into the live game.
				tempEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.VServerFlag);
				cnEvent.SendEvent(tempEvent, false);			
				tempEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.VServerFlag);
				cnEvent.SendEvent(tempEvent, false);		

				tempEvent = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.RemoveAll);
				cnEvent.SendEvent(tempEvent);
				
				Logger.Log ("P_FE2CL_REP_PC_ENTER_SUCC");
				
				cnEvent DeleteTutorialEvent = new cnEvent( (int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.RemoveAll);			
				cnEvent.SendEvent(DeleteTutorialEvent);

				// Read before bTutorial is cleared, then passed on to CreatePlayer as the real
				// load data.
				sP_FE2CL_REP_PC_ENTER_SUCC kLowData = Packet.GetStructT<sP_FE2CL_REP_PC_ENTER_SUCC>(0);
				
				PlayerCamera.pCustomControll = null;
				if (users.avatarai) users.avatarai.fMouseSensivity = users.fMouseSensivity;
				
				// Clearing bTutorial here disables this component on its next Update and releases
				// every tutorial input lock.
				bTutorial = false;
				cnEvent Evert = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.CreatePlayer);	
				Evert[0] = kLowData;			
				cnEvent.SendEvent(Evert);
				break;
			}
		}		
	}
	
	/// <summary>
	/// Builds the tutorial player locally from a fabricated enter-success record instead of server
	/// data, then starts the first chapter once assets are ready.
	/// </summary>
	public void InitTutorial(cnEvent myEvent)
	{		
		// Destroys effects from any earlier run before rebuilding.
		ClearEffect();
		
		maingame = (cnMainGame)GetComponent(typeof(cnMainGame));		

		// Saved so the view distance can be restored when the tutorial ends.
		cameraCull = cnOption.graphicOption.cameraCull;
		
		// Update stays idle until InitStartChapter sets bInit at its end.
		bInit = false;
		if (bMovieTutorial)
		{
			bTutorial = true;
			
			Player = cnMoviePlayer.Play("intro.ogv");
			
			if(Player != null)
			{
				bPlayMovie = true;
				bBackground = true;
			}

			iUniqueID = (long)myEvent[(int)eNetworkEventData.UNIQUEID];
		}
		else
		{
			// The init event supplies the avatar object in its Avatar slot and the character UID
			// in its network UNIQUEID slot.
			GameObject myPlayer = (GameObject)myEvent[(int) eMainUserEventData.Avatar];
			iUniqueID = (long)myEvent[(int) eNetworkEventData.UNIQUEID];
			
			cnAvatarStatus status = (cnAvatarStatus)myPlayer.GetComponent(typeof(cnAvatarStatus));		
			bTutorial = true;
			
			// Raises VServerFlag; ExitTutorial and front-end entry later send it again.
			cnEvent eve1 = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.VServerFlag);
			eve1[0] = true;
			cnEvent.SendEvent(eve1);
					
			///////////////////////////
			// fake message
			
			cnEvent TempEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
			TempEvent[0] = 1;
			TempEvent[1] = 1;
			TempEvent[2] = 1;
			cnEvent.SendEvent(TempEvent);				

			AvatarGrowElement myElement = (AvatarGrowElement)TempEvent[0];
			
			// Built entirely on the client and sent only to this object's ReceiveCreatePlayer,
			// never over the network.
			sP_FE2CL_REP_PC_ENTER_SUCC Row = new sP_FE2CL_REP_PC_ENTER_SUCC();
			Row.iID = 1;
			Row.uiSvrTime = 0;
			// HP starts full, at the growth row's maximum.
			Row.PCLoadData2CL.iHP = myElement.m_iMaxHP;
			Row.PCLoadData2CL.iCandy = 0;
			Row.PCLoadData2CL.iBatteryN = 0;
			Row.PCLoadData2CL.iBatteryW = 0;			
			Row.PCLoadData2CL.iLevel = 1;
			Row.PCLoadData2CL.iAngle = iStartAngle;
			// Client positions are scaled by 100 into server units with y and z swapped, as server
			// Z is height.
			Row.PCLoadData2CL.iX = Mathf.FloorToInt(StartPos.x*100.0f);
			Row.PCLoadData2CL.iY = Mathf.FloorToInt(StartPos.z*100.0f);
			Row.PCLoadData2CL.iZ = Mathf.FloorToInt(StartPos.y*100.0f);

			Row.PCLoadData2CL.PCStyle.iPC_UID = (long)myEvent[(int)eNetworkEventData.UNIQUEID];
			Row.PCLoadData2CL.PCStyle.iBody = (sbyte)status.iShapeType;
			Row.PCLoadData2CL.PCStyle.iHeight = (sbyte)status.iHeightType;
			Row.PCLoadData2CL.PCStyle.iEyeColor = (sbyte)status.iEyeColor;
			Row.PCLoadData2CL.PCStyle.iFaceStyle = (sbyte)status.iSkinFaceStyle;			
			Row.PCLoadData2CL.PCStyle.iGender = (sbyte) status.iGender;
			Row.PCLoadData2CL.PCStyle.iHairColor = (sbyte) status.iHairColor;
			Row.PCLoadData2CL.PCStyle.iHairStyle = (sbyte) status.iHairStyle;
			Row.PCLoadData2CL.PCStyle.iSkinColor = (sbyte) status.iSkinColor;			
			Row.PCLoadData2CL.PCStyle.szFirstName = status.szFirstName;
			Row.PCLoadData2CL.PCStyle.szLastName = status.szLastName;
			Row.PCLoadData2CL.PCStyle.iNameCheck = 1;			 
			Row.PCLoadData2CL.iActiveNanoSlotNum = -1;		
			
			Row.PCLoadData2CL.iFatigue_Level = 1;
			Row.PCLoadData2CL.iMentor = 5;

			// The class is copied only when weapons follow the job setting; otherwise it keeps the
			// struct default.
			if(localized.weapon == eJobMatchedWeapon.eUseJob)
			{
				Row.PCLoadData2CL.PCStyle.iClass = status.iClass;
			}
			
			// Every array in the record is allocated here at a fixed length: 12 equip, 50
			// inventory, 50 quest inventory, 32 quest flags and 9 running quests.
			Row.PCLoadData2CL.aEquip = new sItemBase[12];				
			Row.PCLoadData2CL.aNanoBank = new sNano[(int)csDefines.SIZEOF_NANO_BANK_SLOT];
			Row.PCLoadData2CL.aNanoSlots = new short[3];
			Row.PCLoadData2CL.aInven = new sItemBase[50];
			Row.PCLoadData2CL.aQInven = new sItemBase[50];
			Row.PCLoadData2CL.aQuestFlag = new long[32];
			Row.PCLoadData2CL.aRunningQuest = new sRunningQuest[9];
			Row.PCLoadData2CL.aWyvernLocationFlag = new long[2];

			// Only the first 11 of the 12 equip slots are filled from the avatar status.
			for(uint i = 0 ; i < 11; i++)
			{
				Logger.Log("csDefines.SIZEOF_EQUIP_SLOT "+i );
				Row.PCLoadData2CL.aEquip[i].iType = (short)(i%11);
				// iEquipSlot is read for indexes 0 to 10; i%11 equals i in that range.
				Row.PCLoadData2CL.aEquip[i].iID = (short)status.iEquipSlot[i];
			}
						
			// Clears any pause or timer state left over from an earlier run.
			bDelay = false;
			bCancleKey = false;
			bTimer = false;
			// 게임 처음 진입 loading
			TempEvent = new cnEvent();
			// SendMessage runs ReceiveCreatePlayer synchronously on this object's components
			// before the tag lookup below.
			TempEvent[0] = Row;

			SendMessage("ReceiveCreatePlayer", TempEvent);
			
			myuser = GameObject.FindGameObjectWithTag("Player");			
			userani = (cnAvatarAnimation)myuser.GetComponent(typeof(cnAvatarAnimation));
			
			StartCoroutine("InitStartChapter");
			AssetLoader.bLoadBGM = true;
		}
		AssetLoader.ms_LoadFreezone = true;
	}
	
	/// <summary>
	/// Coroutine: waits for the tutorial resource file when loading over the web, then creates the
	/// audio sources, staged nano, dome and first NPC.
	/// </summary>
	IEnumerator InitStartChapter()
	{
		if (AssetLoader.UseWWW())
		{
			while (false == AssetLoader.IsWWWLoaded("TrainingGrounds.resourceFile"))
				yield return 0; // 바로 loading이 되지 않을 수도 있으므로 기다림
		}

		cnMainGame maingame = (cnMainGame)GetComponent(typeof(cnMainGame));		
		// Hides the HUD menu view for the start of the tutorial.
		if(maingame)
			maingame.HUD.SendMessage("ForceSetViewMenu",false);

		// Two new objects, each with its own AudioSource, one for ambient sound and one for music.
		GameObject goam = new GameObject();
		AmbientAudio = (AudioSource)goam.AddComponent("AudioSource");
		AmbientAudio.loop = true;
		GameObject gomu = new GameObject();
		MusicAudio = (AudioSource)gomu.AddComponent("AudioSource");
        MusicAudio.loop = true;
		
		// ClearFlag and ClearVar need myuser set.
		pFlag = new int[1024];
		pEventFlag = new int[(int)eCheckEvent.Max];
		ClearFlag();
		ClearVar();

		bDontKill = false;		
		bMyPointEvent = false;
		bWayPointEvent = false;
		
		////////////////////////////////////////////////////////
		///Nano 생성		
        pNewNano = new GameObject("newNano");
		// Nano object assembled from its animation and controller components, then given nano ID
		// 1.
		pNewNano.AddComponent(typeof(EventNanoAnimation));			
		pNewNano.AddComponent(typeof(EventNanoController));
		
		sNanoInfo kNanoInfo = new sNanoInfo();
		kNanoInfo.iNanoID = 1;
				
		EventNanoController KanoControl = (EventNanoController)pNewNano.GetComponent(typeof(EventNanoController));			
		KanoControl.SetType(kNanoInfo);
		
		// The nano and dome start parked far from the play area.
		pNewNano.transform.position = new Vector3(-1000.0f, 0.0f, -3000.0f);		
		
		///Nano 생성
		//////////////////////////////////////////////
			
		// Dome Set
		Transform tr = (Transform) AssetLoader.Load("Mob/etc_domeglass_04.kfm", typeof(Transform));

		// If the dome fails to load, Dome stays null; every later use checks it before destroying.
		if(tr)
			Dome = (Transform)Instantiate(tr, new Vector3(-1000.0f, 0.0f, -3000.0f),  Quaternion.Euler(0f,0f,0f));
		
		// Resets hint, cinematic and subtitle state left from an earlier run.
		TextureList.Clear();
		StringList.Clear();
		CinematicScreenFalg = false;
		
		SubTitle = "";
		VOSubTitle = "";
		
		// Places NPC 2 near the start; NanoPower_Event_A and its skip path delete it.
		AddNpc(973.0f, 702.0f, -76.0f, 2968, 2);
		AngleNpc(88, 2);
		
		// Starts the looping ambient and fades out any music.
		PlayAmbient("TutorialMain_wAmbient_Loop");
		PlayBGM("none", false);

		// Built players start at Chapter_02 with all input locked behind a fade; the editor jumps
		// straight to Chapter_06 with a weapon, NPCs and task preset.
		if (!Application.isEditor) {
			// Every input slot starts locked.
			AllLockInput();
			bFadeIn = true;
			fFadeAlpha = 1.0f;
			
			scriptmain = new ScriptFunc(Chapter_02);		
		} else {
			// 장비 아이템 넣어줌
			if (localized.local == eLocal.US) {
				EquipItem(0, 328, 0);	// +버튼1 기본무기
			} else {
				cnAvatarStatus status = (cnAvatarStatus)myuser.GetComponent(typeof(cnAvatarStatus));		
				if(status.iClass == (int) ePCClass.EPC_ADVENTURE)
				{
					EquipItem(0, 43, 0);	// 젠루이상 초기무기
				}
				if(status.iClass == (int) ePCClass.EPC_ARMS)
				{
					EquipItem(0, 328, 0);	// 바이킹 초기무기
				}
				if(status.iClass == (int) ePCClass.EPC_SCIENCE)
				{
					EquipItem(0, 197, 0);	// 닌자무기
				}
			}
			
			scriptmain = new ScriptFunc(Chapter_06);
			AddNpc(597, 789, -82, 2672, 1007);// 프리존 남자
			AngleNpc(275, 1007);
			
			AddNpc(596, 784, -82, 2375, 1008); //버터컵
			
			StartTask(2250);
			myuser.transform.position = new Vector3(607, -82, 775);
		}
		bInit = true;		
	}
	
	/// <summary>
	/// Entry point for gameplay events that the chapter steps poll through CheckEvent; myevent[0]
	/// is an eCheckEvent value.
	/// </summary>
	public void RecieveEvent(cnEvent myevent)
	{
		// 여기에 pEventFlag셋팅(myEvent[0]에 해당하는 FLAG에 myEvent[1]등을 셋팅)
		int iEvent = (int)myevent[0];
		
		// Reports with an id outside eCheckEvent would index past pEventFlag in the default case.
		switch(iEvent)
		{
			case (int)eCheckEvent.MoveEvent://movedist			
				// Movement counts only once the player has moved more than 5 units horizontally
				// since the last recorded point, and the recorded point then moves to the current
				// position.
				Vector3 kMove = myuser.transform.position - kPosition;
				// Reports where iMoveDirNum is 0 are ignored.
				cnAvatarThirdPersonMove move = (cnAvatarThirdPersonMove)myuser.GetComponent(typeof(cnAvatarThirdPersonMove));
				
				if(move.iMoveDirNum != 0)
				{
					kMove.y = 0.0f;
					if(kMove.magnitude > 5.0f)
					{
						// Stores the direction number rather than a count, so
						// CheckEvent(MoveEvent, n) matches one direction code.
						pEventFlag[(int)eCheckEvent.MoveEvent] = move.iMoveDirNum;
						kPosition = myuser.transform.position;
					}
				}
				break;
			// Counts kills, so steps can wait for a given number of deaths, e.g. 3 in Chapter_03, and
			// reports each to the client's own server as a quest NPC's kill (no NPC named: it answers
			// with the tutorial's critter), which the running task counts.
			case (int)eCheckEvent.DeadNpc:
				pEventFlag[(int)eCheckEvent.DeadNpc]++;
				sP_CL2FE_REQ_PC_KILL_QUEST_NPCs kill = new sP_CL2FE_REQ_PC_KILL_QUEST_NPCs();
				kill.iNPCCnt = 1;
				SendPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_KILL_QUEST_NPCs)) + 4, (int)csDefines.P_CL2FE_REQ_PC_KILL_QUEST_NPCs, kill);
				break;
			case (int)eCheckEvent.TaskStart:
			// Starting a task or ending a quest also releases the menu and mode-change locks.
			case (int)eCheckEvent.QuestEnd:
				pEventFlag[iEvent] = 1;
				UnlockUI();
				break;
			default:
				// Other events store 1, so repeated reports do not add up; CheckEvent(…, 1) keeps
				// matching.
				pEventFlag[iEvent] = 1;				
				break;
		}
		
	}
	
	/// <summary>
	/// Accepts the event and ignores it.
	/// </summary>
	public void ReceiveProcessPacket(cnEvent myEvent)
	{}
	
	/// <summary>
	/// Wraps a struct in a packet and feeds it to the network layer's send path.
	/// </summary>
	void SendPacket(int iSize, int iPackID, object Packet)
	{
		csSocketData kBytePacket = new csSocketData();
		kBytePacket.InitPacket(iSize, iPackID);
		kBytePacket.SetStruct(Packet, 0);

		cnEvent PushEvent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.SendPacket);
		PushEvent[0] = kBytePacket;
		
		cnEvent.SendEvent(PushEvent);
	}
	
	public void OnGUI()
	{
		if (false == bTutorial)
			return;

		// Lower GUI.depth values draw on top of higher ones, so this sets how the overlays stack
		// against other OnGUI layers.
		GUI.depth = 5;
		
  		GUI.skin = pTextSkin;		

		// 3-D anchored hints follow their world point every frame and are skipped while it is
		// behind the camera (z < 0).
		foreach (TutDisplay TD in TextureList)
		{
			if(TD.b3DPos)
			{
				Vector3 v3Screen = Camera.main.WorldToScreenPoint(TD.vPos);
				if(v3Screen.z<0)
				{
					continue;
				}
				
				// Centres the icon horizontally on the projected point.
				TD.TexRect.x = v3Screen.x-TD.TexRect.width/2;
				// GUI y grows downward while screen-point y grows upward, so it is flipped against
				// Screen.height.
				TD.TexRect.y = Screen.height - v3Screen.y - TD.TexRect.height/2;
				
				// The icon is offset by half its size toward the pointed direction so its tip, not
				// its center, sits on the target.
				if(TD.dir == eAnidirection.Up)
				{
					TD.TexRect.y +=TD.TexRect.height/2;
				}
				else if(TD.dir == eAnidirection.Down)
				{
					TD.TexRect.y -=TD.TexRect.height/2;
				}
				else if(TD.dir == eAnidirection.Left)
				{
					TD.TexRect.x +=TD.TexRect.width/2;
				}
				else if(TD.dir == eAnidirection.Right)
				{
					TD.TexRect.x -=TD.TexRect.width/2;
				}
			}

			if (TD.dir == eAnidirection.None)
			{
				GUI.DrawTexture(TD.TexRect, TD.ShowTexture, ScaleMode.ScaleToFit);
			}
			else
			{
				// Bobbing offset between -20 and 0 pixels at 2 cycles per second, applied toward
				// the arrow's direction.
				float fAniDist = -10.0f + Mathf.Sin(Time.time*Mathf.PI*4f)*10f;
				// Rect is a struct, so the bob offset goes onto a copy and TexRect keeps its
				// anchored position.
				Rect RectAni = TD.TexRect;
				if(TD.dir == eAnidirection.Up)
				{
					RectAni.y -= fAniDist;
				}
				else if(TD.dir == eAnidirection.Down)
				{
					RectAni.y += fAniDist;
				}
				else if(TD.dir == eAnidirection.Left)
				{
					RectAni.x -= fAniDist;
				}
				else if(TD.dir == eAnidirection.Right)
				{
					RectAni.x += fAniDist;
				}

				GUI.DrawTexture(RectAni, TD.ShowTexture, ScaleMode.ScaleToFit);
			}
		}

		foreach (StringDisplay SD in StringList) {
			// Spans the full screen width, 60 pixels tall; text placement across it is left to the
			// style.
			Rect subRect = new Rect (0f, SD.TextPos.y, 0f, 0f);
			subRect.width = Screen.width;
			subRect.height = 60f;
			
			// Draws the black shadow one pixel down and right, then the text in its colour, then
			// resets GUI.color for later draws.
			GUI.color = Color.black;
			Rect shadowRect = new Rect(subRect.x+1, subRect.y+1, subRect.width, subRect.height);
			
			GUI.Label (shadowRect, SD.strSubText, GUI.skin.GetStyle ("BigFont16"));
			
			GUI.color = SD.subColor;
			GUI.Label (subRect, SD.strSubText, GUI.skin.GetStyle ("BigFont16"));
			GUI.color = Color.white;
		}
			
		// 시네마틱
		if (CinematicScreenFalg)
		{
			Color col = Color.white;
			col.a = fScreenAlpha;
			
			GUI.color = col;
			
			// Letterbox bars each take about 15.7% of the screen height, top and bottom.
			Rect rectTop = new Rect(0, 0, (float)Screen.width, (float)Screen.height*0.15673982f);
			GUI.DrawTexture(rectTop, pBlackTex);
			
			// The bottom bar starts one bar height above the screen's lower edge.
			Rect rectBot = new Rect(0, Screen.height-(float)Screen.height*0.15673982f, (float)Screen.width, (float)Screen.height*0.15673982f);
			GUI.DrawTexture(rectBot, pBlackTex);
		}
		
		// 펜
		if(bPanScene)
		{
			// The pan crosses 8 square panels, each as wide as the screen height, over 23 s; e.g.
			// height 720 and width 1280 give 4480 pixels scrolled.
			float fTimeGap = (Time.time - fPanStartTime)/(float)23.0;
			float fSingleWidth = Screen.height;
			float fSingleHeight = Screen.height;
			
			// The scroll distance is the strip width minus one screen, so after 23 s the last
			// panel's right edge meets the screen's right edge.
			float fTotalWidth = fSingleHeight*8-Screen.width;
			float fPixelGap = fTotalWidth*fTimeGap;
			
			int i;
			for(i=0;i<8;i++)
			{
				// A panel that failed to load leaves a gap; it does not stop the draw.
				if(PanTexture[i])
				{
					// Each panel sits one panel width right of the one before, shifted left by the
					// distance scrolled so far.
					Rect rectTop = new Rect(-fPixelGap + (i*fSingleWidth), 0, (float)fSingleWidth, (float)fSingleHeight);
					GUI.DrawTexture(rectTop, PanTexture[i]);
				}
			}
		}
		
		// The full-screen black is drawn only after the loader reports ready.
		if(bFadeIn && JalvelorLoader.IsReadyForPlay())
		{
			Color col = Color.white;
			col.a = fFadeAlpha;
			
			GUI.color = col;
			
			Rect rectTop = new Rect(0, 0, (float)Screen.width, (float)Screen.height);
			GUI.DrawTexture(rectTop, pBlackTex);
		}
		
		if (SubTitle != null && SubTitle.Length > 0)
		{
			// The subtitle baseline sits 100 pixels above the bottom letterbox bar; on a 720-pixel
			// screen that is about y 507.
			float i4DaiHeight = Screen.height - (float)Screen.height*0.15673982f -100.0f;
			
			// Above 0.9 alpha the subtitle gets a 1-pixel black shadow; while fading it is drawn
			// without one.
			if(fSubTitleAlpha > 0.9f)
			{
				GUI.color =Color.black;
				Rect subRect = new Rect(50+1, i4DaiHeight+1, 200, 100);
				GUI.Label(subRect, SubTitle, GUI.skin.GetStyle ("LeftBigFont16"));
				
				GUI.color = Color.white;
				Rect subRect2 = new Rect(50, i4DaiHeight, 200, 100);
				GUI.Label(subRect2, SubTitle, GUI.skin.GetStyle ("LeftBigFont16"));
			}
			else
			{
				Color col = Color.white;
				col.a = fSubTitleAlpha;
				GUI.color = col;
				
				// The faded copy uses a screen-sized rect, unlike the 200x100 rect of the shadowed
				// copy.
				Rect subRect2 = new Rect(50, i4DaiHeight, Screen.width, Screen.height);
				GUI.Label(subRect2, SubTitle, GUI.skin.GetStyle ("LeftBigFont16"));
			}
			
		}

		// Voice subtitles show in the letterbox only during a numbered cut-scene with the bars
		// mostly faded in; outside cut-scenes they show only for non-English locales.
		if (VOSubTitle != null && VOSubTitle.Length > 0 && true == bEventScene && eSceneNumber.None != CurSceneNumber && CinematicScreenFalg && fScreenAlpha > 0.9f)
		{
			GUI.color = Color.white;
			float maxH = Screen.height*0.15673982f;
			float fGapScreen = 250.0f;
			
			// Voice text sits inside the bottom bar, inset 250 pixels on each side.
			Rect subRect = new Rect(fGapScreen, Screen.height - maxH, Screen.width - (fGapScreen*2), maxH);
			GUILayout.BeginArea(subRect);
			GUILayout.Label(VOName, GUI.skin.GetStyle("centerbox"));
			GUILayout.Label(VODialog, GUI.skin.GetStyle("smallfont2"));
			GUILayout.EndArea();
		}
		else if (VOSubTitle != null && VOSubTitle.Length > 0 && true != bEventScene && localized.local != eLocal.US)
		{
			GUI.color = Color.white;
			float maxH = Screen.height*0.15673982f;
			float fGapScreen = 250.0f;
			
			Rect subRect = new Rect(fGapScreen, Screen.height - maxH, Screen.width - (fGapScreen*2), maxH);
			GUILayout.BeginArea(subRect);
			GUILayout.Label(VOName, GUI.skin.GetStyle("centerbox"));
			GUILayout.Label(VODialog, GUI.skin.GetStyle("smallfont2"));
			GUILayout.EndArea();
		}
		
		// The skip prompt shows across the top whenever a numbered cut-scene has its bars on;
		// SkipEventScene handles the key itself.
		Rect rectSkipTextRect = new Rect(0, 0, Screen.width, 30);
		if(true == bEventScene && eSceneNumber.None != CurSceneNumber && CinematicScreenFalg)
			GUI.Label(rectSkipTextRect, TextManager.GetStr("Press SPACE BAR to skip."), GUI.skin.GetStyle ("smallfont"));

	}
	
	/// <summary>
	/// Resets every event counter and records the player's position and rotation as the reference
	/// for CheckDistance and move events.
	/// </summary>
	void ClearVar()
	{
		for(int i = 0; i < (int)eCheckEvent.Max; i++)
			pEventFlag[i] = 0;
		
		kPosition = myuser.transform.position;
		kRotation = myuser.transform.rotation;
	}
	/// <summary>
	/// Also clears the step and chapter slots, so callers must set a step afterwards.
	/// </summary>
	void ClearFlag()
	{
		// Assumes pFlag holds at least 1024 entries.
		for(int i = 0 ; i < 1024; ++i)
		{
			pFlag[i] = 0;
		}
	}
	
	/// <summary>
	/// True when the player is strictly closer than radius to kPos, measured in 3-D including
	/// height.
	/// </summary>
	bool CheckPosition(Vector3 kPos, float radius)
	{
		Vector3 value = kPos - myuser.transform.position;
		bool isOK = false;
		if (radius > value.magnitude)
			isOK = true;
		
		return isOK;
	}
	
	/// <summary>
	/// True when the NPC has taken any damage or the player is within the radius; false when the
	/// NPC is not found.
	/// </summary>
	bool CheckNpcDistance(int iID, float radius)
	{
		bool isOK = false;
		
		Transform kNpc = NpcContainer.SearchNpc(iID);
		
		if(kNpc)
		{
			Status kStatus = (Status)kNpc.GetComponent(typeof(Status));
			
			// A damaged NPC passes even from far away, so attacking it from range also advances
			// steps that wait on distance.
			if(kStatus.iCurHP < kStatus.iMaxHP)
			{
				isOK = true;
			}
			
			Vector3 value = kNpc.position - myuser.transform.position;
			if (radius > value.magnitude)
			{
				isOK = true;
			}
		}
		
		return isOK;
	}
	
	/// <summary>
	/// Horizontal distance only; height is ignored.
	/// </summary>
	bool CheckDistance(float fDistance)
	{
		Vector3 value = myuser.transform.position - kPosition;
		value.y = 0.0f;
		if (value.magnitude > fDistance)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Most events compare the counter with iValue exactly, so CheckEvent(DeadNpc, 3) fails once a
	/// fourth kill is counted. NanoEquipcount and ActiveNanoID query live state instead.
	/// </summary>
	bool CheckEvent(int iEvent, int iValue)
	{		
		bool bReturn = false;
		switch (iEvent)
		{
			// Camera angle is never reported as satisfied.
			case (int) eCheckEvent.CameraAngle:			
				break;
			//only equipped nano count check		
			case (int) eCheckEvent.NanoEquipcount:
			{
				int iCount = 0;
				cnOwnAvatarStatus status = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
				
				// Counts the three nano slots that hold an ID above 0; for example, slots {1, 0,
				// 3} give 2.
				for(uint i=0;i<3;i++)
				{
					if(status.iNanoSlot[i] > 0)
						iCount ++;
				}
				
				if(iValue == iCount)
					bReturn = true;
				break;
			}
			case (int) eCheckEvent.ActiveNanoID:
			{
				NanoContainer nanoContain = (NanoContainer)myuser.GetComponent(typeof(NanoContainer));
				// Needs a nano out and a matching ID; with no current nano it is always false.
				if(nanoContain.m_pCurNano != null)
				{
					if(nanoContain.m_iNanoID == iValue)
					{
						bReturn = true;
					}
				}
				break;
			}
			default:
				if(iValue == pEventFlag[iEvent])
					bReturn = true;
				
				break;
		}
		
		return bReturn;
	}

	////////////////////////////////////////////
	// UI
	void ShowUI(int iUInum)
	{
		// Inventory does nothing here, and NanoManager and the info panels have no case at all.
		switch(iUInum)
		{						
			case (int) eControlUI.NanoCom://NanoCom
				pGUINanocom.enabled = true;	
				break;
			case (int) eControlUI.NanoComMenu://NanoMenu
				SendMessage("ShowNanoMenu",true);
				break;
			case (int) eControlUI.MenuChat://MenuChat
				pGUIChat.enabled = true;	
				break;
			case (int) eControlUI.Inventory://inventory
				break;
			case (int) eControlUI.NanoWheel://NanoWheel
				pNanoWheel.bRender = true;
				break;
		}
	}
	
	void HideUI(int iUInum)
	{		
		// Inventory and NanoManager both close by returning to main-game mode through ExitUI.
		switch(iUInum)
		{						
			case (int) eControlUI.NanoCom://NanoCom
				pGUINanocom.enabled = false;	
				break;
			case (int) eControlUI.NanoComMenu://NanoMenu
				SendMessage("ShowNanoMenu",false);
				break;
			case (int) eControlUI.MenuChat://MenuChat
				pGUIChat.enabled = false;	
				break;
			case (int) eControlUI.Inventory://inventory
				ExitUI();
				break;
			case (int)eControlUI.NanoManager://Nano Manager
				ExitUI();
				break;
			case (int) eControlUI.NanoWheel://NanoWheel
				pNanoWheel.bRender = false;
				break;
		}
	}
	
	/// <summary>
	/// Saves each HUD panel's enabled state and hides them; Pop_ShowHUD restores them. Only one
	/// level is stored, so a second push before a pop loses the first state.
	/// </summary>
	void Push_HideHUD()
	{
		bCharInfo = pCharInfo.enabled;
		bMobInfo = pMobInfo.enabled;
		bNanoWheel = pNanoWheel.enabled;
		bNanoCom = pGUINanocom.enabled;
		bChat = pGUIChat.enabled;
		bNanoInfo = pNanoInfo.enabled;
				
		pCharInfo.enabled = false;	
		pMobInfo.enabled = false;	
		pNanoWheel.enabled = false;
		pGUINanocom.enabled = false;
		pGUIChat.enabled = false;
		pNanoInfo.enabled = false;
	}

	/// <summary>
	/// With no earlier push, this restores the field defaults, all false.
	/// </summary>
	void Pop_ShowHUD()
	{
		pCharInfo.enabled = bCharInfo;		
		pMobInfo.enabled = bMobInfo;		
		pNanoWheel.enabled = bNanoWheel;	
		pGUINanocom.enabled = bNanoCom;		
		pGUIChat.enabled = bChat;			
		pNanoInfo.enabled = bNanoInfo;
	}
	
	////////////////////////////////////////////
	// Sound	
	void SFXOut(Vector3 kPos, string str)
	{
		// Loads tutorial .wav clips by name and plays each once at kPos on the SFX channel, at the
		// option's SFX volume.
		SoundUtil.PlaySoundAtPoint("tut sound/"+str+".wav", kPos, "SFXSound", false, cnOption.soundOption.GetSFXVolume() );
	}
	
	void UISFXOut(string str)
	{
		// Played at the camera's position through the UI sound path.
		SoundUtil.PlayUISoundAtPoint("tut sound/"+str+".wav", Camera.main.transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume()  );
	}
	
	/// <summary>
	/// Creates a new object one unit in front of the camera that loops the clip. The caller owns it
	/// and must Destroy it to stop the sound, as is done with LoopSnd_1.
	/// </summary>
	GameObject LoopSound(string str)
	{
		GameObject goSound = new GameObject();
		goSound.transform.position = Camera.main.transform.position + Camera.main.transform.forward;
		
		SoundUtil.PlaySoundAtPoint(goSound.transform, "tut sound/"+str+".wav", goSound.transform.position, "SFXSound", true, cnOption.soundOption.GetSFXVolume());
		return goSound;
	}
	
	/// <summary>
	/// Stops the previous line first, so voice lines never overlap. This overload shows no
	/// subtitle, and the VoiceOff call clears any old one.
	/// </summary>
	void VoiceOut(string str)
	{
		VoiceOff();
		pSoundObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward;
		
		SoundUtil.PlaySoundAtPoint(pSoundObject.transform, "tut sound/"+str+".wav", pSoundObject.transform.position, "VoiceSound", false, cnOption.soundOption.GetVOVolume ());
	}
	
	/// <summary>
	/// The chat line must contain a ':' separating speaker and dialog, otherwise Str[1] is out of
	/// range. Text after a second ':' is dropped.
	/// </summary>
	void VoiceOut(string str, string chat, float max)
	{
		VoiceOff();

		pSoundObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward;
		
		// Played through PlayUIsound, not positional playback.
		SoundUtil.PlayUIsound(pSoundObject.transform, "tut sound/"+str+".wav", cnOption.soundOption.GetVOVolume ());
		// Each line is also appended to chat as a system message.
		CnGuiChat.AddEventString((int)CnGuiChat.eChatType.SystemMessage, chat);			
		VOSubTitle = chat;
		string[] Str;		
		// "Name: line" becomes VOName "Name:" and VODialog " line".
		Str = VOSubTitle.Split(new char[]{':'});
		VOName = Str[0]+":";
		VODialog = Str[1];
		VOSubTitleStartTime = Time.time;
		SubTitleMaxTime = max;
        
	}

	/// <summary>
	/// The subtitle half of VoiceOut, without audio or timing; the line needs the same ':'
	/// separator.
	/// </summary>
	void VOSubtitleOut(string chat)
	{
		CnGuiChat.AddEventString((int)CnGuiChat.eChatType.SystemMessage, chat);			
		VOSubTitle = chat;
		string[] Str;		
		Str = VOSubTitle.Split(new char[]{':'});
		VOName = Str[0]+":";
		VODialog = Str[1];
	}
	
	void VOSubtitleOff()
	{
		VOSubTitle = "";
		VOName = "";
		VODialog = "";
	}

	void VoiceOff()
	{
		if(pSoundObject.audio.isPlaying )
		{
			pSoundObject.audio.Stop();
			pSoundObject.audio.clip = null;
			SoundUtil.DecSndCount(pSoundObject);	
		}
		
		// Clears only the combined text. VOName and VODialog stay until VOSubtitleOff, but OnGUI
		// tests VOSubTitle first, so they are not drawn.
		VOSubTitle = "";
	}
		
	////////////////////////////////////////////	
	// TUTO -----------------------------
	//SubTitle
	StringDisplay SubText(string str)
	{
		// Passes y at a quarter of the screen height and colour components 255 to the full SubText
		// overload.
		return SubText(0, Screen.height/4, 255, 255, 255, str);
	}
	
	StringDisplay SubText2(string str)
	{
		// Same as SubText but with y 0, the top edge.
		return SubText(0, 0, 255, 255, 255, str);
	}
	
	void ClearSubText()
	{
		StringList.Clear();
	}
	
	/// <summary>
	/// Restarts the count from now. Update writes the slot at the end of the same frame, so checks
	/// see 0 from the next frame on.
	/// </summary>
	void TimerOn(int iFlag)
	{
		bTimer = true;
		fStartTime = Time.time;		
		iTimerFlag = iFlag;		
	}
	
	/// <summary>
	/// Stops updating the slot, which keeps its last value.
	/// </summary>
	void TimerOff()
	{
		bTimer = false;
	}
	
	/// <summary>
	/// Pauses the chapter script for iTime seconds; no key cancels it.
	/// </summary>
	void Delay(float iTime)
	{
		bDelay = true;
		fDelayTimer = Time.time + iTime;
		bCancleKey = false;
	}
	
	////킷 눌르면 넘어가는 
	void KeyDelay(int iTime)
	{
		// Like Delay, but the delay is in whole seconds and any key press ends it early.
		bDelay = true;
		fDelayTimer = Time.time + iTime;
		bCancleKey = true;
	}
	
	////////////////////////////////////////////////
	//Npc 관련
	Transform AddNpc(float x, float y, float z, int itype, int iID)
	{
		// Table lookup keyed by itype; the returned NPC row supplies the starting HP.
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData );
		tempEvent[0] = 10;
		tempEvent[1] = 0;
		tempEvent[2] = itype;
		cnEvent.SendEvent(tempEvent);	
		
		NpcTableElement myElement = (NpcTableElement)tempEvent[0];
		sNPCAppearanceData kNpcRow = new sNPCAppearanceData();
		kNpcRow.iNPC_ID = iID; //mob index
		kNpcRow.iNPCType = itype; //my type
		// Positions are scaled by 100 into server units.
		kNpcRow.iX = (int)(x*100.0f); //pos X
		kNpcRow.iY = (int)(y*100.0f); //pos Y
		kNpcRow.iZ = (int)(z*100.0f); //pos Z
		kNpcRow.iHP = myElement.m_iHP;			
		kNpcRow.iConditionBitFlag = 0;
		
		NpcContainer.AddNpc(kNpcRow);
		
		// Searches by the given ID, so callers get the spawned transform straight back.
		return NpcContainer.SearchNpc(iID);
	}
	
	Transform GetNpc(int iID)
	{
		return NpcContainer.SearchNpc(iID);
	}
	
	void MoveNpc(Vector3 kTo, int iSpeed, int iID)
	{
		sP_FE2CL_NPC_MOVE kRow = new sP_FE2CL_NPC_MOVE();
		kRow.iNPC_ID = iID;	
		// Converts the client position into server coordinates with the shared utility.
		CoordUtil.ClientToServer(ref kRow.iToX, ref kRow.iToY, ref kRow.iToZ, ref kTo);
		kRow.iSpeed = iSpeed;
		
		// Speeds above 400 use the dash motion, otherwise walk.
		if(iSpeed > 400)
			kRow.iMoveStyle = (int) eNPCMoveStyle.eNMS_Run;
		else	
			kRow.iMoveStyle = (int) eNPCMoveStyle.eNMS_Walk;
		
		// Delivered to that NPC's move controller in the same form as a server move packet.
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, (int)NpcMoveController.FuncType.Move);
		tempEvent[0] = iID;
		tempEvent[1] = kRow;
		cnEvent.SendEvent (tempEvent);			
	}
	
	void StopNpc(int iID)
	{
		Transform tr = NpcContainer.SearchNpc(iID);
		NpcMoveController control = (NpcMoveController)tr.GetComponent(typeof(NpcMoveController));
		
		if(control != null)
		{
			control.ForceStop();
		}
	}

	void AngleNpc(int iAngle, int iID)
	{
		Logger.Log(" AngleNpc iAngle, "+iAngle+" iID "+iID);

		// Finds the NPC through the event system; the transform comes back in slot 0.
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		tempEvent[0] = iID;
		cnEvent.SendEvent (tempEvent);			
		Transform tr = (Transform)tempEvent[0];
		
		NpcMoveController npc = (NpcMoveController)tr.GetComponent(typeof(NpcMoveController));
		// Adds 180 degrees to the given facing before applying it.
		npc.SetAngle(iAngle+180);
	}

	void AnimationNpc(string name, int iID)
	{
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		tempEvent[0] = iID;
		cnEvent.SendEvent (tempEvent);			
		Transform tr = (Transform)tempEvent[0];
		
		if(tr)
		{
			NpcAnimation ani = (NpcAnimation)tr.GetComponent(typeof(NpcAnimation));
			// "idle" and "death" map to the dedicated stand and death motions; any other name is
			// passed to ForceAnimation.
			if(name == "idle")
			{
				ani.ForceStandMotion();
			}
			else if(name == "death")
			{
				ani.DeadMotion();
			}
			else
			{
				ani.ForceAnimation(name);
			}
		}
	}
	
	/// <summary>
	/// Same name mapping as AnimationNpc, but other names go to ForceAnimationOnce.
	/// </summary>
	void AnimationNpcOnce(string name, int iID)
	{
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		tempEvent[0] = iID;
		cnEvent.SendEvent (tempEvent);			
		Transform tr = (Transform)tempEvent[0];
		
		if(tr)
		{
			NpcAnimation ani = (NpcAnimation)tr.GetComponent(typeof(NpcAnimation));
			if(name == "idle")
			{
				ani.ForceStandMotion();
			}
			else if(name == "death")
			{
				ani.DeadMotion();
			}
			else
			{
				ani.ForceAnimationOnce(name);
			}
		}
	}
	
	// Player Attack. 강제로.
	void AttackNpc(int iID)
	{	
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		tempEvent[0] = iID;
		cnEvent.SendEvent (tempEvent);			
		Transform tr = (Transform)tempEvent[0];
		
		// A missing NPC, one without Status, or a dead one does not attack.
		if (tr == null)
			return;
		
		Status status = (Status)tr.GetComponent(typeof(Status));
		
		if (status == null)
			return;
		
		if(status.iCurHP <= 0)
			return;
		
		NpcMoveController npc = (NpcMoveController)tr.GetComponent(typeof(NpcMoveController));
		
		// The attack range is stored in hundredths of a unit. For example, m_iAtkRange 500 allows
		// hits within 5 units; the upper animation layer is switched even when out of range.
		Vector3 aa = myuser.transform.position - tr.position;			
		
		NpcAnimation ani = (NpcAnimation)tr.GetComponent(typeof(NpcAnimation));
		ani.MakeUperLayer();			
		
		// 거리 생각해서 패킷 보내줌.
		if(npc.pTable.m_iAtkRange*0.01f < aa.magnitude)
		{
			return;
		}
		
		sP_FE2CL_NPC_ATTACK_PCs kPacket = new sP_FE2CL_NPC_ATTACK_PCs();		
		kPacket.iNPC_ID = iID;			
		kPacket.iPCCnt = 1;
		
		Status pSt = (Status)myuser.GetComponent(typeof(Status));
		
		sAttackResult kAttack = new sAttackResult();
		kAttack.iID = (int)pSt.iID;
		// The player is the only target, taking iMobAttack damage.
		kAttack.iDamage = iMobAttack;
		kAttack.iHitFlag = (int)eHitFlag.eHF_Normal;
		// The reported HP never drops below 100, so these scripted hits cannot kill the player.
		kAttack.iHP = Mathf.Max(100,pSt.iCurHP-iMobAttack);
		
		tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, (int)NpcMoveController.FuncType.Attack);
		tempEvent[0] = kPacket.iNPC_ID;
		tempEvent[1] =  kPacket;	//  npc
		// The result passed is always a successful attack.
		tempEvent[2] = (int)AI.CombatDice.CombatResult.eCR_ATTACK_SUCC;
		tempEvent[3] = kAttack;
		cnEvent.SendEvent (tempEvent);			
		
		// The renderer handler returns the attacker transform and bullet type in the same event
		// slots.
		tr = (Transform)tempEvent[0];
		
		int iBullet = (int)tempEvent[1];
		
		BulletGenData kData = new BulletGenData();
		kData.iBulletType = iBullet;
		kData.pSrcObject = tr;
		
		kData.pDstObject = myuser.transform;
		kData.m_bDamageNumber = true;
		kData.m_iDamageEvent = 0;
		kData.m_iPriority = 0;    // BulletContainer.GEN_NORMAL
		
		if((kAttack.iHitFlag & (int)csDefines.AttackResOpt.ATTACK_RESOPT_DODGE) == (int)csDefines.AttackResOpt.ATTACK_RESOPT_DODGE)
			kData.m_iDamageType = (int)FloatingPoint.Type.eCritical;
		else
			kData.m_iDamageType = (int)FloatingPoint.Type.eDamage;
		
		kData.m_iDamageValue = kAttack.iDamage;
		
		// Spawns the bullet from the NPC to the player, with a floating damage number.
		tempEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.Add);
		tempEvent[0] = kData;
		
		cnEvent.SendEvent(tempEvent);
		
		//Update HP		
		tempEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.AttackResult);
		tempEvent[0] = kAttack;
		cnEvent.SendEvent(tempEvent);//Player HP Update
	
		// Sets DamageUser directly; Chapter_03 step 6 waits for it.
		pEventFlag[(int)eCheckEvent.DamageUser] = 1;
	}
	
	void DeleteNpc(int iID)
	{
		cnEvent TempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Delete);
		TempEvent[0] = iID;
		cnEvent.SendEvent(TempEvent);	
	}
	
	void AddEffect(int x, int y, int z, int type)
	{
		// Integer coordinates are taken in server order, so y and z are swapped into Unity space.
		Vector3 kPos = new Vector3((float)x, (float)z, (float)y);
		GameObject go = EffectController.InstantiateEffect(type, kPos, Quaternion.identity);
		// Only effects that were actually created are tracked for ClearEffect.
		if(go)
			arrEffect.Add(go);
	}

	void AddEffect(Vector3 kPos, int type, float fScale)
	{
		GameObject go = EffectController.InstantiateEffect(type, kPos, Quaternion.identity);
		if(go)
		{
			EffectEmitterController kEff = (EffectEmitterController)go.GetComponent(typeof(EffectEmitterController));
			// Needs the effect object to carry an EffectEmitterController for the scale.
			kEff.SetParticleScale(fScale);

			arrEffect.Add(go);
		}
	}
	
	void ClearEffect()
	{
		// DestroyImmediate removes them within this frame; entries already destroyed are skipped.
		foreach(GameObject go in arrEffect)
		{
			if(go != null)
				DestroyImmediate(go);
		}	
		
		arrEffect.Clear();
	}
	
	void EquipItem(int type, int id, int slot)
	{
		sItemBase kInven = new sItemBase();
		kInven.iType = (short)type;
		kInven.iID = (short)id;
		// Builds the item locally and hands it to the player's EquipItem handler for the slot; the
		// starter weapons use type 0.
		kInven.iOpt = 0;
		
		cnEvent TempEvent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.EquipItem);
		TempEvent[0] = slot;
		TempEvent[1] = kInven;
		cnEvent.SendEvent (TempEvent);
	}
	
	/// <summary>
	/// Teleports the NPC and then sends a move to the same point so its move controller stops there
	/// instead of resuming an old path.
	/// </summary>
	void WarpNpc(int x, int y, int z, int id)
	{
		// Inputs are whole units in server order, with z as height, so y and z swap for Unity
		// space.
		Vector3 kPos = new Vector3((float)x, (float)z, (float)y);
		// Npc 찾기
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		tempEvent[0] = id;
		cnEvent.SendEvent (tempEvent);			
		Transform tr = (Transform)tempEvent[0];
		
		// 주어진 위치값으로 바로 이동		
		tr.position = kPos;
		
		// 이동 멈춤 패킷을 보냄.
		sP_FE2CL_NPC_MOVE kRow = new sP_FE2CL_NPC_MOVE();
		kRow.iNPC_ID = id;	
		// Speed 400 with the run style, as in the Vector3 overload.
		kRow.iSpeed = 400;
		// Whole units times 100, with y and z in server order as passed in.
		kRow.iToX = x*100;
		kRow.iToY = y*100;
		kRow.iToZ = z*100;	
		kRow.iMoveStyle = (int) eNPCMoveStyle.eNMS_Run;
		
		tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, (int)NpcMoveController.FuncType.Move);
		tempEvent[0] = id;
		tempEvent[1] = kRow;
		cnEvent.SendEvent (tempEvent);			
	}
	
	void WarpNpc(Vector3 kPos, int id)
	{
		// Npc 찾기
		Transform tr = NpcContainer.SearchNpc(id);
		// 주어진 위치값으로 바로 이동		
		tr.position = kPos;
		
		// 이동 멈춤 패킷을 보냄.
		sP_FE2CL_NPC_MOVE kRow = new sP_FE2CL_NPC_MOVE();
		kRow.iNPC_ID = id;	
		kRow.iSpeed = 400;
		// Floors to server hundredths with y and z swapped. For example, (565.5, -101, 680) gives
		// iToX 56550, iToY 68000 and iToZ -10100.
		kRow.iToX = Mathf.FloorToInt(kPos.x*100.0f);
		kRow.iToY = Mathf.FloorToInt(kPos.z*100.0f);
		kRow.iToZ = Mathf.FloorToInt(kPos.y*100.0f);
		kRow.iMoveStyle = (int) eNPCMoveStyle.eNMS_Run;
		
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SendToElement, (int)NpcMoveController.FuncType.Move);
		tempEvent[0] = id;
		tempEvent[1] = kRow;
		cnEvent.SendEvent (tempEvent);			
	}

	/// <summary>
	/// Once fTime seconds of the running timer have passed, plays the animation if pFlag[iFlag]
	/// equals iNum and then bumps it so it fires only once.
	/// </summary>
	void SetNpcAnimation(int id, string str, float fTime, int iFlag, int iNum)
	{	//fTime 후에, iFlag를 체크, iNum이엿어야 Animation 동작
		if(Time.time - fStartTime > fTime && bTimer)
		{
			if(pFlag[iFlag] == iNum)
			{
				pFlag[iFlag] = iNum + 1;	
					
				Transform go1 = NpcContainer.SearchNpc(id);
				// Delivered by message, so the NPC needs a SetEventAni receiver.
				go1.SendMessage("SetEventAni", str);
			}
		}
	}
	
	/// <summary>
	/// Non-zero iFlag hands the camera to CameraCustumControll following the NPC from behind and 10
	/// degrees above; zero returns it to the player camera.
	/// </summary>
	void SetTargetCamera(int iFlag, int id, int dist)
	{	
		if(iFlag != 0)
		{
			PlayerCamera.pCustomControll = new cnPlayerCamera.CameraMovefunc(CameraCustumControll);
			
			cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
			tempEvent[0] = id;
			cnEvent.SendEvent (tempEvent);			
			CameraTarget = (Transform)tempEvent[0];
			
			// The 180° yaw reverses the NPC's facing. CameraCustumControll's subtraction therefore
			// puts the camera dist units along the NPC's own forward, tilted by the 10° pitch.
			kCTargetRotation = CameraTarget.rotation* Quaternion.Euler(10.0f,180f, 0.0f);
			// BasicMoveEvent passes 400 or 250 here.
			fCameraDist = dist;
		}
		else
		{			
			PlayerCamera.pCustomControll = null;			
		}
	}
	
	/// <summary>
	/// Same as SetTargetCamera but aimed at a fixed point, given in server order with y and z
	/// swapped.
	/// </summary>
	void SetTargetPositionCamera(int iFlag, Vector3 vTargetPos, float fAngle, float fDist)
	{	
		if(iFlag != 0)
		{
			PlayerCamera.pCustomControll = new cnPlayerCamera.CameraMovefunc(CameraCustumControll);
			
			CameraTarget = null;			

			kCTargetPosition.x = vTargetPos.x;
			kCTargetPosition.y = vTargetPos.z;
			kCTargetPosition.z = vTargetPos.y;
			kCTargetRotation = Quaternion.Euler(10.0f, fAngle, 0.0f);
			fCameraDist = fDist;
		}
		else
		{			
			PlayerCamera.pCustomControll = null;			
		}
	}

	void SetWayPoint(Vector3 kPos, bool bBool)
	{
		// Steps clear the waypoint by passing false with Vector3.zero.
		cnEvent EventSend = new cnEvent();
		EventSend[0] = bBool;
		EventSend[1] = kPos;
		
		// Delivered synchronously to this object's ReceiveMinimapWayPoint receivers.
		SendMessage("ReceiveMinimapWayPoint", EventSend);
	}
	
	void ExitUI()
	{
		// Requests main-game mode; HideUI and several steps use this to close panels.
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CREATE_GAMEMODE);
		cnEvent.SendEvent(tempEvent, (int)eGameMode.MainGame);
	}
	
	void LockUI()
	{		
		// Touches only the ModeChange and Menu slots; UnlockUI clears both even when AllLockInput
		// set them.
		bInputLock[(int)eLock.ModeChange] = true;				
		bInputLock[(int)eLock.Menu] = true;
	}
	
	void UnlockUI()
	{
		bInputLock[(int)eLock.ModeChange] = false;				
		bInputLock[(int)eLock.Menu] = false;
	}
	
	
	void HidePic()
	{
		TextureList.Clear();
	}
	
	void EquipNano(int id, int skill, int slot)
	{
		Status status = (Status)myuser.GetComponent(typeof(Status));
		
		// Two locally built records go to the player: a nano-create success with stamina 100 at
		// level 1, then an equip success into the slot.
		sP_FE2CL_REP_PC_NANO_CREATE_SUCC kRow = new sP_FE2CL_REP_PC_NANO_CREATE_SUCC();
		kRow.iQuestItemSlotNum = -1;
		kRow.Nano.iID = (short)id;
		kRow.Nano.iSkillID = (short)skill;
		kRow.Nano.iStamina = 100;
		kRow.iPC_Level = 1;
		
		cnEvent EquipEvent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.NanoCreate);
		EquipEvent1[0] = kRow;
		cnEvent.SendEvent(EquipEvent1);
		
		sP_FE2CL_REP_NANO_EQUIP_SUCC kRow2 = new sP_FE2CL_REP_NANO_EQUIP_SUCC();
		kRow2.iNanoID = (short)id;
		kRow2.iNanoSlotNum = (short)slot;

		NanoContainer container = (NanoContainer)myuser.GetComponent(typeof(NanoContainer));
		// bNanoDeactive is 1 only when a nano is out and the target slot is the active one; with a
		// nano out in another slot it keeps the struct default.
		if(container.m_pCurNano)
		{
			cnAvatarStatus ava = (cnAvatarStatus)myuser.GetComponent(typeof(cnAvatarStatus));
			if(ava.iCurActiveNanoSlot == kRow2.iNanoSlotNum)
			{
				kRow2.bNanoDeactive = 1;
			}

		}
		else
		{
			kRow2.bNanoDeactive = 0;
		}
		
		EquipEvent1 = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.SendToPlayer, (int)cnOwnAvatarStatus.FuncType.NanoEquip);
		EquipEvent1[0] = kRow2;
		cnEvent.SendEvent(EquipEvent1);
	}
	
	void TuneNano(int id, int skill)
	{
		cnOwnAvatarStatus status = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
					
		// Writes skill and stamina straight into the bank entry, with id used as the array index.
		status.aNanoBank[id].iSkillID = (short)skill;
		status.aNanoBank[id].iStamina = 200;
	}
	
	void LockInput(int uinum, bool flag)
	{
		// uinum is a raw eLock index; for example, 18 is NanoActive.
		bInputLock[uinum] = flag;
	}
	
	void AllLockInput()
	{
		for(int i = 0 ; i < (int)eLock.Max; ++i)
		{
			bInputLock[i] = true;
		}
	}
	
	bool CheckNpcScreenCenter(int iNpcID)
	{
		bool bCheck = false;
		
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		tempEvent[0] = iNpcID;
		cnEvent.SendEvent (tempEvent);			
		Transform tr = (Transform)tempEvent[0];
		
		Vector3 wolrdPos = tr.position;
		Vector3 ScreenPos = Camera.main.WorldToScreenPoint(wolrdPos);
		
		// A 200x100 pixel box centered on the screen; the point must also be in front of the
		// camera.
		Rect diff = ScreenRect;
		// For example, on 1280x720 the box covers x 440 to 640 and y 260 to 360 in screen-point
		// coordinates.
		diff.x += (Screen.width - ScreenRect.width)/2.0f;
		diff.y += (Screen.height - ScreenRect.height)/2.0f;
		
		if(diff.Contains(ScreenPos) && ScreenPos.z > 0.0f)
		{
			bCheck = true;
		}
		
		return bCheck;
	}
	
	bool CheckPositionScreenCenter(Vector3 kPt)
	{
		bool bCheck = false;
		
		Vector3 ScreenPos = Camera.main.WorldToScreenPoint(kPt);
		
		Rect diff = ScreenRect;
		diff.x += (Screen.width - ScreenRect.width)/2.0f;
		diff.y += (Screen.height - ScreenRect.height)/2.0f;
		
		if(diff.Contains(ScreenPos) && ScreenPos.z > 0.0f)
		{
			bCheck = true;
		}		
		return bCheck;
	}

	void EmoteAnimation(string str)
	{				
		// Routed by message to the player's AvatarEmote receiver.
		myuser.SendMessage("AvatarEmote", str);
	}
	
	bool CheckUI(int UInum)
	{
		bool bCheck = false;
		
		switch (UInum)
		{			
			case (int) eControlUI.NanoComMenu:		//Menu			
				if(null != pGUINanocom && true == pGUINanocom.enabled && true == pGUINanocom.bViewMenu )
				{	
					bCheck = true;
				}
				break;
			
			case (int) eControlUI.Inventory:
				// The panel status query is shared by the panel-based cases below.
				cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
				cnEvent.SendEvent (tempEvent);
				
				int iStatus = (int) tempEvent[0];				
				if(iStatus == (int) eGameMode.UserEquip)
					bCheck = true;
				break;
			case (int) eControlUI.NPC_Info:
			{
				// NPC_Info needs the info panel to show a friendly NPC; Mob_Info needs a
				// non-friendly one whose combat icon index is 0 or more.
				if(pMobInfo.enabled && null != pMobInfo.InfoAvatar)
				{
					NpcMoveController controller = (NpcMoveController) pMobInfo.InfoAvatar.GetComponent(typeof (NpcMoveController));
					if(controller && controller.pTable.m_iTeam == (int) eRelationType.Friend)
					{
						bCheck = true;
					}
				}
				break;
			}
			case (int) eControlUI.Mob_Info:
			{
				if(pMobInfo.enabled && null != pMobInfo.InfoAvatar)
				{
					NpcMoveController controller = (NpcMoveController) pMobInfo.InfoAvatar.GetComponent(typeof (NpcMoveController));
					if(controller)
					{
						PrintName name = (PrintName) pMobInfo.InfoAvatar.GetComponent(typeof (PrintName));				
						if(controller.pTable.m_iTeam != (int) eRelationType.Friend)
						{
							if(name.iRenderCombatIcon >=0) // 무서운놈일 때
							{
								bCheck = true;
							}						
						}
					}
				}
				break;
			}
			case (int) eControlUI.WorldMap:
				tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
				cnEvent.SendEvent (tempEvent);
				
				iStatus = (int) tempEvent[0];				
				if(iStatus == (int) eGameMode.WorldMap)
					bCheck = true;
				break;
			case (int) eControlUI.NpcInteraction:
				tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
				cnEvent.SendEvent (tempEvent);
				
				iStatus = (int) tempEvent[0];				
				if(iStatus == (int) eGameMode.NpcIcon)
				{				
					bCheck = true;
				}
				break;
			case (int) eControlUI.MissionAccept:
				tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
				cnEvent.SendEvent (tempEvent);
				
				iStatus = (int) tempEvent[0];				
				if(iStatus == (int) eGameMode.MissionSystem && null != journal && eJournalMode.eJM_Allow == journal.CurrentMode)
				{				
					bCheck = true;
				}
				break;
			case (int) eControlUI.MissionReward:
				tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
				cnEvent.SendEvent (tempEvent);
				
				iStatus = (int) tempEvent[0];				
				if(iStatus == (int) eGameMode.MissionSystem && null != journal && eJournalMode.eJM_Reward == journal.CurrentMode)
				{				
					bCheck = true;
				}
				break;
			// Journal counts as open in mission mode whenever its mode is neither accept nor
			// reward.
			case (int) eControlUI.MissionJournal:
				tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
				cnEvent.SendEvent (tempEvent);
				
				iStatus = (int) tempEvent[0];				
				if(iStatus == (int) eGameMode.MissionSystem 
					&& null != journal && eJournalMode.eJM_Allow != journal.CurrentMode 
					&& eJournalMode.eJM_Reward != journal.CurrentMode)
				{				
					bCheck = true;
				}
				break;
		}
		
		return bCheck;
	}
	
	bool IsInteractNpc(int id)
	{
		cnEvent tempEvent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.GET_CURRENT_MODE);	
		cnEvent.SendEvent (tempEvent);
		
		int iStatus = (int) tempEvent[0];				
		// True only in NPC-icon mode with the given NPC's status ID as the target; the mode object
		// is found by a scene-wide type search on each call.
		if(iStatus == (int) eGameMode.NpcIcon)
		{
			NpcIconMode mode = FindObjectOfType(typeof(NpcIconMode)) as NpcIconMode;
			if(mode && mode.pTarget)
			{
				Status s = (Status)mode.pTarget.GetComponent(typeof(Status));
				if(s && s.iID == id)
				{
					return true;
				}
			}
		}
		return false;
	
	}
	
	/// <summary>
	/// Feeds a local task-start success through the receive path and marks TaskStart at once, as
	/// Chapter steps check it.
	/// </summary>
	void StartTask(int iTaskNum)
	{	
		sP_FE2CL_REP_PC_TASK_START_SUCC Row = new sP_FE2CL_REP_PC_TASK_START_SUCC();
		Row.iTaskNum = iTaskNum;		
		
		SendPacket(
			Marshal.SizeOf(typeof(sP_FE2CL_REP_PC_TASK_START_SUCC)),
			(int)csDefines.P_FE2CL_REP_PC_TASK_START_SUCC,
			Row);
		
		pEventFlag[(int)eCheckEvent.TaskStart] = 1;
	}
	
	/// <summary>
	/// Mirrors StartTask for the end of a task. Unlike a QuestEnd report through RecieveEvent, it
	/// does not unlock the UI.
	/// </summary>
	void EndTask(int iTaskNum)
	{
		sP_FE2CL_REP_PC_TASK_END_SUCC Row = new sP_FE2CL_REP_PC_TASK_END_SUCC();
		Row.iTaskNum = iTaskNum;		
		
		SendPacket(
			Marshal.SizeOf(typeof(sP_FE2CL_REP_PC_TASK_END_SUCC)),
			(int)csDefines.P_FE2CL_REP_PC_TASK_END_SUCC,
			Row);
		
		pEventFlag[(int)eCheckEvent.QuestEnd] = 1;
	}

	// 임시 카메라 여기부터
	void CameraCustumControll()
	{
		// A null target means SetTargetPositionCamera fixed the look-at point.
		if(null != CameraTarget)
		{
			kCTargetPosition = CameraTarget.position;
			kCTargetPosition.y+= 1.0f;
		}
		
		// The camera sits fCameraDist behind the target along the target rotation and looks at it;
		// followed NPCs are viewed 1 unit above their pivot.
		Vector3 kPos = kCTargetPosition - kCTargetRotation * Vector3.forward * fCameraDist;
		
		PlayerCamera.transform.position = kPos;
		PlayerCamera.transform.LookAt(kCTargetPosition);
	}
	
	Vector3 kViewTarget;
	
	/// <summary>
	/// Follows kCTargetPosition. Going forward eases the camera toward its offset; otherwise it
	/// eases the look-at point and snaps the camera to it.
	/// </summary>
	void EventCameraControll()
	{		
		Vector3 kTarget = kCTargetPosition;
		
		if(bForawrd == true)
		{
			TempPosition = kCTargetPosition;
			
			Vector3 kPos = kTarget - kCTargetRotation * Vector3.forward * fCameraDist;
			// Moves a fraction Time.deltaTime of the remaining distance each frame, an easing that
			// slows near the goal.
			PlayerCamera.transform.position = (1.0f-Time.deltaTime)*PlayerCamera.transform.position + Time.deltaTime*kPos;
			PlayerCamera.transform.LookAt(kTarget);
		}
		else
		{			
			// For example, at 60 fps each frame moves TempPosition about 1/60 of the way to the
			// target.
			TempPosition = (1.0f-Time.deltaTime)*TempPosition + kCTargetPosition*Time.deltaTime;
			
			Vector3 kPos = TempPosition - kCTargetRotation * Vector3.forward * fCameraDist;
			PlayerCamera.transform.position = kPos;
			PlayerCamera.transform.LookAt(TempPosition);
		}	
	}

	void FromToCamera()
	{		
		if(bForawrd == true)
		{						
			// The blend factor is capped at 1 so a long frame does not overshoot the goal.
			float fDist = Mathf.Min(1.0f, Time.deltaTime*fDelta);

			// For example, fDelta 5 at 60 fps moves both points about 8% of the remaining gap each
			// frame.
			TempPosition = (1.0f-fDist)*TempPosition + fDist*kNewStartPosition;			
			kCTargetPosition = (1.0f-fDist)*kCTargetPosition + fDist*kNewTargetPosition;

			PlayerCamera.transform.position = TempPosition;
			PlayerCamera.transform.LookAt(kCTargetPosition);
		}
		else
		{		
			// Otherwise jumps straight to the end pose.
			PlayerCamera.transform.position = kNewStartPosition;
			PlayerCamera.transform.LookAt(kNewTargetPosition);
		}		
	}
	// 임시 카메라 여기까지 

	
	void InitStep(int iStep)
	{
		// Each step change also zeroes pEventFlag and re-bases the move reference, so events from
		// before the step never satisfy its checks.
		pFlag[(int)eFlagType.StepNum] = iStep;
		
		ClearVar();
		ClearSubText();
		HidePic();
	}
	
	/// <summary>
	/// Switches the polled chapter through arrayFunc, so iChapter is the table index, not the
	/// chapter name number.
	/// </summary>
	void InitChapter(int iChapter)
	{
		pFlag[(int)eFlagType.ChapterNum] = iChapter;
		
		// For example, InitChapter(2) from BasicCombatEvent_C hands over to Chapter_04.
		scriptmain = arrayFunc[iChapter];
		
		ClearVar();
		ClearSubText();
		HidePic();
		
		// Stops the hint timer but leaves the step number alone, so callers pair this with
		// InitStep(0).
		TimerOff();
	}
	
	/////////////////////////////////////
	// CutScene
	IEnumerator BasicMoveEvent()
	{
		// Opening cut-scene: silences music, hides the HUD and stages camera NPCs, then runs timed
		// camera phases and the panorama before leaving off at step 2.
		MusicAudio.Stop();
		MusicAudio.clip = null;
		
		// Gives command focus to the chat component.
		cnCommandManager.SetFocusCommand(pGUIChat);	
		
		Push_HideHUD();
		cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
		
		// Sets the avatar's current map ID to the tutorial lair.
		ava.iEp_ID = (int) eMapLoad.TUTO_HYPERLAIR;
		
		AddNpc(609, 438, -107, (int) eMobs.CN_CAMERA, 100);
		AddNpc(622, 440, -107, (int) eMobs.CN_CAMERA, 101);
		
		AngleNpc(130, 100);
		AngleNpc(130, 101);		
		
		kPosition = myuser.transform.position;
		
		// Moves both NPCs to the player first, then sends them to points 50 units across and 150
		// or 220 units ahead.
		MoveNpc(myuser.transform.position, 400, 100);
		MoveNpc(myuser.transform.position, 400, 101);
		
		kNewStartPosition = myuser.transform.position;
		kNewStartPosition.z += 150.0f;
		kNewStartPosition.x += 50.0f;
		
		MoveNpc(kNewStartPosition, 130, 100);
		
		kNewTargetPosition = myuser.transform.position;
		kNewTargetPosition.z += 220.0f;
		kNewTargetPosition.x += 50.0f;
		MoveNpc(kNewTargetPosition, 130, 101);
		
		AnimationNpcOnce("ready", 100);
		AnimationNpcOnce("ready", 101);
		
		// 데이터 Init
		bFadeIn = true;
		fFadeAlpha = 1;
		
		// pFlag[9] records the sequence phase, moving from 0 to 3 across the waits below.
		pFlag[9] = 0;
		
		StopNpc(100);
		StopNpc(101);
		
		// The second camera call replaces the first, leaving the fixed-point camera active.
		SetTargetCamera(3, 100, 400);
		// Passed as (x, z, y), because SetTargetPositionCamera swaps y and z back.
		SetTargetPositionCamera(3, new Vector3(kNewTargetPosition.x, kNewTargetPosition.z, kNewTargetPosition.y), 180+10, 250.0f);
		
		fDelta = 1.0f;
		
		yield return new WaitForSeconds(2.0f);
		
		// 카메라 플레이어주위 또 돌기
		pFlag[9] = 1;
		SetTargetCamera(3, 100, 400);
		
		yield return new WaitForSeconds(3.0f);
		InitStep(1);
		
		// 데이터 Init
		bFadeIn = true;
		fFadeAlpha = 1;
		UISFXOut("CN_Popup");
		
		Vector3 pos = new Vector3(626, 433, 4);
		Vector3 ang = myuser.transform.rotation.eulerAngles;
		// Converts the avatar's yaw into the server angle stored in iStartAngle.
		CoordUtil.ClientToServer_Viit(ref iStartAngle, ang.y, (int)eViitType.PLAYER_ANGLE);
		
		SFXOut(pos, "Scene01_tav_machinesmash_Sfx");
		WarpNpc(601, 439, 3, 100); // 이펙트 들어갈 자리
		SubTitle = TextManager.GetStr("Welcome to Charon Space!");
		pFlag[7] = 0;
		
		// Twelve camera-type NPCs in a row, 5 units apart, from x 655 down to 600.
		AddNpc(655, 479, 0, (int) eMobs.CN_CAMERA, 200);
		AddNpc(650, 479, 0, (int) eMobs.CN_CAMERA, 201);
		AddNpc(645, 479, 0, (int) eMobs.CN_CAMERA, 202);
		AddNpc(640, 479, 0, (int) eMobs.CN_CAMERA, 203);
		AddNpc(635, 479, 0, (int) eMobs.CN_CAMERA, 204);
		AddNpc(630, 479, 0, (int) eMobs.CN_CAMERA, 205);
		AddNpc(625, 479, 0, (int) eMobs.CN_CAMERA, 206);
		AddNpc(620, 479, 0, (int) eMobs.CN_CAMERA, 207);
		AddNpc(615, 479, 0, (int) eMobs.CN_CAMERA, 208);
		AddNpc(610, 479, 0, (int) eMobs.CN_CAMERA, 209);
		AddNpc(605, 479, 0, (int) eMobs.CN_CAMERA, 210);
		AddNpc(600, 479, 0, (int) eMobs.CN_CAMERA, 211);
		
		AddNpc(655, 491, 3, (int) eMobs.CN_CAMERA, 212);
		
		AddNpc(597, 479, -106, (int) eMobs.CN_CAMERA, 101);
		MoveNpc(new Vector3(597, -106, 464), 400, 101);
		
		// 데이터 Init
		// 펜
		PanTexture = new Texture[8];
		// Each panel tries .jpg then .png; locales other than English and Korean leave every panel
		// null and OnGUI skips them.
		for(int i=0;i<8;i++)
		{
			PanTexture[i] = null;
			
			if(localized.local == eLocal.US)
			{
				PanTexture[i] = (Texture)AssetLoader.Load("Tutorial/Eng/Scan_0"+(int)(i+1)+".jpg",typeof(Texture));
				if(!PanTexture[i])
					PanTexture[i] = AssetLoader.Load("Tutorial/Eng/Scan_0"+(int)(i+1)+".png",typeof(Texture)) as Texture;
			}
			else if(localized.local == eLocal.KOREA)
			{
				PanTexture[i] = (Texture)AssetLoader.Load("Tutorial/Kor/Scan_0"+(int)(i+1)+".jpg",typeof(Texture));
				if(!PanTexture[i])
					PanTexture[i] = AssetLoader.Load("Tutorial/Kor/Scan_0"+(int)(i+1)+".png",typeof(Texture)) as Texture;
			}
		}
		fPanStartTime = Time.time;
		bPanScene = true;
		AssetLoader.ms_LoadFreezone = true;
		
		fDelta = 5.0f;
		kNewStartPosition = new Vector3(609, 358, 496);
		kNewTargetPosition = new Vector3(676, 358, 334);
		
		SetTargetCamera(3, 212, 250);
		SetTargetPositionCamera(3, new Vector3(676, 331.0f, 334), 180+10, 250.0f);
		
		// 카메라 펜
		yield return new WaitForSeconds(2.0f);
		// Caches the avatar and camera controller in users and zeroes mouse sensitivity;
		// ReceivePacket restores the saved value on entry.
		users.avatar = myuser.transform;
		users.avatarai = (cnPlayerCamera)Camera.main.GetComponent(typeof(cnPlayerCamera));
		users.fMouseSensivity = users.avatarai.fMouseSensivity;
		users.avatarai.fMouseSensivity = 0;
		
		// 카메라 펜
		pFlag[9] = 2;
		
		// Matches the 23 s duration OnGUI uses for the panorama scroll.
		yield return new WaitForSeconds(23.0f);

		// Music is set directly here, without PlayBGM's fade.
		MusicAudio.clip = AssetLoader.LoadAudioClip("wOST_BossAssault_01.mp3");
		MusicAudio.loop = true;
		MusicAudio.Play();
		
		bPanScene = false;
		
		yield return new WaitForSeconds(1.0f);

		pFlag[9] = 3;
		fDelta = 0.7f;
		
		SetTargetCamera(1, 100, 400);
		
		// Asks the engine to release unreferenced assets once the panorama is done.
		Resources.UnloadUnusedAssets();
		
		InitStep(2);
	}
	
	/// <summary>
	/// Blend state shared by BasicMoveEvent, EventCameraControll and FromToCamera.
	/// </summary>
	Vector3 TempPosition;
	Vector3 kNewStartPosition;
	Vector3 kNewTargetPosition;	
	float fDelta;	
	
	// 기본 조작 설명 ------------------------
	IEnumerator BasicArrowKey()
	{				
		// 전진 Tut_move
		VoiceOut("Computress_Tut07", TextManager.GetSceneText((int)eTutoScenario.TUT, 5), 7.0f);
		// Shows the move hint, then after 6 s swaps to the W-key picture with the next voice line.
		ShowPic(80, Screen.height - 200-130, "tut_move");
		SubText(TextManager.GetStr("Press and hold the \"W\" key to move forward."));
		
		yield return new WaitForSeconds(6);
		
		VoiceOut("Computress_Tut08", TextManager.GetSceneText((int)eTutoScenario.TUT, 6), 5.0f);
		ShowPic(80, Screen.height - 200-130, "tut_move_w");
	}
	
	// 전투 설명 --------------------
	IEnumerator BasicCombatEvent_A()
	{		
		// Stages the combat area: a starter weapon by locale and class, three target objects and a
		// floor object, and new positions for NPCs 100 and 101.
		Push_HideHUD();		
		
		cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
		ava.iEp_ID = (int) eMapLoad.TUTO_HYPERLAIR;
		
		// 장비 아이템 넣어줌
		if (localized.local == eLocal.US) {
			EquipItem(0, 328, 0);	// +버튼1 기본무기
		} else {
			cnAvatarStatus status = (cnAvatarStatus)myuser.GetComponent(typeof(cnAvatarStatus));		
			if(status.iClass == (int) ePCClass.EPC_ADVENTURE)
			{
				EquipItem(0, 43, 0);	// 젠루이상 초기무기
			}
			if(status.iClass == (int) ePCClass.EPC_ARMS)
			{
				EquipItem(0, 328, 0);	// 바이킹 초기무기
			}
			if(status.iClass == (int) ePCClass.EPC_SCIENCE)
			{
				EquipItem(0, 197, 0);	// 닌자무기
			}
		}
		
		// The +18 and +6 offsets shift the base positions; SkipEventScene repeats the same layout
		// with the sums written out.
		AddNpc(569, 657+18, -107+6, (int) eMobs.CNFIELD_OBJECT1, 1001); //열라쎈  체력
		AddNpc(570, 654+18, -107+6, (int) eMobs.CNFIELD_OBJECT1, 1002); //열라쎈 체력
		AddNpc(571, 654+18, -107+6, (int) eMobs.CNFIELD_OBJECT1, 1003); //열라쎈 체력
		AddNpc(564, 662+18, -107+6, (int) eMobs.CNFIELD_OBJECT4, 1004); //바닥
		
		AngleNpc(20, 1001);
		AngleNpc(20, 1002);		
		AngleNpc(20, 1003);
		AngleNpc(20, 1004);	//점프
		
		Vector3 kPosJump = new Vector3(565.6f, -107.0f+6, 661.8f+18);
		WarpNpc(kPosJump, 101);
		
		Vector3 kPos = new Vector3(563.8f, -107.0f+6, 655.9f+18);
		WarpNpc(kPos, 100);
		
		AnimationNpc("melee1", 100);
		AnimationNpc("melee1event", 101);

		AngleNpc(180, 100);
		AngleNpc(90, 101);
		
		PlayerCamera.LookAtPosition(new Vector3(575.6f, -104.0f+6, 650.2f+18));

		yield break;
	}
	
	// infection event -------------
	IEnumerator BasicCombatEvent_B()
	{
		// Removes the floor object, repositions the actors and, after 1 s, marks monster 1005 with
		// a preloaded effect.
		Push_HideHUD();
		
		DeleteNpc(1004);
		
		Vector3 kPosJump = new Vector3(569.3f, -106.0f+6, 641.1f+18);
		WarpNpc(kPosJump, 101);
		
		Vector3 kPos = new Vector3(564.4f, -107.0f+6, 644.3f+18);
		WarpNpc(kPos, 100);
		
		AnimationNpc("melee1", 100);
		AngleNpc(-25, 100);
		
		AngleNpc(60,101);
		AnimationNpc("melee1event", 101);
		
		AddNpc(567, 660, -107+6, (int) eMobs.CNFIELD_OBJECT5, 1005);
		AngleNpc(197, 1005);
		
		EffectController.PreloadEffect(366);
		
		yield return new WaitForSeconds(1.0f);
		Transform trDdngun2 = GetNpc(1005);		
		
		// Effect 366 at scale 2.3 marks the monster.
		AddEffect(trDdngun2.position,366, 2.3f);
		SubText(TextManager.GetStr("Defeat the monster."));
		
		EffectController.PreloadEffect(400);
		SetWayPoint(trDdngun2.position, true);
		
		bWayPointEvent = false;
	}

	IEnumerator BasicCombatEvent_C()
	{
		// Clears the combat scene and moves the player, then switches to table index 2,
		// Chapter_04, at step 0.
		bPanScene = false;		
		DeleteNpc(1005);
		
		DeleteNpc(100);
		DeleteNpc(101);
		
		myuser.transform.position = new Vector3(566, -107+6, 663+18);
		
		InitStep(0);		
		InitChapter(2);			
		
		for(int i=0;i<8;i++)
		{
			PanTexture[i] = null;
		}
		
		yield return null;
	}
	// ----------------
	
	IEnumerator MinimapEvent()
	{
		// Preloads effect 668, used below to mark the new NPC.
		EffectController.PreloadEffect(668);

		// Pops a NanoCom message from NPC type 2671 before that NPC appears.
		cnGUINanocom.SendMessageBox(gameObject, 2671, "I need some help with a sooper important mission! Report to me right away!", 9, null, "", "", null);

		VoiceOut("NumTwo_Tut01");

		// The returned transform anchors the effect and the waypoint further down.
		Transform tr = AddNpc(651, 739, -82, 2671, 1005);
		yield return new WaitForSeconds(1.0f);

		AddEffect(tr.position - Vector3.up, 668, 1.0f);
		AngleNpc(68, 1005);
		AnimationNpc("think", 1005);
		yield return new WaitForSeconds(3.0f);

		ShowCursorPic(Screen.width - 280, 50, "tut_right", eAnidirection.Right);
		VoiceOut("Computress_Tut19", TextManager.GetSceneText((int)eTutoScenario.TUT, 34), 5.0f);

		yield return new WaitForSeconds(6.0f);

		bMyPointEvent = true;

		HidePic();
		ShowCursorPic(Screen.width - 200, 50, "tut_right", eAnidirection.Right);
		VoiceOut("Computress_Tut20", TextManager.GetSceneText((int)eTutoScenario.TUT, 35), 3.0f);

		yield return new WaitForSeconds(3.0f);

		bMyPointEvent = false;
		bWayPointEvent = true;

		HidePic();
		ShowCursorPic(Screen.width - 140, 0, "tut_right", eAnidirection.Right);
		VoiceOut("Computress_Tut21", TextManager.GetSceneText((int)eTutoScenario.TUT, 36), 3.0f);
		SetWayPoint(tr.position, true);

		yield return new WaitForSeconds(3.0f);

		bWayPointEvent = false;

		// Repeats the hint every 25 s until Chapter_04 stops this coroutine.
		while (true)
		{
			VoiceOut("Computress_Tut22", TextManager.GetSceneText((int)eTutoScenario.TUT, 37), 10.0f);
			HidePic();
			SubText(TextManager.GetStr("Go to Numbuh Two."));

			yield return new WaitForSeconds(25);
		}
	}
	
	IEnumerator TalkNumTwo_1()
	{		
		VoiceOut("Computress_Tut25", TextManager.GetSceneText((int)eTutoScenario.TUT, 39), 10f);
		
		// Cursor spots are fixed pixel layouts derived from screen size; for example, at 1280x720
		// the second arrow lands at (714, 319).
		int ix = Screen.width/2 - 100;
		int iy = Screen.height/4;
		ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
		
		yield return new WaitForSeconds(4.5f);
		
		VoiceOut("Computress_Tut26", TextManager.GetSceneText((int)eTutoScenario.TUT, 40), 10f);
		
		ClearEffect();
		
		SetWayPoint(Vector3.zero, false);

		SubText2(TextManager.GetStr("Select \"Transmitter Critters\" from mission menu."));
		ix = (Screen.width*3)/4 - 166-80; 
		iy = Screen.height/2 - 67 + 91-35-30;
		HidePic();
		ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
	}
	
	IEnumerator TalkNumTwo_2()
	{
		VoiceOut("Computress_Tut38", TextManager.GetSceneText((int)eTutoScenario.TUT, 41), 10f);
		
		int ix = Screen.width/2 - 100;
		int iy = Screen.height/4;
		ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
		
		yield return new WaitForSeconds(4.5f);
		
		HidePic();
		SubText2(TextManager.GetStr("Select \"Transmitter Critters\" from mission menu."));
		
		ix = (Screen.width*3)/4 - 166-80; 
		iy = Screen.height/2 - 67 + 91-35-30;
		
		ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
	}
	
	IEnumerator TalkBCup_1()
	{	
		// Two voice lines, then at 27 s the avatar's fusion matter is zeroed and the arrow moves
		// to the right-hand panel.
		VoiceOut("Btrcup_Tut03", TextManager.GetSceneText((int)eTutoScenario.TUT, 43), 3f);
		yield return new WaitForSeconds(5.0f);
		
		VoiceOut("Computress_Tut41", TextManager.GetSceneText((int)eTutoScenario.TUT, 44), 10f);
		
		ShowCursorPic(Screen.width-280, 50, "tut_right", eAnidirection.Right);
		
		yield return new WaitForSeconds(22.0f);
		cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
		ava.iFusionMatter = 0;			
	
		HidePic();
		ShowCursorPic(Screen.width-180-79, 200, "tut_right", eAnidirection.Right);
		SubText(TextManager.GetStr("Talk to Buttercup."));
	}
	
	/// <summary>
	/// Combat chapter: target, attack and kill three objects, then the attacking monster.
	/// </summary>
	void Chapter_03()
	{
		// Reports progress on every polled frame, always with step 1.
		Reporter.Instance().sendTutorialProgress(ReportDefine.TutorialChapter.Chapter_03, ReportDefine.TutorialStep.Step_01);
		// Step 0 starts the first combat cut-scene and moves to step 1.
		if(pFlag[(int)eFlagType.StepNum] == 0)//Step A-1
		{
			InitStep(1);	
			StartCoroutine("BasicCombatEvent_A");
            StartEventScene(eSceneNumber.BasicCombatEvent_A);
			return;
		}
		else if(pFlag[(int)eFlagType.StepNum] == 1 || pFlag[6] > 10 && pFlag[(int)eFlagType.StepNum] == 2)
		{
			// Unlocks Attack (5) and Mouse (17).
			LockInput(5, false);
			LockInput(17, false);
			
			VoiceOut("Computress_Tut13", TextManager.GetSceneText((int)eTutoScenario.TUT, 29), 10f);
			
			InitStep(2);
			
			ShowPic(80, Screen.height - 150 - 200, "tut_mouse");
			SubText(TextManager.GetStr("Use your mouse to target a monster."));
			// Step 2 repeats this branch after more than 10 s without targeting.
			TimerOn(6);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 2 && CheckUI((int) eControlUI.Mob_Info))
		{
			VoiceOut("Computress_Tut14", TextManager.GetSceneText((int)eTutoScenario.TUT, 30), 10f);
			
			InitStep(3);
			
			SubText(TextManager.GetStr("Click the Left Mouse button to attack. Hold the button down for continuous fire."));
			ShowPic(80, Screen.height - 150 - 200, "tut_lmouse");
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 3 && !CheckEvent((int)eCheckEvent.DamageNpc,0))
		{
			// Any DamageNpc report, meaning a counter that is not 0, advances.
			VoiceOut("Computress_Tut15", TextManager.GetSceneText((int)eTutoScenario.TUT, 32), 10f);
			
			InitStep(4);
			
			ShowCursorPic(Screen.width/2-35, 40, "tut_up", eAnidirection.Up);
			SubText(TextManager.GetStr("Click the Left Mouse button to attack. Hold the button down for continuous fire."));
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 4 && CheckEvent((int)eCheckEvent.DeadNpc, 3))
		{
			DeleteNpc(1001);
			DeleteNpc(1002);
			DeleteNpc(1003);
			
			InitStep(5);

            StartCoroutine("BasicCombatEvent_B");
            StartEventScene(eSceneNumber.BasicCombatEvent_B);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 5)
		{
			InitStep(6);
			SubText(TextManager.GetStr("Defeat the monster."));
			TimerOn(6);
			return;
		}

		// From step 6, after more than 1 s the monster hits the player and the timer restarts, so
		// attacks repeat about every second.
		if (pFlag[(int)eFlagType.StepNum] >= 6 && pFlag[6] > 1)
		{
			AttackNpc(1005);
			TimerOn(6);
		}

		if (pFlag[(int)eFlagType.StepNum] == 6 && CheckEvent((int)eCheckEvent.DamageUser, 1))
		{
			VoiceOut("Computress_Tut18", TextManager.GetSceneText((int)eTutoScenario.TUT, 33), 10f);
			
			ClearSubText();
			HidePic();
            // Setting the step directly skips ClearVar, so a kill counted during step 6 still
            // counts for the step-7 check.
            pFlag[(int)eFlagType.StepNum] = 7;

			SubText(TextManager.GetStr("Defeat the monster."));
			ShowCursorPic(150, 40, "tut_up", eAnidirection.Up);

        }
		else if (pFlag[(int)eFlagType.StepNum] == 7 && CheckEvent((int)eCheckEvent.DeadNpc, 1))
		{
			InitStep(8);
			if(Dome)
				Destroy(Dome);

            StartCoroutine("BasicCombatEvent_C");
            StartEventScene(eSceneNumber.BasicCombatEvent_C);
        }
	}
	
	void Chapter_04()
	{
		Reporter.Instance().sendTutorialProgress(ReportDefine.TutorialChapter.Chapter_04, ReportDefine.TutorialStep.Step_01);
		// Step 0 jumps straight to step 5 and starts the minimap hints.
		if(pFlag[(int)eFlagType.StepNum] == 0)
		{
			InitStep(5);
			StartCoroutine("MinimapEvent");
        }	
        else if (pFlag[(int)eFlagType.StepNum] == 5 && CheckNpcDistance(1005, 50.0f) || pFlag[6] > 25 && pFlag[(int)eFlagType.StepNum] == 6)
		{
			// Reached by getting near or damaging NPC 1005, or by a 25-second repeat at step 6; it
			// stops the repeating minimap hint.
			StopCoroutine("MinimapEvent");
			
			Transform trNum2 = GetNpc(1005);
			SetWayPoint(trNum2.position, true);

			bMyPointEvent = false;
			bWayPointEvent = false;

			VoiceOut("Computress_Tut23", TextManager.GetSceneText((int)eTutoScenario.TUT, 38), 5f);
			InitStep(6);
			SubText(TextManager.GetStr("Go to Numbuh Two."));
            TimerOn(6);
            // Attack stays locked while the player walks over.
            LockInput(5, true);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 6 && CheckNpcDistance(1005, 25.0f))
		{
			InitStep(0);
			// Index 3 selects Chapter_05.
			InitChapter(3);
			
			LockInput(5, true);
			SubText(TextManager.GetStr("Go to Numbuh Two."));
			
		}
	}
	
	void Chapter_05()
	{
		Reporter.Instance().sendTutorialProgress(ReportDefine.TutorialChapter.Chapter_05, ReportDefine.TutorialStep.Step_01);
		// Removing the exit/attack locks and pushing the lock state before locking movement and
		// jump for the talk; the matching pop is at step 102.
		if(pFlag[(int)eFlagType.StepNum] == 0 && CheckNpcDistance(1005, 5.0f)|| pFlag[6] > 25 && pFlag[(int)eFlagType.StepNum] == 1 )
		{		
			LockInput(5, false);
			// Talk Event
			if(pFlag[(int)eFlagType.StepNum] == 0)
				PushInputFilter();
			
			LockInput(0, true);
			LockInput(1, true);
			LockInput(2, true);		
			LockInput(4, true);
			
			VoiceOut("Computress_Tut24", TextManager.GetSceneText((int)eTutoScenario.TUT, 45), 10f);
			InitStep(1);
			
			SubText(TextManager.GetStr("Target Numbuh Two and click the Left Mouse button to talk."));
			
			ShowPic(80, Screen.height - 150 - 200, "tut_lmouse");
			TimerOn(6);
			return;
        }
		else if (pFlag[(int)eFlagType.StepNum] == 1 && IsInteractNpc(1005))
		{
			// Menu and mode change stay locked while the mission dialog is open.
			LockUI();
			ClearEffect();
			
			InitStep(3);
			
			StartCoroutine("TalkNumTwo_1");
			return;
        }
		else if (pFlag[(int)eFlagType.StepNum] == 3 && CheckUI((int) eControlUI.MissionAccept))
		{
			StopCoroutine("TalkNumTwo_1");
			SetWayPoint(Vector3.zero, false);
			VoiceOut("NumTwo_Tut02", TextManager.GetSceneText((int)eTutoScenario.TUT, 46), 3f);
			// Steps 100-102 are interleaved numbers; InitStep resets the timer-driven counters
			// only through pFlag.
			InitStep(100);
			LockUI();
			// A 9-second pause for the voice line before step 100 runs.
			Delay(9.0f);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 100 || pFlag[(int)eFlagType.StepNum] == 101 && pFlag[6] > 25)
		{
			VoiceOut("Computress_Tut27", TextManager.GetSceneText((int)eTutoScenario.TUT, 47), 10f);
			InitStep(101);
			
			// The layout assumes a 1036x654 window centred on screen; for example, at 1280x720 the
			// arrow sits at (542, 523).
			int ix = (Screen.width - 1036)/2+300 + 120; 
			int iy = (Screen.height - 654)/2 + 570 - 80;
			
			ShowCursorPic(ix, iy, "tut_down", eAnidirection.Down);
			TimerOn(6);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 101 && CheckEvent((int)eCheckEvent.TaskStart, 1) || pFlag[(int)eFlagType.StepNum] == 102 && pFlag[6] > 25)
		{
			Logger.Log("Computress_Tut28");
			UnlockUI();
			LockInput(17, false);
			VoiceOut("Computress_Tut28", TextManager.GetSceneText((int)eTutoScenario.TUT, 48), 5f);
			InitStep(102);
			
			int ix = Screen.width*3/4+166-20;
			int iy = Screen.height/2 - 67 + 91-50;
			ShowCursorPic(ix, iy, "tut_Left", eAnidirection.Left);
			SubText2(TextManager.GetStr("Click the \"Close\" button."));
			TimerOn(6);
			
			Logger.Log("PopInputFilter ");
			return;
		}
		else if(pFlag[(int)eFlagType.StepNum] == 102 && !IsInteractNpc(1005)|| pFlag[(int)eFlagType.StepNum] == 4 && pFlag[6] > 25 )
		{
			Logger.Log("Computress_Tut29");
			VoiceOut("Computress_Tut29", TextManager.GetSceneText((int)eTutoScenario.TUT, 49), 10f);
				
			InitStep(4);
			
			ShowCursorPic(Screen.width-180-79, 200, "tut_right", eAnidirection.Right);
			// Restores the state pushed at step 0, then clears the UI locks on top of it.
			PopInputFilter();
			UnlockUI();
			
			// Two NPCs at the same point: 2000 as the proximity anchor and 1100 as the attacker.
			AddNpc(697, 794, -82, 2374, 2000);//무한    체력
			AddNpc(697, 794, -82, 2676, 1100); // 달구 체력
			AngleNpc(90, 1100);
			TimerOn(6);
			return;
		}

		// At step 4 the NPC 1100 attacks only while the player is within 30 units of NPC 2000.
		if (pFlag[(int)eFlagType.StepNum] == 4 && pFlag[6] > 1)
		{
			if(CheckNpcDistance(2000, 30.0f))
			{
				AttackNpc(1100);
			}
			TimerOn(6);
		}

		// InitStep(4) zeroed TaskStart, so this waits for a fresh task-start report.
		if (pFlag[(int)eFlagType.StepNum] == 4 && CheckEvent((int)eCheckEvent.TaskStart, 1))
		{
			VoiceOut("NumTwo_Tut03", TextManager.GetSceneText((int)eTutoScenario.TUT, 50), 3f);
			InitStep(5);
            Delay(3.5f);
        }
		else if (pFlag[(int)eFlagType.StepNum] == 5 || pFlag[6] > 25 && pFlag[(int)eFlagType.StepNum] == 7)
		{			
			VoiceOut("Computress_Tut30", TextManager.GetSceneText((int)eTutoScenario.TUT, 51), 10f);
			
			// The lock push happens only on the first pass; a 25 s repeat at step 7 would
			// otherwise overwrite the saved state.
			if(pFlag[(int)eFlagType.StepNum] == 5)
			{
				PushInputFilter();
				AllLockInput();
			}
			
			InitStep(6);
			SubText(TextManager.GetStr("Press \"Enter\" key to access the main menu. Then select \"Journal\"."));
			
			// Only Menu (8) and Journal (11) are reopened.
			LockInput(8, false);		
			LockInput(11, false);
			TimerOn(6);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 6 && CheckUI((int) eControlUI.NanoComMenu))
		{
			DeleteNpc(1100);
			
			InitStep(7);
			
			SubText(TextManager.GetStr("Press \"Enter\" key to access the main menu. Then select \"Journal\"."));
			ShowCursorPic(Screen.width-180-79, 220, "tut_right", eAnidirection.Right);
        }
		else if (pFlag[(int)eFlagType.StepNum] == 7 && CheckUI((int) eControlUI.MissionJournal))
		{
			LockUI();
			
			VoiceOut("Computress_Tut31", TextManager.GetSceneText((int)eTutoScenario.TUT, 52), 5f);
			InitStep(8);
			
			int ix = (Screen.width - 1036)/2+740; 
			int iy = (Screen.height - 654)/2+280;
			ShowCursorPic(ix, iy, "tut_up", eAnidirection.Up);
			// Steps 8 to 11 each show an arrow and pause briefly, and move on only while the
			// journal is still open.
			Delay(4.0f);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 8 && CheckUI((int) eControlUI.MissionJournal))
		{
			VoiceOut("Computress_Tut32", TextManager.GetSceneText((int)eTutoScenario.TUT, 53), 5f);
			InitStep(9);
			
			int ix = (Screen.width - 1036)/2+300; 
			int iy = (Screen.height - 654)/2+120-20;
			ShowCursorPic(ix, iy, "tut_left", eAnidirection.Left);
			Delay(2.5f);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 9 && CheckUI((int) eControlUI.MissionJournal))
		{			
			VoiceOut("Computress_Tut33", TextManager.GetSceneText((int)eTutoScenario.TUT, 54), 5f);
			InitStep(10);
			
			int ix = (Screen.width - 1036)/2+545; 
			int iy = (Screen.height - 654)/2+200;
			ShowCursorPic(ix, iy, "tut_left", eAnidirection.Left);
			Delay(2.5f);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 10 && CheckUI((int) eControlUI.MissionJournal))
		{
			VoiceOut("Computress_Tut34", TextManager.GetSceneText((int)eTutoScenario.TUT, 55), 5f);
			InitStep(11);
			
			int ix = (Screen.width - 1036)/2+545-250; 
			int iy = (Screen.height - 654)/2+420-40;
			ShowCursorPic(ix, iy, "tut_left", eAnidirection.Left);
			Delay(4.2f);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 11 && CheckUI((int) eControlUI.MissionJournal)
		 || pFlag[(int)eFlagType.StepNum] == 12 && pFlag[6] > 12 )
		{
			// Restores the state pushed at step 5, then reopens Menu and Journal on top of it.
			PopInputFilter();
			LockInput(8, false);
			LockInput(11, false);
			
			UnlockUI();
			
			VoiceOut("Computress_Tut35", TextManager.GetSceneText((int)eTutoScenario.TUT, 56), 10f);
			
			InitStep(12);
			int ix = (Screen.width - 1036)/2+1036 - 90-50; 
			int iy = (Screen.height - 654)/2;
			
			ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
			TimerOn(6);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 12 && !CheckUI((int) eControlUI.MissionJournal) || pFlag[(int)eFlagType.StepNum] == 13 && pFlag[6] > 25)
		{
			VoiceOut("Computress_Tut36", TextManager.GetSceneText((int)eTutoScenario.TUT, 57), 10f);
			
			InitStep(13);
			ShowCursorPic(Screen.width-180-79, 200, "tut_right", eAnidirection.Right);
			TimerOn(6);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 13 && CheckNpcDistance(1005, 15.0f) || pFlag[(int)eFlagType.StepNum] == 14 && pFlag[6] > 25)
		{
			VoiceOut("Computress_Tut37", TextManager.GetSceneText((int)eTutoScenario.TUT, 58), 5f);
			
			InitStep(14);
			TimerOn(6);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 14 && IsInteractNpc(1005))
		{
			LockUI();
			
			InitStep(16);
			StartCoroutine("TalkNumTwo_2");
			
		}
		else if (pFlag[(int)eFlagType.StepNum] == 16 && CheckUI((int) eControlUI.MissionReward))
		{
			StopCoroutine("TalkNumTwo_2");
			
			LockUI();
			
			VoiceOut("Computress_Tut39", TextManager.GetSceneText((int)eTutoScenario.TUT, 59), 10f);
			InitStep(17);
			
			int ix = (Screen.width - 1036)/2+300+120-35+15; 
			int iy = (Screen.height - 654)/2+570 - 80;
			ShowCursorPic(ix, iy, "tut_down", eAnidirection.Down);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 17 && CheckEvent((int)eCheckEvent.QuestEnd, 1) || pFlag[(int)eFlagType.StepNum] == 18 && pFlag[6] > 25)
		{
			UnlockUI();
			VoiceOut("Computress_Tut40", TextManager.GetSceneText((int)eTutoScenario.TUT, 60), 5f);
			InitStep(18);
			
			int ix = Screen.width*3/4+166-20;
			int iy = Screen.height/2 - 67 + 91-50;
			ShowCursorPic(ix, iy, "tut_Left", eAnidirection.Left);
			SubText2(TextManager.GetStr("Click the \"Close\" button."));
			TimerOn(6);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 18 && !IsInteractNpc(1005))
		{
			// Step 19 is replaced at once: InitChapter(4) moves to Chapter_06 at step 0.
			InitStep(19);
			
			//Task End, 새로운 미션 show
			AddNpc(624, 772, -82, 2672, 1007);
			AngleNpc(275, 1007);
			
			AddNpc(596, 784, -82, 2375, 1008); //버터컵
			
			cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
			// Gives the avatar 220 fusion matter and fatigue level 1 for the next mission.
			ava.iFusionMatter = 220;
			ava.iFatigureLevel = 1;
			// The TaskStart flag raised here is zeroed again by the InitStep and InitChapter calls
			// that follow.
			StartTask(2250);
			
			InitStep(0);			
			InitChapter(4);

            StartCoroutine("TalkBCup_1");
		}
	}
	
	IEnumerator Infection_Event_A()
	{		
		// Removes NPC 1012 after one second.
		yield return new WaitForSeconds(1.0f);
		DeleteNpc(1012);
		
		yield return null;
	}
	
	IEnumerator Infection_Event_B()
	{	
		// Replaces NPC 3000 and stages a paired fight: each NPC turns toward the other by message
		// and plays its melee animation, and the player is moved beside them.
		DeleteNpc(3000);
		
		AddNpc(563, 957+6, -132+6, (int) eMobs.CNFIELD_OBJECT6, 4000);//무한    체력
		AngleNpc(266, 4000);
		cnEvent kEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		kEvent[0] = 4000;
		cnEvent.SendEvent (kEvent);	
		Transform tr4000 = (Transform)kEvent[0];
		
		Transform tr3000 = AddNpc(562, 956+6, -132+6, (int) eMobs.CNFIELD_OBJECT7, 3000); // 달구 체력
		NpcAnimation ani3000 = (NpcAnimation)tr3000.GetComponent(typeof(NpcAnimation));
		tr3000.SendMessage("SetAngle", tr4000);
		AnimationNpc("melee1event", 3000);
		
		NpcAnimation ani4000 = (NpcAnimation)tr4000.GetComponent(typeof(NpcAnimation));
		tr4000.SendMessage("SetAngle", tr3000);
		AnimationNpc("melee1", 4000);
		myuser.transform.position = new Vector3(588, -133+6, 981+6);
		
		yield return null;
	}

	/// <summary>
	/// Quake loop object from LoopSound; Chapter_06, NanoPower_Event_B and the skip paths destroy
	/// it to stop the sound.
	/// </summary>
	GameObject LoopSnd_1;
	GameObject LoopSnd_2;
	
	IEnumerator Infection_Event_C()
	{
		//유저 세팅
		//accesument 모션
		//2000 (무한) 제거
		//3000 (달구) 제거
		yield return new WaitForSeconds(1.0f);
		
		// Equips nano 1 with skill 1 in slot 0, spawns NPC 4001, and removes the fight pair and
		// the staged nano.
		EquipNano(1, 1, 0);
		AddNpc(558, 950, -132+6, (int) eMobs.CNFIELD_OBJECT3, 4001);
		AngleNpc(234-6, 4001);
				
		DeleteNpc(3000);
		DeleteNpc(4000);
		
		if(pNewNano)
		{
			Destroy(pNewNano);
		}
		
		// Starts the quake loop only if none is held.
		if(LoopSnd_1 == null)
			LoopSnd_1 = LoopSound("LairCollapse_Quake_LOOP");
		
		yield return null;
	}
	
	IEnumerator Talk_Dexter_1()
	{
		VoiceOut("Dexter_Tut01", TextManager.GetSceneText((int)eTutoScenario.TUT, 69), 5f);
		
		yield return new WaitForSeconds(5.0f);
		
		VoiceOut("Computress_Tut49", TextManager.GetSceneText((int)eTutoScenario.TUT, 70), 10f);
		SubText(TextManager.GetStr("Go to the Fusion Portal."));
	}
	
	IEnumerator Talk_Dexter_2()
	{
		VoiceOut("Dexter_Tut02", TextManager.GetSceneText((int)eTutoScenario.TUT, 71), 5f);
		
		yield return new WaitForSeconds(5.0f);
		
		SubText(TextManager.GetStr("Talk to Dexter."));
    }

    IEnumerator Talk_Dexter_3()
	{
		VoiceOut("Computress_Tut56", TextManager.GetSceneText((int)eTutoScenario.TUT, 72), 3f);
		// This line is passed as literal text, not through TextManager.GetStr.
		SubText("Use the warp gate to exit.");
		
		yield return new WaitForSeconds(3.0f);
		ClearSubText();
		VoiceOut("Computress_Tut57", TextManager.GetSceneText((int)eTutoScenario.TUT, 73), 5f);
		SubText(TextManager.GetSceneText((int)eTutoScenario.TUT, 74));
	}

	void Chapter_06()
	{
		Reporter.Instance().sendTutorialProgress(ReportDefine.TutorialChapter.Chapter_06, ReportDefine.TutorialStep.Step_01);
		// Numbered branches stay in order; several later steps fall through to the shared checks
		// below when no earlier branch returns.
		if(pFlag[(int)eFlagType.StepNum] == 0 && CheckNpcDistance(1007, 10.0f))
		{
			cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
			// Reaching NPC 1007 zeroes the avatar's fusion matter and stops the earlier hint
			// coroutine.
			ava.iFusionMatter = 0;
			
			StopCoroutine("TalkBCup_1");
			InitStep(1);
			
			SubText(TextManager.GetStr("Talk to Buttercup."));
			ShowCursorPic(Screen.width-180-79, 200, "tut_right", eAnidirection.Right);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 1 && IsInteractNpc(1007))
		{
			LockUI();
			
			VoiceOut("Computress_Tut44", TextManager.GetSceneText((int)eTutoScenario.TUT, 75), 5f);
			InitStep(2);
			
			SubText2(TextManager.GetStr("Select \"A Fusion Matter\" from mission menu."));

			int ix = (Screen.width*3)/4 - 166-80; 
			int iy = Screen.height/2 - 67 + 91-35-30;
			ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 2 && CheckEvent((int)eCheckEvent.TaskStart, 1))
		{
			UnlockUI();
			
			VoiceOut("Btrcup_Tut07", TextManager.GetSceneText((int)eTutoScenario.TUT, 76), 10f);
			// Step 101 runs once the 6.3-second delay ends.
			InitStep(101);
			
			Delay(6.3f);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 101 || pFlag[(int)eFlagType.StepNum] == 102 && pFlag[6] > 25)
		{
			VoiceOut("Computress_Tut45", TextManager.GetSceneText((int)eTutoScenario.TUT, 77), 5f);
			
			InitStep(102);
			
			int ix = Screen.width*3/4+166-20;
			int iy = Screen.height/2 - 67 + 91-50;
			ShowCursorPic(ix, iy, "tut_Left", eAnidirection.Left);
			SubText2(TextManager.GetStr("Click the \"Close\" button."));
			TimerOn(6);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 102 && !IsInteractNpc(1007))
		{
			InitStep(3);
			
			//Task End, 새로운 미션 show
			AddNpc(596, 784, -82, 2694, 1009);
			AngleNpc(291, 1009);
			
			StartEventScene(eSceneNumber.Infection_Event_A);
			StartCoroutine("Infection_Event_A");
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 3)
		{
			VoiceOut("Computress_Tut46", TextManager.GetSceneText((int)eTutoScenario.TUT, 78), 10f);
			InitStep(4);
			
			ShowCursorPic(Screen.width-180-79, 200, "tut_right", eAnidirection.Right);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 4 && CheckNpcDistance(1009, 20.0f) || pFlag[(int)eFlagType.StepNum] == 5 && pFlag[6] > 25)
		{
			VoiceOut("Computress_Tut47", TextManager.GetSceneText((int)eTutoScenario.TUT, 79), 5f);
			InitStep(5);
			
			SubText(TextManager.GetStr("Select the Dexbot attendant to use the warp gate."));
			
			Transform tra = GetNpc(1009);
			
			TimerOn(6);
			return;
        }
		else if ((pFlag[(int)eFlagType.StepNum] == 5 || pFlag[(int)eFlagType.StepNum] == 4)  && IsInteractNpc(1009) || pFlag[(int)eFlagType.StepNum] == 6 && pFlag[6] > 25)
		{
			InitStep(6);
			
			// Silences the voice line while the warp choice is shown.
			VoiceOff();
			
			int ix = (Screen.width*3)/4 - 121-80; 
			int iy = Screen.height/2 - 57 + 50-30;
			ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
			TimerOn(6);
			SubText2(TextManager.GetStr("Click the \"Warp\" button to enter Fusion Buttercup's lair.")+" ");
			return;
		}

		// Once the NPC icon closes, the arrow is removed.
		if (pFlag[(int)eFlagType.StepNum] == 6 && CheckEvent((int)eCheckEvent.NpcIconClose, 1))
		{
			HidePic();
		}
		else if (pFlag[(int)eFlagType.StepNum] == 6 && GameFrame.myGameFrame.IsGameMode(eGameMode.NpcIcon))
		{
			int ix = (Screen.width*3)/4 - 121-80; 
			int iy = Screen.height/2 - 57 + 50-30;
		}

		// A warp reported at step 6 moves on to the lair approach.
		if (pFlag[(int)eFlagType.StepNum] == 6 && CheckEvent((int)eCheckEvent.NpcWarp, 1))
		{
			InitStep(8);
			AddNpc(595, 745, -92, 2376, 1010);//MY 캐릭터
			AddNpc(564.5f, 724, -91, 2377, 1011);
			AddNpc(564.31f, 724.16f, -91, 2695, 1012); // 달구 체력
			
			DeleteNpc(1005);
			
			StartCoroutine("Talk_Dexter_1");
			return;
        }
		else if (pFlag[(int)eFlagType.StepNum] == 8 && CheckNpcDistance(1012, 15) || pFlag[(int)eFlagType.StepNum] == 200 && pFlag[6] > 25)
		{
			StopCoroutine("Talk_Dexter_1");
			VoiceOut("Computress_Tut50", TextManager.GetSceneText((int)eTutoScenario.TUT, 81), 10f);
			
			InitStep(200);
			
			SubText(TextManager.GetStr("Select the tentacles to use the Fusion Portal."));
			
			Transform trs = GetNpc(1012);
			TimerOn(6);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 200 && IsInteractNpc(1012) || pFlag[(int)eFlagType.StepNum] == 201 && pFlag[6] > 25)
		{
			VoiceOut("Computress_Tut51", TextManager.GetSceneText((int)eTutoScenario.TUT, 82), 5f);
			InitStep(201);
			SubText2(TextManager.GetStr("Click the \"Warp\" button to enter Fusion Buttercup's lair."));
			
			int ix = (Screen.width*3)/4 - 121-80; 
			int iy = Screen.height/2 - 57 + 50-30;
			ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
			
			TimerOn(6);
			return;
		}

		if (pFlag[(int)eFlagType.StepNum] == 201 && CheckEvent((int)eCheckEvent.NpcIconClose, 1))
		{
			HidePic();
		}

		if (pFlag[(int)eFlagType.StepNum] == 201 && CheckEvent((int)eCheckEvent.NpcWarp, 1))
		{
			// Entering the lair switches the ambient loop and sets the avatar's instance-map flag
			// and map ID.
			PlayAmbient("ButtercupLair_wAmbient_Loop");

			cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
			ava.bInsMap = true;
			ava.iEp_ID = (int) eMapLoad.TUTO_FUSION;
			
			InitStep(9);
			AddNpc(587, 984, -133, 2378, 3001);
			AddNpc(587, 984, -133, 2673, 3000); // 달구 체력
			
			AngleNpc(262, 3000);
			
			StartCoroutine("Talk_Dexter_2");
			
			// The waypoint is given in Unity order (x, height, z).
			Vector3 kWayPoint = new Vector3(587, -133, 984);
			SetWayPoint(kWayPoint, true);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 9 && IsInteractNpc(3000))
		{	
			StopCoroutine("Talk_Dexter_2");
			LockUI();
			
			VoiceOut("Computress_Tut53", TextManager.GetSceneText((int)eTutoScenario.TUT, 83), 3f);
			InitStep(109);
			SubText2(TextManager.GetStr("Select \"A Fusion Matter\" from mission menu."));
			int ix = (Screen.width*3)/4 - 166-80; 
			int iy = Screen.height/2 - 67 + 91-35-30;
			ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 109 && CheckEvent((int)eCheckEvent.TaskStart, 1))
		{				
			UnlockUI();
			ExitUI();
			
			InitStep(210);		
			
			StartCoroutine("Infection_Event_B");
			StartEventScene(eSceneNumber.Infection_Event_B);
			return;
		}	

		// Step 210 only exists so the Infection_Event_B cut-scene is started before step 10 checks
		// begin on the next frame.
		if (pFlag[(int)eFlagType.StepNum] == 210)
		{
			InitStep(10);
		}

		// Reaching within 20 units of NPC 4000 starts its attack cycle.
		if (pFlag[(int)eFlagType.StepNum] == 10 && CheckNpcDistance(4000, 20))
		{
			InitStep(11);
			
			TimerOn(6);
			return;
		}

		if (pFlag[(int)eFlagType.StepNum] == 11 && pFlag[6] > 1)
		{
			if(CheckNpcDistance(4000, 10))
			{
				AnimationNpc("idle", 4000);
				AttackNpc(4000);
			}
			
			TimerOn(6);
		}

		// Holds for any step from 10 on, so killing the monster early also ends this task.
		if (pFlag[(int)eFlagType.StepNum] >= 10 && CheckEvent ( (int)eCheckEvent.DeadNpc, 1))
		{		
			// Ends task 2254 locally, which also raises QuestEnd.
			EndTask(2254);
			
			InitStep(13);
			
			AnimationNpc("stand1", 3000);
			
			StartCoroutine("Infection_Event_C");
			StartEventScene(eSceneNumber.Infection_Event_C);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 13)
		{
			cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
			ava.iFusionMatter = 0;
			InitStep(15);
			
			StartCoroutine("Talk_Dexter_3");
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 15 && IsInteractNpc(4001))
		{
			StopCoroutine("Talk_Dexter_3");
			VoiceOff();
			InitStep(16);
			
			SubText2(TextManager.GetStr("Click the \"Warp\" button to exit the lair."));
			
			int ix = (Screen.width*3)/4 - 121-80; 
			int iy = Screen.height/2 - 57 + 50-30;
			ShowCursorPic(ix, iy, "tut_right", eAnidirection.Right);
			return;
		}

		if (pFlag[(int)eFlagType.StepNum] == 16 && CheckEvent((int)eCheckEvent.NpcIconClose, 1))
		{
			HidePic();
		}

		if (pFlag[(int)eFlagType.StepNum] == 16 && CheckEvent((int)eCheckEvent.NpcWarp, 1))
		{
			cnOwnAvatarStatus ava = (cnOwnAvatarStatus)myuser.GetComponent(typeof(cnOwnAvatarStatus));
			ava.bInsMap = false;
			
			InitStep(0);
			InitChapter(5);
			if(LoopSnd_1)
			{
				Destroy(LoopSnd_1);
			}
		}		
	}
	
	IEnumerator NanoPower_Event_A()
	{
		// Finds NPC 5100, added at Chapter_07 step 0, and stages NPCs 5101 and 5000 around it.
		cnEvent kEvent = new cnEvent((int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.Search);
		kEvent[0] = 5100;
		cnEvent.SendEvent (kEvent);	
		
		Transform tr = (Transform)kEvent[0];
		
		AngleNpc(180, 5100);
		AnimationNpc("worry", 5100);		
		
		Transform tr2 = AddNpc(908, 682, 11, (int) eMobs.CNFIELD_OBJECT8, 5101);				
		
		NpcAnimation ani2;
		ani2 = (NpcAnimation)tr2.GetComponent(typeof(NpcAnimation));
		
		ani2.StandMotion();
		
		AnimationNpcOnce("open", 5101);			
		AngleNpc(104, 5101);
		
		Transform tr3 = AddNpc(907, 685, 11, (int) eMobs.CNFIELD_OBJECT2, 5000);//MY 캐릭터		
		AngleNpc(180, 5000);
		
		// Removes NPC 2, which was placed in InitStartChapter.
		DeleteNpc(2);
		
		// Starts a new quake loop held in LoopSnd_1; NanoPower_Event_B and the skip paths destroy
		// it.
		LoopSnd_1 = LoopSound("InvasionProgress_Quake_LOOP");
		
		yield return new WaitForSeconds(1.0f);
		
		NpcAnimation ani;
		ani = (NpcAnimation)tr3.GetComponent(typeof(NpcAnimation));
		ani.ForceAnimation("idle2");
		
		yield return new WaitForSeconds(1.0f);
        // Repeats the call for help every 25 s until the cut-scene is stopped.
        while (true)
        {
            VoiceOut("NumTwo_Tut14", TextManager.GetSceneText((int)eTutoScenario.TUT, 92), 3f);

            AddEffect(tr.position - Vector3.up, 668, 1.0f);

            SetWayPoint(tr.position, true);

            // Reopens Jump on each repeat.
            LockInput(4, false);

            yield return new WaitForSeconds(25);
        }
    }
	
	IEnumerator NanoPower_Event_A2()
	{
		VoiceOut("Computress_Tut58", TextManager.GetSceneText((int)eTutoScenario.TUT, 107), 10f);
		
		yield return new WaitForSeconds(15.0f);
		
		cnEvent eve = new cnEvent( (int)cnEvent.ManagerType.Npc, (int)NpcContainer.FuncType.SetShadow);
		cnEvent.SendEvent(eve);
		
		AddNpc(907, 710, 11+1, (int) eMobs.CNFIELD_OBJECT2, 5000);//MY 캐릭터		
		AngleNpc(180, 5000);
		yield return new WaitForSeconds(3.0f);
		
		cnPlayerCamera kCamera = (cnPlayerCamera)Camera.main.GetComponent(typeof(cnPlayerCamera));
		kCamera.ShowOwnTarget();
		
		ExitUI();
		
		VoiceOut("Computress_Tut59", TextManager.GetSceneText((int)eTutoScenario.TUT, 90), 10f);
		// Sets step 4 itself, with the same setup as Chapter_07 step 3, so the chapter continues
		// at the nano-summon check.
		InitStep(4);
		
		ShowPic(80, Screen.height - 50 - 200, "tut_one");
		ShowCursorPic(Screen.width-240, Screen.height-100-80, "tut_down", eAnidirection.Down);
		
		SubText(TextManager.GetStr("Press \"1\" to summon your Buttercup Nano."));
		
		PushInputFilter();
		AllLockInput();
		LockInput(18, false);
	}
	
	/// <summary>
	/// End of the tutorial: clears the scene, releases resources and reports it as finished, then
	/// starts the same character select hand-off as ExitTutorial.
	/// </summary>
	IEnumerator NanoPower_Event_B()
	{
		if(LoopSnd_1)
		{
			Destroy(LoopSnd_1);
		}
		
		bFadeIn = true;
		fFadeAlpha = 1.0f;
		
		DeleteNpc(5100);
		DeleteNpc(5101);
		
		yield return new WaitForSeconds(3.0f);
		
		cnEvent eve = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.MobInfo);
		cnEvent.SendEvent(eve);
		
		////////////////// 피키스 제거 
		cnGUIPicture Logo = (cnGUIPicture) GameObject.FindObjectOfType(typeof (cnGUIPicture));
		
		if(Logo != null)
			Destroy (Logo);
		
		Resources.UnloadUnusedAssets(); yield return null;
		
		//Game End
		sP_CL2LS_REQ_SAVE_CHAR_TUTOR SendData = new sP_CL2LS_REQ_SAVE_CHAR_TUTOR();
		SendData.iPC_UID = iUniqueID;
		SendData.iTutorialFlag = (int)eTutorialFlag.FINISHED;
		
		cnEvent.SendPacket(
			Marshal.SizeOf(typeof(sP_CL2LS_REQ_SAVE_CHAR_TUTOR)),
			(int)csDefines.P_CL2LS_REQ_SAVE_CHAR_TUTOR,
			SendData);
		
		sP_CL2LS_REQ_CHAR_SELECT EnterData = new sP_CL2LS_REQ_CHAR_SELECT();
		EnterData.iPC_UID = iUniqueID;
		
		cnEvent.SendPacket(
			Marshal.SizeOf(typeof(sP_CL2LS_REQ_CHAR_SELECT)),
			(int)csDefines.P_CL2LS_REQ_CHAR_SELECT,
			EnterData);

		eve = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.MobInfo);
		cnEvent.SendEvent(eve);
		
		cnEvent myEvent = new cnEvent((int)cnEvent.ManagerType.MainWorld, (int)WorldDataContainer.FuncType.ResetMusic);
		cnEvent.SendEvent(myEvent);
		
		cnOption.graphicOption.fVisibility =cameraCull;
		cnOption.graphicOption.Apply();
	}
	
	IEnumerator NanoPowerTalk_1()
	{
		VoiceOut("Computress_Tut60", TextManager.GetSceneText((int)eTutoScenario.TUT, 88), 8f);
		ShowPic(80, Screen.height - 150 - 200, "tut_rmouse");
		
		yield return new WaitForSeconds(8);

		while(true)
		{
			VoiceOut("Computress_Tut61", TextManager.GetSceneText((int)eTutoScenario.TUT, 89), 10f);
			SubText(TextManager.GetStr("Stun the monster."));
			
			yield return new WaitForSeconds(25);
		}
	}

	void Chapter_07()
	{
		Reporter.Instance().sendTutorialProgress(ReportDefine.TutorialChapter.Chapter_07, ReportDefine.TutorialStep.Step_01);
		if(pFlag[(int)eFlagType.StepNum] == 0)
		{
			AddNpc(907, 685, 11, 2671, 5100);
			AngleNpc(180, 5100);
			
			AddNpc(908, 682, 11, 2800, 5101);
			AnimationNpc("open", 5101);			
			AngleNpc(104, 5101);
			
			// The flag is decided once per chapter start, by locale.
			if (localized.local == eLocal.US) {
				bDontKill = true;
			} else {
				bDontKill = false;
			}
			
			PlayAmbient("TutorialMain_wAmbient_Loop");
			EffectController.PreloadEffect(366);
			
			InitStep(1);
			
			StartCoroutine("NanoPower_Event_A");
			StartEventScene(eSceneNumber.NanoPower_Event_A);
			return;
		}
		else if (pFlag[(int)eFlagType.StepNum] == 1 || pFlag[(int)eFlagType.StepNum] == 2 && pFlag[6] > 25)
		{
			InitStep(2);
			SubText(TextManager.GetStr("Cross the bridge to escape."));
			TimerOn(6);
			return;
        }
		else if (pFlag[(int)eFlagType.StepNum] == 2 && CheckNpcDistance(5100, 28))
		{
			InitStep(3);
			
			StartCoroutine("NanoPower_Event_A2");
			StartEventScene(eSceneNumber.NanoPower_Event_A2);
			return;
		}

		// Between steps 2 and 6 NPC 5000 attacks about every second.
		if (pFlag[(int)eFlagType.StepNum] >= 2 && pFlag[(int)eFlagType.StepNum] < 7  && pFlag[6] > 1)
		{
			AttackNpc(5000);
			TimerOn(6);
		}

		if (pFlag[(int)eFlagType.StepNum] == 3)
		{
			VoiceOut("Computress_Tut59", TextManager.GetSceneText((int)eTutoScenario.TUT, 90), 10f);
			
			InitStep(4);			
			
			ShowPic(80, Screen.height - 50 - 200, "tut_one");
			ShowCursorPic(Screen.width-240, Screen.height-100-80, "tut_down", eAnidirection.Down);
			
			SubText(TextManager.GetStr("Press \"1\" to summon your Buttercup Nano."));
			
			PushInputFilter();
			AllLockInput();
			LockInput(18, false);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 4 && CheckEvent((int)eCheckEvent.NanoActive, 1))
		{
			// Restores the pre-summon locks and reopens NanoActive; only the US locale also
			// reopens Attack here.
			PopInputFilter();
			
			LockInput(18, false);
			
			if (localized.local == eLocal.US) {
				LockInput(5, false);
			}
			
			InitStep(6);
			
			LockInput(6, false);
			
			TimerOn(6);
			
			StartCoroutine("NanoPowerTalk_1");
        }
		else if (localized.local != eLocal.US && pFlag[(int)eFlagType.StepNum] == 4 && CheckEvent((int)eCheckEvent.DeadNpc, 1))
		{
			// Outside the US locale, killing the monster at step 4 also finishes the step.
			VoiceOut("Computress_Tut62", TextManager.GetSceneText((int)eTutoScenario.TUT, 91), 3f);
			
			InitStep(7);
			
			SubText(TextManager.GetStr("Talk to Numbuh Two."));
			LockInput(5, false);
			
			Transform tr = GetNpc(5100);
			
			AddEffect(tr.position-Vector3.up, 668, 1.0f);
			SetWayPoint(tr.position, true);
		}
		else if (pFlag[(int)eFlagType.StepNum] == 6)
		{
			// Either a kill or a skill use advances; only a skill use stops the stun hint and
			// plays the wound animation.
			if(CheckEvent((int)eCheckEvent.DeadNpc, 1) || CheckEvent((int)eCheckEvent.UseSkill, 1))
			{
				
				if(CheckEvent((int)eCheckEvent.UseSkill, 1))
				{
					StopCoroutine("NanoPowerTalk_1");
					AnimationNpc("wound", 5000);
				}
				
				Transform tr1 = GetNpc(5000);
				
				// The stun marker effect is added only while the monster is still alive.
				if(!CheckEvent ((int)eCheckEvent.DeadNpc, 1))
				{
					AddEffect(tr1.position+Vector3.up*3.0f, 366, 2.0f);
				}
				
				VoiceOut("Computress_Tut62", TextManager.GetSceneText((int)eTutoScenario.TUT, 91), 3f);
				InitStep(7);
				
				SubText(TextManager.GetStr("Talk to Numbuh Two."));
				LockInput(5, false);
				Transform tr = GetNpc(5100);
				
				AddEffect(tr.position-Vector3.up, 668, 1.0f);
				SetWayPoint(tr.position, true);
			}
		}
		else if (pFlag[(int)eFlagType.StepNum] == 7 && IsInteractNpc(5100))
		{
			ClearEffect();
			SetWayPoint(Vector3.zero, false);			
			
			ExitUI();
			
			InitStep(8);
			
			StartCoroutine("NanoPower_Event_B");
			StartEventScene(eSceneNumber.NanoPower_Event_B);
			
		}
		else if (pFlag[(int)eFlagType.StepNum] == 8)
		{
			// Step 8 is reached while the final cut-scene runs; the next unpaused frame calls
			// ExitTutorial.
			InitStep(9);
			
			ExitTutorial();
		}
	}
	
	/// <summary>
	/// Only runs during a numbered cut-scene, with the skip key and no system pop-up. Each case
	/// stops the coroutine and applies its end state directly, so it must stay in line with the
	/// matching coroutine.
	/// </summary>
	void SkipEventScene()
	{
		if(eSceneNumber.None != CurSceneNumber && bEventScene && ConfigurableInput.GetKeyDown(ConfigurableInput.Key.INPUT_EVENT_SKIP) && 
		   false == cnSystemMessageManager.IsSysPopUp() )
		{
            switch (CurSceneNumber)
            {
                case eSceneNumber.BasicMoveEvent:
                    StopCoroutine("BasicMoveEvent");
                    InitStep(2);    // as the cut-scene's end does, so Chapter_02 goes on to the hints

                    // Places the two actor NPCs at the positions the combat chapter expects.
                    AddNpc(541, 657, -104, 2669, 100);
                    AddNpc(541, 653, -104, 2670, 101);

                    WarpNpc(565, 666, -107 + 6, 100);
                    WarpNpc(567, 664, -107 + 6, 101);

                    AngleNpc(230, 100);
                    AngleNpc(230, 101);

                    AnimationNpc("ready", 100);
                    AnimationNpc("ready", 101);

                    // Deletes IDs 314 to 320, 304 to 330 and 200 to 205.
                    for (int i = 314; i < 321; i++)
                    {
                        DeleteNpc(i);
                    }

                    for (int i = 304; i < 331; i++)
                    {
                        DeleteNpc(i);
                    }

                    for (int i = 200; i <= 205; i++)
                    {
                        DeleteNpc(i);
                    }
              
                SubTitle = "";
                    break;


                case eSceneNumber.BasicCombatEvent_A:
                    {
                        StopCoroutine("BasicCombatEvent_A");
                        // 장비 아이템 넣어줌
                        if (localized.local == eLocal.US)
                        {
                            EquipItem(0, 328, 0);	// +버튼1 기본무기
                        }
                        else
                        {
                            cnAvatarStatus status = (cnAvatarStatus)myuser.GetComponent(typeof(cnAvatarStatus));
                            if (status.iClass == (int)ePCClass.EPC_ADVENTURE)
                            {
                                EquipItem(0, 43, 0);	// 젠루이상 초기무기
                            }
                            if (status.iClass == (int)ePCClass.EPC_ARMS)
                            {
                                EquipItem(0, 328, 0);	// 바이킹 초기무기
                            }
                            if (status.iClass == (int)ePCClass.EPC_SCIENCE)
                            {
                                EquipItem(0, 197, 0);	// 닌자무기
                            }
                        }

                        // Same layout as BasicCombatEvent_A, with literal positions and different
                        // NPC type numbers.
                        AddNpc(569, 675, -107 + 6, 2674, 1001); //열라쎈  체력
                        AddNpc(570, 672, -107 + 6, 2674, 1002); //열라쎈 체력
                        AddNpc(571, 672, -107 + 6, 2674, 1003); //열라쎈 체력
                        AddNpc(564, 680, -107 + 6, 2897, 1004); //바닥

                        AngleNpc(20, 1001);
                        AngleNpc(20, 1002);
                        AngleNpc(20, 1003);
                        AngleNpc(20, 1004);	//점프

                        Vector3 kPosJump = new Vector3(565.6f, -107.0f + 6, 661.8f + 18);
                        WarpNpc(kPosJump, 101);

                        Vector3 kPos = new Vector3(563.8f, -107.0f + 6, 655.9f + 18);
                        WarpNpc(kPos, 100);

                        AnimationNpc("melee1", 100);
                        AnimationNpc("melee1event", 101);

                        AngleNpc(180, 100);
                        AngleNpc(90, 101);

                        PlayerCamera.LookAtPosition(new Vector3(575.6f, -104.0f + 6, 650.2f + 18));
                    }
                    break;

                case eSceneNumber.BasicCombatEvent_B:
                    {
                        StopCoroutine("BasicCombatEvent_B");

                        DeleteNpc(1004);

                        Vector3 kPosJump = new Vector3(569.3f, -106.0f + 6, 641.1f + 18);
                        WarpNpc(kPosJump, 101);

                        Vector3 kPos = new Vector3(564.4f, -107.0f + 6, 644.3f + 18);
                        WarpNpc(kPos, 100);

                        AnimationNpc("melee1", 100);
                        AngleNpc(-25, 100);

                        AngleNpc(60, 101);
                        AnimationNpc("melee1event", 101);

                        // Monster 1005 again, with its type number written out.
                        AddNpc(567, 658, -107 + 6, 2675, 1005);
                        AngleNpc(197, 1005);
                    }
                    break;

                case eSceneNumber.BasicCombatEvent_C:
                    {
                        StopCoroutine("BasicCombatEvent_C");

                        bPanScene = false;
                        DeleteNpc(1005);

                        DeleteNpc(100);
                        DeleteNpc(101);

                        myuser.transform.position = new Vector3(566, -107 + 6, 665);

                        InitStep(0);
                        InitChapter(2);

                        for (int i = 0; i < 8; i++)
                        {
                            PanTexture[i] = null;
                        }
                    }
                    break;

                case eSceneNumber.Infection_Event_A:
                    StopCoroutine("Infection_Event_A");

                    DeleteNpc(1012);
                    break;

                    // Nano Seek
                case eSceneNumber.Infection_Event_B:
                    {
                        StopCoroutine("Infection_Event_B");
                        DeleteNpc(3000);
                        AddNpc(563, 967, -133, 2678, 4000);//무한    체력
                        AngleNpc(266, 4000);
                        Transform tr4000 = GetNpc(4000);

                        Transform tr3000 = AddNpc(562, 967, -133, 2902, 3000); // 달구 체력
                        tr3000.SendMessage("SetAngle", tr4000);
                        AnimationNpc("melee1event", 3000);

                        tr4000.SendMessage("SetAngle", tr3000);
                        AnimationNpc("melee1", 4000);

                        myuser.transform.position = new Vector3(588.4f, -133.5f, 983.8f);

                    }
                    break;

                    // Nano Seek
                case eSceneNumber.Infection_Event_C:
                    {
                        StopCoroutine("Infection_Event_C");
                        EquipNano(1, 1, 0);
                        AddNpc(558, 949, -133, 2696, 4001);
                        AngleNpc(-132, 4001);

                        DeleteNpc(3000);
                        DeleteNpc(4000);

                        if (pNewNano)
                        {
                            Destroy(pNewNano);
                        }

                        if (LoopSnd_1 == null)
                            LoopSnd_1 = LoopSound("LairCollapse_Quake_LOOP");
                    }
                    break;

                case eSceneNumber.NanoPower_Event_A:
                    StopCoroutine("NanoPower_Event_A");

                    AngleNpc(180, 5100);
                    AnimationNpc("worry", 5100);
                    DeleteNpc(2);

                    if (LoopSnd_1)
                    {
                        Destroy(LoopSnd_1);
                    }
                    break;

                case eSceneNumber.NanoPower_Event_A2:
                    StopCoroutine("NanoPower_Event_A2");

                    AddNpc(907, 710, 11 + 1, 2677, 5000);//MY 캐릭터		
                    AngleNpc(183, 5000);

                    cnPlayerCamera kCamera = (cnPlayerCamera)Camera.main.GetComponent(typeof(cnPlayerCamera));
                    kCamera.ShowOwnTarget();

                    break;

                case eSceneNumber.NanoPower_Event_B:
                    StopCoroutine("NanoPower_Event_B");
                    if (LoopSnd_1)
                    {
                        Destroy(LoopSnd_1);
                    }

                    bFadeIn = true;
                    fFadeAlpha = 1.0f;

                    DeleteNpc(5100);
                    DeleteNpc(5101);
                    break;

                // Unknown scene numbers leave the cut-scene running.
                default:
                    return;
            }
			
			// Shared cleanup for every known scene: effects, voice, HUD restore, music fade-out,
			// sound listener, camera and overlays.
			ClearEffect ();
			VoiceOff();
			
			Pop_ShowHUD();
			
			PlayBGM("none", false);
			
			// Points sound positioning back at the player.
			SoundUtil.SetPlayer(myuser.transform);
			
			// Clearing the flag lets Update resume the chapter script on the next frame.
			bEventScene = false;
			
			userani.AvatarStandForce();
			
			PlayerCamera.pCustomControll = null;
			
			bFadeIn = false;
			CinematicScreenFalg = false;
			
			
			// The final cut-scene keeps the black fade for the hand-off instead of fading back in.
			if(CurSceneNumber != eSceneNumber.NanoPower_Event_B)
			{
				cnEvent fade = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
				
				fade[0] = eFadeType.In;
				cnEvent.SendEvent(fade);
			}
			else
			{
				bFadeIn = true;
				fFadeAlpha = 1.0f;
			}
		}
	}
	
}
