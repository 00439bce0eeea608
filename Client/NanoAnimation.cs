/*
 * Drives a legacy Unity Animation on a swappable child model, tracking the clip now playing and a
 * mode, and chains clips when the model's AnimationEventHandler reports a clip's end. SetModel
 * must run first: it replaces any earlier model, makes every clip loop, loads the animation table
 * and wires the handler's callbacks back into this component. Most public methods cross-fade to
 * one named clip and record its mode, and EndAnimation then picks the follow-up by mode. Health
 * below 20% turns idle into the discharge clip and blocks dance emotes.
 */
using UnityEngine;

	
public class NanoAnimation : MonoBehaviour
{
	/// <summary>
	/// Stored as an int in iCurMode; EndAnimation switches on these values to choose what follows a
	/// finished clip.
	/// </summary>
	public enum eAniMode
	{
		None = 0,
		Stand,
		Call,
		Discharge,
		Casting,
		Happy,
		Sad,
		Win,
		Lose,
		Tie,
		Withdraw,
		Skill1,
		Skill2,
		Skill3,
		Emote,
		SkillSpecial,
	}
	AnimationTableScript	aniscript;
	public Transform		pModel;
	/// <summary>
	/// Clip last started; EndAnimation ignores end events whose state name, up to the first space,
	/// differs from it.
	/// </summary>
	public string			strCurName;
	public int				iCurMode;
	/// <summary>
	/// Read once when a Call clip ends: 11, 12 and 13 select Skill1, Skill2 and Skill3, anything
	/// else returns to stand, and it is then reset to 0.
	/// </summary>
	public int				iPassiveSkill;
	/// <summary>
	/// Skill() maps 11, 12 and 13 to Skill1 to Skill3; other values start nothing.
	/// </summary>
	public int				iSkillAni;
	public int				iHideEffect = 10;
	NanoMoveController		move;
	/// <summary>
	/// Set when idle first switches to the discharge clip, making IsStand return false until the
	/// next SetStandMotion call.
	/// </summary>
	bool					bForcesound	= false;
	
	//	Set Referance
	//--------------------------------------------------------------------------------
	public void	SetModel( Transform tr )
	{
		// Only one model is kept, so the previous one is destroyed before the new one is taken.
		if( pModel != null )
		{
			Destroy( pModel.gameObject );
		}
		
		pModel	= tr;
		AnimationEventHandler handler	= pModel.GetComponent( typeof( AnimationEventHandler ) ) as AnimationEventHandler;
		if( handler == null )
		{
			handler = pModel.gameObject.AddComponent( "AnimationEventHandler" ) as AnimationEventHandler;
			handler = pModel.GetComponent( typeof( AnimationEventHandler ) ) as AnimationEventHandler;
		}
		handler.pEndAnimation		= EndAnimation;
		handler.pIsStand			= IsStand;
		handler.pIsNano				= IsNano;

		Logger.Log( "Nano SetModel" );
		// Every clip is set to loop, so leaving a clip is left to these methods and EndAnimation.
		foreach( AnimationState state in pModel.animation )
		{
			state.wrapMode = WrapMode.Loop;
		}		

		// SetEmote indexes this table, so it needs SetModel to have run.
		aniscript = (AnimationTableScript)TableContainer.GetTable(0);

		if( handler != null )
		{
			handler.pPlayCharacterEffectPriority = ReceivePlayCharacterEffectPriority;
		}
	}
	/// <summary>
	/// True only in Stand mode without bForcesound, and then 19 times in 20: Random.Range(0, 20)
	/// yields 0 to 19 and only 1 gives false.
	/// </summary>
	bool	IsStand()
	{
		if( iCurMode == (int)eAniMode.Stand )
		{
			if( bForcesound )
			{
				return false;
			}
			if( UnityEngine.Random.Range( 0, 20 ) != 1 )
			{
				return true;
			}
		}
		return false;
	}

