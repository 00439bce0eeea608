/*
 * Draws a HUD panel for the three nano slots of the avatar given to SetAvatar: nano and skill
 * icons, stamina bars, a skill cooldown sweep, a dash cooldown sweep and two battery counters.
 * CheckIcons compares each slot with the avatar's own status, loads changed icons asynchronously
 * and records its progress in LoadIconState. Update restarts CheckIcons while that state is
 * eNotLoaded or eError, and it also works out the battery colour and stamina ratios each frame.
 * OnOwnGUI must be called from the owner's GUI pass; it draws only on repaint events and passes
 * the slot panel to DoWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cnNanoWheel : MonoBehaviour
{
public GUISkin pMenuSkin;
public Rect WindowRect;
public Texture backTexture;
public Texture SkillBack;

public Texture[] ABCIcon;
public Texture[] ABCBack;
public Texture[] SlotIcon;
public Texture[] CoolTime;
public Texture CoolTime_00;
public Texture NanoSBar;
public Texture R_Bar;
public Texture DashIcon;
public Texture BoostCount;
public Texture PotionCount;
public Rect[] ABCIconRect;
public Rect[] SlotIconRect;
public Rect[] ABCBackRect;
public Rect[] NanoRect;
public bool bRender;
public Texture[] NanoIcon;
public Rect[] SkillRect;
public Texture[] SkillIcon;

Transform myuser = null;
cnOwnAvatarStatus ownstatus;
cnAvatarStatus status;
/// <summary>
/// Per-slot cache, indexed 0 to 2, of the nano id, skill id and style last loaded; CheckIcons
/// compares against these to decide which slots to reload, and an id of 0 or less marks an empty
/// slot.
/// </summary>
int[] nanoids = new int[3];
int[] nanoskillids = new int[3];
int[] nanostyle = new int[3];

bool bActive = false;
float[] nanoMaxStamina = new float[3];
bool[] ActiveSkill = new bool[3];

float[] nanoStaminaRemain = new float[3];

public Texture[] ABCGumBall;
bool[] GumBallEnabled = new bool[3];
int[] GumBallType = new int[3];
public Rect[] GumBallRect;

/// <summary>
/// Set while CheckIcons runs, so a second run started meanwhile waits a frame at a time until the
/// first one finishes.
/// </summary>
bool bcheck;

/// <summary>
/// Binds the HUD to an avatar and clears the slot cache, so the next CheckIcons treats every slot
/// with a positive id as changed; nanoskillids is left as it was.
/// </summary>
void SetAvatar(Transform tr)
{
	myuser = tr;

	ownstatus = myuser.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
	status = myuser.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;

	for(int i = 0 ; i < 3 ; i++)
	{
		nanoids[i] = 0;
		NanoIcon[i] = null;
		SkillIcon[i] = null;

		ActiveSkill[i] = false;

		GumBallEnabled[i] = false;
		GumBallType[i] = 0;
	}
}

/// <summary>
/// Before SetAvatar, ownstatus is null and this returns, so Update keeps calling it each frame
/// until an avatar is set.
/// </summary>
public void CheckNanoIcon()
{
	if(ownstatus == null)
	{
		return;
	}

	StartCoroutine("CheckIcons");
}

enum eLoadIconState {eNotLoaded, eLoading, eLoaded, eError, };

/// <summary>
/// Yields inside the loop while textures load, so the GUI can read half-updated slots during a run,
/// with the state set to eLoading.
/// </summary>
IEnumerator CheckIcons()
{
	while(bcheck)
		yield return 0;

	LoadIconState = eLoadIconState.eLoading;

	bool bError = false;
	bcheck = true;

	for(int i = 0 ; i < 3 ; i++)
	{
		// A slot reloads when its nano id changed, or when the same positive id now has a
		// different skill id in the nano bank; for example, id 5 with skill 10 cached and skill 12
		// in the bank reloads.
		if(nanoids[i] != ownstatus.iNanoSlot[i] || (nanoids[i] == ownstatus.iNanoSlot[i] && nanoids[i] > 0 && nanoskillids[i] != ownstatus.aNanoBank[nanoids[i]].iSkillID))
		{
			nanoids[i] = ownstatus.iNanoSlot[i];

			// For an empty slot, clearing NanoIcon makes Update and DoWindow skip it, so the style
			// of -1 and the maximum stamina of 0 are never used as an index or a divisor.
			if(nanoids[i] <= 0)
			{
				SkillIcon[i] = null;
				NanoIcon[i] = null;
				nanostyle[i] = -1;
				nanoMaxStamina[i] = 0f;

				ActiveSkill[i] = false;

				continue;
			}
			else
			{
				NanoElement ns = TableContainer.GetTableData(9, 0, nanoids[i]) as NanoElement;

				nanostyle[i] = ns.m_iStyle;
				nanoMaxStamina[i] = (float)ns.m_iNanoBattery1;

				IconElement ie = TableContainer.GetTableData(9, 3, ns.m_iIcon1) as IconElement;

				int skillid = ownstatus.aNanoBank[nanoids[i]].iSkillID;
				nanoskillids[i] = skillid;

				SkillElement sklie = TableContainer.GetTableData(12, 0, skillid) as SkillElement;

				// Only battery drain type 1 marks the skill as one whose cooldown sweep DoWindow
				// draws.
				ActiveSkill[i] = sklie.m_iBatteryDrainType == 1? true : false;

				IconElement ske = TableContainer.GetTableData(12, 2, sklie.m_iIcon) as IconElement;

				// A nonzero icon type sets bError, so the run ends in eError and Update starts
				// CheckNanoIcon again.
				if(ske.m_iIconType != 0)
				{
					bError = true;
				}

				Logger.Log("NanoSkillCheck: " + ske.m_iIconType + " " + ske.m_iIconNumber + " " + skillid + " " + sklie.m_iIcon);

				string str = AvatarUtil.GetIconName(ie);
				AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();
				yield return AssetLoader.RequestLoad("Icons/" + str + ".png", typeof(Texture), holder);

				if(holder.result != null)
					NanoIcon[i] = holder.result as Texture;
				else
					NanoIcon[i] = null;

				str = AvatarUtil.GetIconName(ske);
				// Cleared so that a failed skill icon load cannot leave the nano texture in the
				// holder.
				holder.result = null;
				yield return AssetLoader.RequestLoad("Icons/" + str + ".png", typeof(Texture), holder);

				if(holder.result != null)
					SkillIcon[i] = holder.result as Texture;
				else
					SkillIcon[i] = null;

			}
		}
	}

	// Loaded synchronously on every run, whether or not any slot changed.
	DashIcon = AssetLoader.Load("Icons/skillicon_73.png", typeof(Texture)) as Texture;

	bcheck = false;

	if(bError)
		LoadIconState = eLoadIconState.eError;
	else
		LoadIconState = eLoadIconState.eLoaded;
}

eLoadIconState LoadIconState;

void Start()
{
	MenuCenterBox3 = pMenuSkin.GetStyle("centerbox3");
	LoadIconState = eLoadIconState.eNotLoaded;
}

GUIStyle MenuCenterBox3;

Color BatteryColor;

void Update()
{
	// Retries while not loaded or in error; while the state is eLoading, no new run starts here.
	if(LoadIconState == eLoadIconState.eError || LoadIconState == eLoadIconState.eNotLoaded)
	{
		CheckNanoIcon();
	}

	if(ownstatus)
	{
		// Red when either battery count is between 1 and 99; a count of 0, or of 100 or more,
		// keeps it white.
		if((ownstatus.iBatteryNano < 100 && ownstatus.iBatteryNano > 0) || (ownstatus.iBatteryWpn > 0 && ownstatus.iBatteryWpn < 100))
		{
			BatteryColor = Color.red;
		}
		else
			BatteryColor = Color.white;
	}
	else
		BatteryColor = Color.white;

	for(int i = 0 ; i < 3 ; i++)
	{
		if(NanoIcon[i])
		{
			// Clamped ratio of the bank stamina to the nano's battery maximum, so 30 of 120 gives
			// 0.25; slots without an icon count as full, so DoWindow draws no bar for them.
			nanoStaminaRemain[i] = Mathf.Min(1, Mathf.Max(0, ownstatus.aNanoBank[nanoids[i]].iStamina / nanoMaxStamina[i]));
		}
		else
		{
			nanoStaminaRemain[i] = 1f;
		}
	}
}

/// <summary>
/// Dash sweep values written on each repaint: seconds left, the fixed length of 3.5, the 45-degree
/// sector index, the angle, and the angle within the sector.
/// </summary>
public float mf;
public float mm;
public int midx;
public float man;
public float midx2;

public void OnOwnGUI()
{
	if(!bRender)
		return;

	if(ownstatus == null)
	{
		return;
	}

	// Every draw below happens only on repaint events; layout and input events return here.
	if(Event.current.type != EventType.repaint)
		return;

	GUI.skin = pMenuSkin;

	// Anchors the panel 20 pixels from the right edge and 74 from the bottom, and adds 64 pixels
	// of height for the area above the background; a 1280 by 720 screen with a 300 by 150 window
	// gives x 960, y 496 and height 214.
	RenderRect = WindowRect;
	RenderRect.x = Screen.width - WindowRect.width - 20;
	RenderRect.y = Screen.height - WindowRect.height - 64 - 10;
	RenderRect.height += 64;

	GUI.depth = 11; 

	if(UserContainer.playerCamera.fDashCoolDown > 0)
	{
		Rect DashRect = new Rect(RenderRect.x - 125, RenderRect.y + 45, 26, 26);
		GUI.DrawTexture (DashRect, DashIcon); 

		mf = UserContainer.playerCamera.fDashCoolDown;
		mm = 3.5f;
		// With 2 seconds left, 2*7/3.5 is 4, so midx is 3, man is about 205.7 and midx2 about
		// 70.7; the first branch then draws CoolTime[4] turned by about 25.7 degrees, with
		// CoolTime[3] over it.
		midx = Mathf.Min(7, Mathf.FloorToInt(mf*7/mm)) - 1;
		man =  mf*360/mm;
		midx2 = man - midx * 45;

		Rect r = DashRect;

		r.x -= 1f;

		// Under 45 degrees or with midx at -1, the second branch runs instead; 0.4 seconds left
		// gives man about 41.1 and midx2 about 86.1, so 17 copies of CoolTime_00 are stacked in
		// 5-degree steps.
		if( man >45 && midx >=0 )
		{
			Vector2 v = new Vector2(r.x+r.width*.5f, r.y+r.height*.5f);
	
			// Each rotation is undone after its draw so that the next texture and later drawing
			// are not turned.
			GUIUtility.RotateAroundPivot(midx2 - 45f, v);
			GUI.DrawTexture(r, CoolTime[Mathf.Min(6, midx+1)]);		
			
			GUIUtility.RotateAroundPivot(-(midx2 - 45f), v);
			GUI.DrawTexture(r, CoolTime[Mathf.Max(1,midx)]);		
			
		}
		else
		{
			Vector2 v = new Vector2(r.x+r.width*.5f, r.y+r.height*.5f);
			int cnt = Mathf.FloorToInt(midx2/5f);
			for(int i = 0; i < cnt ; i++)
			{
				
				GUIUtility.RotateAroundPivot(i*5, v);
				GUI.DrawTexture(r, CoolTime_00);		
				GUIUtility.RotateAroundPivot(-i*5, v);
			}
		}
	}

	DoWindow(RenderRect);

	// The battery counters sit 81 pixels left of the panel and 85 from the screen bottom, with
	// their numbers offset 12 right and 8 down; the weapon counter is placed 35 pixels lower.
	RenderRect.x -= 81;
	
	RenderRect.y = Screen.height - 85;
	
	RenderRect.width = 76;
	RenderRect.height = 29;

	RenderRect2 = RenderRect;
	RenderRect2.x += 12f;
	RenderRect2.y += 8f;

	if(ownstatus.iBatteryNano > 0)
	{
		if(ownstatus.iBatteryNano < 100)
		{
			GUI.color = BatteryColor;
		}
		else
			GUI.color = Color.white;

		GUI.DrawTexture (RenderRect, PotionCount); 
		// Padded to four digits, so 42 shows as 0042.
		GUI.Label(RenderRect2, ownstatus.iBatteryNano.ToString("0000"), MenuCenterBox3);

		GUI.color = Color.white;
	}

	RenderRect.y += 35f;
	RenderRect2.y += 35f;

	if(ownstatus.iBatteryWpn > 0)
	{
		if(ownstatus.iBatteryWpn < 100)
		{
			GUI.color = BatteryColor;
		}
		else
			GUI.color = Color.white;

		GUI.DrawTexture (RenderRect, BoostCount); 
		GUI.Label(RenderRect2, ownstatus.iBatteryWpn.ToString("0000"), MenuCenterBox3);

		GUI.color = Color.white;
	}
}

Rect RenderRect;
Rect RenderRect2;
Rect nnRect;

/// <summary>
/// Draws inside a group at nRect, so every slot rect is relative to the panel, and the background
/// is moved down 64 pixels. Slots with a nano icon get a gumball, style back, icon, stamina bar and
/// style icon, slots with a skill icon get the cooldown sweep, and all three get a slot frame.
/// </summary>
void DoWindow(Rect nRect)
{
	GUI.BeginGroup(nRect);

	Rect rr = WindowRect;
	rr.y += 64;
	GUI.DrawTexture (rr, backTexture); 

	for(int i = 0 ; i < 3 ; i++)
	{
		if(NanoIcon[i])
		{
			if(GumBallEnabled[i])
				GUI.DrawTexture (GumBallRect[i], ABCGumBall[nanostyle[i]]); 

			GUI.DrawTexture (ABCBackRect[i], ABCBack[nanostyle[i]]); 

			// Below 20 percent stamina, outside the active slot, the icon is drawn in a group
			// covering the lower ft pixels of the slot, and ft shrinks to 24 at zero; with height
			// 64 and 0.1 left, ft is 24 + 40*0.5 = 44, so the group starts 20 pixels down and the
			// full-height icon is clipped at 44.
			if(nanoStaminaRemain[i] < 0.2f && i != status.iCurActiveNanoSlot)
			{
				nnRect = NanoRect[i];

				float ft = 24f + (nnRect.height - 24f)*nanoStaminaRemain[i]/0.2f;

				nnRect.y += nnRect.height - ft;
				nnRect.height = ft;

				GUI.BeginGroup(nnRect);
				nnRect.x = 0;
				nnRect.y = 0;
				nnRect.height = NanoRect[i].height;
				
				GUI.Label (nnRect, NanoIcon[i]); 

				GUI.EndGroup();
			}
			else
			{
				GUI.Label (NanoRect[i], NanoIcon[i]);
			}
			
		// The bar is a 42 by 6 frame placed 14 pixels right of and 3 above the slot, filled to 40
		// times the ratio inside a 1-pixel inset; 0.5 left fills 20 pixels.
		if(i != status.iCurActiveNanoSlot && nanoStaminaRemain[i] < 0.99f)
			{
				nnRect = NanoRect[i];

				nnRect.x += 14f;
				nnRect.y -= 3f;
				nnRect.width = 42f;
				nnRect.height = 6f;

				GUI.DrawTexture (nnRect, NanoSBar); 

				nnRect.width = 40f*nanoStaminaRemain[i];
				
				nnRect.x += 1f;
				nnRect.y += 1f;
				nnRect.height = 4f;
				
				GUI.DrawTexture (nnRect, R_Bar); 
			}

			// Drawn after the icon and the bar, so the style back and style icon lie on top of
			// them.
			GUI.DrawTexture (ABCBackRect[i], ABCBack[nanostyle[i]]); 
			GUI.DrawTexture (ABCIconRect[i], ABCIcon[nanostyle[i]]); 
		}

		if(SkillIcon[i])
		{
			GUI.DrawTexture (SkillRect[i], SkillBack); 
			GUI.DrawTexture (SkillRect[i], SkillIcon[i]); 

			if(ActiveSkill[i] && GameCondition.IsCoolTime(6+i))
			{
				float ff = Time.time - GameCondition.GetCoolTime(6+i);
				float fm = GameCondition.GetCoolTimeMax(6+i);
				
				ff = fm - ff;
				
				// The cooldown start time and length are turned into the seconds left, then the
				// dash sweep method above is applied to the skill slot's cooldown index 6+i, split
				// into eighths (45-degree sectors).
				int idx = Mathf.Min(7, Mathf.FloorToInt(ff*8/fm)) - 1;
				// A 10-second cooldown with 5 seconds left gives idx 3, an 180 and idx2 45, so
				// CoolTime[4] is drawn turned by 0 degrees, with CoolTime[3] over it.
				float an =  ff*360/fm;
				float idx2 = an - idx * 45;
				
				Rect r = SkillRect[i];
				
				r.x -= 1f;
				
				if( an >45 && idx >=0 )
				{
					Vector2 v = new Vector2(r.x+r.width*.5f, r.y+r.height*.5f);
					
					GUIUtility.RotateAroundPivot(idx2 - 45f, v);
					GUI.DrawTexture(r, CoolTime[Mathf.Min(6, idx+1)]);		
					
					GUIUtility.RotateAroundPivot(-(idx2 - 45f), v);
					GUI.DrawTexture(r, CoolTime[Mathf.Max(1,idx)]);		
					
				}
				else
				{
					Vector2 v = new Vector2(r.x+r.width*.5f, r.y+r.height*.5f);
					int cnt = Mathf.FloorToInt(idx2/5f);
					for(int j = 0; j < cnt ; j++)
					{
						
						GUIUtility.RotateAroundPivot(j*5, v);
						GUI.DrawTexture(r, CoolTime_00);		
						GUIUtility.RotateAroundPivot(-j*5, v);
					}
				}

			}
		}

		GUI.DrawTexture (SlotIconRect[i], SlotIcon[i]); 
	}

	GUI.EndGroup();

}

/// <summary>
/// A value of -1 clears the gumball on all three slots; any other value enables one slot and must
/// be 0 to 2.
/// </summary>
public void SetNanoGumBallEffect(int iSlotNum)
{
	if(iSlotNum == -1)
	{
		GumBallEnabled[0] = false;
		GumBallEnabled[1] = false;
		GumBallEnabled[2] = false;
	}
	else
	{
		GumBallEnabled[iSlotNum] = true;
	}
}
}
