/*
 * Limits and places short-lived game sounds by tracking the objects that play them in one static
 * list. Every play request first passes IsPlayable, which prunes finished or destroyed entries and
 * refuses once more than iMaxCount remain; positional requests also require the point to lie near
 * the listener. Accepted requests start a coroutine on the single instance stored in Awake, which
 * loads the clip, builds or reuses an AudioSource, plays it and adds the object to the list. A
 * CountReset coroutine rebuilds the list from the scene every 300 seconds, or sooner after any
 * refusal.
 */
using UnityEngine;
using System.Collections;

public class SoundUtil : MonoBehaviour {

	/// <summary>
	/// Set in Awake; every static method that starts a coroutine or flags a recount dereferences
	/// it, so one instance must exist and have woken first.
	/// </summary>
	static  SoundUtil ms_this = null;
	/// <summary>
	/// A request is refused only when the pruned count exceeds this, so with 12 a thirteenth live
	/// sound blocks new ones; half of it also picks the tighter hearing radius.
	/// </summary>
	static public int iMaxCount = 12;
    /// <summary>
    /// Holds GameObjects believed to be playing; entries may repeat, and DecSndCount removes only
    /// the first match.
    /// </summary>
    static ArrayList SoundList = new ArrayList();

	/// <summary>
	/// Parent of the current looping UI sound; destroying it destroys the child source with it.
	/// </summary>
	static GameObject uiSound = null;
    /// <summary>
    /// Shared source reused by RepeatSound so that repeated calls never overlap.
    /// </summary>
    static GameObject repeatSound = null;
    

	public static void IncSndCount(GameObject kSndObject)
	{
        SoundList.Add(kSndObject);
	}

    /// <summary>
    /// Stops every AudioSource in the scene, including ones this class never tracked, then empties
    /// the list.
    /// </summary>
    public static void StopAllSound()
    {
        Object[] objs = FindObjectsOfType(typeof(AudioSource));

        AudioSource chk;

		foreach(Object o in objs)
        {
			chk	= o as AudioSource;

            if (chk.isPlaying)
            {
                chk.Stop();
            }
        }

        SoundList.Clear();
    }

    /// <summary>
    /// Editor-only diagnostic; skips the music and ambient sources by name so the counts match what
    /// the sound budget covers.
    /// </summary>
    public static void LogSoundCount()
    {
        if (!Application.isEditor)
            return;

        Object[] objs = FindObjectsOfType(typeof(AudioSource));

        int iClipCount  = 0;
        int iPlayCount  = 0;

        AudioSource chk;

        foreach (Object o in objs)
        {
            chk = o as AudioSource;

            if (chk.name == "MusicSource")
                continue;

            if (chk.name == "AmbientSource")
                continue;

            if (chk.clip)
                iClipCount++;

            if (chk.isPlaying)
                iPlayCount++;
        }

        Logger.Log("Sound Clip is : " + iClipCount + ", Play Sound count : " + iPlayCount + ", Sound Count : " + GetSndCount());
    }

    /// <summary>
    /// Runs for the life of the object, yielding once per frame until 300 seconds pass since the
    /// last scan or an overflow sets bCheckCount. It then replaces the list with every scene source
    /// except the music and ambient ones, whether playing or not; the GetSndCount call in the log
    /// then drops those that are silent.
    /// </summary>
    IEnumerator CountReset()
    {
        while (true)
        {
            while (Time.time - fLastCheckTime < 300 && !bCheckCount)
            {
                yield return 0;
            }

            SoundList.Clear();

            Object[] objs   = FindObjectsOfType(typeof(AudioSource));

            int iClipCount  = 0;
            int iPlayCount  = 0;

            AudioSource chk;

            foreach (Object o in objs)
            {
                chk = o as AudioSource;

                if (chk.name == "MusicSource")
                    continue;

                if (chk.name == "AmbientSource")
                    continue;

                if (chk.clip) 
                    iClipCount++;

                if (chk.isPlaying) 
                    iPlayCount++; 

                SoundList.Add(chk.gameObject);
            }

            Logger.Log("Sound Clip is : " + iClipCount + ", Play Sound count : " + iPlayCount + ", Sound Count : " + GetSndCount());

            fLastCheckTime	= Time.time;

            bCheckCount     = false;
        }
    }

