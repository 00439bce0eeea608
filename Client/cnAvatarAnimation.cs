/*
 * Drives an avatar model's legacy Unity Animation component. It picks clip names from movement,
 * combat, water, vehicle, emote, broom, rope and zip-line state, and switches between them, mostly
 * by cross-fading. A clip name is a base name with a weapon-style or vehicle prefix added, then
 * looked up in actor.animation. SetModel binds the model, sets layers and wrap modes for every
 * clip, and registers EndAnimation and IsDance with the model's AnimationEventHandler; methods
 * that touch actor need it to have run. Each frame, Update eases additive turn clips toward
 * targets set by the move direction, forces a jump clip while rising, calls EndAnimation when the
 * main clip stops, and holds clips frozen during a Delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Reads Status, cnAvatarStatus and an optional cnAvatarThirdPersonMove from its own GameObject,
/// and drives the Animation of a separate model object handed to SetModel.
/// </summary>
public class cnAvatarAnimation : MonoBehaviour {

    /// <summary>
    /// The model GameObject whose Animation component every clip call goes through; assigned in
    /// SetModel.
    /// </summary>
    private GameObject actor;

    /// <summary>
    /// Set true in SetModel only when a cnAvatarThirdPersonMove component sits on this object, and
    /// never cleared here; all reads of personMove.JumpFlag behind this flag rely on that.
    /// </summary>
    private bool bOwnUser; //자신의 아바타인가
    private bool bOnlyOne; //간단하게 동작하는 아바타인가

    /// <summary>
    /// Set by AvatarAttack when it starts an upper attack; cleared when EndAnimation sees the upper
    /// clip end or AvatarAttack finds it no longer playing.
    /// </summary>
    private bool bLayerAnimation; //layer 사용중

    /// <summary>
    /// Started by swordtail_on for attacks and the whirlwind dash, and stopped when a clip whose
    /// name contains "attack" or "stickwhillwind" ends; may be left null.
    /// </summary>
    public SwordTrailController swordTrail;

    /// <summary>
    /// Water, emote and broom flags are set by AvatarWater, AvatarEmote and AvatarBroomStick;
    /// EndEmote is the only place bEmote is cleared.
    /// </summary>
    public bool bWater;
    public bool bEmote;
    public bool bBroomstick;

    /// <summary>
    /// Changed through SetInvenMode, which only reacts when the value differs; while true,
    /// AvatarStand leaves the main clip alone and a looping end re-applies the inventory pose.
    /// </summary>
    public bool    bInvenMode;

    /// <summary>
    /// 0 is on foot, 1 adds the "board_" prefix, 2 adds "scooter_"; any other value leaves names as
    /// they are. A value of 2 also selects turn slot 5 in Update.
    /// </summary>
    public int iVehicle;

    /// <summary>
    /// Zip-line and rope, together with bBroomstick, make IsSpecialAnimation true, which blocks
    /// stand, inventory pose, emotes and weapon change. Every jump, move and dash call clears
    /// bRope.
    /// </summary>
    public bool bZipLine;
    public bool bSlide;
    public bool bRope;

    /// <summary>
    /// Assigned only by CrossFade and Play. Update calls EndAnimation with its name as soon as it
    /// stops playing, which drives the follow-up chain.
    /// </summary>
    AnimationState mainAniState; //무릎부터 발까지 
    /// <summary>
    /// Assigned by CrossFadeQueued and cleared in EndAnimation when a clip of the same name ends.
    /// GetStandName reads it to stay in "ready" while an upper attack is enabled.
    /// </summary>
    AnimationState upperAniState; //상체 애니매이션

    cnAvatarThirdPersonMove personMove;

    /// <summary>
    /// Additive turn clips by slot: 0 generic, 1 stick, 2 pistol, 3 rifle, 4 rocket, 5 scooter.
    /// MakeUperLayer fills them, and Update indexes them by iAniStyle, so slots 1 to 4 line up with
    /// the style numbers used in RunName.
    /// </summary>
    AnimationState[] ArraniLeftState = new AnimationState[6];
    AnimationState[] ArraniRightState = new AnimationState[6];

	public cnAvatarStatus avatarstatus;
    Status          stat;

    /// <summary>
    /// Target turn amounts, 0 to 1, set by UpdateTurn from the move direction.
    /// </summary>
    private float fLeftTurn = 0;
    private float fRightTurn = 0;

    /// <summary>
    /// Current turn amounts, eased toward the targets each frame and written into the turn clips'
    /// normalizedTime.
    /// </summary>
    private float fCurLeftTurn = 0;
    private float fCurRightTurn = 0;

    /// <summary>
    /// Direction of easing for each side, decided only on frames where the move direction changes.
    /// </summary>
    private bool  bUpLeftTurn = false;
    private bool  bUpRightTurn = false;

    /// <summary>
    /// Set once the dance loop has sent a request. While it and bEmote are both set, EndAnimation
    /// ignores every end report until AvatarEmote clears it.
    /// </summary>
    bool bEmoteSend;
    bool bDash;
    AnimationTableScript aniscript;

    GameObject BroomStickObject;

    /// <summary>
    /// UpdateTurn compares these two, and Update copies the current value into the old one at the
    /// end of each frame, so the turn targets are recomputed only on the frame the direction
    /// changes.
    /// </summary>
    int iOldMoveDir = 0;
    int iCurMoveDir = 0;

    bool bBroomFirst = false; //공중일경우 발차기로 올릴것인지 팔~허리 돌릴것인지 결정!

    /// <summary>
    /// Hit-stop state: Delay sets the flag and the remaining seconds, and Update counts down with
    /// Time.deltaTime.
    /// </summary>
    bool bDlelay;
    float fDelayTime;

    /// <summary>
    /// Clip times saved by Delay; Update writes them back every frame of the hold so the clips stay
    /// on one pose.
    /// </summary>
    float fCurUpperTime;
    float fCurMainTime;

    /// <summary>
    /// The clips paused by Delay and their speeds before the pause, so Update can restore those
    /// exact states even after upperAniState or mainAniState have moved on.
    /// </summary>
    AnimationState delayUpperState;
    AnimationState delayMainState;
    float fUpperSpeed;
    float fMainSpeed;

    /// <summary>
    /// True only when Delay also paused the main clip, which it does only when that clip is an
    /// attack.
    /// </summary>
    bool bMainDelay=false;

    /// <summary>
    /// Name of the main clip that was current before the last CrossFade or CrossFadeQueued.
    /// EndAnimation swallows one end report carrying this name and then clears it, so a clip that
    /// was faded out does not start its own follow-up.
    /// </summary>
    string PrevAniName = "";

	/// <summary>
	/// Name of the last main clip started by CrossFade or Play; a failed CrossFade sets it to "".
	/// Update and EndAnimation test it for "jump".
	/// </summary>
	public string     curMainAniname = "";

    /// <summary>
    /// Turn amounts move by 2 per second, so going from neutral to a full turn (0 to 1) takes 0.5
    /// s.
    /// </summary>
    float fTurnTick = 2f;

    /// <summary>
    /// Substrings that mark a clip as looping in MakeUperLayer. Matching is by containment, so
    /// "run" also covers "pistolrun" and "runback", and "stand1" covers "stickstand1". Jump
    /// transitions are excluded in IsNextAnimationToLoop.
    /// </summary>
    string[] loopNames = {
                            "death",
                            "stun",
                            "luncher",
                            "luncherfly",
                            "slide",
                            "ropedown" ,
                            "spellomni", 
                            "readyspell",
                            "inven",
                            "mount1",
                            "mount2",
                            "stand1",
                            "jump",
                            "run",
                            "runback",
                            "board_stand1",
                            "board_jump",
                            "board_run",
                            "board_runback",
                            "scooter_stand1",
                            "scooter_jump",
                            "scooter_run",
                            "scooter_runback",
                            "ready",
                            "sniper",
                            "swim",
                            "swimback",
                            "swimback",
                            "swimidle",
                            "swimleft",
                            "swimright",
                            "dance",
                        };

	/// <summary>
	/// True while on a broom, zip line or rope. Each true result is also logged.
	/// </summary>
	public bool IsSpecialAnimation()
	{
		if( bBroomstick || bZipLine || bRope)
		{
			Logger.Log("IsSpecialAnimation");

			return true;
		}

		return false;
	}

    /// <summary>
    /// Next attack combo step. AvatarAttack builds "attack"+N from it, falls back to 1 when that
    /// clip is missing, and resets it to 1 when called without bUpdate.
    /// </summary>
    int    iAttackAniNum = 1;

    /// <summary>
    /// Ranks a clip name, with lower numbers winning: die/death 1; a jump 2 while the own user is
    /// still marked jumping, else 5; attack 2; stand/ready 3; run 4; anything else 5. The checks
    /// run in this order on substrings, so "pistolreadyspell" ranks 3 and "stickrun" ranks 4.
    /// </summary>
    int Superiority(string name)
    {
        if(IndexOf(name, "die") || IndexOf(name, "death"))
        {
            return 1;
        }
        else if(IndexOf(name, StrModifyForVehicle("jump")))
        {
            if( bOwnUser )
            {
                if( (personMove != null) && (personMove.JumpFlag) )
                {
                    return 2;
                }
                else return 5;
            }
            else return 5;
        }
        else if(IndexOf(name, "attack"))
        {
            return 2;
        }
        else if(IndexOf(name, "stand") || IndexOf(name, "ready"))
        {
            return 3;
        }
        else if(IndexOf(name, "run"))
        {
            return 4;
        }

        return 5;
    }
    
    /// <summary>
    /// True when str1 ranks the same as str2 or lower, so str2 may replace it. For example, "run"
    /// (4) against "stand" (3) gives true, and "attack1" (2) against "stand" gives false, so
    /// AvatarStand leaves an attack running.
    /// </summary>
    bool AnimationSuperiority(string str1, string str2)
    {
        bool bSupe = false;

        int ret1 = Superiority(str1);
        int ret2 = Superiority(str2);

        if( ret1 >= ret2 )
        {
            bSupe = true;
        }
        else bSupe = false;

        return bSupe;
    }

    /// <summary>
    /// Example: "jump" becomes "board_jump" when iVehicle is 1 and "scooter_jump" when it is 2.
    /// </summary>
    string StrModifyForVehicle(string str)
    {
        if (iVehicle == 0) { return str; }
        if (iVehicle == 1) { return "board_" + str; }
        if (iVehicle == 2) { return "scooter_" + str; }

        return str;
    }

    /// <summary>
    /// Substring test used for all clip-name matching. A hit anywhere counts, so "run" matches
    /// "runback" and "jumplandrun".
    /// </summary>
    bool IndexOf(string source, string com)
    {
        if(source.IndexOf(com) >= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts a clip meant for the upper layer. It stops the previous upper clip at once, records
    /// the current main clip in PrevAniName, then cross-fades AniName and makes it upperAniState.
    /// Layers set by MakeUperLayer (101 for "upper" and "sheath") let it play over the main clip.
    /// If the clip is missing, nothing starts and upperAniState keeps the stopped state.
    /// </summary>
    void CrossFadeQueued(string AniName, float fadeLength, QueueMode mode)
    {
        if(upperAniState)
        {
            if(actor.animation.IsPlaying(upperAniState.name))
            {
                Logger.Log("++++++++++++++++++@@@@@@@@@@@@@@@@Upper Animation name : " + upperAniState.name + " stop!");
                actor.animation.Stop(upperAniState.name);                
            }
            else
            {
                    Logger.Log("++++++++++++++++++@@@@@@@@@@@@@@@@Upper Animation name no match : " + upperAniState.name + " stop!");
            }
        }

        if(mainAniState != null)
        {
            // The main clip may be pushed aside by this fade; recording it lets EndAnimation
            // ignore its end report.
            PrevAniName = mainAniState.name;
        }
        

    	AnimationState state = actor.animation[AniName];
		if(state != null)
        {
            upperAniState = state;

            actor.animation.CrossFade(AniName, fadeLength);
        }
    }

    /// <summary>
    /// Main-clip switch. It records the outgoing clip in PrevAniName, then makes the new state
    /// mainAniState and curMainAniname. When the clip is missing, it keeps the old mainAniState but
    /// empties curMainAniname.
    /// </summary>
    void CrossFade(string AniName, float fadeLength)
    {
        if(mainAniState != null)
        {
            PrevAniName = mainAniState.name;
        }

        

    	AnimationState state = actor.animation[AniName];
		if(state != null)
        {
            mainAniState = state;

            actor.animation.CrossFade(AniName, fadeLength);

            curMainAniname = AniName;

        }
		else
		{
            curMainAniname = "";
			Logger.Log("CrossFade animation null " + AniName);
		}
    }    

	/// <summary>
	/// Snaps to a clip with no blend. Unlike CrossFade, it leaves PrevAniName alone, and it keeps
	/// curMainAniname when the clip is missing.
	/// </summary>
	public void Play(string AniName)
	{
    	AnimationState state = actor.animation[AniName];
		if(state != null)
        {
        	mainAniState = state;
        	actor.animation.Play(AniName);

            curMainAniname = AniName;
		}
		else
		{
			Logger.Log("Play animation null " + AniName);
		}
	}

    /// <summary>
    /// Returns the name when it contains a loop marker and is not a jump transition, otherwise
    /// null. For example, "stickrun" comes back unchanged, while "pistoljumpstart" hits the "jump"
    /// marker but is then rejected as a start transition.
    /// </summary>
    string IsNextAnimationToLoop(string AniName)
    {
        for(int i =0; i<loopNames.Length; i++)
        {
            if(IndexOf(AniName, loopNames[i]))
            {
                //jump체크
                if(IndexOf(AniName, "jump"))
                {
                    if(IndexOf(AniName, "jumpend") || IndexOf(AniName, "jumplandrun") || IndexOf(AniName, "jumpstart"))
                    {
                        return null;
                    }
                }

                if(IndexOf(AniName, StrModifyForVehicle("jump")))
                {
                    if(IndexOf(AniName, StrModifyForVehicle("jumpend")) || IndexOf(AniName, StrModifyForVehicle("jumplandrun")) || IndexOf(AniName, StrModifyForVehicle("jumpstart")))
                    {
                        return null;
                    }
                }
                
                return AniName;
            }
        }

        return null;
    }

    /// <summary>
    /// Maps a finished one-shot clip to the base name of what follows. The order matters:
    /// "attack1upper" hits "attack1" and gives "ready", "pistoldie" gives "death", and
    /// "board_jumpend" gives the stand name. Unmatched names return null.
    /// </summary>
    string IsNextAnimationToNext(string AniName)
    {
        if(IndexOf(AniName, StrModifyForVehicle("jumpend")))
        { 
			return GetStandName();
        }
        else if(IndexOf(AniName, StrModifyForVehicle("jumplandrun")))
        {
            return StrModifyForVehicle("run");
        }
        else if(IndexOf(AniName, StrModifyForVehicle("jumpstart")))
        {
            return StrModifyForVehicle("jump");
        }
        else if(IndexOf(AniName, "attack1"))
        {
            return "ready";
        }
        else if(IndexOf(AniName, "attack2"))
        {
            return "ready";
        }
        else if(IndexOf(AniName, "die"))
        {
            return "death";
        }
        else if(IndexOf(AniName, "dash"))
        {
            return "run";
        }

        return null;
    }

    /// <summary>
    /// Always returns a concrete clip name: the follow-up from IsNextAnimationToNext if there is
    /// one, otherwise the stand name, both passed through GetAnimationName.
    /// </summary>
    string SetNextMotion(string AniName)
    {
        string str = null;

        str = IsNextAnimationToNext(AniName);

        if(str != null)
        {
            str = GetAnimationName(str);
        }
        else
        {
            str = GetAnimationName(GetStandName());
        }

        return str;
    }


    /// <summary>
    /// Does nothing unless an emote is active. It re-shows the pistol when on foot, sends
    /// "emote_face_off" to the model and tells the current nano, if there is one, to return to its
    /// stand motion.
    /// </summary>
    public void EndEmote()
    {
		if(bEmote)
		{
			Logger.Log("end emotion");

			bEmote = false;

			bEmoteSend = false;

			ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

			if( iVehicle == 0 ) actor_skin.LinkObjectActive(ActorSkinCombiner.AttachName.RightPistol, true);

			actor.SendMessage("emote_face_off", new AnimationEvent(), SendMessageOptions.DontRequireReceiver);

			NanoContainer nano_container = GetComponent(typeof(NanoContainer)) as NanoContainer;

			if (nano_container && nano_container.m_pCurNano) nano_container.m_pCurNano.SendMessage("SetStandMotion", SendMessageOptions.DontRequireReceiver);
		}		
    }

    /// <summary>
    /// Skipped in water or a special state. Otherwise it fades to "inven", prefixed for a vehicle,
    /// and hides the pistol.
    /// </summary>
    void SetInvenMotion()
    {
    	if(bWater || IsSpecialAnimation() ) return;

        string str = StrModifyForVehicle("inven");

        CrossFade(str , 0.1f);

        ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

        actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);
    }

    /// <summary>
    /// Reacts only to a change. When leaving inventory mode, special, emote and vehicle states
    /// return early (a vehicle still stands). Otherwise it snaps to stand, snaps to jump if the own
    /// user is airborne, restores the pistol and asks the AnimationEventHandler to delete its
    /// current object.
    /// </summary>
    public void SetInvenMode(bool bFlag)
    {
        if( bFlag != bInvenMode )
        {
            bInvenMode = bFlag;

            if( bInvenMode )
            {
                SetInvenMotion();
            }
            else
            {
                if( IsSpecialAnimation() || bEmote || iVehicle > 0)
                {
                    if (iVehicle > 0) AvatarStand();
                    return;
                }

                // bInvenMode is already false at this point, which matters because
                // AvatarStand_NoBlend returns early while inventory mode is on.
                AvatarStand_NoBlend();

                if( bOwnUser )
                {
					if( (personMove) && (personMove.JumpFlag) )
					{
						AvatarJump_NoBlend();
					}
                }                
                
                ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

                if( iVehicle == 0 ) actor_skin.LinkObjectActive(ActorSkinCombiner.AttachName.RightPistol, true);

                AnimationEventHandler handler = actor.GetComponent(typeof(AnimationEventHandler)) as AnimationEventHandler;
                
                Logger.Log("Set Inven false");
                handler.DeleteCurrentObject();
            }
        }
    }

    void EndAnimation(string name)
    {
        // While a dance emote request is pending, every end report is dropped so the emote clip is
        // left alone.
        if( bEmote && bEmoteSend )
        {
            return;
        }

        // Swallows exactly one end report for the clip that the last fade replaced.
        if( name.Equals(PrevAniName) )
        {
            PrevAniName = "";
            return;
        }

        // Wound clips are additive overlays on layer 104, and their end must not disturb the main
        // clip.
        if(IndexOf(name, "wound"))
        {   
            return;
        }

        // The upper clip has finished, so the upper layer is free again.
        if( upperAniState && upperAniState.name.Equals(name) )
        {
            upperAniState = null;
            bLayerAnimation = false;
        }

        // Ends of clips containing "stickdash" are only logged; no follow-up is chosen.
        if(IndexOf(name, "stickdash"))
        {
            Logger.Log("skill animation "+ name);
            return;
        }

		// When the own user's dance emote finishes, it picks another emote at random and sends a
		// request instead of ending the emote. RandomRange(0, 5) yields 0 to 4: 0 gives code 6,
		// and i gives 16 + i otherwise, for example 3 gives 19.
		if( IndexOf (name, "dance") && (bOwnUser) && (bEmote) && !bEmoteSend )
		{
			Logger.Log ("dance loop");
			sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT packet;

			packet = new sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT ();

			int i = Random.RandomRange (0, 5);
			if( i == 0 ) packet.iEmoteCode = 6;
			else packet.iEmoteCode = 16 + i;

			Status status = GetComponent (typeof(Status)) as Status;

			packet.iID_From = status.iID;
            cnAvatarAnimation carani = (cnAvatarAnimation)GetComponent(typeof(cnAvatarAnimation));
            if (carani.iVehicle == 0) 
            {
			    // The message size passed along is the marshalled size of the request struct.
			    cnEvent.SendPacket (Marshal.SizeOf (typeof(sP_CL2FE_REQ_PC_AVATAR_EMOTES_CHAT)), 318767184, (object)packet);
            }
            else
            {
                SoundUtil.Playsound("Action_Failure01");
            }
			// Set even when the failure sound played on a vehicle, so no further requests are
			// attempted until the next AvatarEmote.
			bEmoteSend = true;
			return;
		}

        // Any other clip ending closes a running emote before the follow-up is chosen.
        EndEmote();

        // An upper-layer clip ended while the legs run or jump. It blends into the run pose for
        // the upper body; with pistol style this builds "pistolrun" + "poseupper".
        if(IndexOf(name, "upper"))
        {
            string sMain = mainAniState.name;

            if(IndexOf(sMain, "run") || (IndexOf(sMain, "jump")) )
            {
                string sName = GetAnimationName("run");
                
                sName += "poseupper";

                // After an attack the run pose always returns; after other upper clips it returns
                // 3 times in 4, because RandomRange(0, 4) yields 0 to 3 and only 0 skips it.
                if(IndexOf(name, "attack1") || IndexOf(name, "attack2") || IndexOf(name, "attack3"))
                {
                    CrossFadeQueued(sName , 0.15f, QueueMode.PlayNow);
                }
                else
                {
                    int i = Random.RandomRange(0, 4);
                    if( i != 0 )
                    {
                        CrossFadeQueued(sName , 0.15f, QueueMode.PlayNow);
                    }
                }
            }
        }
        else if(IndexOf(name, "sheath"))
        {
            // A weapon change (see ChangeWpn) has ended. Running restores the upper run pose by
            // the same rule as above, a jump re-fades the main jump clip, and anything else goes
            // to stand.
            string sMain = mainAniState.name;

            if(IndexOf(sMain, "run"))
            {

                string sName = GetAnimationName("run");

                sName += "poseupper";

                if(IndexOf(name, "attack1") || IndexOf(name, "attack2") || IndexOf(name, "attack3"))
                {
                    CrossFadeQueued(sName , 0.15f, QueueMode.PlayNow);
                }
                else
                {
                    int i = Random.RandomRange(0, 4);
                    if( i != 0 )
                    {
                        CrossFadeQueued(sName , 0.15f, QueueMode.PlayNow);
                    }
                }
            }
            else if(IndexOf(sMain, StrModifyForVehicle("jump")))
            {
            	string sName = GetAnimationName( StrModifyForVehicle( "jump"));
            	CrossFade(sName, 0.3f);
            }
            else
            {
                string sName = GetAnimationName(GetStandName());

                CrossFade(sName, 0.3f);
            }
        }
        else if(actor.animation[name].wrapMode != WrapMode.Loop)
        {
            string sName = SetNextMotion(name);

            if( sName != null )
            {
                CrossFade(sName, 0.3f);
            }
        }
        else
        {
            // Looping clips: jump loops are left alone here, because landing is driven by Landing
            // and LandRun.
            if( curMainAniname.IndexOf("jump") >= 0 )
            {
                return;
            }

           	if( curMainAniname.IndexOf( StrModifyForVehicle ("jump") ) >= 0 )
            {
                return;
            }

            // Inventory mode takes priority over the idle variants below and re-applies the
            // inventory pose.
            if( bInvenMode )
            {
                SetInvenMotion();               
                return;
            }

            // Idle variety: when the stand name is a stand1 clip, RandomRange(0, 4) gives 0, 1 or
            // 2 for stand2, stand3 or stand4, and 3 keeps stand1. For example, with pistol style,
            // 1 gives "pistolstand3". On a vehicle, the vehicle stand1 always wins.
            if(IndexOf(name, "stand1"))
            {
                string sName = GetStandName();

                if( IndexOf(sName, "stand1") )
                {
                    int i = Random.RandomRange(0, 4);
                    switch( i )
                    {
                        case 0:
                        sName = GetAnimationName("stand2");
                        break;

                        case 1:
                        sName = GetAnimationName("stand3");
                        break;

                        case 2:
                        sName = GetAnimationName("stand4");
                        break;
                    }                    
                }

                if( iVehicle > 0 ) sName = StrModifyForVehicle("stand1");

                CrossFade(sName , 0.3f);
            }
			else if(IndexOf(name, "mount"))
			{
				// After mounting a broom, it hides the pistol and alternates at random between
				// "mount1" and "mount2" (RandomRange(0, 2) yields 0 or 1); without a broom it
				// stands.
				Logger.Log ("mount end");
				if(bBroomstick)
				{
					ActorSkinCombiner actor_skin = actor.GetComponent (typeof(ActorSkinCombiner)) as ActorSkinCombiner;

					actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);

					int i = Random.RandomRange (0, 2);
					switch (i)
					{
						case 0 :
							CrossFade ("mount1", 0.3f);
							break;
						case 1 :
							CrossFade ("mount2", 0.3f);
							break;
					}
				}
				else AvatarStand ();
			}
            else if(IndexOf(name, "ready"))
            {
                // A looping ready pose drops back to the stand name with a chance of 1 in 7, since
                // RandomRange(0, 7) yields 0 to 6.
                int i = Random.RandomRange(0, 7);

                if( i == 0 )
                {
                    string sName = GetAnimationName(GetStandName());

                    CrossFade(sName , 0.3f);
                }
            }
            
        }
    }



    /// <summary>
    /// Event-driven entry. It stops the sword trail for attack and whirlwind clips, then passes on
    /// only the text before the first space of the clip name.
    /// </summary>
    void EndAnimation(AnimationEvent evt)
    {
        string[] names = evt.animationState.name.Split(' ');

        if(evt.animationState.name.Contains("attack"))
        {
            swordtail_off();
        }
        else if(evt.animationState.name.Contains("stickwhillwind"))
        {
            swordtail_off();
        }

        EndAnimation(names[0]);
    }

    /// <summary>
    /// Adds the weapon-style prefix from iAniStyle: 1 stick, 2 pistol, 3 rifle, 4 rocket, 6 bomb.
    /// Other styles keep the name. For example, style 3 turns "run" into "riflerun".
    /// </summary>
    string RunName(string name)
    {
        string sName = name;

        switch(avatarstatus.iAniStyle)
        {
            case 1:             //근접
                sName = "stick" + name;
                break;

            case 2:            //권총
                sName = "pistol" + name;
                break;

            case 3:             //소총
                sName = "rifle" + name;
                break;

            case 6:           //폭탄류
                sName = "bomb" + name;
                break;

            case 4:          //발사기류
                sName = "rocket" + name;
                break;
        }

        return sName;
    }

    /// <summary>
    /// Same prefixes as RunName, but none at all while cntutorialscript.IsEvent() is true, so
    /// tutorial events use the plain stand clips.
    /// </summary>
    string StandName(string name)
    {
        string sName = name;
        if( !cntutorialscript.IsEvent() )
        {
            switch (avatarstatus.iAniStyle)
            {
                case 1:             //근접
                    sName = "stick" + name;
                    break;

                case 2:            //권총
                    sName = "pistol" + name;
                    break;

                case 3:             //소총
                    sName = "rifle" + name;
                    break;

                case 6:           //폭탄류
                    sName = "bomb" + name;
                    break;

                case 4:          //발사기류
                    sName = "rocket" + name;
                    break;
            }
        }        

        return sName;
    }

    /// <summary>
    /// Same prefixes as RunName; the pistol result is also logged.
    /// </summary>
    string ReadyName(string name)
    {
        string sName = name;

        switch(avatarstatus.iAniStyle)
        {
            case 1:             //근접
                sName = "stick" + name;
                break;

            case 2:            //권총
                sName = "pistol" + name;
                Logger.Log(sName);
                break;

            case 3:             //소총
                sName = "rifle" + name;
                break;

            case 6:           //폭탄류
                sName = "bomb" + name;
                break;

            case 4:          //발사기류
                sName = "rocket" + name;
                break;
        }

        return sName;
    }

    /// <summary>
    /// Central mapping from a base name to a real clip name. Names not listed here, including ones
    /// already carrying a vehicle prefix such as "board_jumpstart" and fixed names such as "slide"
    /// or "jumpstart_left", come back unchanged. For example, on foot with style 2, "jumpend"
    /// becomes "pistoljumpend"; with iVehicle 2, "stand3" becomes "scooter_stand1".
    /// </summary>
    string GetAnimationName(string name)
    {
        string sName = name;
        string sTemp = name;

        switch(sTemp)
        {
            case "run":
            case "runback":
            case "runpose":
            case "runbackpose":
                if(iVehicle > 0 ) sName = StrModifyForVehicle(name);
                else sName = RunName(name);
                break;
            
            case "stand1":
            case "stand2":
            case "stand3":
            case "stand4":
            
                if(iVehicle > 0 ) sName = StrModifyForVehicle("stand1");
                else sName = StandName(name);
                break;

            case "ready":
                sName = ReadyName(name);
                break;

            case "attack1":
            case "attack1upper":
            case "attack2":
            case "attack2upper":
            case "attack3":
            case "attack3upper":
                sName = RunName(name);
                break;

            case "jump":
            case "jumpend":
            case "jumplandrun":
            case "jumpstart":
            case "jumpstartr":
            case "jumpstartl":
                if(iVehicle > 0 ) sName = StrModifyForVehicle(name);
                else sName = ReadyName(name);
                break;

            case "swim":
            case "swimback":
            case "swimidle":
            case "swimleft":
            case "swimright":
                sName = name;
                break;

            case "dodge":
            case "dodgeupper":
                sName = ReadyName(name);
                break;

            case "wound":
            case "woundupper":
                sName = ReadyName(name);
                break;

            case "dash":
            case "dashback":
            case "readyspell":
            case "powershot":
                sName = RunName(name);
                break;
        }

        return sName;
    }

    /// <summary>
    /// Runs once from SetModel over every clip and assigns layer, blend and wrap by the first
    /// matching substring, so the order is significant. "woundupper" must be caught before "upper",
    /// and each styled or scooter turn clip before plain "turnleft"/"turnright", or it would land
    /// in slot 0. Clips that match nothing here become Loop or Once through IsNextAnimationToLoop.
    /// </summary>
    void MakeUperLayer()
    {
        IEnumerator searchEnum = actor.animation.GetEnumerator();

        while( searchEnum.MoveNext() )
        {
            AnimationState state = (AnimationState) searchEnum.Current;

            if(state.name.IndexOf("sheath")>=0 )
            {
                state.layer = 101;
            }
            else if(state.name.IndexOf("wound",0)>=0 )
            {
                // Wound clips add on top at full weight on their own layer and play once, so a hit
                // reaction never replaces the current pose.
                state.blendMode = AnimationBlendMode.Additive;
                state.layer = 104;
                state.weight = 1.0F;
                state.wrapMode = WrapMode.Once;
            }
            else if(state.name.IndexOf("upper",0)>=0 )
            {
                state.layer = 101;
            }
            else if(state.name.IndexOf("height",0)>=0 || state.name.IndexOf("shape",0)>=0 )
            {
                // Clips containing "height" or "shape" hold their last frame instead of stopping.
                state.wrapMode = WrapMode.ClampForever;
            }    
            else if(state.name.IndexOf("pistolturnleft",0)>=0 )
            {
                // Turn clips are additive on layer 102, held at their end frame and disabled.
                // Update enables one slot and sets normalizedTime from the turn amount, so clip
                // time works as a pose blend from neutral (0) to a full turn (1).
                ArraniLeftState[2] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("scooter_turnleft",0)>=0 )
            {
                ArraniLeftState[5] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("scooter_turnright",0)>=0 )
            {
                ArraniRightState[5] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("pistolturnright",0)>=0 )
            {
                ArraniRightState[2] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("rifleturnleft",0)>=0 )
            {
                ArraniLeftState[3] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("rifleturnright",0)>=0 )
            {
                ArraniRightState[3] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }           
            else if(state.name.IndexOf("rocketturnleft",0)>=0 )
            {
                ArraniLeftState[4] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("rocketturnright",0)>=0 )
            {
                ArraniRightState[4] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("stickturnleft",0)>=0 )
            {
                // Stick turn clips are checked here, ahead of the generic "turnleft" test below,
                // which would otherwise claim them.
                ArraniLeftState[1] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("stickturnright",0)>=0 )
            {
                ArraniRightState[1] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("turnleft",0)>=0 )
            {
                ArraniLeftState[0] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }
            else if(state.name.IndexOf("turnright",0)>=0 )
            {
                ArraniRightState[0] = state;
                state.blendMode = AnimationBlendMode.Additive;
                state.wrapMode = WrapMode.ClampForever;
                state.layer = 102;
                state.weight = 1.0F;
                state.normalizedTime = 0f;
                state.enabled = false;
            }			
            else if(IsNextAnimationToLoop(state.name) != null )
            {
                state.wrapMode = WrapMode.Loop;
            }
            else 
            {
                state.wrapMode = WrapMode.Once;
            }
        }
    }

    /// <summary>
    /// Registered as the handler's pIsStand callback. It is true during an emote while a nano is
    /// active. On a broom, the first call after mounting returns false, then 4 calls in 5 return
    /// true on average (RandomRange(0, 5) yields 0 to 4). Otherwise it is false.
    /// </summary>
    bool IsDance()
    {
        if(bEmote)
        {
            NanoContainer nano_container = GetComponent(typeof(NanoContainer)) as NanoContainer;
            if(nano_container && nano_container.m_pCurNano)
            {
                return true;
            }
        }

        if(bBroomstick )
        {
            if(bBroomFirst) 
                {
                    bBroomFirst = false; 
                    return false;
                }

            int i = Random.RandomRange(0, 5);

            if( i == 0 )
            {
                return false; //춤페이지에 있는 모션을 하지 않기위해 체크
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Binds the model and prepares it. The components are fetched before MakeUperLayer and the
    /// first stand fade, because StandName reads avatarstatus. The callbacks are registered last.
    /// The animation table is fetched even when trans is null.
    /// </summary>
    public void SetModel(Transform trans)
    {
        if(trans != null)
        {
            actor = trans.gameObject;

            // The AnimationEventHandler is looked up on the model's GameObject through its
            // Animation component.
            AnimationEventHandler handler = actor.animation.GetComponent("AnimationEventHandler") as AnimationEventHandler;

            avatarstatus = (cnAvatarStatus)GetComponent(typeof(cnAvatarStatus));            
            personMove = (cnAvatarThirdPersonMove)GetComponent(typeof(cnAvatarThirdPersonMove));

            stat = (Status) GetComponent(typeof(Status));

            // Only objects carrying the movement component count as the own user.
            if(personMove != null)
            {
                bOwnUser = true;
            }

            MakeUperLayer();

            string sName = GetAnimationName("stand1");

            CrossFade(sName, 0.15f);

            if(handler != null)
            {
                handler.pEndAnimation = this.EndAnimation;
                handler.pIsStand = this.IsDance;
            }
        }

        // Requests the animation table: the table manager fills slot 0 of the event, and that slot
        // is read back after SendEvent returns. AvatarEmote later indexes it.
        cnEvent _event = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
		_event[0] = (object)0;
        cnEvent.SendEvent(_event);
		aniscript = (AnimationTableScript)_event[0]; 
    }

    /// <summary>
    /// Starts the landing clip unless it is already playing, so repeated calls do not restart the
    /// fade.
    /// </summary>
    public void Landing()
    {
		string sName = GetAnimationName("jumpend");

        if( !actor.animation.IsPlaying(sName) )
        {
            CrossFade (sName , 0.15f);
        }
    }

    /// <summary>
    /// On foot, "jumplandrun" is given the style prefix by GetAnimationName; a vehicle name such as
    /// "board_jumplandrun" passes through unchanged.
    /// </summary>
    public void LandRun()
    {
        string sName = GetAnimationName( StrModifyForVehicle("jumplandrun"));

        if( !actor.animation.IsPlaying(sName) )
        {
            CrossFade(sName , 0.15f);
        }
    }

    /// <summary>
    /// Move directions: 0 stops; 4, 5 and 6 run backward; other values run forward. In water, 1
    /// swims forward, 2 and 3 swim right, 7 and 8 swim left, and the rest swim back. The call is
    /// ignored while the body is still rising.
    /// </summary>
    public void AvatarMove(int iMoveDir)
    {
        if( personMove && personMove.JumpVelocity > 0f )
        {
            return;
        }

        bRope = false;

        iCurMoveDir = iMoveDir;

        if(iMoveDir == 0)
        {
            AvatarStand();
            return;
        }

        EndEmote();

        string sName = "";

        // Backward group 4 to 6. UpdateTurn gives 4 a half left turn and 6 a half right turn, and
        // 5 straight back.
        if( (iMoveDir == 6) || (iMoveDir == 5) || (iMoveDir == 4)  )
        {
            sName = StrModifyForVehicle("runback");
        }
        else
        {
			sName = StrModifyForVehicle("run");
        }

        // While any jump clip plays on land, no run starts. An own user who has touched down
        // (JumpFlag false) gets the land-run clip once. personMove is non-null whenever bOwnUser
        // is set.
        if( (mainAniState != null) && IndexOf(mainAniState.name, "jump") && !bWater )
        {
            if( bOwnUser && !personMove.JumpFlag && !IndexOf(mainAniState.name, "jumplandrun") )
            {
                LandRun();
            }

            return;
        }

        if(bWater)
        {
            if(iMoveDir == 1)
            {
                sName = "swim";
            }
            else if((iMoveDir == 3) || (iMoveDir == 2))
            {
                sName = "swimright";
            }
            else if((iMoveDir == 7) || (iMoveDir == 8))
            {
                sName = "swimleft";
            }
            else
            {
                sName = "swimback";
            }

            // While swimming, the direction is reset so UpdateTurn eases the turn clips back to
            // neutral.
            iCurMoveDir = 0;
        }

        sName = GetAnimationName(sName);
        // Only cross-fades when the clip is not already playing, so calling this every frame keeps
        // one continuous run.
        if(!actor.animation.IsPlaying(sName))
        {
            CrossFade(sName , 0.15f);

            float fRunSpeed = CoordUtil.Distance_SToC(avatarstatus.CurAttrib.iRunSpeed);

            if((iMoveDir >= 4) && (iMoveDir <= 6))
            {
                fRunSpeed *= 0.5f;
            }        
        }
    }

    /// <summary>
    /// Like AvatarMove, but without the landing check, and a stop goes through AvatarStandForce,
    /// which skips the stand-priority guards. LagMoveStop uses it.
    /// </summary>
    public void AvatarMoveForce(int iMoveDir)
    {
        if( personMove && personMove.JumpVelocity > 0f )
        {
            return;
        }

        bRope = false;

        iCurMoveDir = iMoveDir;

        if(iMoveDir == 0)
        {
            AvatarStandForce();
            return;
        }

        EndEmote();

        string sName = "";

        if( (iMoveDir == 6) || (iMoveDir == 5) || (iMoveDir == 4)  )
        {
            sName = StrModifyForVehicle("runback");
        }
        else
        {
			sName = StrModifyForVehicle("run");
        }

        if(bWater)
        {
            if(iMoveDir == 1)
            {
                sName = "swim";
            }
            else if((iMoveDir == 3) || (iMoveDir == 2))
            {
                sName = "swimright";
            }
            else if((iMoveDir == 7) || (iMoveDir == 8))
            {
                sName = "swimleft";
            }
            else
            {
                sName = "swimback";
            }
            iCurMoveDir = 0;
        }

        sName = GetAnimationName(sName);
        if(!actor.animation.IsPlaying(sName))
        {
            CrossFade(sName , 0.15f);
        }
    }

    /// <summary>
    /// Plays a base name through GetAnimationName. It does nothing until a main clip has been set.
    /// </summary>
    public void AvatarCallAnimation(string aniName)
    {
        EndEmote();

        if( mainAniState != null )
        {
            string name = GetAnimationName(aniName);
            if(name != null)
            {
                CrossFade(name , 0.15f);
            }
        }
    }

    /// <summary>
    /// The trail component is optional; both toggles do nothing without it.
    /// </summary>
    void swordtail_on()
    {
        if(swordTrail != null)
        {
            swordTrail.StartAnimating();
        }
    }

    void swordtail_off()
    {
        if(swordTrail != null)
        {
            swordTrail.StopAnimating();
        }
    }

    /// <summary>
    /// Applies the water flag and re-stands on any change, and AvatarStand then picks "swimidle" in
    /// water.
    /// </summary>
    public void AvatarWater(bool retWater)
    {
        bool bOld = bWater;

        //죽은상태에서는 수영으로 넘어가지않게 패킷받은거 무시
        if( stat.iCurHP <= 0 )
        {
            bWater = false;
            return;
        }

        bWater = retWater;

        if( retWater != bOld )
        {
            AvatarStand();            
        }


        // Also re-stands whenever in water while the main clip is not a swim clip, even when the
        // flag did not change.
        if( bWater && mainAniState )
        {
            if( !IndexOf(mainAniState.name, "swim") )
            {
                AvatarStand();
            }
        }
    }

    /// <summary>
    /// One attack step. With bUpdate the combo advances, and without it the combo restarts at 1.
    /// From stand or ready, the body plays "attackN" sped to fit the cooldown; from other poses,
    /// such as running, only the upper attack plays over the current legs. Example, pistol style
    /// with bUpdate: pistolattack1, 2, 3; if "pistolattack4" is missing, attack1 plays and N
    /// becomes 2.
    /// </summary>
    public void AvatarAttack(bool bUpdate)
    {
        swordtail_on();

        string sName = "";

        if(!bUpdate) iAttackAniNum = 1;

        // The upper clip finished without an end report being handled, so the layer flag is freed
        // here.
        if(upperAniState)
        {
            if(!actor.animation.IsPlaying(upperAniState.name))
            {
                bLayerAnimation = false;
            }
        }

        if(mainAniState != null)
        {
            bool bMain = false;

            // Only idle poses are replaced by the full-body attack; any other main clip keeps
            // playing under the upper attack.
            if(IndexOf(mainAniState.name, "stand") || IndexOf(mainAniState.name, "ready") )
            {
                sName = "attack" + iAttackAniNum;
                sName = GetAnimationName(sName);

                if(actor.animation[sName] == null)
                {
                    sName = GetAnimationName("attack1");
                    iAttackAniNum = 1;
                }

                CrossFade(sName , 0.15f);

                bMain = true;

                // Sets the attack's speed from the first cooldown value, so a long clip fits
                // inside it.
                SetAniTypeSpeed(eAniType.eAniType_Attack, GameCondition.GetCoolTimeMax(0), sName);
            }

            // Reads N after the fallback above may have reset it, so the upper clip matches the
            // body clip.
            sName = "attack" + iAttackAniNum + "upper";
            sName = GetAnimationName(sName);

            if(actor.animation[sName] == null)
            {
                sName = GetAnimationName("attack1upper");
                iAttackAniNum = 1;
            }

            if(bMain)
            {
                    CrossFadeQueued(sName , 0.15f, QueueMode.PlayNow);
            }
            else
            {
                CrossFadeQueued(sName , 0.15f, QueueMode.PlayNow);
            }
            
                Logger.Log("++++++++++++++++++@@@@@@@@@@@@@@@@Upper Animation name : " + sName + " start!");
            
            bLayerAnimation = true;
        }
        else
        {			
			Logger.Log("++++++++++++++++++@@@@@@@@@@@@@@@@AvatarAttack Skip");
        }

        // Advanced after both clips have started. A fallback to 1 therefore becomes 2 here.
        if(bUpdate)
        {
            iAttackAniNum++;
        }
        else
        {
            iAttackAniNum = 1;
        }
    }

    /// <summary>
    /// Forces a stop only when a run clip that is not a jump is the main clip.
    /// </summary>
    public void LagMoveStop()
    {
        if(IndexOf(mainAniState.name, "run") && !IndexOf(mainAniState.name, "jump") )
        {
            AvatarMoveForce(0);
        }
    }

	/// <summary>
	/// Base idle name: the vehicle stand1; "ready" for the own user on foot in combat outside a
	/// tutorial event; also "ready" while an enabled upper clip is an attack. Callers still pass it
	/// through GetAnimationName.
	/// </summary>
	string GetStandName()
    {
		string sName = StrModifyForVehicle("stand1");

        if( bOwnUser )
        {
            if( (iVehicle == 0) && GameCondition.IsEventCondition(eCondition.eC_Combat) && !cntutorialscript.IsEvent() )
            {

                sName = "ready";
            }
        }

        if(upperAniState != null && upperAniState.enabled)
        {
            if( IndexOf(upperAniState.name, "attack"))
            {
                sName = "ready";
            }
        }   

        return sName;
    }

    /// <summary>
    /// Guarded return to idle. It leaves the clip alone in special states, during die/dead/ready
    /// clips, emotes, an unfinished jump and inventory mode. In water it always goes to "swimidle".
    /// Otherwise it only acts when the main clip is not a stand and its priority allows the stand
    /// to replace it.
    /// </summary>
    public void AvatarStand()
    {
        if( IsSpecialAnimation() )
        {
        	return;
        }

        // "ready" is left alone so the combat pose is not dropped by a stop input.
        if(IndexOf(mainAniState.name, "die") || IndexOf(mainAniState.name, "dead") || IndexOf(mainAniState.name, "ready") )
        {
            return;
        }


        if(bEmote)
        {
            return;
        }

        string sName =  GetStandName();


        iCurMoveDir = 0;

        if(bWater)
        {
            sName = "swimidle";

            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.15f);
            }

            return;
        }

        // A jump is still in progress unless it is the land-run clip, which may be interrupted by
        // standing.
        if( mainAniState != null && IndexOf(mainAniState.name, StrModifyForVehicle("jump") ) && !IndexOf(mainAniState.name, StrModifyForVehicle ("jumplandrun") ))
        {
            return;
        }

        if( bInvenMode )
        {
            return;
        }

        if(mainAniState == null || !IndexOf(mainAniState.name, "stand" ))
        {
            // For example, an attack (2) keeps playing, while a run (4) gives way to stand (3).
            if( mainAniState != null && !AnimationSuperiority(mainAniState.name, "stand"))
            {
                return;
            }

            if( bOwnUser )
            {
                if( personMove && personMove.JumpFlag )
                {
                    return;
                }

                if( (iVehicle == 0) && GameCondition.IsEventCondition(eCondition.eC_Combat) && !cntutorialscript.IsEvent() )
                {
                    sName = "ready";
                }
            }

            if(upperAniState != null && upperAniState.enabled)
            {
                if( IndexOf(upperAniState.name, "attack"))
                {
                    sName = "ready";
                }
            }            

            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.15f);
            }
        }
    }

    /// <summary>
    /// Snap version of AvatarStand using Play. It has no special-state check, tests plain "jump",
    /// and picks combat "ready" without the tutorial check.
    /// </summary>
    public void AvatarStand_NoBlend()
    {
        if(IndexOf(mainAniState.name, "die") || IndexOf(mainAniState.name, "dead") || IndexOf(mainAniState.name, "ready") )
        {
            return;
        }



        if(bEmote)
        {
            return;
        }

        string sName =  GetStandName();


        iCurMoveDir = 0;

        if(bWater)
        {
            sName = "swimidle";

            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.15f);
            }

            return;
        }

        if(mainAniState != null && IndexOf(mainAniState.name, "jump") && !IndexOf(mainAniState.name, "jumplandrun" ))
        {
            return;
        }

        if( bInvenMode )
        {
            return;
        }

        if(mainAniState == null || !IndexOf(mainAniState.name, "stand" ))
        {
            if( mainAniState != null && !AnimationSuperiority(mainAniState.name, "stand"))
            {
                return;
            }

            if( bOwnUser )
            {
                if( personMove && personMove.JumpFlag)
                {
                    return;
                }

                if( (iVehicle == 0) && GameCondition.IsEventCondition(eCondition.eC_Combat) )
                {
                    sName = "ready";
                }
            }

            if(upperAniState != null && upperAniState.enabled)
            {
                if( IndexOf(upperAniState.name, "attack"))
                {
                    sName = "ready";
                }
            }

            sName = GetAnimationName(sName);
            if(sName != null)
            {
                Play(sName);
            }
        }
    }

    /// <summary>
    /// Unguarded stand: it goes to swimidle in water, to the jump clip while the movement component
    /// reports a jump, and to the vehicle stand1 otherwise, always with a cross-fade.
    /// </summary>
    public void AvatarStandForce()
    {
        string sName = StrModifyForVehicle("stand1");

        iCurMoveDir = 0;

        if(bWater)
        {
            sName = "swimidle";
            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.15f);
            }

            return;
        }

		if( personMove && personMove.JumpFlag )
		{
			sName = StrModifyForVehicle("jump");
		}

        sName = GetAnimationName(sName);
        if(sName != null)
        {
            CrossFade(sName , 0.15f);
        }
    }

    /// <summary>
    /// Fades straight to "luncher", which loops, without any style or vehicle prefix.
    /// </summary>
    public void AvatarFloat()
    {
        EndEmote();

        string sName;

        sName = "luncher";

        CrossFade(sName , 0.15f);
    }

    /// <summary>
    /// Starts a jump unless one is already under way. With main clip "pistoljump" it returns;
    /// "pistoljumpend" contains "end" and "pistoljumplandrun" contains "run", so both let a new
    /// jump start. Nothing happens before a main clip exists.
    /// </summary>
    public void AvatarJump()
    {
        if( bOwnUser && stat.iCurHP <= 0 ) //죽은 상태에서 점프로 넘어가지 않게
        {
            return;
        }

        bRope = false;

        EndEmote();

        string sName;

        sName = StrModifyForVehicle("jumpstart");

        if(mainAniState != null && 
            IndexOf(mainAniState.name, StrModifyForVehicle("jump")) 
            && !IndexOf(mainAniState.name, "end")
		    && !IndexOf(mainAniState.name, StrModifyForVehicle ("run")) )
        {
            return;
        }

        if(mainAniState != null)
        {
            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.15f);
            }
        }
    }

    /// <summary>
    /// Starts a jump without checking for one in progress, so a jump pad can relaunch mid-air.
    /// GetAnimationName still adds the vehicle prefix.
    /// </summary>
    public void AvatarJumpPad()
    {
        if( bOwnUser && stat.iCurHP <= 0 ) //죽은 상태에서 점프로 넘어가지 않게
        {
            return;
        }

        bRope = false;

        EndEmote();

        string sName;

        sName = "jumpstart";

        if(mainAniState != null)
        {
            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.15f);
            }
        }
    }

    /// <summary>
    /// Double jump: like AvatarJumpPad, but it does not need a main clip to exist.
    /// </summary>
    public void Avatar_DJump()
    {
        if( bOwnUser && stat.iCurHP <= 0 ) //죽은 상태에서 점프로 넘어가지 않게
        {
            return;
        }

        bRope = false;

        EndEmote();

        string sName;

        sName = "jumpstart";

        sName = GetAnimationName(sName);
        if(sName != null)
        {
            Logger.Log("Avatar Double Jump");
            CrossFade(sName , 0.15f);
        }
    }

    /// <summary>
    /// "jumpstart_left" is not mapped by GetAnimationName, so no style prefix is added; a missing
    /// clip is only logged by CrossFade.
    /// </summary>
    public void Avatar_DJumpL()
    {
        if( bOwnUser && stat.iCurHP <= 0 ) //죽은 상태에서 점프로 넘어가지 않게
        {
            return;
        }

        bRope = false;

        EndEmote();

        string sName;

        sName = "jumpstart_left";

        sName = GetAnimationName(sName);
        if(sName != null)
        {
            Logger.Log("Avatar Double Left Jump");
            CrossFade(sName , 0.15f);
        }

    }

    public void Avatar_DJumpR()
    {
        if( bOwnUser && stat.iCurHP <= 0 ) //죽은 상태에서 점프로 넘어가지 않게
        {
            return;
        }

        bRope = false;

        EndEmote();

        string sName;

        sName = "jumpstart_right";

        sName = GetAnimationName(sName);

        if(sName != null)
        {
            Logger.Log("Avatar Double Right Jump");
            CrossFade(sName , 0.15f);
        }
    }

    /// <summary>
    /// Snap version used by SetInvenMode, playing the jump start with no blend.
    /// </summary>
    public void AvatarJump_NoBlend()
    {
        if( bOwnUser && stat.iCurHP <= 0 ) //죽은 상태에서 점프로 넘어가지 않게
        {
            return;
        }

        bRope = false;

        EndEmote();

        string sName;

        sName = "jumpstart";

        if(mainAniState != null)
        {
            sName = GetAnimationName(sName);
            if(sName != null)
            {
                Play(sName);
            }
        }
    }

    /// <summary>
    /// Flag 0 only clears bSlide and leaves the current clip; 1 sets it and fades to "slide"; other
    /// nonzero values fade to "slide" without touching the flag.
    /// </summary>
    public void AvatarSlope(int iFlag)
    {
        bRope = false;

		Logger.Log( "AvatarSlope " + iFlag);

        if(iFlag == 0)
        {
            bSlide = false;
            return;
        }
        else if(iFlag == 1)
        {
            bSlide = true;
        }

        EndEmote();

        string sName;

        sName = "slide";

        if(mainAniState != null)
        {
            sName = GetAnimationName(sName);
            if(sName != null)
            {
                CrossFade(sName , 0.35f);
                iCurMoveDir = 0;
            }
        }
    }

    /// <summary>
    /// Flag 0 only clears bDash. 1 dashes, 2 readyspell, 3 rifletumbling, 4 stickwhillwind with the
    /// sword trail, 5 dashback, 6 pistoltrifleshot, 7 powershot, 8 and 9 fixed somersault clips.
    /// Other values keep the dash, and negative ones leave bDash as it was.
    /// </summary>
    public void AvatarDash(int iFlag)
    {
        bRope = false;

        if(iFlag == 0)
        {
            bDash = false;
            return;
        }
        else if( iFlag > 0 )
        {
            bDash = true;
        }

        EndEmote();

        string sName = GetAnimationName("dash");

        // Only "dash", "readyspell", "dashback" and "powershot" get a style prefix; the other
        // clips are named in full here.
        if(iFlag == 2)
        {
            sName = GetAnimationName("readyspell");
        }
		else if(iFlag == 3)
		{
			sName = "rifletumbling";
		}
        else if(iFlag == 4)
        {
            sName = "stickwhillwind";
            swordtail_on();
        }
        else if(iFlag == 5)
        {
            sName = GetAnimationName("dashback");
        }
        else if(iFlag == 6)
        {
			sName = "pistoltrifleshot";
        }
        else if(iFlag == 7)
        {
            sName = GetAnimationName("powershot");
        }		
        else if( iFlag == 8 )
        {
            sName = "bomesomersault";
        }
        else if( iFlag == 9 )
        {
            sName = "rocktesomersault";
        }

        if(sName != null)
        {
            Logger.Log("AvatarDash " + sName);

            CrossFade(sName , 0.1f);

            iCurMoveDir = 0;
        }
    }

    /// <summary>
    /// Direction variant: NONE clears bDash. When airborne, UP and DOWN start a jump; when
    /// grounded, UP tumbles and DOWN dashes back. LEFT and RIGHT use the side jump starts. The fast
    /// 0.1 s fade and the reset direction neutralise the turn poses.
    /// </summary>
    public void AvatarDash(AvatarUtil.DirNum dir)
    {
        bRope = false;

        if( dir == AvatarUtil.DirNum.NONE )
        {
            bDash = false;
            return;
        }
        else 
        {
            bDash = true;

        }

        EndEmote();

        string sName = GetAnimationName("dash");

        if (dir == AvatarUtil.DirNum.UP)
        {
            if (iVehicle > 0) 
            {
                Avatar_DJump();
            }
            else if( personMove && !personMove.bGround  )
            {
                sName = "jumpstart";
            }
            else
            {
                sName = "rifletumbling";
            }
        }
        else if(dir == AvatarUtil.DirNum.DOWN)
        {
            if (iVehicle > 0) 
            {
                Avatar_DJump();
            }
            else if( personMove && !personMove.bGround )
            {
                sName = "jumpstart";
            }
            else
            {
                sName = "pistoldashback";
            }
        }
        else if(dir == AvatarUtil.DirNum.LEFT) 
        {
            sName = "jumpstart_left";
        }
        else if(dir == AvatarUtil.DirNum.RIGHT) 
        {
            sName = "jumpstart_right";
        }

        if(sName != null)
        {
            CrossFade(sName , 0.1f);
            iCurMoveDir = 0;
        }
    }

    /// <summary>
    /// Flag 0 clears bZipLine only; 1 sets it; any other value plays without touching the flag. The
    /// pistol is hidden, and ShowPistol later also hides the zip-line attachment.
    /// </summary>
    public void AvatarZipline(int iFlag)
    {
        if(iFlag == 0)
        {
            bZipLine = false;
            Logger.Log("zipline false");
            return;
        }
        else if(iFlag == 1)
        {
            bZipLine = true;
        }

        EndEmote();

        string sName = "ropedown";

        if(mainAniState != null)
        {
            HidePistol();
            sName = GetAnimationName(sName);
            if(sName != null)
            {
                Play(sName);
                iCurMoveDir = 0;
            }
        }
    }

    /// <summary>
    /// Hides the right-hand pistol attachment on the model.
    /// </summary>
    public void HidePistol()
    {
        ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

        actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);
    }

    /// <summary>
    /// Shows the pistol only when on foot, and always turns off the zip-line attachment.
    /// </summary>
    public void ShowPistol()
    {
        ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

        if( iVehicle == 0) actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, true);
        actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.Zipline, false);
    }

    /// <summary>
    /// bUp picks "luncher", otherwise "luncherfly"; both loop and hide the pistol.
    /// </summary>
    public void AvatarLauncher(bool bUp)
    {
        EndEmote();

        string sName;

        if(bUp)
        {
            sName = "luncher";
        }
        else
        {
            sName = "luncherfly";
        }

        if(mainAniState != null)
        {
            HidePistol();

            sName = GetAnimationName(sName);
            if(sName != null)
            {
                Play(sName);
                iCurMoveDir = 0;
            }
        }
    }

    /// <summary>
    /// Starts "die" unless a die or dead clip already plays. When it ends, IsNextAnimationToNext
    /// moves on to "death".
    /// </summary>
    public void AvatarDead()
    {
        bRope = false;

        EndEmote();

        string sName;

        sName = "die";

        sName = GetAnimationName(sName);
        if(sName != null)
        {
            if(!mainAniState || !IndexOf(mainAniState.name, "die"))
            {
                if(!mainAniState || !IndexOf(mainAniState.name, "dead"))
                {
                    CrossFade(sName , 0.15f);
                }
            }
        }
    }

    /// <summary>
    /// Table-driven emote. It queries the table manager with 3, 0 and the emote id; the
    /// EmoteAnimationElement comes back in slot 0. Its avatar index selects a sequence name in the
    /// table loaded by SetModel, and its nano index goes to the NanoContainer. It also clears
    /// bEmoteSend so the dance loop may send again.
    /// </summary>
    public void AvatarEmote(int iEmote)
    {
    	if( IsSpecialAnimation() )
		{
    		return;
		}

        if( bEmoteSend )
		{
        	bEmoteSend = false;
		}

		bEmote = true;

		ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

		actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);

    	cnEvent _event = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTableData);
		_event[0] = (object)3;
		_event[1] = (object)0;
		_event[2] = (object)iEmote;

        cnEvent.SendEvent(_event);

		EmoteAnimationElement element = (EmoteAnimationElement)_event[0]; 

        CrossFade(aniscript.m_pAvatarData[element.m_iAvatarAnimation].m_szSequenceName, 0.15f);

		NanoContainer nano_container = GetComponent(typeof(NanoContainer)) as NanoContainer;

		if (nano_container) nano_container.SetEmote (element.m_iNanoAnimation);
    }

    /// <summary>
    /// Plays a named clip as an emote with Play. It does not check special states or reset
    /// bEmoteSend.
    /// </summary>
    public void AvatarEmote(string name)
    {
        bEmote = true;

        ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

        actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);
    	Play(name);
    }

    /// <summary>
    /// A repeated flag does nothing beyond ending an emote and clearing bRope. Mounting hides the
    /// pistol, plays "mount1" and loads the broom model in a coroutine. Dismounting destroys the
    /// model, or stops a load that has not finished, restores the pistol and stands.
    /// </summary>
    public void AvatarBroomStick(bool bFlag)
    {
        bRope = false;

        EndEmote();

        if(bFlag == bBroomstick) return;

        bBroomstick = bFlag;
        if(bFlag)
        {
            bBroomFirst = true; //공중일경우 발차기로 올릴것인지 팔~허리 돌릴것인지 결정!
            
            string sName;
            
            sName = "mount1";

            if( actor )
            {
                ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

                actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);
            }
            
            Play(sName);
            iCurMoveDir = 0;
            // Started by name so StopCoroutine("LoadBroomMonkey") can cancel a pending load when
            // dismounting.
            StartCoroutine("LoadBroomMonkey");
        }
        else
        {
            bBroomFirst = false;

            if( BroomStickObject )
            {
                Destroy(BroomStickObject);
            }
            else
            {
                StopCoroutine("LoadBroomMonkey");
            }
            
            ActorSkinCombiner actor_skin = actor.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

            if( iVehicle == 0 ) actor_skin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, true);

            AvatarStand();
            Logger.Log("Broomstick End!!!");
        }
    }

    /// <summary>
    /// Loads the broom asset and gives up if loading yields nothing. It attaches the broom under
    /// the "Bip01 Broomstick" bone, rotated 90 degrees about X, applies the main spec texture and
    /// sets every broom clip to loop.
    /// </summary>
    IEnumerator LoadBroomMonkey()
    {
        AssetLoader.ResultHolder holder = new AssetLoader.ResultHolder();

        yield return AssetLoader.RequestLoad("wear/item_broom_01.nif", typeof(GameObject), holder);

        if (holder.result == null)
        {
            yield break;
        }

        GameObject gmobj = (GameObject)holder.result;

        Transform trans = AvatarUtil.FindObjectByName(actor.transform, "Bip01 Broomstick");
        if( trans )
        {
            BroomStickObject = (GameObject)Object.Instantiate(gmobj, trans.position, trans.rotation * Quaternion.Euler(90f, 0f, 0f));
            BroomStickObject.transform.parent = trans;
        }
        else
        {
            BroomStickObject = (GameObject)Object.Instantiate(gmobj, actor.transform.position, actor.transform.rotation);
            BroomStickObject.transform.parent = trans;
        }

        // Accessing rend.material gives each renderer its own material instance before the texture
        // is set.
        Component[] comp = BroomStickObject.GetComponentsInChildren(typeof(Renderer));
        Texture spec = UserContainer.GetMainSpec();

        Texture specsub = UserContainer.GetSubSpec();

        for (int i = 0, count = comp.Length; i < count; ++i)
        {
            Renderer rend = (Renderer)comp[i];
            rend.material.SetTexture("_SpecMap", spec);
        }

        System.Collections.IEnumerator searchEnum = BroomStickObject.animation.GetEnumerator();
        while( searchEnum.MoveNext() )
        {
            AnimationState state = (AnimationState) searchEnum.Current;
            state.wrapMode = WrapMode.Loop;
        }
        yield break;
    }

    /// <summary>
    /// Plays the wound overlay directly on the Animation, bypassing Play, so mainAniState is
    /// unchanged. MakeUperLayer made it additive on layer 104 and play once, and EndAnimation
    /// ignores its end. It is skipped while dying or dead.
    /// </summary>
    public void DamageMotion()
    {
        string sName;

        sName = "woundupper";

        sName = GetAnimationName(sName);
        if(sName != null)
        {
            if(!mainAniState || !IndexOf(mainAniState.name, "die"))
            {
                if(!mainAniState || !IndexOf(mainAniState.name, "dead"))
                {
                    actor.animation.Play(sName);
                }
            }
        }
    }

    public void AvatarOnlyOne()
    {
        bOnlyOne = true;
    }

    /// <summary>
    /// Example: switching from direction 0 to 7 sets the left target to 1. Each frame then adds
    /// deltaTime × 2, about 0.033 at 60 fps, reaching 1 after 0.5 s. Directions with no entry, such
    /// as 9, keep the previous targets.
    /// </summary>
    void UpdateTurn()
    {
        if(iCurMoveDir != iOldMoveDir)
        {
            if( iCurMoveDir == 0 || iCurMoveDir == 5 || iCurMoveDir == 1)
            {
                fLeftTurn = 0;
                fRightTurn = 0;
            }
            else if(iCurMoveDir == 7)
            {
                fLeftTurn = 1;
                fRightTurn = 0;
            }
            else if(iCurMoveDir == 3)
            {
                fLeftTurn = 0;
                fRightTurn = 1;
            }
            else if(iCurMoveDir == 8 || iCurMoveDir == 4)
            {
                fLeftTurn = 0.5f;
                fRightTurn = 0;
            }
            else if(iCurMoveDir == 2 || iCurMoveDir == 6)
            {
                fLeftTurn = 0;
                fRightTurn = 0.5f;
            }

            // The easing direction per side is fixed once on the change frame; the clamps below
            // stop it at the target.
            if(fCurLeftTurn > fLeftTurn)
            {
                bUpLeftTurn = false;
            }
            else
            {
                bUpLeftTurn = true;
            }

            if(fCurRightTurn > fRightTurn)
            {
                bUpRightTurn = false;
            }
            else
            {
                bUpRightTurn = true;
            }
        }

        if(bUpLeftTurn)
        {
            fCurLeftTurn += Time.deltaTime * fTurnTick;
            if(fCurLeftTurn > fLeftTurn)
            {
                fCurLeftTurn = fLeftTurn;
            }
        }
        else
        {
            fCurLeftTurn -= Time.deltaTime * fTurnTick;
            if(fCurLeftTurn < fLeftTurn)
            {
                fCurLeftTurn = fLeftTurn;
            }
        }

        if(bUpRightTurn)
        {
            fCurRightTurn += Time.deltaTime * fTurnTick;
            if(fCurRightTurn > fRightTurn)
            {
                fCurRightTurn = fRightTurn;
            }

        }
        else
        {
            fCurRightTurn -= Time.deltaTime * fTurnTick;
            if(fCurRightTurn < fRightTurn)
            {
                fCurRightTurn = fRightTurn;
            }
        }
    }

    /// <summary>
    /// Pauses the attack for fTime seconds (hit-stop). Speed is set to 0 and the time is pinned
    /// each frame in Update. The main clip is paused only when it is an attack. The paused clips
    /// are kept with their speeds, which Update gives back to them even when other clips have
    /// taken their place meanwhile.
    /// </summary>
    public void Delay(float fTime)
    {
        // A new Delay replaces any running one and restarts the countdown.
        bDlelay = true;
        fDelayTime = fTime;
        
        delayUpperState = upperAniState;

        if(upperAniState)
        {
            fUpperSpeed = upperAniState.speed;
            // Zero normalizedSpeed halts the clip; the speed saved just before is what Update
            // restores.
            upperAniState.normalizedSpeed = 0f;
            fCurUpperTime = upperAniState.time;
            
			Logger.Log( "!!!!!" +  upperAniState.name +" upper Attack Delay : "+ fCurUpperTime + " Cur Time : " + Time.time);
        }
        
           // Cleared first so a previous delay's flag cannot pin a main clip that is not an
           // attack.
           bMainDelay = false;
           
		   if(mainAniState && IndexOf(mainAniState.name, "attack"))
		   {
		 		bMainDelay = true;
			   
		   		delayMainState = mainAniState;
		   		fMainSpeed = mainAniState.speed;
		   		fCurMainTime = mainAniState.time;
		   		mainAniState.normalizedSpeed = 0f;
			   
				Logger.Log("!!!!!!!! main Attack Delay : " + fCurMainTime + " Cur Time : " + Time.time);
		   }
    }

    /// <summary>
    /// iFlag -1 leaves the rope. Flag 2 is the vertical set: 1 ropeup, 2 ropedrop, 3 ropesturn,
    /// else ropestand2. Any other flag is the horizontal set: 1 ropeleft, 2 roperight, else
    /// ropestand1. Clips snap with Play once a main clip exists.
    /// </summary>
    public void AvatarRope(int iFlag, int iDir)
    {
        if(iFlag == -1)
        {
            bRope = false;
            return;
        }

        EndEmote();

        bRope = true;

        string sName;

        if(iFlag == 2 )
        {
            if(iDir == 1) sName = "ropeup";
            else if(iDir == 2) sName = "ropedrop";
			else if(iDir == 3) sName = "ropesturn";
            else sName = "ropestand2";
        }
        else
        {
            if(iDir == 1) sName = "ropeleft";
            else if(iDir == 2) sName = "roperight";
            else sName = "ropestand1";
        }

        if(mainAniState != null)
        {
            HidePistol();

            sName = GetAnimationName(sName);
            if(sName != null)
            {
                Play(sName);
                iCurMoveDir = 0;
            }
        }
    }

    /// <summary>
    /// Per-frame order: ease the turns, keep the pistol hidden on a vehicle, force the jump clip
    /// while rising, report the end of the main clip, run the hit-stop, then drive the turn clips.
    /// </summary>
    void Update()
    {
        UpdateTurn();

        bool bJump = false;

        if(iVehicle>0)
        {
            avatarstatus.actorSkin.LinkObjectActive (ActorSkinCombiner.AttachName.RightPistol, false);
        }
        
        // While rising (but not on a rope), it switches to the jump loop if the current clip is
        // not a jump or is a landing clip. Launcher clips are kept.
        if( personMove && !bRope && personMove.JumpVelocity > 0f )
        {
            if( curMainAniname.IndexOf("jump") < 0 || 
                curMainAniname.IndexOf("jumpend") >= 0 ||
                curMainAniname.IndexOf("jumpland") >= 0 )
            {
                if(curMainAniname.IndexOf("luncher") < 0 )
                {
                	Logger.Log("ani name " + curMainAniname);
                    string str = GetAnimationName("jump");
                    if(str != null)
                    {
                        CrossFade(str , 0.15f);
                    }
                }
            }
        }

        // Once-clips stop when they finish, and that stop is what triggers EndAnimation and the
        // follow-up motion. Looping clips keep playing, so they do not end here.
        if(mainAniState != null && !actor.animation.IsPlaying(mainAniState.name))
        {
            EndAnimation(mainAniState.name);
        }

        if(bDlelay)
        {
            fDelayTime -= Time.deltaTime;

            // After the delay, the paused clips resume at the speed they had. Until then, their time
            // is held at the saved position.
            if(fDelayTime < 0)
            {
                if(delayUpperState )
                {
                    delayUpperState.speed = fUpperSpeed;
                }

                if(delayMainState && bMainDelay)
                {
                    delayMainState.speed = fMainSpeed;
                }

                bDlelay = false;
                Logger.Log("Delay End : " + Time.time);
            }
            else
            {
                if(upperAniState )
                {
                    upperAniState.time = fCurUpperTime;
                }

                if(mainAniState && bMainDelay)
                {
                    mainAniState.time = fCurMainTime;
                }
            }
        }
        
        // The turn slot follows the weapon style. Bomb style (6) has no turn clips of its own and
        // uses slot 0, a scooter uses slot 5, and any slot without clips falls back to 0.
        int iStyle = avatarstatus.iAniStyle;

		if( avatarstatus.iAniStyle == 6 ) 
		{
			Logger.Log("avatarstatus.iAniStyle == (int)eUserAniSta.eAniSta_bomb ");
			iStyle = 0;
		}

        if( iVehicle == 2 ) iStyle = 5;

        if(ArraniLeftState[iStyle] == null || ArraniRightState[iStyle] == null)
        {
            iStyle = 0;
        }

        // The chosen slot is enabled and posed by the eased turn amount: 0 is neutral, 0.5 a half
        // turn and 1 a full turn.
        ArraniRightState[iStyle].enabled = true;
        ArraniLeftState[iStyle].enabled = true;
        
        ArraniLeftState[iStyle].normalizedTime = fCurLeftTurn;
        ArraniRightState[iStyle].normalizedTime = fCurRightTurn;

        // All other slots are disabled so only one set of additive turn poses adds to the body.
        for(int i =0;i<6; i++)
        {
            if(i != iStyle)
            {
                if(ArraniLeftState[i] != null)
                {
                    ArraniLeftState[i].enabled = false;
                }
                
                if(ArraniRightState[i] != null)
                {
                    ArraniRightState[i].enabled = false;
                }
            }
            
        }

        // Remembered so UpdateTurn recomputes the targets only on the next change.
        iOldMoveDir = iCurMoveDir;
    }

    /// <summary>
    /// Plays "sheath" on the upper layer unless in a special state; EndAnimation chooses the pose
    /// that follows.
    /// </summary>
    public void ChangeWpn(int n)
    {	
		Logger.Log("ChangeWpn");

        if(IsSpecialAnimation())
        {

        	return;
        }

        CrossFadeQueued("sheath", 0.15f, QueueMode.PlayNow);
    }

    /// <summary>
    /// The speed is set before the fade so the skill clip finishes within fMaxPlayTime.
    /// </summary>
    public void AvatarSkill(string name ,float fMaxPlayTime)
    {
        SetAniTypeSpeed(eAniType.eAniType_Attack, fMaxPlayTime, name);
        CrossFade(name, 0.15f);
    }

    /// <summary>
    /// For attacks, sets the clip speed to length / fMaxPlayTime, but only when fMaxPlayTime is
    /// below the clip length. For example, with max 1 s and length 2 s, the speed becomes 2.
    /// </summary>
    public void SetAniTypeSpeed(eAniType type, float fMaxPlayTime, string name)
    {
        switch(type)
        {
            // Move types keep their current speed.
            case eAniType.eAniType_Move:
                break;

            case eAniType.eAniType_Attack:
                {
                    AnimationState state = actor.animation[name];

                    // Never slows a clip: when it already fits, the speed left by earlier calls
                    // such as ChangeAniSpeed stays.
                    if(fMaxPlayTime < state.length)
                    {
                        state.speed = state.length / fMaxPlayTime; //몇초에 돌릴지 계산(속도)
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Scales every attackN and attackNupper clip until the first missing N. The limit is
    /// iDelayTime × 0.1 s, and the speed is length / (limit × 0.9), applied only when the limit is
    /// shorter. For example, iDelayTime 10 gives a 1 s limit; with a 2 s clip the speed becomes
    /// 2 / 0.9 ≈ 2.22. On a vehicle, nothing changes.
    /// </summary>
    public void ChangeAniSpeed()
    {
        string sName = "";

        bool bCheck = true;

        int iAniNum = 1;
        
        // Returns before the attack loop, so the run clip's speed is also left as it is.
        if(iVehicle > 0) return;

        while(bCheck)
        {
            sName = "attack" + iAniNum;
            sName = GetAnimationName(sName);

            // The first missing N ends the loop after attack1 is rescaled once more and the upper
            // pass for the same N runs.
            if(actor.animation[sName] == null)
            {
                sName = GetAnimationName("attack1");
                bCheck = false;      
        
                if(actor.animation[sName] != null)
                {
                    AnimationState state = actor.animation[sName];
        
                    if(avatarstatus.CurAttrib.iDelayTime * 0.1f < state.length)
                    {
                        state.speed = state.length / (avatarstatus.CurAttrib.iDelayTime * 0.1f * 0.9f); //몇초에 돌릴지 계산(속도)
                    }
                    else
                    {
                        state.speed = 1f;
                    }
                }
            }
            else
            {
                AnimationState state = actor.animation[sName];
                if(avatarstatus.CurAttrib.iDelayTime * 0.1f < state.length)
                {
                    state.speed = state.length / (avatarstatus.CurAttrib.iDelayTime * 0.1f * 0.9f); //몇초에 돌릴지 계산(속도)
                }
                else
                {
                    state.speed = 1f;
                }
            }

            sName = "attack" + iAniNum + "upper";
            sName = GetAnimationName(sName);

            if(actor.animation[sName] == null)
            {
                sName = GetAnimationName("attack1upper");
                bCheck = false;       

                if(actor.animation[sName] != null)
                {
                    AnimationState state = actor.animation[sName];

                    if(avatarstatus.CurAttrib.iDelayTime * 0.1f < state.length)
                    {
                        state.speed = state.length / (avatarstatus.CurAttrib.iDelayTime * 0.1f * 0.9f); //몇초에 돌릴지 계산(속도)
                    }
                    else
                    {
                        state.speed = 1f;
                    }
                }
            }
            else
            {
                AnimationState state = actor.animation[sName];
                if(avatarstatus.CurAttrib.iDelayTime * 0.1f < state.length)
                {
                    state.speed = state.length / (avatarstatus.CurAttrib.iDelayTime * 0.1f * 0.9f); //몇초에 돌릴지 계산(속도)
                }
                else
                {
                    state.speed = 1f;
                }
            }

            iAniNum++;
        }

        // The run clip is slowed when the run speed is below the default. For example, converted
        // speeds of 4 against 5 give 0.8; faster runs keep speed 1.
        sName = "run";
        sName = GetAnimationName(sName);

        if(actor.animation[sName] != null)
        {
            AnimationState state = actor.animation[sName];

            if( CoordUtil.Distance_SToC(avatarstatus.CurAttrib.iRunSpeed) < CoordUtil.Distance_SToC(localized.DefaultSpeed) )
            {
                state.speed = CoordUtil.Distance_SToC(avatarstatus.CurAttrib.iRunSpeed) / CoordUtil.Distance_SToC(localized.DefaultSpeed); //몇초에 돌릴지 계산(속도)
            }
            else
            {
                state.speed = 1f;
            }
        }
    }
}
