/*
 * Plays full-screen cutscenes built from frames. Each frame can have a background, a focus image
 * panned from StartPosition to EndPosition, caption text and a voice clip. PlayScene sets the
 * volumes from the sound options, starts the music, blocks ConfigurableInput and begins a fade to
 * black before the first frame. Update then moves each frame through FadingIn, CompleteIn,
 * FadingOut and CompleteOut, advancing with SetFrame at CompleteOut, while OnGUI draws the frame,
 * the skip buttons and an overlay whose alpha is fFadePercent. When the frames run out or a skip
 * is taken, Cleanup stops the audio, disables the component, unblocks input and calls the
 * completion callback.
 */
using UnityEngine;

[System.Serializable]
[SerializePrivateVariables]
public class cnCutSceneManager: MonoBehaviour
{
	[System.Serializable]
	public class FrameInfo
	{
		public Texture	tTextBackgroundImage			= null;
		public Texture tFocusImage						= null;
		public Texture tBackgroundImage					= null;
		
		public string strFrameText;
		
		public AudioClip FrameSound						= null;
		
		/// <summary>
		/// -1 makes the frame last as long as its voice clip; any other value is the frame length
		/// in seconds, measured against the voice source's play time.
		/// </summary>
		public float FrameEndOverride					= -1.0f;
		
		/// <summary>
		/// Left and top are used as pixels, while width and height are scaled by the ratio of the
		/// screen size to the focus texture size.
		/// </summary>
		public Rect StartPosition;
		public Rect EndPosition;
		
		/// <summary>
		/// Both are in seconds: FadeInTime clears the overlay into the frame, and FadeOutTime
		/// darkens it afterwards.
		/// </summary>
		public float FadeInTime							= 2.0f;
		public float FadeOutTime						= 2.0f;
	}
	
	[System.Serializable]
	public class CutScene
	{
		public FrameInfo[] SceneFrames;
		
		public AudioClip BackgroundMusic;
		
		public bool bCanSkip							= true;
	}
	
	// The scenes PlayScene plays: an index into the scene list the scene sets.
	public static class Scene
	{
		public const int DexterShip = 0;
	}
	
	public delegate void			CompletionCallback();
	
	void OnEnable()
	{
		GUI.enabled		= true;
		// An enable while no scene is playing is undone at once, so the component only runs
		// between PlayScene and Cleanup.
		if(bIsComplete == true)
			enabled		= false;

		Logger.Log("cnCutSceneManager - OnEnable");
	}
	
	void OnDisable()
	{
		GUI.enabled		= false;
		
		Logger.Log("cnCutSceneManager - OnDisable");
	}
	
	bool				bSkip						= false;
	
	CompletionCallback	SceneCallback;
	
	CutScene[]			Scenes;
	CutScene			CurScene;
	
	FrameInfo			CurFrame;
	/// <summary>
	/// -1 before the first frame; while it is -1, FadingOut uses a fixed 0.5-second fade.
	/// </summary>
	int					iCurFrame					= -1;
	
	AudioSource			myAudioSource;
	AudioSource			myBackgroundSoundSource;
	
	public GUIStyle		TextStyle;
	
	public enum eFadeState
	{
		FadingIn,
		FadingOut,
		CompleteIn,
		CompleteOut
	}
	
	eFadeState			fadeState					= eFadeState.CompleteIn;
	public eFadeState	FadeState	
	{
		get 
		{ 
			return fadeState; 
		}
		set
		{
			Logger.Log("cnCutSceneManager::FadeState = " + value);
			fadeState	= value;
		}
	}
	/// <summary>
	/// Alpha of the full-screen fade overlay: 1 covers the frame and 0 shows it. FadingIn lowers
	/// the value and FadingOut raises it.
	/// </summary>
	float				fFadePercent				= 1.0f;
	
	private bool		bIsComplete					= true;
	
	Texture				tFadeTexture;
	
	public bool IsComplete
	{
		get { return bIsComplete; }
	}
	
	public GUISkin mySkin;
	
	private static cnCutSceneManager instance;
	
	/// <summary>
	/// Normally instance comes from Awake; read before it, the scene's manager is found.
	/// </summary>
	public static cnCutSceneManager Instance
	{
		get
		{
			if(instance == null)
			{	
				instance				= FindObjectOfType(typeof(cnCutSceneManager)) as cnCutSceneManager;	
			}
			
			return instance;
		}
	}
	
	void Awake()
	{
		GUI.enabled						= false;
		
		Logger.Log("cnCutSceneManager::Awake()");

		instance						= this;
		// One source plays each frame's voice, and its time drives panning and the frame end; the
		// other plays the music. A rolloffFactor of 0 keeps distance from lowering either volume.
		myAudioSource					= gameObject.AddComponent ( typeof( AudioSource ) ) as AudioSource;
		myBackgroundSoundSource			= gameObject.AddComponent ( typeof( AudioSource ) ) as AudioSource;
		
		myAudioSource.rolloffFactor		= 0.0f;
		myBackgroundSoundSource.rolloffFactor = 0.0f;
		
		myAudioSource.playOnAwake		= false;
		myBackgroundSoundSource.playOnAwake = false;
	}
	