    /// <summary>
    /// Set by either IsPlayable overload when the budget overflows, forcing the next frame of
    /// CountReset to rescan.
    /// </summary>
    private bool   bCheckCount;
    /// <summary>
    /// Starts at zero, so the first timed rescan happens once the game clock reaches 300 seconds.
    /// </summary>
    private float  fLastCheckTime;
	
	void Start(){
		// Started by name, which is why CountReset can stay private and parameterless.
		StartCoroutine("CountReset");
	}

    public static void DecSndCount(GameObject kSndObject)
    {
        SoundList.Remove(kSndObject);
    }
    
    public static void ClearSndCount()
    {
    }

    /// <summary>
    /// Prunes in place while counting: null (destroyed) objects, objects without an AudioSource and
    /// sources that have stopped are removed. After each RemoveAt the index steps back so the entry
    /// shifted into that slot is examined too; for example, removing index 2 of five entries moves
    /// the old index 3 to 2, which is checked next.
    /// </summary>
    public static int GetSndCount()
    {
        for (int a = 0; a < SoundList.Count; a++)
        {
            GameObject sndObject = (GameObject)SoundList[a];
            if (sndObject == null)
            {
                SoundList.RemoveAt(a);
                a--;
            }
            else
            {
                AudioSource audio = sndObject.GetComponent(typeof(AudioSource)) as AudioSource;
                if (audio != null)
                {
                    if (audio.isPlaying == false)
                    {
                        SoundList.RemoveAt(a);
                        a--;
                    }
                }
                else
                {
                    SoundList.RemoveAt(a);
                    a--;
                }
            }
        }

        return SoundList.Count;
    }

    public static Transform ListenPlayer;
    public static void SetPlayer(Transform tr)
    {
        ListenPlayer = tr;
    }

    /// <summary>
    /// Prefers the registered player transform and falls back to the main camera, the same choice
    /// IsPlayable makes.
    /// </summary>
    public static Vector3 GListenerPosition()
    {
        if (ListenPlayer)
            return ListenPlayer.position;
       
        return Camera.main.transform.position;
    }

    /// <summary>
    /// Checks the budget first, then the distance. With a player set, fewer than iMaxCount/2 sounds
    /// (6 when the maximum is 12) allow 18 units, otherwise 16; with only the camera the limits are
    /// 40 and 30. For example, 7 live sounds and a point 17 units from the player is refused.
    /// </summary>
    public static bool IsPlayable(Vector3 pos)
    {
        int iCount = GetSndCount();

        if (iMaxCount < iCount)
        {
            ms_this.bCheckCount = true;
            Logger.Log("Sound Counter is Overflow !! " + iCount + " position : " + pos.ToString());
            return false;
        }
        
        if (ListenPlayer)
        {
            if (iCount < (iMaxCount / 2))
            {
                return (pos - ListenPlayer.position).magnitude < 18;
            }
            
            return (pos - ListenPlayer.position).magnitude < 16;
		}

	    if ( iCount < ( iMaxCount / 2 ) )
            return (pos - Camera.main.transform.position).magnitude < 40;

        return (pos - Camera.main.transform.position).magnitude < 30;
    }

	/// <summary>
	/// Uses the same pruning walk as GetSndCount, and additionally stops and untracks every playing
	/// source whose clip name exactly equals name, so a sound can be cleared before it is played
	/// again.
	/// </summary>
	public static void	StopSound( string name )
    {
        for (int a = 0; a < SoundList.Count; a++)
        {
            GameObject sndObject = (GameObject)SoundList[a];
            if (sndObject == null)
            {
                SoundList.RemoveAt(a);
                a--;
            }
            else
            {
                AudioSource audio = sndObject.GetComponent(typeof(AudioSource)) as AudioSource;
                if (audio != null)
                {
                    if (audio.isPlaying == false)
                    {
                        SoundList.RemoveAt(a);
                        a--;
                    }
					else if( audio.clip != null && audio.clip.name == name )
					{
						audio.Stop();
	                    SoundList.RemoveAt(a);
                        a--;
						
						Logger.Log( name + "sound dupplicate delete" );
					}
                }
                else
                {
                    SoundList.RemoveAt(a);
                    a--;
                }
            }
        }
    }
	
