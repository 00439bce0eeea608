/*
 * Holds a URL, its WWW request and an error flag.
 */
using UnityEngine;

public class WWWInfo {
	public string theUrl;
	public WWW www=null;
	public bool error=false;
	public WWWInfo(string url) {
		theUrl = url;
	}
}
