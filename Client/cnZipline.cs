/*
 * Moves the player's avatar along a straight zipline and reports each position to the server.
 * ReceiveZiplineInit, reached through ReceiveEvent, reads the trigger's endpoints and speed,
 * caches the avatar's components and enables the component. Update then places the avatar at
 * elapsed time × speed along the line, sending zipline packets. At the far end it snaps the avatar
 * to the end, sends a final packet, asks the main frame to change game mode and disables itself.
 * Pressing Space makes the avatar jump and sends a packet with bDown set.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 집라인
/// </summary>

partial class cnZipline : MonoBehaviour
{
    private cnAvatarStatus status;
    private cnOwnAvatarStatus ownstatus;
    private cnAvatarAnimation ani;
    private cnAvatarThirdPersonMove thirdmove;

    /// <summary>
    /// Ride state set by ReceiveZiplineInit. Velocity is the unit direction from From to To,
    /// fMaxDistance is the line's length, and fOldTime is the start time that all distances are
    /// measured from.
    /// </summary>
    Transform tOwn = null;
    float fMoveDistance = 0.0f;
    float fMaxDistance = 0.0f;
    EpZiplineTrigger trigger;
    Vector3 Velocity;
    Vector3 To;
    Vector3 From;
    float fSpeed;
    float fOldTime;
    /// <summary>
    /// Multiplies the trigger's speed, and stays at 1 unless changed elsewhere.
    /// </summary>
    float fCurSpped = 1.0f;
    bool bOpen = false;

    public enum FuncType
    {
        Init = 0,
        Max
    }

    public delegate void ManagerFunc(cnEvent myevent);
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    public void Awake()
    {
        Logger.Log("cnZipline Awake ");
        // FuncType.Init is the only valid index; ReceiveEvent throws for any other function
        // number.
        arrayCallFunc[(int)FuncType.Init] = new ManagerFunc(ReceiveZiplineInit);
    }

    private void Start()
    {

    }

    /// <summary>
    /// Starts the ride on the zipline in slot 0 of the event: from its start to its end at its
    /// velocity, measured from now.
    /// </summary>
    private void ReceiveZiplineInit(cnEvent myevent)
    {
        trigger = (EpZiplineTrigger)myevent[0];
        tOwn = transform;
        status = GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
        ownstatus = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        ani = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
        thirdmove = GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
        From = trigger.from;
        To = trigger.to;
        // Normalizing the direction means fMoveDistance is in world units. From (0,0,0) to
        // (0,0,10), Velocity is (0,0,1) and fMaxDistance is 10.
        Velocity = (To - From).normalized;
        fMaxDistance = Vector3.Distance(From, To);
        fSpeed = trigger.velocity;
        fMoveDistance = 0.0f;
        fOldTime = Time.time;
        // Enabling the component is what starts Update, and with it the ride.
        enabled = true;
    }

    private void Update()
    {
        sP_CL2FE_REQ_PC_ZIPLINE spp;
        spp = new sP_CL2FE_REQ_PC_ZIPLINE();

        // Distance is recomputed from the start time on each frame rather than added per frame. At
        // speed 2, 3 s after the start the distance is 6.
        fMoveDistance = ((Time.time - fOldTime) * fSpeed * fCurSpped);
        
        Transform own = status.Model;
        Transform hand = own.Find("Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand");
        Transform foot = own.Find("Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot/Bip01 L Toe0");
        
        // Every packet reports the ride's start point as well as the current position.
        CoordUtil.ClientToServer(ref spp.iStX, ref spp.iStY, ref spp.iStZ,ref From);
            
        spp.fMovDistance = fMoveDistance;
        spp.fMaxDistance = fMaxDistance;
       
        // The ride ends only once the distance passes the length. With length 10 and speed 2, the
        // distance at 5.1 s is 10.2, so the avatar snaps to To; exactly 10 still counts as riding.
        if (fMaxDistance < fMoveDistance)
        {
            thirdmove.SetMoveType(cnAvatarStatus.MoveType.None);
            fMoveDistance = fMaxDistance;

            Vector3 end = new Vector3(To.x, To.y, To.z);
            tOwn.position = end;

            ani.AvatarStand();

            Quaternion rotCur = tOwn.rotation;
            // Takes the heading as the Euler y angle in degrees, less 180 as the other move packets send it.
            spp.iAngle = (int)rotCur.eulerAngles.y - 180;
            CoordUtil.ClientToServer(ref spp.iX, ref spp.iY, ref spp.iZ, ref end);
            spp.fVX = Velocity.x;
            spp.fVY = Velocity.y;
            spp.fVZ = Velocity.z;
            spp.bDown = 0;
            spp.iRollMax = 30;
            spp.iRoll = 0;
            // The speed is sent in hundredths, truncated: a speed of 2.5 is sent as 250.
            spp.iSpeed = (int)(fSpeed * 100);

            cnEvent.SendPacket(
               Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ZIPLINE)), (int)csDefines.P_CL2FE_REQ_PC_ZIPLINE, spp);

            // Hands control back to the main frame and disables the component, so Update stops
            // running until the next ReceiveZiplineInit.
            cnEvent ev = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
            cnEvent.SendEvent(ev);
            enabled = false;
        }
        else
        {
            thirdmove.SetMoveType(cnAvatarStatus.MoveType.EpZipline);

            // Position is the start plus the direction scaled by the distance: 6 along (0,0,1)
            // from (0,0,0) gives (0,0,6).
            Vector3 end = Velocity * fMoveDistance;
            end = end + From;

            tOwn.position = end;

            Quaternion rotCur = tOwn.rotation;
            spp.iAngle = (int)rotCur.eulerAngles.y - 180;
            CoordUtil.ClientToServer(ref spp.iX, ref spp.iY, ref spp.iZ, ref end);
            spp.fVX = Velocity.x;
            spp.fVY = Velocity.y;
            spp.fVZ = Velocity.z;
            spp.bDown = 0;
            spp.iRollMax = 30;       
            spp.iRoll = 0;
            spp.iSpeed = (int)(fSpeed * fCurSpped * 100);
          
            // Nothing is sent in the first 0.3 s after the start. After that a packet goes out
            // every frame, because fOldTime is not reset.
            if(Time.fixedTime - fOldTime > 0.3f)
                cnEvent.SendPacket(
                    Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ZIPLINE)), (int)csDefines.P_CL2FE_REQ_PC_ZIPLINE, spp);
        }

        // Checked on every frame, after the position update. A popup blocks the jump.
        if(ConfigurableInput.GetKeyDown(ConfigurableInput.Key.Space) && cnSystemMessageManager.IsSysPopUp() == false)
        {
            thirdmove.SetMoveType(cnAvatarStatus.MoveType.None);
            thirdmove.Jump(0.0f);

            Vector3 end = tOwn.position;
            Vector3 Start = new Vector3(end.x, tOwn.position.y, tOwn.position.z);

            spp.iAngle = (int)tOwn.rotation.eulerAngles.y - 180;
            CoordUtil.ClientToServer(ref spp.iX, ref spp.iY, ref spp.iZ, ref Start);
            spp.fVX = Velocity.x;
            spp.fVY = Velocity.y;
            spp.fVZ = Velocity.z;
            // bDown is 1 only in the jump packet; the riding and arrival packets send 0.
            spp.bDown = 1;
            spp.iRollMax = 30;
            spp.iRoll = 0;
            spp.iSpeed = (int)(fSpeed * 100);

            cnEvent.SendPacket(
                Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_ZIPLINE)), (int)csDefines.P_CL2FE_REQ_PC_ZIPLINE, spp);
        }

    }

    /// <summary>
    /// Dispatches by ElementFuncNumber and always sets iReturn to 1 afterwards.
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        arrayCallFunc[myevent.ElementFuncNumber](myevent);
        myevent.iReturn = 1;
    }

    public void ReceivePacket(cnEvent myEvent)
    {
    }
}