    /// <summary>
    /// Budget-only variant for screen-space sounds, which have no position to test against the
    /// listener.
    /// </summary>
    public static bool IsPlayable()
    {
        int iCount = GetSndCount();

        if (iMaxCount < iCount)
        {
            ms_this.bCheckCount = true;
            Logger.Log("UI Sound Counter is Overflow !! " + iCount );

            return false;
        }

        return true;
    }

    void Awake()
    {
        ms_this = this;
    }

    /// <summary>
    /// Clearing the clip when the shared repeat source goes silent makes this block run only once
    /// per playback, so DecSndCount is not repeated every frame.
    /// </summary>
    void Update()
    {
        if (repeatSound != null && repeatSound.audio != null && repeatSound.audio.clip != null && repeatSound.audio.isPlaying == false)
        {
            repeatSound.audio.clip = null;
            DecSndCount(repeatSound);
        }
    }

    public static void ButtonSound()
    {
        if (IsPlayable())
        {
            // Random.Range with integers excludes the upper bound, so r is 1 to 5 and picks one of
            // five click clips.
            int r = UnityEngine.Random.Range(0, 5) + 1;
            // Placed one unit in front of the camera at 70% of the SFX volume, the level most UI
            // sounds here use.
            PlayUISoundAtPoint("ui sound/mouse_click0" + r + ".wav", Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", false, cnOption.soundOption.GetSFXVolume() * 0.7f);
        }
    }

    public static void MoneySound()
    {
        if (IsPlayable())
        {
            // r is 1 to 3, choosing one of three money clips.
            int r = UnityEngine.Random.Range(0, 3) + 1;
            PlayUISoundAtPoint("ui sound/Money_Misc0" + r + ".wav", Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", false, cnOption.soundOption.GetSFXVolume() * 0.7f);
        }
    }

    public static void RepeatSound(string name)
    {
        if (IsPlayable())
        {
            if (repeatSound == null)
            {
                repeatSound = new GameObject();
                repeatSound.AddComponent(typeof(AudioSource));
            }

            if (repeatSound != null)
            {
                repeatSound.transform.position = Camera.main.transform.position + Camera.main.transform.forward;

                // A request arriving while the shared source still plays is dropped rather than
                // restarted.
                if (repeatSound.audio.isPlaying == false)
                {
                    // The shared object has an AudioSource, so PlayUIsound takes the coroutine
                    // path that reuses it.
                    PlayUIsound(repeatSound.transform, "ui sound/" + name + ".wav", cnOption.soundOption.GetSFXVolume());
                    IncSndCount(repeatSound);
                }
            }
        }
    }

    public static void Playsound(Transform tr, string name)
    {
        // Goes through the UI path, so there is no distance check and rolloff is zero even though
        // a world position is given.
        PlayUISoundAtPoint("ui sound/" + name + ".wav", tr.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume() * 0.7f);   
    }

    public static void Playsound(string name)
    {
        PlayUISoundAtPoint("ui sound/" + name + ".wav", Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", false, cnOption.soundOption.GetSFXVolume() * 0.7f);
    }

    public static void PlaySoundAtPoint(string sound, Vector3 p, string tag, bool loop, float volume)
    {
        // Only this entry point checks the distance to the listener before loading.
        if (IsPlayable(p))
        {   
            ms_this.StartCoroutine(ms_this.PlaySountAt(sound, p, tag, loop, volume));
        }
    }

    public static void PlayUIModeSound()
    {
        if (IsPlayable())
        {
            // Only one UI-mode loop exists at a time; the previous holder and its child source are
            // destroyed before a new one is made.
            if (uiSound)
                Destroy(uiSound);

            uiSound = null;
            uiSound = new GameObject();

            ms_this.StartCoroutine(ms_this.PlaySountAtChild(uiSound.transform, "ui sound/InvenLooping.wav",
                Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", true, cnOption.soundOption.GetSFXVolume() * 0.7f));
        }
    }

    /// <summary>
    /// Keeps the current loop when any playing child clip's name is contained in the requested
    /// path; for example, a clip named InvenLooping matches "ui sound/InvenLooping.wav" and nothing
    /// restarts. Otherwise the old holder is replaced.
    /// </summary>
    public static void PlayLoopSound(string name)
    {
        if (IsPlayable())
        {
            if (uiSound)
            {
                Component[] comps = uiSound.GetComponentsInChildren(typeof(AudioSource));

                AudioSource kClip;

                foreach (Component comp in comps)
                {
                    kClip = comp as AudioSource;

                    if (kClip.clip != null && kClip.isPlaying && name.Contains(kClip.clip.name))
                    {
                        return;
                    }
                }

                Destroy(uiSound);
            }

            uiSound = null;
            uiSound = new GameObject();

            ms_this.StartCoroutine(ms_this.PlaySountAtChild(uiSound.transform, name,
                Camera.main.transform.position + Camera.main.transform.forward, "SFXSound", true, cnOption.soundOption.GetSFXVolume() * 0.7f));
        }
    }

    public static void StopUIModeSound()
    {
        if (uiSound != null)
        {
            Destroy(uiSound);
            uiSound = null;
        }
    }

    public static void PlayUISoundAtPoint(string sound, Vector3 p, string tag, bool loop, float volume)
    {
        if (IsPlayable())
        {
            ms_this.StartCoroutine(ms_this.PlayUISountAt(sound, p, tag, loop, volume));
        }
    }

    /// <summary>
    /// Waits for the asset load; a null result creates nothing. Non-looping sounds get a
    /// SoundShotManager, flagged as playing only after Play is called, and the object is parented
    /// to the main camera with light rolloff.
    /// </summary>
    IEnumerator PlaySountAt(string sound, Vector3 p, string tag, bool loop, float volume)
    {
        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(sound, typeof(AudioClip), holder);

        if (holder.result != null)
        {
            GameObject go   = new GameObject(tag + " " + sound);

            go.AddComponent(typeof(AudioSource));
            go.tag          = tag;
            go.audio.loop   = loop;

            if (!loop)
            {
                go.AddComponent(typeof(SoundShotManager));
            }

            go.transform.position       = p;
            go.audio.playOnAwake        = false;

            go.audio.volume             = volume;
            // Volume and maxVolume are both set to the requested level.
            go.audio.maxVolume          = volume;
            go.audio.rolloffFactor      = 0.1f;

            go.transform.parent         = Camera.main.transform;

            go.audio.clip               = holder.result as AudioClip;
            go.audio.Play();

            SoundShotManager chk        = go.GetComponent(typeof(SoundShotManager)) as SoundShotManager;
            if (chk != null)
                chk.bPlay               = true;

            SoundUtil.IncSndCount(go);
        }
    }

    /// <summary>
    /// Same as PlaySountAt but with zero rolloff and no camera parent, and the SoundShotManager is
    /// marked as a UI sound.
    /// </summary>
    IEnumerator PlayUISountAt(string sound, Vector3 p, string tag, bool loop, float volume)
    {
        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(sound, typeof(AudioClip), holder);

        if (holder.result != null)
        {
            GameObject go = new GameObject(tag + " " + sound);

            go.AddComponent(typeof(AudioSource));
            go.tag = tag;
            go.audio.loop = loop;

            if (!loop)
            {
                SoundShotManager chk = go.AddComponent(typeof(SoundShotManager)) as SoundShotManager;
                chk.bUISound = true;
            }

            go.audio.playOnAwake = false;
            go.transform.position = p;

            go.audio.volume = volume;
            go.audio.maxVolume = volume;
            go.audio.rolloffFactor = 0f;

            go.audio.clip = holder.result as AudioClip;
            go.audio.Play();

            SoundShotManager chk2 = go.GetComponent(typeof(SoundShotManager)) as SoundShotManager;
            if (chk2 != null)
                chk2.bPlay = true;

            SoundUtil.IncSndCount(go);
        }
    }

    public static void PlaySoundAtPoint(Transform parents, string sound, Vector3 p, string tag, bool loop, float volume)
    {
        if (IsPlayable())
        {
            ms_this.StartCoroutine(ms_this.PlaySountAtChild(parents, sound, p, tag, loop, volume));
        }
    }

    /// <summary>
    /// Looping sounds tagged EnviroSound get a SoundLoopManager and are neither played nor counted
    /// here; they are only configured with a stronger rolloff. Every other sound is played, counted
    /// and, if one-shot, its SoundShotManager marked as playing.
    /// </summary>
    IEnumerator PlaySountAtChild(Transform parents, string sound, Vector3 p, string tag, bool loop, float volume)
    {
        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(sound, typeof(AudioClip), holder);

        if (holder.result != null)
        {
            GameObject go = new GameObject(tag + " " + sound);

            go.AddComponent(typeof(AudioSource));
            go.tag = tag;
            go.audio.loop = loop;

            if (!loop)
            {
                SoundShotManager chk = go.AddComponent(typeof(SoundShotManager)) as SoundShotManager;
                chk.bUISound = true;
            }
            else
            {
				if( tag == "EnviroSound" )
				{
                	go.AddComponent(typeof(SoundLoopManager));
				}
			}

            go.audio.playOnAwake = false;
            go.transform.position = p;

            go.audio.volume = volume;
            go.audio.maxVolume = volume;
            go.audio.rolloffFactor = 0.1f;
  
            go.audio.clip = holder.result as AudioClip;
            
            // Checked after the load has finished, so a parent that is null or was destroyed while
            // loading discards the new object instead of leaving it orphaned.
            if (parents == null)
            {
                Logger.LogWarning(" Sound Parent is null !!!!!!!! Sound Play Error !!!!!!");
                Destroy(go);
                yield break;
            }

            go.transform.parent = parents;

			if( tag != "EnviroSound" )
			{			
            	if (go != null && go.audio != null && go.audio.clip != null)
            	{
                	go.audio.Play();
                	SoundUtil.IncSndCount(go);

                	if (go != null)
                	{
                    	SoundShotManager chk = go.GetComponent(typeof(SoundShotManager)) as SoundShotManager;
                    	if (chk != null)
                        	chk.bPlay = true;
                	}
            	}
            	else
            	{
                	Logger.LogWarning("!!!!!!!! Sound Play Error !!!!!!");
   
                	if (go != null)
                    	Destroy(go);
            	}
			}
			else
			{
				if( go != null )
				{
					go.audio.playOnAwake	= false;
					go.audio.rolloffFactor	= 0.4f;
				}
			}
        }
    }

    /// <summary>
    /// A transform without its own AudioSource falls back to a new one-shot object at its position;
    /// otherwise that AudioSource is reused.
    /// </summary>
    public static void PlayUIsound(Transform tr, string sound, float volume)
    {
        if (tr.audio == null)
        {
            PlayUISoundAtPoint(sound, tr.position, "SFXSound", false, volume);
            return;
        }

        if (IsPlayable())
        {
            ms_this.StartCoroutine(ms_this.PlayUISoundObject(tr, sound, volume));
        }
    }

    /// <summary>
    /// Reuses the transform's own source: a sound still playing is stopped and untracked before the
    /// new clip starts, so the object's count goes down and back up instead of growing.
    /// </summary>
    IEnumerator PlaySoundObject(Transform tr, string sound, float volume)
    {
        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(sound, typeof(AudioClip), holder);

        if (holder.result != null)
        {
            // The transform may have been destroyed during the load.
            if (tr == null)
                yield break;

            if (tr.audio.isPlaying)
            {
                tr.audio.Stop();
                SoundUtil.DecSndCount(tr.gameObject);
            }

            tr.audio.playOnAwake = false;
            tr.audio.clip = holder.result as AudioClip;
            tr.audio.rolloffFactor = 0.1f;
            tr.audio.volume = volume;
            tr.audio.Play();
            SoundUtil.IncSndCount(tr.gameObject);
        }
    }

    /// <summary>
    /// UI counterpart of PlaySoundObject: zero rolloff and an extra guard in case the AudioSource
    /// was removed while the clip was loading.
    /// </summary>
    IEnumerator PlayUISoundObject(Transform tr, string sound, float volume)
    {
        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(sound, typeof(AudioClip), holder);

        if (holder.result != null)
        {
            if (tr == null)
                yield break;

            if (tr.audio == null)
                yield break;

            if (tr.audio.isPlaying)
            {
                tr.audio.Stop();
                SoundUtil.DecSndCount(tr.gameObject);
            }

            tr.audio.playOnAwake = false;
            tr.audio.clip = holder.result as AudioClip;
            tr.audio.rolloffFactor = 0f;
            tr.audio.volume = volume;
            tr.audio.Play();
            SoundUtil.IncSndCount(tr.gameObject);
        }
    }
}
