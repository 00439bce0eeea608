/*
 * Drives an NPC model's legacy Animation component on two tracks: a body track (iCurrentLowMode,
 * CurLowAniName) and an overlay track for melee and wound (iCurrentHighMode, CurHighAniName).
 * SetModel must run first: it binds the model, reads the NPC's table row, hooks EndAnimation and
 * IsStand into the model's AnimationEventHandler, sets layers and wrap modes by clip name, and
 * starts a stand. The public motion methods crossfade or play a clip and record its mode. When a
 * clip ends, EndAnimation reads that mode to pick the next clip: melee returns to ready, and
 * skills return to a random stand. Once the body mode is Death, most motion methods return early.
 */
using UnityEngine;

public class NpcAnimation : MonoBehaviour
{
    /// <summary>
    /// Set true by AttackMotion and cleared by AttackReady, which also runs when a melee body clip
    /// ends in EndAnimation.
    /// </summary>
    public bool bStandAttack = false; 

    Transform Model;
    /// <summary>
    /// Records whether the last move was a walk; StandMotion plays a random stand after a walk and
    /// the ready pose after a run.
    /// </summary>
    bool bOldWalk = true;

    /// <summary>
    /// Holds an eAniMode value as an int; Death here blocks most later body and overlay changes.
    /// </summary>
    int iCurrentLowMode=0;
    /// <summary>
    /// Mode of the overlay clip on the additive layers; None when no overlay is running.
    /// </summary>
    int iCurrentHighMode=0;
    float fadeTime = 0.2f;

    bool bUpperAnimation=false;
    /// <summary>
    /// While true, StandMotion does nothing; the paths that play "ready" set it, and every
    /// PlayCrossFade clears it.
    /// </summary>
    bool bReady = false;

    string CurLowAniName;
    string CurHighAniName;

    bool bHNpc = false;
    int iHNpcStand = 0;
    /// <summary>
    /// MeshNameElement row that supplies up to three stand clip names for NPCs flagged in the NPC
    /// table.
    /// </summary>
    MeshNameElement HNpcStandTable = null;

    private enum eAniMode
    {
        None = 0,
        Stand,
        Ready,
        Run,
        Melee,
        AttackReady,
        Range,
        Dodge,
        Death,
        Wound,
        CorrupAttack,
        Corrup_Ready,
        Mega_Ready,
        Skill_Ready,
        Skill0,
        Skill1,
        Skill2,
        Skill3,
        Emote,
        Max,
    }

    /// <summary>
    /// Last state passed to PlayCrossFade; StandMotion and SetStandMotion read its name to decide
    /// whether a stand may replace it.
    /// </summary>
    AnimationState mainAniState;
    NpcMoveController movecontrol;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Records the target state before crossfading, so mainAniState follows the latest body clip;
    /// bReady is cleared even when no model is set.
    /// </summary>
    void PlayCrossFade(string aniName)
    {
        if (Model)
        {
            mainAniState = Model.animation[aniName];
            Model.animation.CrossFade(aniName);
        }
        bReady = false;
    }
    void PlayCrossFade(string aniName, float fadeTime)
    {
        if (Model)
        {
            mainAniState = Model.animation[aniName];
            Model.animation.CrossFade(aniName, fadeTime);
        }
        bReady = false;
    }
	
	void PlayAnimation(string aniName)
	{
		if(Model)
		{
			Model.animation.Play(aniName);
		}
	}
    void CrossFadeQueued(string AniName, float fadeLength, QueueMode mode)
    {
        if (Model)
        {
            Model.animation.CrossFadeQueued(AniName, fadeLength, mode);
        }
    }
    /// <summary>
    /// Freezes the current body clip by setting its playback speed to zero.
    /// </summary>
    void Pause()
    {
        if (Model)
        {
            Model.animation[CurLowAniName].speed = 0;
        }
    }
	
