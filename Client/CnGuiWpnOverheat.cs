/*
 * Simulates and draws the main weapon's overheat gauge beside screen centre. InitOverheat caches
 * the avatar's attack and status components. Update, for the Korean locale only, changes the main
 * and sub weapon heat values stored on cnAvatarAttack by per-second rates and derives
 * fOverheatRatio. OnOwnGUI draws a vertical bar from that ratio during repaint.
 */
using UnityEngine;

public class CnGuiWpnOverheat : MonoBehaviour
{
	//Other
	public GUISkin 		curSkin;
	
	//Attack
	private Transform	myuser;
	private cnAvatarAttack avattack;
	private cnAvatarStatus avstatus;
	private int 		iOverheatMax = 0;
	private float		fOverheatRatio = 0;
	
	//Texture
	public Texture		texOverheatNormal;

	public void InitOverheat(Transform user)
	{
		myuser = user;
		avattack = (cnAvatarAttack)user.GetComponent( typeof(cnAvatarAttack) );
		avstatus = (cnAvatarStatus)user.GetComponent( typeof(cnAvatarStatus) );
	}
	
	void Update()
	{
		if(localized.local==eLocal.KOREA && avattack && avstatus)
		{
			if(avstatus.iEquipSlot[0] > 0 && avattack.pMainWpnOverheat != null)
			{
				if( GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_WpnUse) )
				{
					// The rate depends on whether the weapon-use cooldown is running; a negative
					// rate lowers heat, for example -20 over 0.5 seconds takes off 10.
					avattack.fMainWpnOverheat += Time.deltaTime* avattack.pMainWpnOverheat.m_iUseCool;
				}
				else
				{
					avattack.fMainWpnOverheat += Time.deltaTime* avattack.pMainWpnOverheat.m_iUnuseCool;
				}
				
				if(avattack.fMainWpnOverheat < 0)
				{
					// Heat is held at 0 so cooling cannot push it negative.
					avattack.fMainWpnOverheat = 0;
				}
				
				if(avattack.pMainWpnOverheat != null)
					iOverheatMax = (int)avattack.pMainWpnOverheat.m_iOverheatMax;
				else
					fOverheatRatio = 0;

				// The ratio is capped at 1; heat 45 of a 60 maximum gives 0.75.
				fOverheatRatio = Mathf.Min(1.0f, avattack.fMainWpnOverheat / ((float)avattack.pMainWpnOverheat.m_iOverheatMax) );
			}
			else
			{
				fOverheatRatio = 0;
			}

			if(avstatus.iEquipSlot[7] > 0 && avattack.pSubWpnOverheat != null)
			{
				// The sub weapon uses only its unused rate.
				avattack.fSubWpnOverheat += Time.deltaTime*avattack.pSubWpnOverheat.m_iUnuseCool;
				if(avattack.fSubWpnOverheat < 0)
				{
					avattack.fSubWpnOverheat = 0;
				}
			}
		}
	}
	
	public void OnOwnGUI()
	{
		if(!GameFrame.IsReadyForPlay()) return;
		
		if ( cnSystemMessageManager.IsSysPopUp() ) GUI.enabled = false;
		else                                       GUI.enabled = true;
		
		GUI.depth = 10;
		GUI.skin = curSkin;
		
		// Skin, depth and enabled state are set first, but the gauge is drawn only on Repaint
		// events.
		if(Event.current.type != EventType.Repaint)return;

		if(fOverheatRatio > 0.0f)
		{
			Rect OverheatBackRect = new Rect(Screen.width/2-60, Screen.height/2, 17, 86);
			GUI.Label(OverheatBackRect, "", "OverheatBG");

			// A full gauge shows the OverheatMax style instead of the bar.
			if(fOverheatRatio == 1.0f)
			{
				Rect OverheatRect = new Rect(Screen.width/2-61, Screen.height/2-4, 22, 95);
				GUI.Label(OverheatRect, "", "OverheatMax");
			}
			else
			{
				Rect OverheatRect = new Rect(Screen.width/2-53, Screen.height/2+4, 6, 80);
				OverheatRect.height = OverheatRect.height* fOverheatRatio;
				// The bar grows upward; at 0.75 it is 60 pixels tall and starts 20 pixels below
				// the top, so its bottom stays fixed.
				OverheatRect.y = OverheatRect.y + 80-OverheatRect.height;
				
				GUI.DrawTexture(OverheatRect, texOverheatNormal);
			}
			
			
		}
	}
}
