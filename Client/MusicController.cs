/*
 * Plays background music and looping ambient sound for positions in the world.
 * LoadSoundByCoordinate tests a point against the polygon regions in MusicDataStorage, picks the
 * first matching music and ambient entries whose cooldown has passed, and starts FadeInNewAudio on
 * that channel. The coroutine loads the clip, fades the old one out, swaps in the new one and
 * fades it in, then records per-entry play times that gate later picks. Awake must run first,
 * since it sizes the play-time arrays from the storage and creates both AudioSources;
 * ResetAmbientSound clears that state.
 */
using UnityEngine;
using System.Collections;

public class MusicController : MonoBehaviour
{
	/// <summary>
	/// Set to the first instance in Awake; any later instance destroys its own GameObject.
	/// </summary>
	public static MusicController mc;

	// The music events that the modes send (cnEvent.FuncType.MusicControl).
	public enum FuncType
	{
		FadeInMusic,
		FadeOutMusic
	}
	
	static bool debugMode = true;
	static void PrintDebugMessage(string message)
	{
		if(debugMode)
		{
			Logger.Log(message);
		}
	}
	
	/// <summary>
	/// Set while FadeInNewAudio works on a channel; static, so shared by all instances. New music
	/// requests are ignored while musicRunning is set.
	/// </summary>
	static bool musicRunning = false;
	static bool ambientRunning = false;
	
	public MusicDataStorage musicDataStorage;
	/// <summary>
	/// Per entry index, the base time for reuse: an entry may play again once this plus its delay
	/// is below Time.time, and NegativeInfinity means it is free now.
	/// </summary>
	private float[] musicPlayTimes = null;
	private float[] ambientPlayTimes = null;
	
	AudioSource ambientAudio;
	AudioSource musicAudio;
	
	/// <summary>
	/// Name of the file last chosen per channel; a new choice whose name contains this one is taken
	/// as the same track.
	/// </summary>
	string musicName = "";
	string ambientName = "";
	
	//sets the music volume
	public void SetMusicVolume(float v){
		musicAudio.volume = v;
	}
	
	//gets it
	public float GetMusicVolume(){
		return musicAudio.volume;
	}
	
	//we do the same for ambient
	public void SetAmbientVolume(float v){
		ambientAudio.volume = v;
	}
	
	void Awake()
	{
		if (mc != null){
			Destroy(this.gameObject);
		}
		else{
			mc = this;	
		}
		
		// musicDataStorage must be assigned before Awake; the arrays are indexed by
		// SoundData.index, so those values must lie below the array lengths.
		musicPlayTimes = new float[musicDataStorage.musicDatas.Length];
		ambientPlayTimes = new float[musicDataStorage.ambientDatas.Length];
		
		for(int i = 0; i < musicPlayTimes.Length; i++)
			musicPlayTimes[i] = float.NegativeInfinity;

		for(int i = 0; i < ambientPlayTimes.Length; i++)
			ambientPlayTimes[i] = float.NegativeInfinity;
		
		GameObject msS = new GameObject("MusicSource");
		msS.transform.parent = transform;
		musicAudio = msS.AddComponent(typeof(AudioSource)) as AudioSource;
		
		musicAudio.loop = false;
		// A rolloff of 0 keeps the volume independent of listener distance.
		musicAudio.rolloffFactor = 0;
		
		//we do the same for ambient
		GameObject ambS = new GameObject("AmbientSource");
		ambS.transform.parent = transform;
		ambientAudio = ambS.AddComponent(typeof(AudioSource)) as AudioSource;
		
		// Music plays once and can be replaced when its cooldown ends, while ambient loops until
		// it is replaced.
		ambientAudio.loop = true;
		ambientAudio.rolloffFactor = 0;
	}
	
	public void ResetAmbientSound()
	{
		for(int i = 0; i < musicPlayTimes.Length; i++)
			musicPlayTimes[i] = float.NegativeInfinity;

		for(int i = 0; i < ambientPlayTimes.Length; i++)
			ambientPlayTimes[i] = float.NegativeInfinity;
		
		if (musicAudio.clip && musicAudio.isPlaying)
			musicAudio.Stop();
		if (ambientAudio.clip && ambientAudio.isPlaying)
			ambientAudio.Stop();
		
		musicAudio.clip = null;
		ambientAudio.clip = null;
		
		// Any later pick whose name does not contain "none" counts as a new track; the initial ""
		// would match every name, since Contains("") is true.
		ambientName = "none";
		musicName = "none";		
	}
	
