/*
 * Posts download and tutorial progress as form fields from coroutines, only while isTracking is
 * set. Init stores the shared instance that Instance() returns and, if tracking is on, posts a
 * start event. Each post carries tegid and a Unix timestamp, and repeats are dropped by
 * remembering the last file or tutorial step.
 */
using UnityEngine;
using System;
using System.Collections;

public class Reporter : MonoBehaviour {

	public string webAddress = "http://www.tracking.example/tools/scripts/track_relay.php";

	public string tegid = "null";

	public bool isTracking = false;

	/// <summary>
	/// Last file name posted; a later call with the same name posts nothing.
	/// </summary>
	string lastManifestName = "";

	/// <summary>
	/// Starting at chapter 0, section 1 means a first call with (0, 1) is not posted.
	/// </summary>
	int tutorialChapter = 0;
	int tutorialSection = 1;

	static Reporter instance = null;	
	
	public static void Init(Reporter r){
		if (r.isTracking){
			r.sendDownloadProgress(-1, 1.000f, "DownloadStarted", 1.000f);
		}
		Reporter.instance = r;
	}
	
	public static Reporter Instance(){
		return Reporter.instance;
	}
	
	void setWebAddress(string url){
		webAddress = url;
	}
	
	void startDownloadTracking(string TEGid){
		isTracking = true;
		tegid = TEGid;
		Application.ExternalCall("downloadTrackingStarted", 1);
	}
	
	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, with the fraction dropped by the int cast.
	/// </summary>
	int GetEpoch() {
        DateTime utcTime = DateTime.UtcNow;
        DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan span = (utcTime - epoch);
        return (int)span.TotalSeconds;
    }
	
	void Awake(){
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void sendDownloadProgress(int step, float stepProgress, string fileName, float fDownloadProgress){
		if (isTracking){
			StartCoroutine(sendDownloadProgressCoroutine(step, stepProgress, fileName, fDownloadProgress));
		}
	}
	
	IEnumerator sendDownloadProgressCoroutine(int step, float stepProgress, string fileName, float fDownloadProgress){
		fileName = fileName.Replace(" ", "_");
		lock(this){
			// Progress of 1.1 or more is never posted; Init's 1.0 passes.
			if (fileName != lastManifestName && stepProgress < 1.100f) {
				  WWWForm form = new WWWForm();
				  form.AddField( "TEGid", tegid);
				  form.AddField( "ts", GetEpoch());
				  form.AddField( "state", "downloading" );
				  form.AddField( "dlStep", step );
				  // Sent as a whole percent: 0.456 becomes 45.
				  form.AddField( "dlStepProgress", ((int)(stepProgress * 100)).ToString() );
				  form.AddField( "fileName", fileName );
				  WWW w = new WWW( webAddress, form );
				  yield return w;
				  lastManifestName = fileName;
			}
			yield return 0;
		}
	}
	
	public void sendTutorialProgress(int chapter, int section){
		if (isTracking){
			StartCoroutine(sendTutorialProgressCoroutine(chapter, section));
		}
	}
	
	IEnumerator sendTutorialProgressCoroutine(int chapter, int section){
		lock(this){
			// Posts on a chapter change or a higher section: at (2, 3), calls (2, 3) and (2, 1)
			// are skipped while (2, 4) and (3, 1) are sent.
			if (tutorialChapter != chapter || tutorialSection < section){
				tutorialChapter = chapter;
				tutorialSection = section;
		
				WWWForm form = new WWWForm();
				form.AddField( "TEGid", tegid);
				form.AddField( "ts", GetEpoch());
				form.AddField( "state", "tutorial" );
				form.AddField( "chapter", chapter );
				form.AddField( "section", section );
				WWW w = new WWW( webAddress, form );
				yield return w;
			}
			yield return 0;
		}
	}
}
