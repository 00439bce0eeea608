/*
 * Plain data record holding a mode number, mission, name and contents.
 */
using UnityEngine;

public class sEmailNode 
{
	public int	iMode;

	public MissionElement Mission;

	public string strName;
	public string strContents;
}
