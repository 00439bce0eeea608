/*
 * Starts and stops a looping audio source based on its distance to the listener. It checks every
 * two seconds and keeps SoundUtil's shared playing-sound count in step.
 */
using UnityEngine;

public class SoundLoopManager : MonoBehaviour
{
	AudioSource sound;
	float fCheckTimer;
	// Use this for initialization
	void Start ()
	{
		sound = transform.audio;
		fCheckTimer = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ((sound) && (sound.clip)) {
			if (Time.time-fCheckTimer < 2.0f)
				return;
			fCheckTimer = Time.time;

			float distance = Vector3.Distance (transform.position, SoundUtil.GListenerPosition ());
			// Between 30 and 40 units nothing changes, so a source near either edge does not
			// toggle on each check.
			if (distance > 40.0f && sound.isPlaying) {
				sound.Stop();
				SoundUtil.DecSndCount(this.gameObject);
			}
			else if ((distance < 30.0f) && 
				(!sound.isPlaying) && 
				(SoundUtil.GetSndCount() < (SoundUtil.iMaxCount-2))) {
				sound.Play();
				SoundUtil.IncSndCount(this.gameObject);
			}
		}
	}

	void OnDisable()
    {
		if ((sound) && (sound.clip)) {
			// Only a playing source was counted, so only it releases its slot.
			if (sound.isPlaying)
				SoundUtil.DecSndCount (this.gameObject);
		}
    }
}