	/// <summary>
	/// Classifies every state by a case-sensitive substring of its name, and the first match wins.
	/// Example: "melee2" becomes additive on layer 102 with weight 1 and plays once, so it overlays
	/// the body clip instead of replacing it, while "stand1" matches nothing and loops.
	/// </summary>
	public void MakeUperLayer()
	{
        if (Model == null)
            return;
		foreach( AnimationState next_state in Model.animation)
		{
			if(next_state.name.IndexOf("upper",0)>=0){
				next_state.layer = 100;
			}else if(next_state.name.IndexOf("event" )>=0 ){
				next_state.wrapMode = WrapMode.Loop;
			}else if(next_state.name.IndexOf("melee" ,0)>=0 ){
				next_state.blendMode = AnimationBlendMode.Additive;
				next_state.layer = 102;
				next_state.weight = 1;
				next_state.wrapMode = WrapMode.Once;
			}else if(next_state.name.IndexOf("wound" ,0)>=0 ){
				next_state.blendMode = AnimationBlendMode.Additive;
				next_state.layer = 104;
				next_state.weight = 1;
				next_state.wrapMode = WrapMode.Once;
			}else if(next_state.name.IndexOf("death" ,0)>=0 ){
				next_state.wrapMode = WrapMode.Once;
			}else if(next_state.name.IndexOf("height" ,0)>=0 || next_state.name.IndexOf("shape" ,0)>=0 ){
				next_state.wrapMode = WrapMode.Once;
			}else if (next_state.name.IndexOf("in_make_out", 0) >= 0){
                next_state.wrapMode = WrapMode.Once;
            }else{	
				next_state.wrapMode = WrapMode.Loop;
			}
		}
    }


    /// <summary>
    /// When true, IsStand always reports true.
    /// </summary>
    bool bMuteFlag = false;
    /// <summary>
    /// Binds the model and prepares it; every motion method needs Model, so this must run before
    /// any motion can play.
    /// </summary>
    public void SetModel(Transform tr)
    {
        Model = tr;
        GameObject go = tr.gameObject;

        Status setus = GetComponent(typeof(Status)) as Status;
        if(setus)
        {
            // Reads this NPC's row from table 10 using the Status table id; a nonzero m_iHNpc
            // enables the alternate stand set, and bHNpc is never reset once it is set.
            NpcTableScript table = (NpcTableScript)TableContainer.GetTable(10);
            NpcTableElement element = (NpcTableElement)table.GetAt(0, setus.iTableID);
            if (element.m_iHNpc != 0)
            {
                bHNpc = true;
            }
            if (bHNpc)
            {
                iHNpcStand = element.m_iMesh;
                if (iHNpcStand > 0)
                {
                    // Sheet 2 of the same table, looked up by mesh id, gives the row that names
                    // the alternate stand clips.
                    HNpcStandTable = (MeshNameElement)table.GetAt(2, iHNpcStand);
                    
                }
                if (HNpcStandTable == null)
                {
                    Logger.Log("hnpc " + iHNpcStand + " " + element.m_iHNpc);
                }
                else
                {
                    Logger.Log("hnpc not null " + iHNpcStand + " " + element.m_iHNpc);
                }
            }
        }
        

        // The handler is added when missing, and both branches install the same two callbacks.
        AnimationEventHandler eventCom = go.GetComponent(typeof(AnimationEventHandler)) as AnimationEventHandler;
        if (eventCom != null)
        {
            eventCom.pEndAnimation = EndAnimation;
            eventCom.pIsStand = IsStand;
        }
        else
        {
            eventCom = go.AddComponent(typeof(AnimationEventHandler)) as AnimationEventHandler;
            eventCom.pEndAnimation = EndAnimation;
            eventCom.pIsStand = IsStand;
        }
        // Layers and wrap modes must be set before the first clip plays.
        MakeUperLayer();

        movecontrol = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
        if (movecontrol)
        {
            // Only states named exactly "walk" or "run" take the speeds from the move controller's
            // table.
            foreach (AnimationState next_state in Model.animation)
            {
                if (next_state.name == "walk")
                    next_state.speed = movecontrol.pTable.m_fWalkAnimationSpeed;
                else if (next_state.name == "run")
                    next_state.speed = movecontrol.pTable.m_fRunAnimationSpeed;
            }
        }
        


        // If an emote was forced before any model was set, ForceAnimation still recorded its name
        // and mode; it is replayed here with the same settings, and otherwise the model starts
        // with a stand.
        if (iCurrentLowMode == (int)eAniMode.Emote)
        {
            Model.animation[CurLowAniName].blendMode = AnimationBlendMode.Blend;
            Model.animation[CurLowAniName].layer = 1;
            if (CurLowAniName.IndexOf("death", 0) >= 0)
            {
                Model.animation[CurLowAniName].wrapMode = WrapMode.Once;
            }
            else
            {
                Model.animation[CurLowAniName].wrapMode = WrapMode.Loop;
            }
            PlayAnimation(CurLowAniName);
        }
        else
        {
            StandMotion();
        }
    }
    

