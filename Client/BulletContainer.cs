/*
 * Spawns and tracks projectile objects and the floating damage numbers shown when they hit. Awake
 * fills arrayCallFunc so that ReceiveEvent can route each incoming cnEvent by its FuncNumber, and
 * stores the instance in ms_bulletContainer for the static helpers, so those helpers work only
 * after Awake has run. AddBullet builds a bullet from a table row and keeps targeted, non-Oni
 * bullets in BulletList. SetBulletDamage later hands a damage result to the matching in-flight
 * bullet or, failing that, shows the number at once. LateUpdate ages the floating numbers, and
 * OnGUI draws them before handing GUI drawing on to NpcContainer and UserContainer.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class BulletContainer : MonoBehaviour
{
    /// <summary>
    /// Awake gives the object this name, so other code can find it by name.
    /// </summary>
    public static string OwnName = "BulletManager";

    public GUISkin pFontSkin;
    public BulletTableScript table;
    /// <summary>
    /// Floating damage numbers; each is advanced in LateUpdate, dropped once its Update returns
    /// false, and drawn in OnGUI.
    /// </summary>
    List<FloatingPoint> FPointList = new List<FloatingPoint>();
    public Transform pBulletPrefab;

    void LoadAssets()
    {
        // Loads the bullet table from the asset only when none has been assigned already.
        if (table == null)
            table = (BulletTableScript)AssetLoader.Load("bullettable.asset", typeof(BulletTableScript));
    }

    /// <summary>
    /// Each value is a slot index into arrayCallFunc and Max is the slot count, so a new handler
    /// needs a new value placed before Max and a matching assignment in Awake.
    /// </summary>
    public enum FuncType
    {
        GetTableData,
        SetBulletDamage,
        Add,
        AddFloatingPt,
        LoadBulletParticle,
        RemoveAll,
        Max
    };

    public delegate void ManagerFunc(cnEvent myevent);

    /// <summary>
    /// Handler table indexed by FuncType; ReceiveEvent calls the entry at the event's FuncNumber.
    /// </summary>
    ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];

    /// <summary>
    /// Set by Awake; with more than one instance, the last one to wake serves every static call.
    /// </summary>
    static BulletContainer ms_bulletContainer;

    void Awake()
    {
        ms_bulletContainer = this;

        transform.name = BulletContainer.OwnName;

        arrayCallFunc[(int)FuncType.GetTableData] = new ManagerFunc(ReceiveBulletTableData);
        arrayCallFunc[(int)FuncType.SetBulletDamage] = new ManagerFunc(ReceiveBulletDamage);
        arrayCallFunc[(int)FuncType.Add] = new ManagerFunc(ReceiveAdd);
        arrayCallFunc[(int)FuncType.AddFloatingPt] = new ManagerFunc(ReceiveFloatingPoint);
        arrayCallFunc[(int)FuncType.LoadBulletParticle] = new ManagerFunc(LoadParticle);
        arrayCallFunc[(int)FuncType.RemoveAll] = new ManagerFunc(RemoveAll);
    }

    void LoadParticle(cnEvent myevent)
    {
        // Slot 0 holds the bullet table row index as a boxed int.
        int index = (int)myevent[0];

        // Preloads the three effect scripts that this row refers to.
        BulletElement data = table.m_pBulletData[index];
        EffectController.PreloadEffect(data.m_iFireScript);
        EffectController.PreloadEffect(data.m_iParticleScript);
        EffectController.PreloadEffect(data.m_iSuccScript);
    }

    void Update()
    {
    }

    /// <summary>
    /// Clears the attack effects (on log-out and quit): the live bullets are destroyed and the
    /// floating numbers dropped.
    /// </summary>
    void RemoveAll(cnEvent myevent)
    {
        foreach (object bullet in BulletList)
        {
            if (bullet != null)
                Destroy((GameObject)bullet);
        }
        // Both lists are cleared only after the loop, since changing an ArrayList while
        // enumerating it would throw.
        BulletList.Clear();
        FPointList.Clear();
    }

    public static BulletElement GetTableData(int index)
    {
        // An index outside the table throws; nothing here checks it.
        return ms_bulletContainer.table.m_pBulletData[index];
    }

    public static void SetDamage(BulletGenData data)
    {
        ms_bulletContainer.SetBulletDamage(data);
    }

    // receive by the command
    public void ReceiveEvent(cnEvent myevent)
    {
        // FuncNumber is used directly as an array index, so a value outside 0 to Max - 1 throws.
        arrayCallFunc[myevent.FuncNumber](myevent);
    }

    void ReceiveBulletTableData(cnEvent myevent)
    {
        // The reply replaces the index in slot 0 of the same event, so the sender reads the table
        // row back from its own event object after the call.
        int index = (int)myevent[0];
        // Must change variable Index
        myevent[0] = table.m_pBulletData[index];
    }

    public void ReceiveBulletDamage(cnEvent myevent)
    {
        BulletGenData data = (BulletGenData)myevent[0];
        SetBulletDamage(data);
    }

    public void ReceiveAdd(cnEvent myevent)
    {
        BulletGenData data = (BulletGenData)myevent[0];
        AddBullet(data);
    }

    void ReceiveFloatingPoint(cnEvent myevent)
    {
        // Nothing is created when floating numbers are turned off in the display options.
        if (cnOption.displayOption.bFloatNumber == true)
        {
            // Slot layout: 0 is the target transform, 1 the damage type, 2 the damage value;
            // BulletDamageData.Crash sends them in this order.
            Transform trans = (Transform)myevent[0];
            int dmgType = (int)myevent[1];
            int dmgValue = (int)myevent[2];
            FloatingPoint fp = new FloatingPoint();
            // The number is kept only when Create succeeds.
            if (fp.Create(trans, dmgType, dmgValue))
                FPointList.Add(fp);
        }
    }

    // set the bullet information at the least one object is the user.
    public void SetBulletDamage(BulletGenData Data)
    {
        // First writes a chat line when the target is an NPC with a Status: a defeat line once its
        // HP is at or below zero, otherwise the damage line.
        if (Data.pDstObject)
        {
            NpcMoveController pNpc = Data.pDstObject.GetComponent(typeof(NpcMoveController)) as NpcMoveController;

            Status pStatus = Data.pDstObject.GetComponent(typeof(Status)) as Status;
            if (pNpc && pStatus)
            {
                if (pStatus.iCurHP <= 0)
                    CnGuiChat.AddEventString(7, TextManager.GetStr("You have defeated %s.", pNpc.pStringTable.m_strName));
                else
                    CnGuiChat.AddEventString(7, TextManager.GetStr("You wound the %s for %s points of damage.", pNpc.pStringTable.m_strName, Data.m_iDamageValue.ToString()));
            }
        }

        // Looks for a live bullet already flying from the same source to the same target; the cast
        // to GameObject makes destroyed entries compare equal to null.
        for (int i = 0; i < BulletList.Count; i++)
        {
            if ((GameObject)BulletList[i] == null)
            {
                // deleted bullet
                BulletList.RemoveAt(i);
                // Steps back so the element shifted into slot i is not skipped: with [A, null, B]
                // at i = 1 the null is removed, i drops to 0, and the next pass checks B at index
                // 1.
                --i;
            }
            else
            {
                BulletMoveScript obj = ((GameObject)(BulletList[i])).GetComponent(typeof(BulletMoveScript)) as BulletMoveScript;
                // Only the first matching enabled bullet takes the damage, and the early return
                // means no floating number appears now; the values are stored on that bullet's
                // components instead.
                if (obj != null && obj.enabled == true && obj.pSrcObject == Data.pSrcObject && obj.pTargetObject == Data.pDstObject)
                {
                    BulletDamageData dmgObj = ((GameObject)(BulletList[i])).GetComponent(typeof(BulletDamageData)) as BulletDamageData;
                    dmgObj.enabled = true;
                    dmgObj.m_iDamageType = Data.m_iDamageType;
                    dmgObj.m_iDamageValue = Data.m_iDamageValue;
                    obj.m_iDamageType = Data.m_iDamageType;
                    obj.m_iDamageValue = Data.m_iDamageValue;
                    obj.m_iPriority = Data.m_iPriority;
                    return;
                }
            }
        }

        // Reached only when no bullet is in flight for this source and target, so the number is
        // shown on the target at once.
        if (cnOption.displayOption.bFloatNumber == true)
        {
            FloatingPoint fp = new FloatingPoint();
            fp.Create(Data.pDstObject, Data.m_iDamageType, Data.m_iDamageValue);
            FPointList.Add(fp);
        }

        if (Data.pDstObject != null)
        {
            Status pStatus = (Status)Data.pDstObject.GetComponent(typeof(Status));
            // A target whose Status type is 3 and whose HP is at or below zero plays its
            // DeadMotion, given the attacker's transform.
            if (pStatus.iType == 3 && pStatus.iCurHP <= 0)
            {
                DeadMotion dd = (DeadMotion)Data.pDstObject.GetComponent(typeof(DeadMotion));
                if (dd)
                    dd.Dead(Data.pSrcObject);
            }
        }
    }

    public Transform AddBullet(int iBulletType, Transform pSrcObject, Transform pDstObject, Vector3 kTargetPos, int iDamageEvent, int iSrcStyle, int iTargetStyle, bool bDamageNumber, int iDamageType, int iDamageValue, bool bOni, int priority)
    {
        // Packs the loose arguments into a BulletGenData and spawns through the overload below.
        BulletGenData Data = new BulletGenData();
        Data.iBulletType = iBulletType;
        Data.pSrcObject = pSrcObject;
        Data.pDstObject = pDstObject;
        Data.kTargetPos = kTargetPos;
        Data.m_iDamageEvent = iDamageEvent;
        Data.m_iSrcStyle = iSrcStyle;
        Data.m_iTargetStyle = iTargetStyle;
        Data.m_bDamageNumber = bDamageNumber;
        Data.m_iDamageType = iDamageType;
        Data.m_iDamageValue = iDamageValue;
        Data.m_bOniFlag = bOni;
        Data.m_iPriority = priority;

        return AddBullet(Data);
    }

    public static void Add(BulletGenData Data)
    {
        ms_bulletContainer.AddBullet(Data);
    }
    /// <summary>
    /// Drops a bullet's GameObject from the tracked list; removing one that is not listed does
    /// nothing.
    /// </summary>
    public static void Remove(GameObject go)
    {
        ms_bulletContainer.BulletList.Remove(go);
    }

    /// <summary>
    /// GameObjects of spawned bullets that have a target and are not Oni bullets; SetBulletDamage
    /// searches this list and prunes destroyed entries from it.
    /// </summary>
    ArrayList BulletList = new ArrayList();

    public Transform AddBullet(BulletGenData Data)
    {
        // Data.iBulletType must be a valid table row; that row supplies the mover settings and the
        // fire link name.
        BulletElement pTableData = table.m_pBulletData[Data.iBulletType];

        // The spawn point is the fire link child named in the row whenever the source has one.
        Transform pFireLink = AvatarUtil.FindObjectByName(Data.pSrcObject, pTableData.m_strFireLink);

        Vector3 kPosition = new Vector3();
        if (pFireLink == null)
        {
            // Without a fire link, the source's position is used, raised to its
            // CharacterController center or else by half an NPC's fHeight (an NPC at y = 0 with
            // fHeight 2 fires from y = 1); with no source either, nothing is spawned and null is
            // returned.
            if (Data.pSrcObject)
            {
                kPosition = Data.pSrcObject.position;

                CharacterController pController = Data.pSrcObject.GetComponent(typeof(CharacterController)) as CharacterController;
                if (pController != null)
                    kPosition += pController.center;
                else
                {
                    NpcMoveController pMoveController = Data.pSrcObject.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
                    if (pMoveController)
                        kPosition.y += pMoveController.fHeight * 0.5f;
                }
            }
            else
                return (null);
        }
        else
            kPosition = pFireLink.position;

        // Every bullet is an instance of the same prefab; the components enabled below decide how
        // it moves and what it carries.
        Transform result = (Transform)MonoBehaviour.Instantiate(pBulletPrefab, kPosition, Quaternion.identity);

        BulletMoveScript RocketObj = result.GetComponent(typeof(BulletMoveScript)) as BulletMoveScript;
        RocketObj.m_iPriority = Data.m_iPriority;

        OniMoveScript OniObjMove = result.GetComponent(typeof(OniMoveScript)) as OniMoveScript;

        // Oni bullets move with OniMoveScript while the rocket mover is switched off, and they are
        // never added to BulletList, so SetBulletDamage cannot route damage to them.
        if (Data.m_bOniFlag == true)
        {
            if (RocketObj != null)
                RocketObj.enabled = false;

            if (OniObjMove != null)
            {
                // A source style of 0 or more (the default is -1) makes the Oni bullet travel
                // reversed at speed 4.
                if (Data.m_iSrcStyle >= 0)
                {
                    OniObjMove.bReverse = true;
                    OniObjMove.fSpeed = 4.0f;
                }

                OniObjMove.enabled = true;
                OniObjMove.pTargetObject = Data.pDstObject;
                OniObjMove.vTargetPos = Data.kTargetPos;
                OniObjMove.pTable = pTableData;

                // InitVelocity runs only after the target, target position and table row are set
                // on the mover.
                OniObjMove.InitVelocity();
            }
        }
        else
        {
            if (RocketObj != null)
            {
                RocketObj.enabled = true;
                RocketObj.m_iSrcStyle = Data.m_iSrcStyle;
                RocketObj.m_iTargetStyle = Data.m_iTargetStyle;
                RocketObj.pSrcObject = Data.pSrcObject;
                RocketObj.pTable = pTableData;

                // With no target, the prefab's own pTargetObject is left unchanged.
                if (Data.pDstObject != null)
                    RocketObj.pTargetObject = Data.pDstObject;

                RocketObj.vTargetPos = Data.kTargetPos;

                RocketObj.m_iDamageType = Data.m_iDamageType;
                RocketObj.m_iDamageValue = Data.m_iDamageValue;
            }
            if (OniObjMove != null)
                OniObjMove.enabled = false;

            // When a damage number is requested, the bullet's BulletDamageData carries type and
            // value so that its Crash can show them.
            if (Data.m_bDamageNumber == true)
            {
                BulletDamageData DmgObject = result.GetComponent(typeof(BulletDamageData)) as BulletDamageData;
                DmgObject.enabled = true;
                DmgObject.m_iDamageType = Data.m_iDamageType;
                DmgObject.m_iDamageValue = Data.m_iDamageValue;
            }

            // Both ends must exist, because these styles are read from their Status components
            // rather than from Data's style fields.
            if (Data.m_iDamageEvent != 0 && Data.pSrcObject != null && Data.pDstObject != null)
            {
                BulletRPSData DmgRockObject = result.GetComponent(typeof(BulletRPSData)) as BulletRPSData;
                DmgRockObject.enabled = true;
                DmgRockObject.m_iDamageEvent = Data.m_iDamageEvent;

                Status statusSrc = (Status)Data.pSrcObject.GetComponent(typeof(Status));
                DmgRockObject.m_iSrcStyle = statusSrc.iStyle;

                Status statusTarget = (Status)Data.pDstObject.GetComponent(typeof(Status));
                DmgRockObject.m_iTargetStyle = statusTarget.iStyle;
            }

            // Only bullets with a target are tracked, since SetBulletDamage matches them by source
            // and target.
            if (Data.pDstObject != null)
                BulletList.Add(((Transform)result).gameObject);
        }
        return result;
    }

    void LateUpdate()
    {
        for (int i = 0; i < FPointList.Count; i++)
        {
            // Same removal pattern as in SetBulletDamage: stepping i back keeps the element
            // shifted into slot i from being skipped.
            if (FPointList[i].Update() == false)
            {
                FPointList.RemoveAt(i);
                --i;
            }


        }
    }

    void OnGUI()
    {
        GUI.enabled = true;
        GUI.depth = 12;
        GUI.color = Color.white;

        // Numbers are drawn only in the Repaint pass, not in the layout and input passes that
        // OnGUI also receives.
        if (Event.current.type == EventType.Repaint)
        {
            GUI.skin = pFontSkin;
            for (int i = 0; i < FPointList.Count; i++)
                FPointList[i].Draw();
        }

        // GUI state is reset before each handoff, so the next drawing starts enabled and white
        // whatever the previous code left behind.
        GUI.enabled = true;
        GUI.color = Color.white;
        NpcContainer.OnOwnGUI();

        GUI.enabled = true;
        GUI.color = Color.white;
        UserContainer.OnOwnGUI();
    }
}

/// <summary>
/// Input to AddBullet and SetBulletDamage; the style fields default to -1 and the priority to 3
/// unless set.
/// </summary>
public class BulletGenData
{
    public int iBulletType;
    public Transform pSrcObject;
    public Transform pDstObject;
    public Vector3 kTargetPos;
    public int m_iDamageEvent;
    public bool m_bDamageNumber;
    public int m_iDamageType;
    public int m_iDamageValue;
    public bool m_bOniFlag;
    public int m_iSrcStyle = -1;
    public int m_iTargetStyle = -1;
    public int m_iPriority = 3;
};
