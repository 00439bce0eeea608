using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class AssetPreloader : MonoBehaviour
{
	private const string	defaultURL	= "http://images.example/fusionfall/images/zoneInfo/images.php";		// Product version.
	
	public static AssetPreloader instance;
	
	public static Dictionary<string, Texture2D> loadedTextures = new Dictionary<string, Texture2D>();
	public static DownloadFileList sponsorImageList;
	public static Texture2D sponsorImage = null;

	public static Texture2D[] levelImage = null;
	private string url = "";
	
	/// <summary>
	/// Reports true before the download has started, so callers only see false after a started
	/// download that failed.
	/// </summary>
	public static bool	hasSponsorImage { get { return ! sponsorImageList.started || sponsorImageList.success; } }
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
			
	}
	
	IEnumerator Start()
	{
		instance = this;
		
		//Check for Windows or OSX web player for sponsor.php
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer){
			url = "sponsor.php";
		}else{
			url = "http://sponsor.example/unity/unstable/sponsor.php";
		}
		
		Logger.Log ("Starting download of sponsor images");
		// The list component is attached to this object, and the coroutine waits for it to finish
		// before the first image is picked.
		sponsorImageList = gameObject.AddComponent("DownloadFileList") as DownloadFileList;
		yield return StartCoroutine(sponsorImageList.Download(url));
		
		if (sponsorImageList != null && sponsorImageList.success)
		{
			Logger.Log("Assigning sponsor image - in start");
			Texture2D[] sponsorImageArray = sponsorImageList.ToTextureArray();
			// Only the first image in the downloaded list is used as the sponsor image.
			sponsorImage = sponsorImageArray[0];
		}
		
		// Four preview slots; the slot passed to GetCharInfo and LoadTexture must be between 0 and
		// 3.
		levelImage = new Texture2D[4];
		for(int i=0; i<levelImage.Length; i++)
			levelImage[i] = null;
 
		
		string defaultURLToUse;
		// Set the url to the default one based on the testing URL.
		if( Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			defaultURLToUse = "images.php";		// Use local version on the production web server.
		}
		else
			defaultURLToUse = defaultURL;
		
		//
		// Get the custom url and setup list of custom downloads.
		// The custom url may override the default one.
		//
		WWW www = new WWW(defaultURLToUse);
		yield return www;
		
		// Retry the download a few times in case the server is busy.
		int err = 1;
		int maxTries = 5;
		// err counts attempts, starting with the first request, so at most five requests are made
		// before giving up.
		while (www.error != null && maxTries > err)
		{
			++err;
			www = new WWW(defaultURLToUse);
			yield return www;
			if (maxTries < err)
			{
				Logger.LogError("Error loading files list from " + defaultURLToUse + ": " + www.error);
				Logger.LogError("Failed url fetch " + err + " times. i give up");
				yield break;
			}
			yield return new WaitForSeconds(.125f);
		}
		
		// An empty reply stops here and leaves url empty, which turns later GetCharInfo calls into
		// no-ops.
		if (www.data != null && www.data.Length == 0)
		{
			Logger.LogError("##### defaultURL has encounter an error: zero length.");
			yield break;
		}
		// The reply body is the base URL that image file names get appended to.
		url = www.data.Trim();
	}
		
	/// <summary>
	/// Builds a two-digit zero-padded name, so X=3 and Y=12 give "zoneInfo_03_12.png". Cached
	/// textures fill the slot at once; otherwise the download fills it later through LoadTexture.
	/// </summary>
	public void GetCharInfo (int X, int Y, int slot)
	{
		if (url == null || url == "")
			return;
		
		string filename = "zoneInfo_";
		if (X<10)
			filename += "0";
		filename += X + "_";
		if (Y<10)
			filename += "0";
		filename += Y + ".png";
		
		if (loadedTextures.ContainsKey(filename))
		{
			Logger.Log("#####  HINT Texture ALREADY loaded!!");
			levelImage[slot] = loadedTextures[filename];
		}
		else
		{		
			Logger.Log("#####  HINT Texture BEING loaded!!");
			string new_url = url+filename;
			RemoteFile tempDownload = instance.gameObject.AddComponent("RemoteFile") as RemoteFile;
			RemoteFileHelper tempData;
			tempData.rf = tempDownload;
			tempData.url = new_url;
			tempData.filename = filename;
			tempData.slot = slot;
			tempData.texture = null;
			tempDownload.SendMessage("StreamTexture", tempData);
		}
	}
	
	public void LoadTexture (RemoteFileHelper temp)
	{
		Logger.Log("#####  AssetPreloader LoadTexture");
		// Two requests for the same zone may both finish: the later picture replaces the earlier.
		loadedTextures[temp.filename] = temp.texture;
		levelImage[temp.slot] = loadedTextures[temp.filename];
	}
	
	public static void UnloadTexture (int slot)
	{
		Logger.Log("#####  UNLoadTexture - slot: " + slot);
		if (slot < 0 || slot >= levelImage.Length)
			return;
		levelImage[slot] = null;
	}
}