    /// <summary>
    /// Plays a named clip as an emote on layer 1, looping it unless the name contains "death".
    /// Emote mode makes MoveMotion and StandMotion ignore requests until ForceStandMotion or
    /// another body motion replaces it.
    /// </summary>
    public void ForceAnimation(string name)
    {        
        if (iCurrentLowMode == (int)eAniMode.Death)
        {
            return;
        }

        iCurrentLowMode = (int)eAniMode.Emote;
        CurLowAniName = name;
        if (Model)
        {
            Model.animation[name].blendMode = AnimationBlendMode.Blend;
            Model.animation[name].layer = 1;
            if (name.IndexOf("death", 0) >= 0)
            {
                Model.animation[name].wrapMode = WrapMode.Once;
            }
            else
            {
                Model.animation[name].wrapMode = WrapMode.Loop;
            }
        }
        PlayCrossFade(CurLowAniName);
    }

    /// <summary>
    /// Same as ForceAnimation, but the clip plays once whatever its name.
    /// </summary>
    public void ForceAnimationOnce(string name)
    {
        if (iCurrentLowMode == (int)eAniMode.Death)
        {
            return;
        }

        iCurrentLowMode = (int)eAniMode.Emote;
        CurLowAniName = name;
        if (Model)
        {
            Model.animation[name].blendMode = AnimationBlendMode.Blend;
            Model.animation[name].layer = 1;
            if (name.IndexOf("death", 0) >= 0)
            {
                Model.animation[name].wrapMode = WrapMode.Once;
            }
            else
            {
                Model.animation[name].wrapMode = WrapMode.Once;
            }
        }
        PlayCrossFade(CurLowAniName);
    }
    void SetMute(bool bFlag)
    {
        bMuteFlag = bFlag;
    }

    /// <summary>
    /// Callback for the event handler. It is true when muted; false during a tutorial event or
    /// while an overlay in a different mode runs; and true only while standing with the sound
    /// listener more than 10 units away.
    /// </summary>
    bool IsStand()
    {
        if (bMuteFlag) 
            return true;

        if (cntutorialscript.IsEvent())
            return false;
        
        if (iCurrentHighMode != (int)eAniMode.None &&	iCurrentLowMode != iCurrentHighMode)
        {
            return false;
        }

        if (iCurrentLowMode == (int)eAniMode.Stand)
        {
            if (Vector3.Distance(SoundUtil.GListenerPosition(), transform.position) > 10)
                return true;
        }

        return false;
    }

    /// <summary>
    /// When the model has no "readyspell" state, falls back to "ready" and sets bReady, so
    /// StandMotion cannot interrupt the pose.
    /// </summary>
    public void SkillReadyMotion()
    {
        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        if (Model == null)
            return;

        if (Model.animation["readyspell"] != null)
        {
            CurLowAniName = "readyspell";
            PlayCrossFade(CurLowAniName, fadeTime);
            iCurrentLowMode = (int)eAniMode.Skill_Ready;
        }
        else
        {
            CurLowAniName = "ready";
            PlayCrossFade(CurLowAniName, fadeTime);
            iCurrentLowMode = (int)eAniMode.Ready;
            bReady = true;
        }
    }

    /// <summary>
    /// Maps 0 to skill0, 1 to skill1, 2 to skill2 and 3 to skill3, and ignores any other value; the
    /// Skill*Motion methods have no Death check of their own.
    /// </summary>
    public void Skill(int iAni)
    {
        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        if (iAni == 0) MegaAttackMotion();
        else if (iAni == 1) Skill1Motion();
        else if (iAni == 2) Skill2Motion();
        else if (iAni == 3) SupportSkillMotion();
    }

    public void Skill1Motion()
    {
        CurLowAniName = "skill1";
        PlayCrossFade(CurLowAniName, fadeTime);
        iCurrentLowMode = (int)eAniMode.Skill1;
    }

    public void Skill2Motion()
    {
        CurLowAniName = "skill2";
        PlayCrossFade(CurLowAniName, fadeTime);
        iCurrentLowMode = (int)eAniMode.Skill2;
    }

    public void MegaAttackMotion()
    {
        CurLowAniName = "skill0";
        PlayCrossFade(CurLowAniName, fadeTime);
        iCurrentLowMode = (int)eAniMode.Skill0;
            
    }

