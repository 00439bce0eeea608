/*
 * Switches the frame between UI screens stored by index in GameModes, keeping a current mode and,
 * when a screen opens over MainGame, a linked mode that stays active underneath and is restored
 * later. CreateGameMode and ChangeGameMode open and close screens in pairs, and for certain
 * screens they also toggle the avatar's inventory animation and send a matching special-state
 * packet to the server. Events reach a mode through arrayModeCallFunc, indexed by mode. Combat
 * state lives in GameCondition with a start timestamp, and the EndCombatMode callback clears it
 * once fMaxCombatTime has passed.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class GameFrame : MonoBehaviour
{
    /// <summary>
    /// myevent[0] is the target mode's index into GameModes, and for QuitMenu myevent[1] may carry
    /// a bool focus flag; iReturn is set to 1 once the switch is done.
    /// </summary>
    public void CreateGameMode(cnEvent myevent)
    {
        // deactive every mode;
        for (int i = 0; i < (int)eGameMode.Max; ++i)
        {
            // Slots without an object are skipped, so not every mode up to Max needs one.
            if (GameModes[i])
            {
                ActiveObjects(GameModes[i], false);
            }
        }

        // active game mode
        ActiveObjects(GameModes[(int)myevent[0]], true);

        // A null second value leaves the cnQuit focus flag unchanged.
        if (((int)myevent[0] == (int)eGameMode.QuitMenu) &&
            myevent[1] != null)
        {
            cnQuit myscript = GameModes[(int)eGameMode.QuitMenu].GetComponent(typeof(cnQuit)) as cnQuit;
            myscript.bHasFocus = (bool)myevent[1];
        }
        // active combat mode
        if ((int)myevent[0] == (int)eGameMode.Loading ||
            (int)myevent[0] == (int)eGameMode.Login ||
            (int)myevent[0] == (int)eGameMode.MainGame ||
            (int)myevent[0] == (int)eGameMode.CharacterSelection ||
            (int)myevent[0] == (int)eGameMode.CharacterCreation)
        {
            // Full-screen modes clear the link, so a later ChangeGameMode has nothing to return
            // to.
            LinkGameMode = null;
            iLinkMode    = -1;
        }
        else
        if ((CurrentMode != null && (CurrentMode == GameModes[(int)eGameMode.MainGame])) ||
            LinkGameMode == GameModes[(int)eGameMode.MainGame])
        {
            // Opening a screen while MainGame is current or already linked keeps MainGame active
            // with its menu hidden; for example, Vendor opened from MainGame gives LinkGameMode =
            // MainGame and CurrentMode = Vendor.
            LinkGameMode = GameModes[(int)eGameMode.MainGame];
            iLinkMode    = (int)eGameMode.MainGame;
            ActiveObjects(LinkGameMode, true);
            LinkGameMode.SendMessage("HideMenu", myevent);
            // sound
            SoundUtil.Playsound("Open_Screen");
        }

        // set new mode
        iCurMode    = (int)myevent[0];
        CurrentMode = GameModes[(int)myevent[0]];
        myevent.iReturn = 1;

        Logger.Log("CreateGameMode:" + iCurMode);

        // The avatar enters inventory mode only once; checking bInvenMode stops reopened screens
        // from resending the packet, and a special animation in progress skips the switch.
        if (iCurMode == (int)eGameMode.UserEquip ||
            iCurMode == (int)eGameMode.Vendor    || 
            iCurMode == (int)eGameMode.Cashmall ||
            iCurMode == (int)eGameMode.Bank   ||
            iCurMode == (int)eGameMode.Guide     ||
            iCurMode == (int)eGameMode.ReceiverReturn ||
            iCurMode == (int)eGameMode.SeekerReturn ||
            iCurMode == (int)eGameMode.GuideReturn ||
            iCurMode == (int)eGameMode.Charge ||
            iCurMode == (int)eGameMode.ChanceTime)
        {
            cnAvatarAnimation myAnimation = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

            if (myAnimation.bInvenMode == false && myAnimation.IsSpecialAnimation() == false)
            {
                SoundUtil.Playsound("Open_Screen");
                myAnimation.SetInvenMode(true);
                sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH p = new sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH();
                p.iPC_ID               = mystatus.iID;
                p.iSpecialStateFlag   |= (int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE;
                // send
                cnEvent.SendPacket((int)Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH)), csDefines.P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH, p);
            }
        }

        // True only when myevent[0] was MainGame itself, because CurrentMode was just set from it.
        if (CurrentMode == GameModes[(int)eGameMode.MainGame])
        {
            CurrentMode.SendMessage("ShowMenu", myevent);
            CurrentMode.SendMessage("ForceShowNanoMenu", false);
        }

        // create game effect
        // Be delayed, please.
        StartCoroutine("LoadEffect");
    }

    /// <summary>
    /// Returns from an overlay screen to the linked mode; a tutorial ModeChange lock or MainGame
    /// already being current returns early and leaves iReturn unset.
    /// </summary>
    public void ChangeGameMode(cnEvent myevent)
    {
        if (cntutorialscript.IsLock(cntutorialscript.eLock.ModeChange))
        {
            Logger.Log("Tutorial Mode change lock!!!!");
            return;
        }

        if (CurrentMode == GameModes[(int)eGameMode.MainGame])
        {
            return;
        }
        //deactive every mode;
        for (int i = 0; i < (int)eGameMode.Max; ++i)
        {
            if (GameModes[i])
            {
                ActiveObjects(GameModes[i], false);
            }
        }

        // Without a link, every mode stays inactive after the loop above and iCurMode keeps the
        // closed screen's index.
        if(LinkGameMode != null)
        {
            iCurMode        = iLinkMode;
            iLinkMode       = -1;
            if (LinkGameMode == GameModes[(int)eGameMode.MainGame])
            {
                SoundUtil.Playsound("Close_Screen");
            }
            CurrentMode     = LinkGameMode;
            ActiveObjects(LinkGameMode, true);
            if (CurrentMode == GameModes[(int)eGameMode.MainGame])
            {
                CurrentMode.SendMessage("ShowMenu", myevent);
                CurrentMode.SendMessage("ForceShowNanoMenu", false);

                if (cntutorialscript.bTutorial == false)
                {
                    CurrentMode.SendMessage("CheckUpsell", myevent);
                }

                // Going back to MainGame ends any camera sub-target and also broadcasts
                // ForceShowNanoMenu(false) through the MainFrame event path.
                cnPlayerCamera mycamera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
                mycamera.EndSubTarget();

                cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_ELEMENT, (int)cnMainGame.FuncType.ForceShowNanoMenu);
                ev[0] = false;
                cnEvent.SendEvent(ev);
            }
            
        }

        // After a return to MainGame this is skipped; otherwise inventory mode is left and the
        // same packet as in CreateGameMode is sent again.
        if (iCurMode != (int)eGameMode.MainGame)
        {
            cnAvatarAnimation myAnimation = myuser.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

            if (myAnimation.bInvenMode == true)
            {
                SoundUtil.Playsound("Close_Screen");
                myAnimation.SetInvenMode(false);
                sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH p = new sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH();
                p.iPC_ID = mystatus.iID;
                p.iSpecialStateFlag |= (int)csDefines.CN_SPECIAL_STATE_FLAG__INVISIBLE;
                // send
                cnEvent.SendPacket((int)Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH)), csDefines.P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH, p);
            }
        }

        // The HP display is refreshed from mystatus after each completed change.
        myowstatus.SetHP(mystatus.iCurHP);

        myevent.iReturn = 1;
    }

    /// <summary>
    /// Appends the current mode index and then the linked index, so the caller gets zero, one or
    /// two values.
    /// </summary>
    public void GetCurrentMode(cnEvent myevent)
    {
        if (CurrentMode != null)
        {
            myevent.Add(iCurMode);
        }
        if (LinkGameMode != null)
        {
            myevent.Add(iLinkMode);
        }
    }

    /// <summary>
    /// The handler is chosen by iCurMode.
    /// </summary>
    public void SendToElement(cnEvent myevent)
    {
        if (CurrentMode != null)
        {
            arrayModeCallFunc[iCurMode](myevent);
        }
    }

    /// <summary>
    /// myevent[0] picks the mode and is removed before dispatch, so the handler sees its own
    /// arguments starting at index 0; a mode without an object or handler is ignored.
    /// </summary>
    void SendToMode(cnEvent myevent)
    {
        int imode = (int)myevent[0];
        if (GameModes[imode])
        {
            myevent.ValueList.RemoveAt(0);
            if (arrayModeCallFunc[imode] != null)
                arrayModeCallFunc[imode](myevent);
        }
    }

    void ReceiveSetCombatMode(cnEvent myevent)
    {
        SendCombatMode();
    }

    /// <summary>
    /// The begin packet is sent only when combat is not already on; each call registers the
    /// condition again with the current Time.time as its start stamp.
    /// </summary>
    void SendCombatMode()
    {
        if (!IsReadyForPlay())
            return;

        bool bIsCombat = GameCondition.IsEventCondition(eCondition.eC_Combat);
        if (bIsCombat == false)
        {
            // Send fe with cs mode
            sP_CL2FE_REQ_PC_COMBAT_BEGIN p = new sP_CL2FE_REQ_PC_COMBAT_BEGIN();
            p.iPC_ID = mystatus.iID;
            cnEvent.SendPacket((int)Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_COMBAT_BEGIN)), csDefines.P_CL2FE_REQ_PC_COMBAT_BEGIN, p);
        }

        // Set End combat condition command
        GameCondition.SetGameCondition(eCondition.eC_Combat, true, new ConditionDelegate(EndCombatMode), new System.Object[] { Time.time });

    }

    /// <summary>
    /// ValueList[0] is the start time stored by SendCombatMode; with start 10 and fMaxCombatTime 5,
    /// a check at Time.time 15.5 gives 5.5 &gt; 5, so combat ends and 1 is returned, otherwise 0.
    /// </summary>
    int EndCombatMode(sEventConditionState pState)
    {
        float f = (float)pState.ValueList[0];
        if ((Time.time - f) > fMaxCombatTime && GameCondition.IsEventCondition(eCondition.eC_Combat) && IsReadyForPlay())
        {
            // Finish combat mode;
            GameCondition.SetGameCondition(eCondition.eC_Combat, false);

            // Send fe
            sP_CL2FE_REQ_PC_COMBAT_END p = new sP_CL2FE_REQ_PC_COMBAT_END();
            p.iPC_ID = mystatus.iID;
            cnEvent.SendPacket((int)Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_COMBAT_END)), csDefines.P_CL2FE_REQ_PC_COMBAT_END, p);

            return 1;
        }


        return 0;
    }

    /// <summary>
    /// Does nothing in the editor; in a build it disconnects, stops world data updates, clears
    /// bSaveResolution and calls the host page's PageOut function.
    /// </summary>
    void EndGame()
    {
        if (Application.isEditor == false)
        {
            cnEvent myevent = new cnEvent((int)cnEvent.ManagerType.Network, (int)cnNetworkManager.FuncType.Disconnect);
            cnEvent.SendEvent(myevent);

            WorldDataContainer.SkipUpdate(true);
            bSaveResolution = false;

            // Send message to close this page.
            Application.ExternalCall("PageOut", new System.Object[] { this.gameObject });
        }
    }

    // Update elements with Server time.
    void SyncEpElement(ulong  SvrTime, bool bForce)
    {
        int t1 = (int)((DateTime.Now.Ticks - localTime) * 0.0000001f); // local
        // t2 is the server's elapsed time since enterTime scaled by 0.001, compared below with the
        // client's elapsed Time.time - fTime.
        int t2 = (int)((SvrTime - enterTime) * 0.001f); // server
        t1 = (int)(Time.time - fTime);

        // With t2 = 100 and t1 = 116, 115 < 116, so the exit packet and message box follow;
        // setting bHack makes this happen at most once.
        if ((t2 + 15 < t1) && bHack == false)
        {
            sP_CL2FE_REQ_PC_EXIT p = new sP_CL2FE_REQ_PC_EXIT();
            p.iID = mystatus.iID;
            cnEvent.SendPacket((int)Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_EXIT)), csDefines.P_CL2FE_REQ_PC_EXIT, p);
            bTimeOut = true;
            // message - info
            cnSystemMessageElement.Type msgType = cnSystemMessageElement.Type.eMsg_Ok;
            cnSystemMessageManager.SendSystemMessageBox(msgType, this.gameObject, "InputTimeOut", "", "Some irregularities have been found with your connection to the server, so your game will be closed.2");
            Logger.Log("speed check 2");
            bHack = true;

        }
        // Both times are stored before the cooldown check, so they update on every call even when
        // the element sync is skipped.
        uiServerTime = SvrTime;
        uiClientTime = ClientTime;

        // Unless bForce is set, the particle sync runs only when the EpSync cooldown allows it.
        if (GameCondition.IsCallCoolTime((int)eCoolTime.eCoolTime_EpSync) && bForce == false)
            return;

        // Sync Elementary Particle on Server Time
        GameFrameEpContainer.SyncEpElement(SvrTime); 

    }


    /// <summary>
    /// Acts only while MainGame is current or linked; ev[0] names MainGame as the target index that
    /// SendToMode reads and removes.
    /// </summary>
    void DuplicateOut()
    {
        if (CurrentMode == GameModes[(int)eGameMode.MainGame] ||
            LinkGameMode == GameModes[(int)eGameMode.MainGame])
        {
            // Send core an event for quit to go to select mode
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.SEND_TO_MODE, (int)cnMainGame.FuncType.ToDuplicateOut);
            ev[0] = (int)eGameMode.MainGame;
            cnEvent.SendEvent(ev);
        }

    }

    [DoNotToLua]
    IEnumerator LoadEffect()
    {
        yield break;
    }

    /// <summary>
    /// Polls once per frame until vehicleUnion has a prefab container and a non-negative effect
    /// priority, then loads the vehicle for user once; until then it keeps waiting.
    /// </summary>
    IEnumerator LoadVehicle(Transform user)
    {
        do
        {

            if (vehicleUnion.Prefabcontainer != null && vehicleUnion.iEffectPriority >= 0)
            {
                vehicleUnion.Loadvehicle(user);
                break;
            }

            // Release a little frame time.
            else
                yield return null;
        } while (true);
        yield break;


    }
}