	// 특정 좌표명령에 따라 사운드를 플레이
	public void LoadSoundByCoordinate(Vector2 point, bool bInstanceFlag)
	{
		// 옵션 무시
		if(AssetLoader.bLoadMainMusic == false) return;
		// With BGM off, only the point (1,1) is still handled.
		if(AssetLoader.bLoadBGM == false && (point.x != 1 || point.y != 1)) return;
		
		// With no storage, the call only loads it and chooses nothing; the next call uses it.
		if(musicDataStorage != null)
		{
			string _sName = "";
			int index = -1;
			
			bool bExitFlag = false;
			
			//added an ON/OFF flag
			if (cnOption.soundOption.bMusicVolume)
			{
				for(int i = 0; i < musicDataStorage.musicDatas.Length; ++i)
				{
					// The first region containing the point decides: if its cooldown has passed it
					// is chosen, otherwise the search stops with no choice, so later overlapping
					// regions are never tried.
					if(musicDataStorage.musicDatas[i].Contains(point, bInstanceFlag) == true &&
						(musicPlayTimes[musicDataStorage.musicDatas[i].index] + musicDataStorage.musicDatas[i].delay) < Time.time)
					{
						index = musicDataStorage.musicDatas[i].index;
						_sName = musicDataStorage.musicDatas[i].fileName;
						bExitFlag = true;	
						break;
					}
					else if(musicDataStorage.musicDatas[i].Contains(point, bInstanceFlag) == true)
					{
						_sName = "";
						bExitFlag = true;
						break;
					}
				}
			
				if(_sName.Length > 0)
				{
					// Restarts only when nothing is loaded, the chosen name does not contain the
					// current one, or the track has ended.
					if ( musicAudio.clip == null || _sName.Contains(musicName) == false || ! musicAudio.isPlaying)
					{
						if(! musicRunning) // guard new loading request while previous loading is in progress
						{
							musicName = _sName;
							musicPlayTimes[index] = Time.time;
							StartCoroutine( FadeInNewAudio(musicAudio, _sName, index) );
						}
					}
				}
			}
			
			bExitFlag = false;
			
			
			if(cnOption.soundOption.bAmbientVolume)
			{
				_sName = "";
				
				for(int i = 0; i < musicDataStorage.ambientDatas.Length; ++i)
				{
					if(musicDataStorage.ambientDatas[i].Contains(point, bInstanceFlag) == true &&
						(ambientPlayTimes[musicDataStorage.ambientDatas[i].index] + musicDataStorage.ambientDatas[i].delay) < Time.time)
					{
						index = musicDataStorage.ambientDatas[i].index;
						_sName = musicDataStorage.ambientDatas[i].fileName;
						bExitFlag = true;	
						break;
					}
					else if(musicDataStorage.ambientDatas[i].Contains(point, bInstanceFlag) == true)
					{
						_sName = "";
						bExitFlag = true;
						break;
					}
				}
				
				
				if(_sName.Length > 0)
				{
					if ( ambientAudio.clip == null || _sName.Contains(ambientName) == false)
					{
						// Keeps one file from playing on both channels; this return also ends the
						// whole call.
						if ( _sName == musicName && _sName != "none.ogg")
						{
							Logger.Log("ambientName == musicName --> return. " + musicName);
							return;
						}
						ambientName = _sName;
						ambientPlayTimes[index] = Time.time;
						StartCoroutine( FadeInNewAudio(ambientAudio, _sName, index) );
					}
				}
			}

		}
		else
			musicDataStorage = AssetLoader.Load("MusicDataStorage.asset", typeof(MusicDataStorage)) as MusicDataStorage;

	}
	