    public void SupportSkillMotion()
    {
        CurLowAniName = "skill3";
        PlayCrossFade(CurLowAniName, fadeTime);
        iCurrentLowMode = (int)eAniMode.Skill3;
    }

    /// <summary>
    /// Has no Death check and sets bReady after the crossfade, because PlayCrossFade clears it.
    /// </summary>
    public void AttackReady()
    {
        bStandAttack = false;
        CurLowAniName = "ready";
        PlayCrossFade(CurLowAniName, fadeTime);
        iCurrentLowMode = (int)eAniMode.AttackReady;
        bReady = true;
    }

    public void MegaReadyMotion()
    {
        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        if (Model == null)
            return;

        if (Model.animation["megatak_readyspell"] != null)
        {
            CurLowAniName = "megatak_readyspell";
            PlayCrossFade(CurLowAniName, fadeTime);
            iCurrentLowMode = (int)eAniMode.Mega_Ready;
        }
        else
        {
            CurLowAniName = "ready";
            PlayCrossFade(CurLowAniName, fadeTime);
            iCurrentLowMode = (int)eAniMode.Ready;
            bReady = true;
        }
    }

    public void CorrupReadyMotion()
    {
        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        if (Model == null)
            return;

        if (Model.animation["corruptak_readyspell"] != null)
        {
            CurLowAniName = "corruptak_readyspell";
            PlayCrossFade(CurLowAniName, fadeTime);
            iCurrentLowMode = (int)eAniMode.Corrup_Ready;
        }
        else
        {
            CurLowAniName = "ready";
            PlayCrossFade(CurLowAniName, fadeTime);
            iCurrentLowMode = (int)eAniMode.Ready;
            bReady = true;
        }
    }


    public void CorruptAttackMotion()
    {
        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        CurLowAniName = "corruptak";
        PlayCrossFade(CurLowAniName, fadeTime);
        iCurrentLowMode = (int)eAniMode.CorrupAttack;
    }

    /// <summary>
    /// Starts walk or run only from Stand, Ready, AttackReady or None, so moving never cuts into
    /// attacks, skills or emotes. The mode becomes Run even when the model lacks the clip.
    /// </summary>
    public void MoveMotion(bool bWalk)
    {
        if (!Model) return;

        if ( iCurrentLowMode!=(int)eAniMode.Stand && 
            iCurrentLowMode!=(int)eAniMode.Ready && 
            iCurrentLowMode != (int)eAniMode.AttackReady && 
            iCurrentLowMode != (int)eAniMode.None )
        {
            return;
        }
        if (iCurrentLowMode == (int)eAniMode.Death || iCurrentLowMode == (int)eAniMode.Emote)
            return;

        if (bWalk) {
            CurLowAniName = "walk";
        }
        else {
            CurLowAniName = "run";
        }
        bOldWalk = bWalk;

        
        if (Model == null) return;
        if (Model.animation[CurLowAniName] != null)
        {
            PlayCrossFade(CurLowAniName);
        }
	    
        iCurrentLowMode = (int)eAniMode.Run;
    }

    /// <summary>
    /// Setting None lets StandMotion skip its check on mainAniState, but bReady can still block it.
    /// </summary>
    public void ForceStandMotion()
    {        
        iCurrentLowMode = (int)eAniMode.None;
        StandMotion();
    }


