using UnityEngine;

// The built copy of sEmailNode is the one in cnEmailSystemManager.cs; this one stays out of the build.
#if false
/// <summary>
/// Data for one mail entry: mode, linked mission, name and contents.
/// </summary>
public class sEmailNode__dup 
{
	public int	iMode;

	public MissionElement Mission;

	public string strName;
	public string strContents;
}
#endif
