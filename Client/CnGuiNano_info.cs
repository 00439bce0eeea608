/*
 * Draws the HUD panel for the player's current nano: its skill icon, name, HP bar and, for active
 * skills, a cooldown sweep over the icon. SetAvatar caches the avatar's NanoContainer and status
 * components. Update polls the current nano each frame, keeps the HP ratio in [0, 1], and reloads
 * the name, skill and icon only when the nano ID or its banked skill ID changes. OnOwnGUI, called
 * from elsewhere, draws everything inside RenderRect through DoWindow. Until SetAvatar runs,
 * container is null and nothing is drawn.
 */
using UnityEngine;
public class CnGuiNano_info : MonoBehaviour {

	public Texture backTexture;
	public Texture barTexture;
	
	public GUISkin pMenuSkin;
	
	public Rect 	WindowRect;
	public Rect 	RenderRect;
	
	
	public Rect		nano_info_picRect;
	public Texture 	pImage;
	
	public Rect 	nano_namo_textRect;
	public string 	nano_namo_textString;
	
	public Rect		nano_hpRect;
	public float 	nano_hpValue;
	
	public Transform myuser;
	
	NanoContainer	container;
	cnOwnAvatarStatus	ownstatus;
	cnAvatarStatus	avstatus;
	/// <summary>
	/// Holds -1 while there is no current nano, so a nano that appears later does not match and
	/// triggers a reload.
	/// </summary>
	private int		iNanoID;
	private int		iNanoSkillID;
	private bool	bActiveSkill;
	
	public Texture[]	CoolTime;
	public Texture		CoolTime_00;
	
	Rect progress;
	
	void SetAvatar(Transform tr)
	{
		myuser = tr;
		container = (NanoContainer)myuser.GetComponent( typeof(NanoContainer) );
		ownstatus = (cnOwnAvatarStatus)myuser.GetComponent( typeof(cnOwnAvatarStatus) );
		avstatus = (cnAvatarStatus)myuser.GetComponent( typeof(cnAvatarStatus) );
	}


	void Update()
	{
		
		if(container && container.m_pCurNano)
		{
			Status	status = (Status)container.m_pCurNano.GetComponent( typeof(Status) );
			// The ratio is clamped to [0, 1]; for example 30 of 200 HP gives 0.15.
			nano_hpValue = Mathf.Max(0.0f, Mathf.Min(1.0f, (float)status.iCurHP/(float)status.iMaxHP));
			
			// At or below 15% this check runs on every frame while HP stays low.
			if(nano_hpValue <= 0.15f)
				cnFirstUseSysManager.CheckCondition(1);
			
			// Reloading on a skill change too keeps the icon right when the same nano's banked
			// skill is swapped.
			if(iNanoID != status.iID || (iNanoID == status.iID && iNanoSkillID != ownstatus.aNanoBank[iNanoID].iSkillID) )
			{
				iNanoID = status.iID;
				NanoMoveController pNanoMoveController = (NanoMoveController)container.m_pCurNano.GetComponent( typeof(NanoMoveController) );
				nano_namo_textString = pNanoMoveController.m_pStringData.m_strName;
		
				
				iNanoSkillID = ownstatus.aNanoBank[iNanoID].iSkillID;
				SkillElement	skill = (SkillElement)TableContainer.GetTableData(12, 0, ownstatus.aNanoBank[iNanoID].iSkillID );
				
				// Only skills with the ACTIVE drain type get the cooldown overlay in DoWindow.
				bActiveSkill = skill.m_iBatteryDrainType == (int)eBATTERY_DRAIN_TYPE.ACTIVE;
				
				IconElement 	icon = (IconElement)TableContainer.GetTableData((int)TableContainer.TableObject.SkillTable, (int)SkillTableScript.Type.Icon, skill.m_iIcon);
				
				pImage = AvatarUtil.GetIconTexture(icon);
			}
			
		}
		else
		{
			iNanoID = -1;
		}
		
	}
	