    /// <summary>
    /// Goes to stand only when the last crossfaded clip is a run or walk, or the mode is None.
    /// After a run (bOldWalk false) it shows the ready pose, and after a walk it picks a random
    /// stand.
    /// </summary>
    public void StandMotion()
    {
        if (!Model) return;

        if (bReady) {
            return;
        }

        if (mainAniState)
        {
            if (mainAniState.name.IndexOf("run") < 0 && mainAniState.name.IndexOf("walk") < 0 && iCurrentLowMode != (int)eAniMode.None)
                return;
        }

        if (iCurrentLowMode == (int)eAniMode.Death || iCurrentLowMode == (int)eAniMode.Emote)
            return;

        if (bOldWalk == false)
        {
            AttackReady();
        }
        else
        {
            SetStandMotion();
            iCurrentLowMode = (int)eAniMode.Stand;
        }
    }
    /// <summary>
    /// Splits iRandom from 0 to 99 into thirds: below 34 takes the first name, 34 to 66 the second,
    /// and 67 and above the third. The second and third fall back to the first when they equal the
    /// current clip. It returns true whenever the row exists, even if nothing played, so the caller
    /// skips the default stands.
    /// </summary>
    bool SetHNpcStandMotion(int iRandom)
    {
        if (iHNpcStand == 0) return false;
        if (HNpcStandTable == null) return false;

        if (iRandom < 34)
        {
            name = HNpcStandTable.m_pstrMMeshModelString;
        }
        else if (iRandom < 67)
        {
            name = HNpcStandTable.m_pstrMTextureString;
            if (name.Equals(CurLowAniName))
            {
                name = HNpcStandTable.m_pstrMMeshModelString;
            }
        }
        else
        {
            name = HNpcStandTable.m_pstrMTextureString2;
            if (name.Equals(CurLowAniName))
            {
                name = HNpcStandTable.m_pstrMMeshModelString;
            }
        }

        CurLowAniName = name;

        // A name the model lacks falls back to "stand1".
        if (Model.animation[CurLowAniName] == null)
        {
            CurLowAniName = "stand1";
        }
        if (Model.animation != null)
        {
            if (Model.animation[CurLowAniName])
            {                
                PlayCrossFade(CurLowAniName, 0.3f);
            }
        }
        return true;
    }
    void SetStandMotion()
    {
        if (!Model) return;
        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        if(mainAniState)
        if( mainAniState.name.IndexOf("death" )>=0 ){
            return;
        }

        // Random.Range with ints excludes the upper bound, giving 0 to 99. By default, 0 to 39
        // gives stand1 (40%), 40 to 69 stand2 (30%), 70 to 89 stand3 (20%) and 90 to 99 stand4
        // (10%); a repeat of stand2, stand3 or stand4 is turned into stand1.
        int iR = Random.Range(0, 100);
        string temp = "";

        if (SetHNpcStandMotion(iR) == false)
        {
            if (iR < 40)
            {
                temp = "stand1";
            }
            else if (iR < 70)
            {
                temp = "stand2";
                if (temp.Equals(CurLowAniName))
                {
                    temp = "stand1";
                }
            }
            else if (iR < 90)
            {
                temp = "stand3";
                if (temp.Equals(CurLowAniName))
                {
                    temp = "stand1";
                }
            }
            else
            {
                temp = "stand4";
                if (temp.Equals(CurLowAniName))
                {
                    temp = "stand1";
                }
            }
            CurLowAniName = temp;
            if (Model.animation[CurLowAniName] == null)
            {
                CurLowAniName = "stand1";
            }

            // For stand4 on NPCs whose team is not 1, a ray is cast downward from a point three
            // radii ahead and two heights up; the effect spawns at the ground point only when the
            // ray hits within twice the height plus 10.
            if (movecontrol)
            {
                if (movecontrol.pTable != null && movecontrol.pTable.m_iTeam != 1)
                {
                    if (CurLowAniName == "stand4")
                    {
                        Vector3 v = transform.position + transform.forward * (movecontrol.fRadius * 3)
                            + Vector3.up * (movecontrol.fHeight * 2);
                        RaycastHit hit;
                        int layerMask = -18177;
                        if (Physics.Raycast(v, Vector3.down, out hit, movecontrol.fHeight * 2 + 10, layerMask))
                        {
                            v.y = hit.point.y;
							AvatarUtil.MakeBullet(transform, v, 154, 2, 1);
                        }
                    }
                }
            }
            if (Model.animation != null)
            {
                if (Model.animation[CurLowAniName])
                {
                    PlayCrossFade(CurLowAniName, 0.3f);
                }
            }
        }

        // The mode becomes Stand even when the alternate path played nothing.
        iCurrentLowMode = (int)eAniMode.Stand;
    }

    /// <summary>
    /// Wound plays with Play on its additive layer and no crossfade, so the body clip keeps
    /// running; the overlay mode is set even when there is no "wound" state.
    /// </summary>
    public void DamageMotion()
    {
        if (!Model) return;

        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        iCurrentHighMode = (int)eAniMode.Wound;
        if (Model.animation["wound"] != null)
        {
            CurHighAniName = "wound";
            PlayAnimation(CurHighAniName);
        }
    }

