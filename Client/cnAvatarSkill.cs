/*
 * Starts one of four numbered avatar skills. Each one fills a launcher request struct with a
 * speed, a facing angle, a start point ahead of the avatar and the avatar's current position, then
 * switches movement into skill mode and plays the matching dash animation. Start must run before
 * CallSkill, because it looks up the movement, animation and attack components that the skills
 * rely on. The active skill number is kept in iCurSkill and exposed through CurSkill.
 */
using UnityEngine;


public class cnAvatarSkill : MonoBehaviour
{

	/// <summary>
	/// Sets the size of the per-skill cool-time array, so its valid indices run from 0 to 31.
	/// </summary>
	public const int Max_Skill = 32;

	private int	iCurSkill;
	private int	iNextSkill;

	private cnAvatarThirdPersonMove move;
	private cnAvatarAnimation ani;
	private cnAvatarAttack att;

	private float[] SkillCoolTime = new float[Max_Skill];

	public int CurSkill
	{
		set { iCurSkill = value; }
		get { return iCurSkill; }
	}

	// Use this for initialization
	public void Start ()
	{
		// Each lookup finds a component on this same GameObject. If one is absent, the `as` cast
		// leaves the field null, and CallSkill would throw when it reaches that field.
		ani			= GetComponent(typeof(cnAvatarAnimation ))	as cnAvatarAnimation;
		move		= GetComponent(typeof(cnAvatarThirdPersonMove ))	as cnAvatarThirdPersonMove;
		att			= GetComponent(typeof(cnAvatarAttack ))	as cnAvatarAttack;
	}
	
	public void SetAvatar(Transform t)
	{
	}

	void OnGUI()
	{
		if( (iCurSkill==1 || iCurSkill ==3))
		{
			Rect r = new Rect(0, 0, Screen.width, Screen.height);
		}
	}

