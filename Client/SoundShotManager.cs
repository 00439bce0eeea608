/*
 * Once bPlay is set, the one-shot sound's object is destroyed when the clip ends. Every two
 * seconds it is also destroyed if SoundUtil.IsPlayable rejects its position, a test UI sounds
 * skip.
 */
using UnityEngine;

public class SoundShotManager : MonoBehaviour
{
	AudioSource sound;
	float fCheckTimer;
	public bool bUISound;
	public bool bPlay;
	// Use this for initialization
	void Start ()
	{
		sound = transform.audio;
		fCheckTimer = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ((sound) && (sound.clip) && bPlay) {
			// A finished clip releases its count slot before its object is destroyed.
			if (!sound.isPlaying) {
				SoundUtil.DecSndCount (this.gameObject);
				Destroy (this.gameObject);
				return;
			}
			if (Time.time-fCheckTimer < 2.0f)
				return;
			fCheckTimer = Time.time;
			if ((!bUISound) && (!SoundUtil.IsPlayable(transform.position))) {
				sound.Stop();
				SoundUtil.DecSndCount(this.gameObject);
				Destroy (this.gameObject);
			}
		}
	}
	
	void OnDisable()
    {
		if ((sound) && (sound.clip)) {
			if (sound.isPlaying)
				SoundUtil.DecSndCount (this.gameObject);
		}
    }
}