	public void OnOwnGUI() 
	{
		if (container == null)
		{
			return;
		}
		
		
		// With no current nano out, the panel is hidden.
		if( container && container.m_pCurNano == null) return;
        
		GUI.skin = pMenuSkin;
        
		GUI.depth = 11;
        
        DoWindow(RenderRect);
    }
	
	private void DoWindow(Rect nRect) 
	{
		
		if( avstatus == null ) return;
		
		GUI.BeginGroup(nRect);
		GUI.DrawTexture(WindowRect, backTexture);
		GUI.Label(nano_info_picRect,pImage);
		
		
		// The cooldown slot is eCoolTime_NanoSpecial_1 offset by the active nano slot.
		if(bActiveSkill && GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1+avstatus.iCurActiveNanoSlot))
		{
			float fCool		= Time.time - GameCondition.GetCoolTime((int)eCoolTime.eCoolTime_NanoSpecial_1+avstatus.iCurActiveNanoSlot);
			float MaxCool	= GameCondition.GetCoolTimeMax((int)eCoolTime.eCoolTime_NanoSpecial_1+avstatus.iCurActiveNanoSlot);
			
			// Converts elapsed time into remaining time.
			fCool = MaxCool-fCool;
			
			// Remaining time is split into eighths (45-degree sectors) and then shifted down one; e.g. with 3.5 of 7
			// s left, floor(3.5*8/7) - 1 = 3.
			int iCutCool = Mathf.Min(7, Mathf.FloorToInt((fCool*8)/MaxCool))-1;
			
			// Remaining time as an angle; 3.5 of 7 seconds gives 180 degrees, and with iCutCool 3
			// fRemainAngle is 180 - 135 = 45.
			float fAngleCool	= fCool * 360.0f/ MaxCool;
			float fRemainAngle	= fAngleCool - iCutCool*45;
			 
			
			Rect CoolTimeRect = nano_info_picRect;
			CoolTimeRect.x-=1;

			// In the 180-degree case the rotation is 0, CoolTime[4] is drawn, then CoolTime[3];
			// the indices are kept in 1..6, so CoolTime needs at least 7 entries.
			if(fAngleCool>45 && iCutCool >= 0)
			{	
				Vector2 	pivot = new Vector2(CoolTimeRect.x+CoolTimeRect.width*0.5f, CoolTimeRect.y+CoolTimeRect.height*0.5f);
				
				
				GUIUtility.RotateAroundPivot( fRemainAngle -45.0f, pivot );
				GUI.DrawTexture(CoolTimeRect, CoolTime[Mathf.Min(6,iCutCool+1)]);
				GUIUtility.RotateAroundPivot(-(fRemainAngle -45.0f), pivot );
				
				GUI.DrawTexture(CoolTimeRect, CoolTime[Mathf.Max(1,iCutCool)]);
			}
			else
			{
				Vector2 		pivot = new Vector2(CoolTimeRect.x+CoolTimeRect.width*0.5f, CoolTimeRect.y+CoolTimeRect.height*0.5f);
				// With 20 degrees left, iCutCool is -1, so fRemainAngle is 20 + 45 = 65 and 13
				// copies are drawn at 0, 5, ... 60 degrees.
				for (int count=Mathf.FloorToInt(fRemainAngle/5.0f), i=0; i<count; ++i)
				{
					GUIUtility.RotateAroundPivot( i*5.0f, pivot );
					GUI.DrawTexture(CoolTimeRect, CoolTime_00);
					GUIUtility.RotateAroundPivot( -i*5.0f, pivot );
				}
			}
		
		}
		
		
		GUI.Label(nano_namo_textRect,nano_namo_textString);
		
		progress = nano_hpRect;
		// The bar is cut to the HP ratio; a 100-pixel bar at 0.4 is drawn 40 pixels wide.
		progress.width *= nano_hpValue;
		GUI.DrawTexture(progress, barTexture);
		GUI.EndGroup();
	}
}
