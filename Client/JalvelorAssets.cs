using UnityEngine;

public class JalvelorAssets : ScriptableObject
{
	/// <summary>
	/// Asset names for a jalvelor.
	/// </summary>
	public string[] assetNames;
}
