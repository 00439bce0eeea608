/*
 * Shared type declarations. CashmallPopup compares item types with AvatarType.eMOB (0) and
 * DamageEvent values 1 to 3, and maps Bullet_Status to idle animations.
 */
using UnityEngine;

public enum AvatarType
{
    eMOB  = 0,
    eUSER = 1,
    eOTHERUSER = 2,
    eNPC  = 3,
    eNANO = 4,
    eSHINY = 5,
};


public struct AvatarAttrib
{
	public int iPower;
	public int iAccuracy;
	public int iProtection;
	public int iDodge;
	
	public int iRunSpeed;
	public int iSwimSpeed;
	public int iJumpHeight;
	public int iJumpDistance;
	
	public int iAttackRange;
	public int iAttackAngle;
	public int iAttackRate;
	public int iEffectArea;
	
	public int iTargetMode;
	public int iTargetNumber;
	public int iInitialTime;
	public int iDeliverTime;
	public int iDelayTime;
	public int iDurationTime;
	public int iBatteryDrain;
	public int iPointRat;
	public int iGroupRat;
	public int iDefenseRat;
}

/// <summary>
/// No explicit values, so Move is 0, End 1, Hide 2 and Start 3.
/// </summary>
public enum Bullet_Status
{
    Move,
    End,
    Hide,
    Start,
};

public delegate int ConditionDelegate(sEventConditionState pState); 

public enum DamageEvent
{
    Corruption_Tie = 1,
    Corruption_Win = 2,
    Corruption_Lose = 3,
};