    /// <summary>
    /// Death is set before anything plays, so repeated calls and later motions return early; the
    /// death clip plays once because of its wrap mode.
    /// </summary>
    public void DeadMotion()
    {
        if (!Model) return;

        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        iCurrentLowMode = (int)eAniMode.Death;
        CurLowAniName = "death";
        PlayCrossFade("death");
        iCurrentHighMode = (int)eAniMode.Wound;
        if (Model.animation["wound"] != null)
        {
            CurHighAniName = "wound";
            PlayAnimation(CurHighAniName);
        }
    }

    /// <summary>
    /// Random.Range(1, 3) yields 1 or 2, so melee1 or melee2 plays, falling back to melee1 when the
    /// model lacks the chosen clip. The overlay mode is Melee, and EndAnimation returns to ready
    /// when the clip ends.
    /// </summary>
    public void AttackMotion()
    {

        int iR = 1;

        if (!Model) return;

        if (iCurrentLowMode == (int)eAniMode.Death)
            return;

        iR = Random.Range( 1, 3 );
        
        Logger.Log("AttackMotion");
        int iTMP = iCurrentLowMode;

        CurHighAniName = "melee" + iR;
        if (Model.animation[CurHighAniName] == null)
        {
            iR = 1;
            CurHighAniName = "melee1";
        }

        PlayAnimation(CurHighAniName);
            iCurrentHighMode = (int)eAniMode.Melee;
        if (!bStandAttack)
        {
            bStandAttack = true;            
        }
    }

    /// <summary>
    /// Has no Death check; in Emote mode EndAnimation replays the clip each time it ends.
    /// </summary>
    public void SetEventAni(string name)
    {
        iCurrentLowMode = (int)eAniMode.Emote;
        CurLowAniName = name;
        PlayCrossFade(name, 0.2f);
    }
    /// <summary>
    /// Records Stand rather than Emote, so MoveMotion may interrupt the clip, and when it ends
    /// EndAnimation falls to the default case and picks a random stand.
    /// </summary>
    public void SetEventAni2(string name)
    {
		iCurrentLowMode = (int)eAniMode.Stand;
        CurLowAniName = name;
        PlayCrossFade(name, 0.2f);
    }
	/// <summary>
	/// Compares the part of the finished state's name before the first space with the current body
	/// and overlay clip names; a clip that has since been replaced matches neither and is ignored.
	/// </summary>
	void EndAnimation(AnimationEvent aniEvent)
	{
		string[] tokens = aniEvent.animationState.name.Split(' ');
		if(tokens[0].Equals(CurLowAniName))
		{
			// Death keeps its pose. Emote, Run and the spell-ready modes replay their clip with
			// Play. Melee and AttackReady return to ready, and every other mode picks a random
			// stand.
			switch(iCurrentLowMode)
			{
			case (int)eAniMode.Death:
				break;
			case (int)eAniMode.Emote:
				if (iCurrentLowMode == (int)eAniMode.Death)
				{
					return;
				}
				if (!CurLowAniName.Equals("death"))
				{
					PlayAnimation(CurLowAniName);
				}
				break;
			case (int)eAniMode.Run:
			case (int)eAniMode.Corrup_Ready:
			case (int)eAniMode.Mega_Ready:
			case (int)eAniMode.Skill_Ready:
				if (iCurrentLowMode == (int)eAniMode.Death)
				{
					return;
				}
				if (!CurLowAniName.Equals("death"))
				{
					PlayAnimation(CurLowAniName);
				}
				break;
			case (int)eAniMode.Melee:
                bStandAttack = false;

                if (iCurrentLowMode == (int)eAniMode.Death)
                {
                    return;
                }
                AttackReady();
		        break;
			case (int)eAniMode.AttackReady:
				AttackReady();
				break;
			case (int)eAniMode.Skill0:
			case (int)eAniMode.Skill1:
			case (int)eAniMode.Skill2:
			case (int)eAniMode.Dodge:
			default:
				SetStandMotion();
				break;
			}
		}
		
		// When the overlay ends, it is cleared and the body returns to ready with bReady set, so
		// StandMotion leaves the pose alone until the next crossfade.
		if(tokens[0].Equals(CurHighAniName))
		{
			if (iCurrentLowMode == (int)eAniMode.Death)
			{
				return;
			}
			bUpperAnimation = false;
			CurHighAniName = "";
			iCurrentHighMode = (int)eAniMode.None;
            AttackReady();
			bReady = true;
		}			
	}
}
