/*
 * Fetches an image from a helper's URL once per component and, when the download yields a texture,
 * stores it in the helper and sends it to LoadTexture on the same GameObject.
 */
using UnityEngine;
using System.Collections;

public class RemoteFile : MonoBehaviour
{
	bool loaded = false;
	
	void Awake()
	{
	}
	
	void Start ()
	{	
	}
	
	IEnumerator StreamTexture( RemoteFileHelper rfh)
	{
		if (string.IsNullOrEmpty(rfh.url) || string.IsNullOrEmpty(rfh.url.Trim())) yield break;
		// Set before fetching, so later calls on this component do nothing even when this one
		// fails.
		if (loaded) yield break;
		
		loaded = true;
		
		Debug.Log("---------------------------------------------------------------------------------------------------------> Fetching file: " + rfh.url);
		
		WWW www = new WWW(rfh.url);
		yield return www;
		
		int _iFetchCnt = 1;
		int iMaxFetchCnt = 5;
		// One first request plus up to four retries, five in all.
		while(www.error != null && iMaxFetchCnt > _iFetchCnt)
		{
			_iFetchCnt += 1;
			
			www = new WWW(rfh.url);
			yield return www;
			
			if (iMaxFetchCnt < _iFetchCnt)
			{
				Logger.LogError("Error loading files list from " + rfh.url + ": " + www.error);
				Logger.LogError("Failed url fetch " + _iFetchCnt + " times. i give up");
				yield break;
			}
			
			yield return new WaitForSeconds(0.125f);
		}
		
		if(www.error == null && www.texture != null && www.bytes.Length > 350)
		{
			rfh.texture = www.texture;
			gameObject.SendMessage("LoadTexture", rfh);
			rfh.url = null;
		}
		else
			Logger.Log("########  HINT Texture DOES NOT exist!");
	}
}