	void OnGUI()
	{
		if(enabled == false)
			return;
		
		GUI.skin					= mySkin;
		GUI.depth					= 1;
		
		if(CurFrame != null)
		{
			if(CurFrame.tBackgroundImage)
			{
				Rect pos			= new Rect(0,0,Screen.width, Screen.height);
				GUI.DrawTexture(pos, CurFrame.tBackgroundImage);
			}
			
			float fFramePercentage	= 0.0f;
			
			// Example: with a 10-second clip at time 4 the pan is at 0.4; with no clip the divisor
			// is 100; with an override of 8 at time 4 it is 0.5.
			if(CurFrame.FrameEndOverride == -1.0f)
				fFramePercentage	= ((myAudioSource != null) ? myAudioSource.time : 0.0f) 
					/ ((CurFrame.FrameSound != null) ? CurFrame.FrameSound.length : 100.0f);
			else
				fFramePercentage	= (float)(myAudioSource.time) / CurFrame.FrameEndOverride;
			
			if(CurFrame.tFocusImage != null)
			{
				float fWidthRatio	= (float)(Screen.width) / (float)(CurFrame.tFocusImage.width);
				float fHeightRatio	= (float)(Screen.height) / (float)(CurFrame.tFocusImage.height);
				
				if(FadeState == eFadeState.CompleteIn)
				{
					// Linear blend of the two rectangles. At 0.4, a start left of 0 and an end
					// left of 100 give 40; a 640-pixel texture on a 1280-pixel screen doubles the
					// widths.
					Rect myseen = new Rect(
						( CurFrame.EndPosition.left * 1.0f * fFramePercentage) + ( CurFrame.StartPosition.left * 1.0f * (1-fFramePercentage)),
						( CurFrame.EndPosition.top * 1.0f * fFramePercentage) + ( CurFrame.StartPosition.top * 1.0f * (1-fFramePercentage)),
						( CurFrame.EndPosition.width * fWidthRatio * fFramePercentage ) + ( CurFrame.StartPosition.width * fWidthRatio * (1-fFramePercentage)),
						( CurFrame.EndPosition.height * fHeightRatio * fFramePercentage ) + ( CurFrame.StartPosition.height * fHeightRatio * (1-fFramePercentage))
					);
					GUI.DrawTexture(myseen, CurFrame.tFocusImage);
				}
				else if(FadeState == eFadeState.FadingIn)
				{
					Rect myinpos = new Rect( 
						CurFrame.StartPosition.left * 1.0f,
						CurFrame.StartPosition.top * 1.0f,
						CurFrame.StartPosition.width * fWidthRatio,
						CurFrame.StartPosition.height * fHeightRatio
					);
					GUI.DrawTexture(myinpos, CurFrame.tFocusImage);
				}
				else if(FadeState == eFadeState.FadingOut)
				{
					Rect myoutpos = new Rect(
						CurFrame.EndPosition.left * 1.0f,
						CurFrame.EndPosition.top * 1.0f,
						CurFrame.EndPosition.width * fWidthRatio,
						CurFrame.EndPosition.height * fHeightRatio
					);
					GUI.DrawTexture(myoutpos, CurFrame.tFocusImage);
				}
			}
			
			if(CurFrame.tTextBackgroundImage)
			{
				// Caption strip along the bottom 150 pixels; the text is inset 100 pixels on each
				// side.
				Rect pos			= new Rect(0, Screen.height - 150.0f, Screen.width, 150.0f);
				GUI.DrawTexture(pos, CurFrame.tTextBackgroundImage);
			}
			
			Rect myrect				= new Rect(100, Screen.height - 150.0f, Screen.width - 200.0f, 150.0f);
			GUI.Label(myrect, CurFrame.strFrameText, TextStyle);
		}
		
		if(CurScene.bCanSkip)
		{
			Rect backgroundRect			= new Rect(Screen.width - 30.0f, 5.0f, 25.0f, 25.0f);
			
			//Skip 버튼
			if(GUI.Button(backgroundRect, "", mySkin.GetStyle("closebutton")))
			{
				bSkip						= true;
			}
			else
			{
				//Skip 버튼
				Rect rect			= new Rect(Screen.width / 2 - 30.0f, Screen.height - 20.0f, 60.0f, 20.0f);
				if(GUI.Button(rect, "Skip", mySkin.GetStyle("CancelButton")))
				{
						bSkip						= true;
				}
			}
		}
		
		// Drawn after everything else so the overlay covers the frame and the buttons.
		if(FadeState != eFadeState.CompleteIn)
		{
			Color myColor				= new Color(1,1,1, fFadePercent);
			
			GUI.color					= myColor;
			
			Rect backgroundRect			= new Rect(0.0f, 0.0f, Screen.width, Screen.height);
			GUI.DrawTexture(backgroundRect, tFadeTexture);
		}
	}
	
	
	