	bool	IsNano()
	{
		return true;
	}
	void Start()
	{
		move = GetComponent( typeof( NanoMoveController ) ) as NanoMoveController;
	}
	//	Set Animation
	//--------------------------------------------------------------------------------
	public void	SetStandMotion()
	{
		if( pModel == null )
		{
			return;
		}
		
		iCurMode	= (int)eAniMode.Stand;
		bForcesound	= false;
		Status st = GetComponent( typeof( Status ) ) as Status;
		// Example: 15 of 100 HP gives 0.15, below 0.2, so the discharge clip plays while the mode
		// stays Stand.
		if( st != null && ( (float)st.iCurHP / (float)st.iMaxHP ) < 0.2f )
		{
			// bForcesound is set only on entering discharge from another clip, not when discharge
			// repeats.
			if( strCurName != "discharge" )
			{
				bForcesound = true;
			}
			strCurName = "discharge";
		}
		else
		{
			string strNext	= "";
			// The int overload excludes the upper bound, so this draws stand1, stand2 or stand3.
			strNext		= "stand" + UnityEngine.Random.Range( 1, 4 );
			if( strNext == "stand3" && strCurName == strNext )
			{
				strCurName = strNext;
			}
			else
			{
				strCurName = strNext;
			}
			
			// Falls back to stand1 when the model lacks the drawn clip.
			if( pModel && pModel.animation[ strCurName ] == null )
			{
				strCurName	= "stand1";
			}
		}
		pModel.animation.CrossFade( strCurName, 0.1f );
	}
	