	/// <summary>
	/// Only skill numbers 1 to 4 do anything; any other value is logged and leaves iCurSkill
	/// unchanged. The four branches differ only in speed, in the iCliTime offset, and in whether
	/// the attack component is told first.
	/// </summary>
	void CallSkill(int iSkill)
	{
		Logger.Log("CallSkill " + iSkill);

		Vector3 vSkillDir;

		if(iSkill == 1)
		{	
			iCurSkill = 1;//Call Dash
			sP_CL2FE_REQ_PC_LAUNCHER packet = default(sP_CL2FE_REQ_PC_LAUNCHER);
            // The start point is placed iSpeed/100 units along the avatar's local forward axis, so
            // 2000 puts it 20 units ahead.
            packet.iSpeed = 2000;
			// The cast truncates before the subtraction, so a facing of 90.7 degrees gives 90 -
			// 180 = -90.
			packet.iAngle = (int)move.fCurAngle - 180;
			Vector3 dir = new Vector3(0f, 0f, 1f);
			dir = base.transform.TransformDirection(dir);
			Vector3 vStart = base.transform.position + dir * (packet.iSpeed / 100f);
			CoordUtil.ClientToServer( ref packet.iVX, ref packet.iVY, ref packet.iVZ, ref vStart);

			Vector3 v = transform.position;
			vSkillDir = new Vector3(v.x,			base.transform.position.y + 0f, 		base.transform.position.z);
			Vector3 vSpecialAtt = new Vector3(0f, 0f, 0f);
			CoordUtil.ClientToServer( ref packet.iX, ref packet.iY, ref packet.iZ, ref vSkillDir);
            // Skill 1 gets 40001 here and skill 3 gets 60003, while skills 2 and 4 add nothing and
            // carry 2 and 4.
            packet.iCliTime = (ulong)iSkill + 40000;
			move.SetMoveType(cnAvatarStatus.MoveType.Skill);
			ani.AvatarDash(1);
			return;
		}

		if(iSkill == 2)
		{
			iCurSkill = 2;//Call Dash
			sP_CL2FE_REQ_PC_LAUNCHER packet = default(sP_CL2FE_REQ_PC_LAUNCHER);
			// With zero speed the start point is the avatar's current position.
			packet.iSpeed = 0;
			packet.iAngle = (int)move.fCurAngle - 180;
			Vector3 dir = new Vector3(0f, 0f, 1f);
			dir = base.transform.TransformDirection(dir);
			Vector3 vStart = base.transform.position + dir * (packet.iSpeed / 100f);
			CoordUtil.ClientToServer ( ref packet.iVX, ref packet.iVY, ref packet.iVZ, ref vStart);

			Vector3 v = transform.position;
			vSkillDir = new Vector3(v.x,			base.transform.position.y + 0f, 		base.transform.position.z);
			Vector3 vSpecialAtt = new Vector3(0f, 0f, 0f);
			CoordUtil.ClientToServer( ref packet.iX, ref packet.iY, ref packet.iZ, ref vSkillDir);
			packet.iCliTime = (ulong)iSkill + 00000;
			
			move.SetMoveType(cnAvatarStatus.MoveType.Skill);
			ani.AvatarDash(2);
			return;
		}

		if(iSkill == 3)
		{
			iCurSkill = 3;//Call Dash
			// Skills 3 and 4 pass the skill number to the attack component before the request is
			// built; skills 1 and 2 skip this step.
			att.UserSkillAttack(iCurSkill);
			sP_CL2FE_REQ_PC_LAUNCHER packet = default(sP_CL2FE_REQ_PC_LAUNCHER);
			// A speed of 1000 puts the start point 10 units ahead.
			packet.iSpeed = 1000;
			packet.iAngle = (int)move.fCurAngle - 180;
			Vector3 dir = new Vector3(0f, 0f, 1f);
			dir = base.transform.TransformDirection(dir);
			Vector3 vStart = base.transform.position + dir * (packet.iSpeed / 100f);
			CoordUtil.ClientToServer ( ref packet.iVX, ref packet.iVY, ref packet.iVZ, ref vStart);

			Vector3 v = transform.position;
			vSkillDir = new Vector3(v.x,			base.transform.position.y + 0f, 		base.transform.position.z);
			Vector3 vSpecialAtt = new Vector3(0f, 0f, 0f);
			CoordUtil.ClientToServer( ref packet.iX, ref packet.iY, ref packet.iZ, ref vSkillDir);
			packet.iCliTime = (ulong)iSkill + 60000;

			move.SetMoveType(cnAvatarStatus.MoveType.Skill);
			ani.AvatarDash(3);
			return;
		}

		if(iSkill == 4)
		{
			iCurSkill = 4;//Call Dash
			att.UserSkillAttack(iCurSkill);
			sP_CL2FE_REQ_PC_LAUNCHER packet = default(sP_CL2FE_REQ_PC_LAUNCHER);
			packet.iSpeed = 0;
			packet.iAngle = (int)move.fCurAngle - 180;
			Vector3 dir = new Vector3(0f, 0f, 1f);
			dir = base.transform.TransformDirection(dir);
			Vector3 vStart = base.transform.position + dir * (packet.iSpeed / 100f);
			CoordUtil.ClientToServer ( ref packet.iVX, ref packet.iVY, ref packet.iVZ, ref vStart);

			Vector3 v = transform.position;
			vSkillDir = new Vector3(v.x,			base.transform.position.y + 0f, 		base.transform.position.z);
			Vector3 vSpecialAtt = new Vector3(0f, 0f, 0f);
			CoordUtil.ClientToServer( ref packet.iX, ref packet.iY, ref packet.iZ, ref vSkillDir);
			packet.iCliTime = (ulong)iSkill + 00000;

			move.SetMoveType(cnAvatarStatus.MoveType.Skill);
			ani.AvatarDash(4);
			return;
		}
		
	}

	public void ForceUpdate()
	{
	}
}
