using UnityEngine;

/// <summary>
/// One texture fetch that AssetPreloader hands to a RemoteFile and gets back through LoadTexture.
/// </summary>
public struct RemoteFileHelper
{
	public RemoteFile rf;
	public string url;
	public string filename;
	public int slot;
	public Texture2D texture;
}
