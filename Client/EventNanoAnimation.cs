/*
 * Drives the animation of a nano model attached under this object. SetModel takes a new model
 * transform and destroys any previous one. It hooks the model's AnimationEventHandler back to
 * EndAnimation, IsStand and IsNano, and fetches the animation table through a cnEvent request.
 * Each public action method records a mode in iCurMode and the clip name in strCurName, then
 * cross-fades to that clip. When a clip's end event arrives, EndAnimation matches it against
 * strCurName and picks the next clip from the mode, so chains like call to skill to stand, or
 * discharge to withdraw to destruction, run without further calls.
 */
using UnityEngine;
using System.Collections;

public class EventNanoAnimation : MonoBehaviour 
{
    /// <summary>
    /// Filled by SetModel from the cnEvent reply; SetEmote(int) reads nano sequence names from it.
    /// </summary>
    AnimationTableScript	aniscript;
    /// <summary>
    /// Effect ID spawned at this object's position by Hide and when a discharge clip ends.
    /// </summary>
    public int iHideEffect = 10;

    /// <summary>
    /// These values are what iCurMode, iPassiveSkill and iSkillAni hold as ints; Skill and
    /// EndAnimation compare against them.
    /// </summary>
    public enum eAniMode
    {
        None = 0,
        Stand = 1,
        Call = 2,
        Discharge = 3,
        Casting = 4,
        Happy = 5,
        Sad = 6,
        Win = 7,
        Lose = 8,
        Tie = 9,
        Withdraw = 10,
        Skill1 = 11,
        Skill2 = 12,
        Skill3 = 13,
        Emote = 14,
    }

	/// <summary>
	/// The one model currently driven; SetModel destroys the old GameObject when it replaces it,
	/// and every action method returns early while it is null.
	/// </summary>
	private Transform pModel;
    /// <summary>
    /// Name of the clip last started; EndAnimation ignores end events from any other clip by
    /// comparing against this.
    /// </summary>
    private string strCurName;
    /// <summary>
    /// Returned unchanged by IsStand to the model's event handler.
    /// </summary>
    public bool bVODisable = true;
    public int iCurMode;
    /// <summary>
    /// Skill mode to play after a call clip ends; EndAnimation resets it to 0 afterwards, so it
    /// fires once per call.
    /// </summary>
    public int iPassiveSkill;
    /// <summary>
    /// Chooses which skill clip Skill plays; any value other than Skill1 to Skill3 makes Skill do
    /// nothing.
    /// </summary>
    public int iSkillAni;
    
    void SetModel(Transform tr)
    {
        // The old model is destroyed before the new one is taken, so only one model is animated at
        // a time.
        if (pModel != null)
        {
            Destroy(pModel.gameObject);
        }

        pModel = tr;

        // The handler is added if missing, then looked up again so the delegates below can be
        // wired onto it.
        AnimationEventHandler e = pModel.GetComponent( typeof(AnimationEventHandler) ) as AnimationEventHandler;
        if (e == null)
        {
            pModel.gameObject.AddComponent("AnimationEventHandler");
            e = pModel.GetComponent(typeof(AnimationEventHandler)) as AnimationEventHandler;;
        }

        // These delegates route the model's clip events back into this component; EndAnimation is
        // what advances the animation chain.
        e.pEndAnimation = new AnimationEventHandler.delEndAnimation(EndAnimation);
        e.pIsStand = new AnimationEventHandler.CheckCurrentAnimation(IsStand);
        e.pIsNano = new AnimationEventHandler.CheckCurrentAnimation(IsNano);

		Logger.Log("Nano SetModel");
		// Every clip is set to loop, so a clip keeps playing until EndAnimation or another action
		// method changes it.
		for (IEnumerator enumerator = pModel.animation.GetEnumerator(); enumerator.MoveNext(); )
		{
			AnimationState animationState = (AnimationState)enumerator.Current;
			animationState.wrapMode = WrapMode.Loop;
		}
		cnEvent Event = new cnEvent(
			1,// Action to request item info
			0 // Virtual ID of AnimationTable
			);

		// Index of data we want
		Event[0] = 0; // AnimationTable
		cnEvent.SendEvent(Event); // Send the event
		// The reply comes back in the same slot the request index was written to, so Event[0] is
		// read after SendEvent.
		aniscript = (AnimationTableScript)Event[0];
	}

    bool IsStand()
    {
        return bVODisable;
    }

    bool IsNano()
    {
        return true;
    }

	// Use this for initialization
	void Start () 
	{
	}

	public void SetStandMotion()
	{
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Stand;

        string szName = "";

        // Random.Range with ints excludes the upper bound, so this picks stand1, stand2 or stand3
        // with equal chance.
        szName = "stand" + UnityEngine.Random.Range(1, 4);
        if (szName == "stand3")
        {
            if (strCurName == szName)
            {
                strCurName = szName;
            }
            else
            {
                strCurName = szName;
            }
        }
        else
        {
            strCurName = szName;
        }

        // If the model lacks the chosen clip, for example stand3, it falls back to stand1.
        if (pModel && pModel.animation[strCurName] == null)
        {
            strCurName = "stand1";
        }
        
        pModel.animation.CrossFade(strCurName, 0.1f);
	}

    /// <summary>
    /// Starts a discharge; when it ends, EndAnimation spawns the hide effect, plays withdraw and
    /// then destroys this object.
    /// </summary>
    public void Discharge()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Discharge;
        strCurName = "discharge";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

