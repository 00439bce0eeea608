using UnityEngine;

/// <summary>
/// A download of one asset bundle by url and version (AssetLoader.LoadWWW). It fetches through a
/// WWW and reports its state the way the loading screen reads it.
/// </summary>
public class WWWCached
{
	private WWW m_www;
	public int version;
	public bool useLowPriorityDecompression = false;

	public WWWCached(string url, int version)
	{
		this.version = version;
		m_www = new WWW(url);
	}

	public bool isDone
	{
		get { return m_www.isDone; }
	}

	public bool isDownloading
	{
		get { return !m_www.isDone; }
	}

	public float progress
	{
		get { return m_www.isDone ? 1.0f : 0.0f; }
	}

	public string error
	{
		get { return m_www.error; }
	}

	public AssetBundle assetBundle
	{
		get { return m_www.assetBundle; }
	}
}
