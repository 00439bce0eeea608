using UnityEngine;
using System.IO;

public class BaseOptions : MonoBehaviour
{
	#region Kind of Build

	/// <summary>
	/// Fixed to true, so IsRuntime is always false.
	/// </summary>
	public static bool IsBuild
	{
		get
		{
			return true;
		}
	}

	public static bool IsRuntime
	{
		get { return !IsBuild; }
	}

	#endregion


	#region Directories

	public static string AssetsDir
	{
		// Every path below ends with the platform separator, so names can be appended directly.
		// The Assets folder is the data folder (Application.dataPath).
		get { return Application.dataPath + Path.DirectorySeparatorChar; }
	}

	public static string ExternalAssetsDirectory
	{
		get { return AssetsDir + "_ExternalAssets" + Path.DirectorySeparatorChar; }
	}

	public static string BuildDirectory
	{
		get { return AssetsDir + "_BuildProducts" + Path.DirectorySeparatorChar; }
	}

	public static string PlayerDirectory
	{
		get { return BuildDirectory + "Player" + Path.DirectorySeparatorChar; }
	}

	#endregion


	#region Debug

	public static bool IsDebug
	{
		get
		{
			return true;
		}
	}

	#endregion
}
