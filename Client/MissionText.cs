/*
 * Plain data holder pairing a mission element with its display text, transforms and icon.
 */
using UnityEngine;

public class MissionText
{
	public MissionElement Mission;
	
	public string MissionString;
	public Transform pGiver;
	public Transform pTerminator;
	
	public Texture MissionIcon;
}