	void Cleanup()
	{
		Logger.Log("Cleanup");
		
		CurFrame						= null;
		bIsComplete						= true;
		
		myAudioSource.Stop();
		myBackgroundSoundSource.Stop();
		
		myBackgroundSoundSource.enabled	= false;
		myAudioSource.enabled			= false;
		
		instance.enabled				= false;
		
		ConfigurableInput.InputDisbaled	= false;
		
		if(SceneCallback != null)
			SceneCallback();
		
		bSkip							= false;
	}
	
	void Update()
	{
		// Space is OR-ed in so a button press from OnGUI stays set until Update reads it;
		// PlayScene and Cleanup clear the flag.
		bSkip							|= Input.GetKeyDown(KeyCode.Space);
		if(CurScene.bCanSkip && bSkip == true)
		{
			FadeState					= eFadeState.CompleteOut;
			Cleanup();
			
			Logger.Log("cnCutSceneManager - Scene aborted");
			return;
		}
		
		
		switch(FadeState)
		{
		case	eFadeState.FadingIn:
			// Example: with a FadeInTime of 2 at 60 frames per second, the alpha drops by 1/120
			// per frame and clears in 120 frames.
			fFadePercent				-= Time.deltaTime / CurFrame.FadeInTime;
			if(fFadePercent <= 0.0f)
			{
				fFadePercent			= 0.0f;
				FadeState				= eFadeState.CompleteIn;
				
				// The voice starts only once the overlay is fully clear, so the frame's play time,
				// and with it the pan, begins after the fade.
				if(myAudioSource.clip != null && myAudioSource.isPlaying == false)
				{
					myAudioSource.Play();
				}
			}
			break;
		case	eFadeState.FadingOut:
			float FadeTime				= ( iCurFrame != -1 ) ? CurScene.SceneFrames[iCurFrame].FadeOutTime : 0.5f;
			fFadePercent				+= Time.deltaTime / FadeTime;
			if(fFadePercent >= 1.0f)
			{
				fFadePercent			= 1.0f;
				FadeState				= eFadeState.CompleteOut;
			}
			break;
			
		case	eFadeState.CompleteIn:
			// The frame ends when its voice stops or never started, or once the play time reaches
			// the override.
			if(myAudioSource.isPlaying == false || myAudioSource.time / CurFrame.FrameEndOverride >= 1.0f)
			{
				FadeState				= eFadeState.FadingOut;
			}
			
			break;
		case	eFadeState.CompleteOut:
			// IsComplete is true only after Cleanup, so the component then just switches itself
			// off.
			if(IsComplete == false)
			{
				SetFrame (iCurFrame +1 );
			}
			else
			{
				enabled					= false;
				break;
			}
			// A null frame means SetFrame stepped past the last frame.
			if(CurFrame == null)
			{
				Cleanup();
				
				Logger.Log("cnCutSceneManager - Scene Complete");
			}
			else
			{
				FadeState				= eFadeState.FadingIn;
			}
			break;
		}
	}
	
	public void PlayScene(int iScene, CompletionCallback CallbackThingy)
	{
		if(cnOption.soundOption.bMusicVolume)
		{
			myBackgroundSoundSource.volume		= cnOption.soundOption.fMusicVolume;
		}
		else
		{
			myBackgroundSoundSource.volume		= 0.0f;
		}

		if(cnOption.soundOption.bVOVolume)
		{
			myAudioSource.volume				= cnOption.soundOption.fVOVolume;
		}
		else
		{
			myAudioSource.volume				= 0.0f;
		}

		Logger.Log("cnCutSceneManager::PlayScene(" + iScene + ")");
		
		SceneCallback							= CallbackThingy;
		
		// For an out-of-range index only the volumes and the callback change, and the callback
		// runs at once.
		if(iScene >= 0 && iScene < Scenes.Length)
		{
			Logger.Log("Playing Scene: " + iScene);
			
			bSkip					= false;
			bIsComplete				= false;
			enabled					= true;
			
			CurScene				= Scenes[iScene];
			
			// CurFrame becomes null, so the first FadingOut darkens an empty screen for 0.5
			// seconds before frame 0 is set.
			SetFrame(-1);
			
			FadeState				= eFadeState.FadingOut;
			fFadePercent			= 0.0f;
			
			myBackgroundSoundSource.clip = CurScene.BackgroundMusic;
			myBackgroundSoundSource.Play();
			myBackgroundSoundSource.enabled = true;
			myAudioSource.enabled			= true;
			
			ConfigurableInput.InputDisbaled	= true;
		}
		else
		{
			Logger.Log("PlayScene Invalid Scene");
			
			CallbackThingy.Invoke();
		}
	}
	
	void SetFrame(int iFrame)
	{
		Logger.Log("cnCutSceneManager::SetFrame(" + iFrame + ")");
		
		iCurFrame			= iFrame;
		
		if(iCurFrame >= 0 && iCurFrame < CurScene.SceneFrames.Length)
		{
			CurFrame = CurScene.SceneFrames[iCurFrame];
			
			// A frame without FrameSound keeps the previous frame's clip on the voice source.
			if(CurFrame.FrameSound != null)
			{
				myAudioSource.clip			= CurFrame.FrameSound;
			}
		}
		else
		{
			CurFrame						= null;
		}
	}
}