	public void Discharge()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Discharge;
		strCurName	= "discharge";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}
	
	public void Withdraw()
	{
		if( move )
		{
			// The hide effect is spawned even when no model is set.
			move.StartCoroutine( move.LoadEffectPriority( iHideEffect, transform.position, transform.rotation, 1f, null, move.m_iPriority ) );
		}
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Withdraw;
		strCurName	= "withdraw";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}

	public void Hide()
	{
		Destroy( gameObject );
	}

	public void Tie()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Tie;
		strCurName	= "tie";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}	
	
	public void Win()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Win;
		strCurName	= "win";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}	
	
	public void Lose()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Lose;
		strCurName	= "lose";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}	

	public void Skill()
	{
		if( pModel == null )
		{
			return;
		}
		if( iSkillAni == 11 )
		{
			Skill1();
		}
		else if( iSkillAni == 12 )
		{
			Skill2();
		}
		else if( iSkillAni == 13 )
		{
			Skill3();
		}
	}
	
	public void Skill1()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Skill1;
		strCurName	= "skill1";
		pModel.animation.CrossFade( strCurName, 0.1f );
		Logger.Log( "Nano SkillMotion : " + strCurName );

	}
	
	public void Skill2()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Skill2;
		strCurName	= "skill2";
		pModel.animation.CrossFade( strCurName, 0.1f );
		Logger.Log( "Nano SkillMotion : " + strCurName );
	}
	
	public void Skill3()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Skill3;
		strCurName	= "skill3";
		pModel.animation.CrossFade( strCurName, 0.1f );
		Logger.Log( "Nano SkillMotion : " + strCurName );
	}

	public void SetEmote( int iAni )
	{
		if( pModel == null )
		{
			return;
		}
		Status st = GetComponent( typeof( Status ) ) as Status;
		// Dance emotes are refused below 20% HP; other sequences play regardless.
		switch(aniscript.m_pNanoData[iAni].m_szSequenceName)
		{
		case "dance1":
		case "dance2":
		case "dance3":
		case "dance4":
		case "dance5":
			if (st != null && ((float)st.iCurHP / (float)st.iMaxHP) < 0.2f)
			{
				return;
			}
			
			break;
		}

		iCurMode	= (int)eAniMode.Emote;
		strCurName	= aniscript.m_pNanoData[iAni].m_szSequenceName;
		// Emotes blend over 0.3 seconds, longer than the 0.1 used elsewhere.
		pModel.animation.CrossFade( strCurName, 0.3f );
	}
	
	public void	Sad()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Sad;
		strCurName	= "sad";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}
	
	public void	Happy()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Happy;
		strCurName	= "happy";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}
	public void	Call()
	{
		if( pModel == null )
		{
			return;
		}
		iCurMode	= (int)eAniMode.Call;
		strCurName	= "call";
		pModel.animation.CrossFade( strCurName, 0.1f );
	}
	void Update()
	{
	}
	void EndAnimation( AnimationEvent aniEvent )
	{
		// Only the first space-separated token of the state name is compared, so an end event from
		// a clip already replaced does nothing.
		string[] anistrList = aniEvent.animationState.name.Split( ' ' );
		if( anistrList[0].Equals( strCurName ) )
		{
			switch( iCurMode )
			{
				case (int)eAniMode.Stand :
				{
					SetStandMotion();
					break;
				}
				case (int)eAniMode.Call:
				{
					if( iPassiveSkill == 11 )
					{
						Skill1();
					}
					else if( iPassiveSkill == 12 )
					{
						Skill2();
					}
					else if( iPassiveSkill == 13 )
					{
						Skill3();
					}
					else
					{
						SetStandMotion();
					}
					iPassiveSkill	= 0;
					break;
				}
				case (int)eAniMode.Discharge:
				{
					if( move )
					{
						move.StartCoroutine( move.LoadEffectPriority( iHideEffect, transform.position, transform.rotation, 1f, null, move.m_iPriority ) );
					}
					// A finished discharge moves on to withdraw with the hide effect; the withdraw
					// clip's own end then destroys the object.
					iCurMode	= (int)eAniMode.Withdraw;
					strCurName	= "withdraw";
					pModel.animation.CrossFade( strCurName );
					break;
				}
				case (int)eAniMode.Withdraw:
				{
					Destroy( gameObject );
					break;
				}
				case (int)eAniMode.Casting:
				case (int)eAniMode.Sad:
				{
					// Casting and Sad restart the same clip instead of returning to stand.
					pModel.animation.CrossFade( strCurName );
					break;
				}
				case (int)eAniMode.Emote:
				{
					// Dances replay; any other emote returns to stand.
					switch( strCurName )
					{
						case "dance1":
						case "dance2":
						case "dance3":
						case "dance4":
						case "dance5":
						{
							pModel.animation.Play( strCurName );
							break;
						}
						default :
						{
							SetStandMotion();
							break;
						}
					}
					Status st = GetComponent( typeof( Status ) ) as Status;
					// Even a replaying dance is cut back to stand, which shows discharge, once HP
					// drops below 20%.
					if( st != null && ( (float)st.iCurHP / (float)st.iMaxHP ) < 0.2f )
					{
						SetStandMotion();
					}
					break;
				}
				case (int)eAniMode.SkillSpecial :
				{
					SetStandMotion();
					// After a special skill clip ends, the main frame is told through a NanoAniEnd
					// event.
					cnEvent ev	= new cnEvent( (int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)CnEquip.FuncType.NanoAniEnd );
					cnEvent.SendEvent( ev );
					break;
				}
				default :
				{
					SetStandMotion();
					break;
				}
			}
		}
	}

	public void ReceivePlayCharacterEffectPriority( int id, Transform pRoot, Quaternion q )
	{
		if( move )
		{
			// The effect is placed at pRoot's position and rotation with the mover's current
			// priority.
			move.StartCoroutine( move.LoadEffectPriority( id, pRoot.position, pRoot.rotation, 1f, null, move.m_iPriority ) );
		}
	}

	/// <summary>
	/// iSkill 1 to 3 picks a skill clip; any other value still sets SkillSpecial mode but starts no
	/// clip.
	/// </summary>
	public void SkillSpecial(int iSkill)
	{
		if( pModel == null )
		{
			return;
		}
		
		Logger.Log( "SkillSpecial " + iSkill );
		iCurMode	= (int)eAniMode.SkillSpecial;
		if( iSkill == 1 )
		{
				strCurName	= "skill1";
				pModel.animation.CrossFade( strCurName, 0.1f );
				Logger.Log( "Nano SkillMotion : " + strCurName );
		}
		else if( iSkill == 2 )
		{
				strCurName	= "skill2";
				pModel.animation.CrossFade( strCurName, 0.1f );
				Logger.Log( "Nano SkillMotion : " + strCurName );
		}
		else if( iSkill == 3 )
		{
				strCurName	= "skill3";
				pModel.animation.CrossFade( strCurName, 0.1f );
				Logger.Log( "Nano SkillMotion : " + strCurName );
		}
	}
}