    /// <summary>
    /// Removes the nano at once with the hide effect, skipping the discharge and withdraw clips.
    /// </summary>
    public void Hide()
    {
        EffectController.InstantiateEffect(iHideEffect, transform.position, transform.rotation);
        // Destroy object
        Destroy(gameObject);
    }

    public void Tie()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Tie;
        strCurName = "tie";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

    public void Win()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Win;
        strCurName = "win";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

    public void Lose()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Lose;
        strCurName = "lose";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

    public void Skill()
    {
        if (pModel == null)
        {
            return;
        }

        if (iSkillAni == (int)eAniMode.Skill1)
        {
            Skill1();
        }
        else if (iSkillAni == (int)eAniMode.Skill2)
        {
            Skill2();
        }
        else if (iSkillAni == (int)eAniMode.Skill3)
        {
            Skill3();
        }
    }

    public void Skill1()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Skill1;
        strCurName = "skill1";
        pModel.animation.CrossFade(strCurName, 0.1f);
        Logger.Log("Nano SkillMotion : " + strCurName);
    }

    public void Skill2()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Skill2;
        strCurName = "skill2";
        pModel.animation.CrossFade(strCurName, 0.1f);

        Logger.Log("Nano SkillMotion : " + strCurName);
    }

    public void Skill3()
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Skill3;
        strCurName = "skill3";
        pModel.animation.CrossFade(strCurName, 0.1f);

        Logger.Log("Nano SkillMotion : " + strCurName);
    }

    /// <summary>
    /// The index selects a row of the animation table's nano data; emotes blend over 0.3 seconds,
    /// slower than the 0.1 used by other actions.
    /// </summary>
    public void SetEmote(int iAni)
    {
        if (pModel == null)
        {
            return;
        }

        iCurMode = (int)eAniMode.Emote;
        strCurName = aniscript.m_pNanoData[iAni].m_szSequenceName;
        pModel.animation.CrossFade(strCurName, 0.3f);
    }

	/// <summary>
	/// Takes the clip name directly; when it ends, EndAnimation repeats dance1 to dance5 and
	/// returns to stand after any other name.
	/// </summary>
	public void SetEmote( string name )
	{
		if (pModel == null)
		{
			return;
		}
		
		iCurMode = (int)eAniMode.Emote;
		strCurName = name;
		pModel.animation.CrossFade(strCurName, 0.3f);
	}

    public void Sad()
    {
        if (pModel == null)
        {
            return;
        }
        
        iCurMode = (int)eAniMode.Sad;
        strCurName = "sad";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

    public void Happy()
    {
        if (pModel == null)
        {
            return;
        }
        
        iCurMode = (int)eAniMode.Happy;
        strCurName = "happy";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

    public void Call()
    {
        if (pModel == null)
        {
            return;
        }
        
        iCurMode = (int)eAniMode.Call;
        strCurName = "call";
        pModel.animation.CrossFade(strCurName, 0.1f);
    }

	// Update is called once per frame
	void Update () 
	{
	}

    void EndAnimation(AnimationEvent aniEvent)
    {
        // Event clip names may carry extra words after a space; only the first word is compared,
        // so an end event from a clip that is no longer current is ignored.
        string[] strnames = aniEvent.animationState.name.Split(' ');

        if (strnames[0].Equals(strCurName))
        {
            // The next step is chosen from the mode that was running when the clip ended.
            switch (iCurMode)
            {
                case (int)eAniMode.Stand:
                    SetStandMotion();
                    break;

                case (int)eAniMode.Call:
                {
                    // A pending passive skill, for example iPassiveSkill = 12, plays skill2 right
                    // after the call; with none pending the nano goes back to stand.
                    if (iPassiveSkill == (int)eAniMode.Skill1)
                    {
                        Skill1();
                    }
                    else if (iPassiveSkill == (int)eAniMode.Skill2)
                    {
                        Skill2();
                    }
                    else if (iPassiveSkill == (int)eAniMode.Skill3)
                    {
                        Skill3();
                    }
                    else
                    {
                        SetStandMotion();
                    }

                    iPassiveSkill = 0;
                }
                break;

                case (int)eAniMode.Discharge:
                    EffectController.InstantiateEffect(iHideEffect, transform.position, transform.rotation);
                    
                    // The mode switches to withdraw before its clip plays, so the next end event
                    // reaches the Withdraw case and destroys the object.
                    iCurMode = (int)eAniMode.Withdraw;
                    strCurName = "withdraw";

                    pModel.animation.CrossFade(strCurName);
                    break;

                case (int)eAniMode.Withdraw:
                    Destroy(gameObject);
                    break;

                case (int)eAniMode.Casting:
                case (int)eAniMode.Sad:
                    {
                        // Casting and sad replay their own clip instead of returning to stand.
                        pModel.animation.CrossFade(strCurName);
                    }
                    break;

                case (int)eAniMode.Emote:
                    {
                        switch (strCurName)
                        {
                            case "dance1":
                            case "dance2":
                            case "dance3":
                            case "dance4":
                            case "dance5":
                                // Dance emotes restart with Play rather than a blend; any other
                                // emote ends in a stand.
                                pModel.animation.Play(strCurName);
                                break;

                            default:
                                SetStandMotion();
                                break;
                        }
                    }
                    break;
                // Every other mode, such as win, lose, tie, happy and the skills, returns to a
                // random stand.
                default:
                    SetStandMotion();
                    break;
            }
        }
    }
}