	/// <summary>
	/// Changes one channel's clip over about 1.5 s: a 0.5 s fade out in ten 0.05 s steps, then a 1
	/// s fade in in ten 0.1 s steps.
	/// </summary>
	IEnumerator FadeInNewAudio(AudioSource audioSource, string songName, int index)
	{

		float volume = 1.0f;
		if(audioSource == musicAudio)
		{
			musicRunning = true;
			volume = cnOption.soundOption.GetMusicVolume();
		}
		
		if(audioSource == ambientAudio)
		{
			ambientRunning = true;
			volume = cnOption.soundOption.GetAmbientVolume();
		}
		
		// A name containing "none" means silence: the current clip fades out and is cleared.
		if( songName.Contains("none") || songName == "none.ogg")
		{
			if( audioSource.clip && audioSource.isPlaying)	// fade out to silence
			{
				float currentVolume = 1.0f;
				for(int i = 0; i < 10; ++i) // fade out for 0.5s
				{
					currentVolume -= 0.1f;
					audioSource.volume = volume * currentVolume;
					yield return new WaitForSeconds(0.05f);
				}
				audioSource.Stop();
				audioSource.clip = null;
			}
		}
		else
		{
			AudioClip ac = audioSource.clip;
			
			if(AssetLoader.UseWWW())
			{
				AssetLoader.ResultHolder ah = new AssetLoader.ResultHolder();
				yield return AssetLoader.RequestLoad("bgm/" + songName, typeof(AudioClip), ah);
				ac = ah.result as AudioClip;
				
			}
			else
				ac = AssetLoader.Load("bgm/" + songName, typeof(AudioClip)) as AudioClip;

			if (ac == null) yield return 0;

			bool doFadeInOut = false;
			float currentVolumeModifier = 1.0f;
			// An ambient request for the clip already loaded skips the fade, but the clip is still
			// stopped and restarted below.
			if(audioSource && audioSource.clip && audioSource == ambientAudio && songName.Contains(audioSource.clip.name))
			{
			}
			else
			{
				doFadeInOut = true; 
				for(int i = 0; i < 10; ++i) // fade out for 0.5s
				{
					// Each fade keeps its own modifier, so it runs from 1 down to 0 and back to 1.
					currentVolumeModifier -= 0.1f;
					audioSource.volume = volume * currentVolumeModifier;
					
					yield return new WaitForSeconds(0.05f);
				}
				// Ten subtractions of 0.1f need not land exactly on zero, so the volume is set to
				// 0 outright.
				audioSource.volume = 0.0f;
			}
			audioSource.Stop();
			audioSource.clip = ac;
			if(ac)
				audioSource.Play();
			
			if(audioSource == musicAudio && ac != null)
			{
				for(int i = 0; i < musicDataStorage.musicDatas.Length; ++i)
				{
					musicPlayTimes[i] = float.NegativeInfinity;
				}
				// Cooldown counts from the track's end: a 120 s clip started at t = 10 stores 130,
				// so with delay 30 the entry is eligible after t = 160.
				musicPlayTimes[index] = Time.time + ac.length;
				
				for(int i = 0; i < musicDataStorage.musicDatas.Length; ++i)
				{
					// Each entry whose file name contains songName shares that time, so regions
					// mapped to the same file wait together; all others were reset to free.
					if(musicDataStorage.musicDatas[i].fileName.Contains(songName))
					{
						musicPlayTimes[musicDataStorage.musicDatas[i].index] = musicPlayTimes[index];
					}
				}
			}
			
			if(audioSource == ambientAudio && ac != null)
			{
				for(int i = 0; i < musicDataStorage.ambientDatas.Length; ++i)
				{
					ambientPlayTimes[i] = float.NegativeInfinity;
				}
				ambientPlayTimes[index] = Time.time + ac.length;
				
				for(int i = 0; i < musicDataStorage.ambientDatas.Length; ++i)
				{
					if(musicDataStorage.ambientDatas[i].fileName.Contains(songName))
					{
						ambientPlayTimes[musicDataStorage.ambientDatas[i].index] = ambientPlayTimes[index];
					}
				}
			}
			
			if(doFadeInOut == true)
			{
				for(int i = 0; i < 10; ++i) // fade in for 1s
				{
					currentVolumeModifier += 0.1f; 
					audioSource.volume = volume * currentVolumeModifier;
					
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			// Removes any float drift left by the fade-in steps.
			audioSource.volume = volume;
		}
		
		if(audioSource == musicAudio)
		{
			musicRunning = false;
			volume = cnOption.soundOption.GetMusicVolume();
		}
		
		if(audioSource == ambientAudio)
		{
			ambientRunning = false;
			volume = cnOption.soundOption.GetAmbientVolume();
		}
		// The final volume comes from the options and replaces any value set through
		// SetMusicVolume or SetAmbientVolume during the fade.
		audioSource.volume = volume;
	}
	
	/// <summary>
	/// Spans x 1400 to 2700 and y 1460 to 2510.
	/// </summary>
	Rect FutureZoneRect = new Rect(1400, 1460f, 1300, 1050f);
	
	/// <summary>
	/// Points inside FutureZoneRect and the point (1,1) are free; every other point counts as paid.
	/// </summary>
	bool IsPaidZone(Vector2 pt)
	{
		if(FutureZoneRect.Contains(pt) == true)
			return false;
		else if(pt.x == 1 && pt.y == 1)
			return false;
		else
			return true;
	}
}
