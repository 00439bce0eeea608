/*
 * Builds and keeps one avatar's visible look and its base combat attributes on a Unity object.
 * Server data enters through SetAppearanceData or SetLoadData, which fill the equip arrays. Then
 * SetLook stores the style fields, sets the displayed name, spawns a gender model if none exists,
 * and either builds the look at once (SetAvatarLook), queues this avatar on a UserContainer, or
 * runs the SetLook coroutine. The part setters record asset paths in shared name arrays and, when
 * bLoad is true, also load the assets straight into the ActorSkinCombiner; the coroutines call
 * them with bLoad false and then load the recorded paths asynchronously. The bSetAvatarLook flag
 * keeps the coroutines waiting while another build is using those arrays, and the attribute
 * methods combine table rows with level, class and equipment bonuses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// cnAvatarStatus 아바타의 각종정보를 가지고 외모를 보여준다.
/// </summary>
public class cnAvatarStatus : MonoBehaviour
{
    /// <summary>
    /// When set, SetLook(data, false) hands this avatar to container.AddLoadList instead of
    /// starting its own coroutine; the SetLook coroutine sets it back to null when it finishes.
    /// </summary>
    public UserContainer container; //2010-01-25에 추가

    public int iStatus;   // Avatar의 3D Model에 Animation을 적용시키는 state

    [System.NonSerialized]
    public int[] iEquipSlot = new int[12];
    [System.NonSerialized]
    public int[] iEquipAttri = new int[12];
    /// <summary>
    /// Filled from load data. NanoSkillUseSucc sets it to -1 once stamina runs out, and
    /// SetAppearanceData registers a nano only when it is 0 or more.
    /// </summary>
    public int iCurActiveNanoSlot;
    /// <summary>
    /// Both view defaults are overwritten by InitAvatarAttrib with the avatar table's view angle
    /// and distance.
    /// </summary>
    public int iViewAnge = 90;
    public int iViewDistance = 1500;

    public AvatarAttrib BaseAttrib;  // 기본 attribute. 레벨업, 아이템 변경등을 통해 얻을수 있는 점수, 스킬의 효율등이 바뀌는 attribute
    public AvatarAttrib CurAttrib;   // 현재 attribute
    /// <summary>
    /// BaseCopy receives the same level and class values as BaseAttrib in SetBaseAttrib. CurAttrib
    /// is assigned from BaseAttrib, and UpdateAttribute then adds equipment bonuses to it.
    /// </summary>
    public AvatarAttrib BaseCopy;

    /// <summary>
    /// When the style's iNameCheck is not 1, SetLook replaces both names with "Player" and the
    /// numeric UID.
    /// </summary>
    public string szFirstName;  // EdgeID, EdgeDesc DB Table에서 data를 탐색할 key로 사용됨
    public string szLastName;   // 위와 같음

    /// <summary>
    /// Assigned by SetModel. SetAvatarLookLoad does nothing while it is null, so no part can be set
    /// before a model exists.
    /// </summary>
    public Transform Model;
    public GameObject VehicleObj;

    ///////////////////////Avatar Status/////////////////////////////////////////
    public ActorSkinCombiner actorSkin;
    /// <summary>
    /// The color fields are 1-based: they are passed to UserContainer color lookups minus one, so a
    /// value of 1 reads entry 0.
    /// </summary>
    public int iHairStyle;
    public int iHairColor;
    public int iSkinColor;
    public int iEyeColor;
    public int iSkinFaceStyle;
    /// <summary>
    /// Feeds actorSkin.height = 1 - iHeightType / 4; for example, 2 gives 0.5.
    /// </summary>
    public int iHeightType;
    /// <summary>
    /// Feeds actorSkin.shape = iShapeType / 2; for example, 1 gives 0.5.
    /// </summary>
    public int iShapeType;
    /// <summary>
    /// 1 selects the m.kfm model and male asset strings and sets actorSkin.female to false; 2
    /// selects w.kfm and the female strings and sets actorSkin.female to true.
    /// </summary>
    public int iGender;

    /// <summary>
    /// Derived from the equipped weapon's equip type in SetFaceHand, and reset to 0 when the weapon
    /// slot is emptied.
    /// </summary>
    public int iAniStyle;

    /// <summary>
    /// Busy flag for building the look. SetAvatarLook raises it for its synchronous run, and both
    /// coroutines wait for it to clear before they take it, because they all share the name arrays
    /// and skin slots.
    /// </summary>
    private bool bSetAvatarLook = false;

    public sbyte iNameCheck;
    /// <summary>
    /// Set by GetEyeTexture from the gender. SetFace and SetBody use it as the secondary texture,
    /// so the face must be processed before the body parts for the body to get a skin texture name.
    /// </summary>
    public string m_szSkinTextureName;

    /// <summary>
    /// Copied from the weapon row's m_iEffect1 each time a weapon is put on.
    /// </summary>
    public int iBulletNum;  // 총알의 개수
    public int iClass; //Class 정보

    /// <summary>
    /// The three weapon elements are cleared and refilled whenever the hand slot changes in
    /// SetFaceHand. AttackSound reads the two sound elements.
    /// </summary>
    private ItemElement WpnItemElement = null;
    private SoundElement WpnSoundElement = null;
    private SoundElement WpnSoundElement2 = null;

    public int iWeaponType;

    /// <summary>
    /// Eleven body part paths, indexed like eAvatarParts. An empty string means the coroutines make
    /// no request for that part and leave its skin slot as it is.
    /// </summary>
    private string[] clothname = new string[11];
    private string[] primaryname = new string[11];
    private string[] secondname = new string[11];

    /// <summary>
    /// Six attachment paths, indexed like the skin's AttachObject, Mains and Subs arrays. This code
    /// uses index 0 for the hat, 1 for the face item, 3 for the weapon, 5 for the zipline object,
    /// and AttachName.Back for the backpack.
    /// </summary>
    private string[] partname = new string[6];
    private string[] mainname = new string[6];
    private string[] subname = new string[6];

    private ArrayList EquipItemSlotQList = new ArrayList();
    private ArrayList EquipItemQList = new ArrayList();

    /// <summary>
    /// Cleared when the SetLook coroutine starts and set once the generated skin has its height and
    /// shape applied.
    /// </summary>
    public bool bLoadComplete;

    /// <summary>
    /// 초기화
    /// </summary>
    public void SetModel(Transform tr)
    {
        // Reached through SendMessage("SetModel") after SetLook creates a model, and can also be
        // called directly. The skin combiner is taken from the model, not from this object.
        Model = tr;
        // 스킨 정보
        actorSkin = Model.gameObject.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

        // 사운드 재생
        AnimationEventHandler TempAnimationEventHandler = tr.GetComponent(typeof(AnimationEventHandler)) as AnimationEventHandler;
        if (TempAnimationEventHandler != null)
        {
            // Lets animation events on the model play weapon sounds through AttackSound.
            TempAnimationEventHandler.pAttackSound = AttackSound;
        }

        // AppearEffect is looked up on this object, so the appear effect plays each time a model
        // is set.
        AppearEffect app = GetComponent(typeof(AppearEffect)) as AppearEffect;
        if (app)
        {
            app.Appear();
        }
    }

    /// <summary>
    /// 데미지
    /// </summary>
    public void Damage(cnEvent myevent)
    {
        // HitType 7 picks the Critical sound set, 1 the GooDmg set, and any other value the Hurt
        // set. Gender 1 uses the M_ names; any other gender uses the F_ names.
        string szSoundName = "";
        int HitType = (int)myevent[0];
        if (iGender == 1)
        {
            if (HitType == 7)
            {
                szSoundName = "M_Avatar_Critical0";
            }
            else if (HitType == 1)
            {
                szSoundName = "M_Avatar_GooDmg0";
            }
            else
            {
                szSoundName = "M_Avatar_Hurt0";
            }
        }
        else
        {
            if (HitType == 7)
            {
                szSoundName = "F_Avatar_Critical0";
            }
            else if (HitType == 1)
            {
                szSoundName = "F_Avatar_GooDmg0";
            }
            else
            {
                szSoundName = "F_Avatar_Hurt0";
            }
        }

        // Random.Range with int arguments excludes the upper bound, so this appends "1" or "2".
        // For example, "M_Avatar_Hurt0" becomes "M_Avatar_Hurt01" or "M_Avatar_Hurt02".
        szSoundName += (UnityEngine.Random.Range(0, 2) + 1).ToString();

        // The sound loads asynchronously, so the damage motion below starts without waiting for
        // it.
        StartCoroutine(SFXLoad("sound/" + szSoundName + ".wav"));

        cnAvatarAnimation animation = GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
        if (animation)
        {
            animation.DamageMotion();
        }
    }

    /// <summary>
    /// Loads an AudioClip by path, then plays it once on a new child object at the avatar's
    /// position. It stops quietly if the load yields nothing or the avatar object is gone by then.
    /// </summary>
    IEnumerator SFXLoad(string name)
    {
        AssetLoader.ResultHolder requestHolder = new AssetLoader.ResultHolder();
        yield return AssetLoader.RequestLoad(name, typeof(AudioClip), requestHolder);

        if (requestHolder.result == null)
            yield break;

        if (gameObject == null)
            yield break;

        // Each call creates its own object tagged SFXSound, so overlapping hits play side by side
        // instead of cutting each other off.
        GameObject sfxSound = new GameObject("SFXSound " + name);
        sfxSound.AddComponent(typeof(AudioSource));
        sfxSound.tag = "SFXSound";
        sfxSound.audio.playOnAwake = false;
        sfxSound.audio.loop = false;
        sfxSound.AddComponent(typeof(SoundShotManager));
        sfxSound.transform.position = transform.position;
        // Volume comes from the SFX option at the moment of playing; a low rolloff factor keeps
        // the sound audible over a longer distance.
        sfxSound.audio.volume = cnOption.soundOption.GetSFXVolume();
        sfxSound.audio.rolloffFactor = 0.1f;
        // Parenting the sound to the avatar makes it follow the avatar while it plays.
        sfxSound.transform.parent = transform;

        sfxSound.audio.clip = (AudioClip)requestHolder.result;
        sfxSound.audio.Play();

        SoundShotManager manager = sfxSound.GetComponent(typeof(SoundShotManager)) as SoundShotManager;
        if (manager)
        {
            manager.bPlay = true;
        }

        // The new sound object is registered with SoundUtil's count after it starts playing.
        SoundUtil.IncSndCount(sfxSound);
    }

    /// <summary>
    /// Called by model animation events, registered in SetModel. Nothing plays when SoundUtil
    /// reports the avatar's position as not playable.
    /// </summary>
    private void AttackSound(AnimationEvent evt)
    {
        if (SoundUtil.IsPlayable(transform.position) == false)
            return;

        cnOwnAvatarStatus status = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        if (status != null)
        {
            // With a cnOwnAvatarStatus and a positive iBatteryWpn, only the second weapon sound
            // element's first string is used, with no random choice. Without a cnOwnAvatarStatus,
            // the battery is never consulted.
            if (status.iBatteryWpn > 0)
            {
                if (WpnSoundElement2 != null)
                {
                    string szSound = WpnSoundElement2.m_pstrSoundString1;

                    // ...또는 null은 체크하지 않는다.
                    if (szSound.IndexOf("null") != -1 || szSound.IndexOf("...") != -1)
                        return;

                    // Unlike Damage, no extension is appended here, so the table string must
                    // already carry one.
                    StartCoroutine(SFXLoad("sound/" + szSound));

                    Logger.Log("Attack sound/" + szSound);
                }
            }
            else if (WpnSoundElement != null)
            {
                string szSound;
                // Range(0, 100) yields 0 to 99. Values 0 to 69 pick string 1 (70%), 70 to 84 pick
                // string 2 (15%), and 85 to 99 pick string 3 (15%). For example, a roll of 80
                // picks string 2.
                int range = UnityEngine.Random.Range(0, 100);
                if (range < 70)
                {
                    szSound = WpnSoundElement.m_pstrSoundString1;
                }
                else if (range < 85)
                {
                    szSound = WpnSoundElement.m_pstrSoundString2;
                }
                else
                {
                    szSound = WpnSoundElement.m_pstrSoundString3;
                }

                // An empty table entry, written as "null" or containing "...", falls back to
                // string 1. The check below then drops the sound if string 1 is empty in the same
                // way.
                if (szSound.Equals("null") || szSound.IndexOf("...") != -1)
                {
                    szSound = WpnSoundElement.m_pstrSoundString1;
                }

                // ...또는 null은 체크하지 않는다.
                if (szSound.IndexOf("null") != -1 || szSound.IndexOf("...") != -1)
                    return;

                StartCoroutine(SFXLoad("sound/" + szSound));
            }
        }
        else if (WpnSoundElement != null)
        {
            string szSound;
            // Same weighted choice as above, used when the avatar has no cnOwnAvatarStatus.
            int range = UnityEngine.Random.Range(0, 100);
            if (range < 70)
            {
                szSound = WpnSoundElement.m_pstrSoundString1;
            }
            else if (range < 85)
            {
                szSound = WpnSoundElement.m_pstrSoundString2;
            }
            else
            {
                szSound = WpnSoundElement.m_pstrSoundString3;
            }

            if (szSound.Equals("null") || szSound.IndexOf("...") != -1)
            {
                szSound = WpnSoundElement.m_pstrSoundString1;
            }

            // ...또는 null은 체크하지 않는다.
            if (szSound.IndexOf("null") != -1 || szSound.IndexOf("...") != -1)
                return;

            StartCoroutine(SFXLoad("sound/" + szSound));
        }

    }

    /// <summary>
    /// 아이템 정보 초기화
    /// </summary>
    public void SetAppearanceData(sPCAppearanceData data)
    {
        // 장착 아이템 정보
        for (int i = 0; i < 12; i++)
        {
            // 신규 의상일 때는 OPT값을 해당 부위의 MESH값으로 이용한다
            if (localized.combine == eCombine.eUse && ((data.ItemEquip[i].iOpt >> 16) & 0xFFFF) > 0)
            {
                // The shift and mask take bits 16 to 31 of iOpt. For example, iOpt 0x00050000
                // gives 5, so the mesh id becomes 5 while iEquipAttri keeps the real item id.
                iEquipSlot[i] = (int)((data.ItemEquip[i].iOpt >> 16) & 0xFFFF);
            }
            else
            {
                iEquipSlot[i] = data.ItemEquip[i].iID;
            }

            // The raw id is kept apart from the mesh id so that attribute lookups use the real
            // item.
            iEquipAttri[i] = data.ItemEquip[i].iID;
        }
        // 활성화시킨 나노 슬롯 번호 가져오기
        iCurActiveNanoSlot = data.Nano.iID;

        // 캐릭터의 기본 정보 가져온다.
        InitAvatarAttrib();
        // Must come before SetBaseAttrib, because SetLook stores iClass, which SetBaseAttrib reads
        // for class bonuses. With bLoad false, the look is built later by the container or a
        // coroutine.
        SetLook(data.PCStyle, false);
        // Recomputes max HP and base stats from the avatar's level and class; it reads the Status
        // component and assumes it is present.
        SetBaseAttrib();

        // A negative slot means no active nano, so nothing is registered.
        if (iCurActiveNanoSlot >= 0)
        {
            sNanoInfo nanoInfo = new sNanoInfo();
            nanoInfo.iNanoID = iCurActiveNanoSlot;
            nanoInfo.iNanoStamina = data.Nano.iStamina;
            nanoInfo.iNanoSkillID = data.Nano.iSkillID;

            NanoContainer nano = GetComponent(typeof(NanoContainer)) as NanoContainer;
            // Assumes a NanoContainer is present; the passive skill is set with false right after
            // the nano is added.
            nano.AddNano(nanoInfo);
            nano.SetPassiveSkill(false);
        }
    }

    /// <summary>
    /// Same slot decoding as SetAppearanceData, but it neither recomputes base attributes nor
    /// registers a nano.
    /// </summary>
    public void SetLoadData(sPCLoadData2CL data)
    {
        // Logs the lengths of the three arrays before the loop, which indexes all of them from 0
        // to 11.
        Logger.Log("sizeof : " + iEquipSlot.Length + " data.aEquip " + data.aEquip.Length + " iEquipAttri " + iEquipAttri.Length);
        for (int i = 0; i < 12; i++)
        {
            // 장착한 아이템 정보
            if (localized.combine == eCombine.eUse && ((data.aEquip[i].iOpt >> 16) & 0xFFFF) > 0)
            {
                iEquipSlot[i] = (int)((data.aEquip[i].iOpt >> 16) & 0xFFFF);
            }
            else
            {
                iEquipSlot[i] = data.aEquip[i].iID;
            }

            iEquipAttri[i] = data.aEquip[i].iID;

            // Logs each slot's mesh id and raw item id after they are decoded.
            Logger.Log("SetLoadData : " + i + " iEquipSlot " + iEquipSlot[i] + " iEquipAttri " + iEquipAttri[i]);
        }

        // 활성화시킨 나노 슬롯 번호 가져오기
        iCurActiveNanoSlot = data.iActiveNanoSlotNum;

        // 캐릭터의 기본 정보 가져온다.
        InitAvatarAttrib();
        // bLoad false, so the look is queued or built by a coroutine instead of loaded at once.
        SetLook(data.PCStyle, false);
    }


    /// <summary>
    /// 모양
    /// </summary>
    public void SetLook(sPCStyle data)
    {
        // Loads synchronously through SetAvatarLook.
        SetLook(data, true);
    }

    /// <summary>
    /// Stores every style field, sets the name and its color, makes sure a model exists, and then
    /// builds the look in one of three ways: synchronously when bLoad is true, through the
    /// container when one is set, or through the SetLook coroutine otherwise.
    /// </summary>
    public void SetLook(sPCStyle data, bool bLoad)
    {
        // Set Look
        iGender = data.iGender;
        iSkinFaceStyle = data.iFaceStyle;
        iHairStyle = data.iHairStyle;
        iHairColor = data.iHairColor;
        iSkinColor = data.iSkinColor;
        iEyeColor = data.iEyeColor;
        iHeightType = data.iHeight;
        iShapeType = data.iBody;
        iNameCheck = data.iNameCheck;
        iClass = data.iClass;

        // Only a style with iNameCheck 1 keeps its names. For example, iNameCheck 0 with UID 1234
        // shows "Player 1234".
        if (data.iNameCheck == 1)
        {
            szFirstName = data.szFirstName;
            szLastName = data.szLastName;
        }
        else
        {
            szFirstName = "Player";
            szLastName = data.iPC_UID.ToString();
        }

        PrintName Print_Name = this.gameObject.GetComponent(typeof(PrintName)) as PrintName;
        if (Print_Name != null)
        {
            Print_Name.SetName(szFirstName + " " + szLastName, 1);
        }

        // 귓말 금지 확인, 2차 마을 블록에 의한 추가
        cnEvent evt = new cnEvent((int)cnEvent.ManagerType.Buddy, (int)cnBuddySystemManager.FuncType.GetBlockInform);
        evt[0] = data.iPC_UID;
        cnEvent.SendEvent(evt);

        if ((evt[1] != null) && (Print_Name != null))
        {
            Print_Name.ChangeColor((int)CnGuiChat.eChatType.SystemMessage);
        }

        // A model is created only once. Later SetLook calls reuse it even if the gender changed.
        if (Model == null)
        {
            GameObject asset1 = null;
            GameObject temp1 = null;
            if (data.iGender == 1)
            {
                asset1 = AssetLoader.Load("Actor/m.kfm", typeof(GameObject)) as GameObject;
            }
            else if (data.iGender == 2)
            {
                asset1 = AssetLoader.Load("Actor/w.kfm", typeof(GameObject)) as GameObject;
            }

            // Turns off automatic play so the model's first clip does not start on its own.
            if (asset1.animation)
            {
                asset1.animation.playAutomatically = false;
            }

            // The clone takes this object's layer, becomes its child, and has its local scale and
            // position reset, so it sits exactly on the avatar.
            temp1 = Instantiate(asset1, transform.position, transform.rotation) as GameObject;
            temp1.layer = this.gameObject.layer;
            temp1.transform.parent = transform;
            temp1.transform.localScale = Vector3.one;
            temp1.transform.localPosition = Vector3.zero;

            // Broadcasts to every component on this object, which calls SetModel here and lets
            // other components take the new model too.
            SendMessage("SetModel", temp1.transform, SendMessageOptions.DontRequireReceiver);
        }

        if (bLoad)
        {
            SetAvatarLook();
        }
        else if (container) //2010-01-25에 추가
        {
            container.AddLoadList(this);
        }
        else
        {
            StartCoroutine(SetLook());
        }
    }

    /// <summary>
    /// Synchronous build. It replaces the skin's three part arrays with fresh empty ones, which
    /// drops every earlier body part, and then loads each part directly with bLoad true.
    /// </summary>
    public void SetAvatarLook()
    {
        if (actorSkin != null)
        {
            actorSkin.clothes = new GameObject[(int)eAvatarParts.eAvatarParts_Max];
            actorSkin.primaryTextures = new Texture[(int)eAvatarParts.eAvatarParts_Max];
            actorSkin.secondaryTextures = new Texture[(int)eAvatarParts.eAvatarParts_Max];

            if (iGender == 1) actorSkin.female = false;
            else if (iGender == 2) actorSkin.female = true;
        }

        actorSkin.mMainTexture = UserContainer.GetMainSpec() as Texture;
        actorSkin.mSubTexture = UserContainer.GetSubSpec() as Texture;

        bSetAvatarLook = true;

        // The face goes first because it sets m_szSkinTextureName for the body parts. The head
        // goes last because SetHat redraws hair and face items to match the hat type.
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, iSkinFaceStyle, 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_UpperBody, iEquipSlot[2], 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_LowerBody, iEquipSlot[1], 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Foot, iEquipSlot[3], 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Hand, iEquipSlot[0], 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Backpack, iEquipSlot[6], 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[5], 1);
        SetAvatarLookType((int)eAvatarLookType.eAvatarLookType_Head, iEquipSlot[4], 1);

        // The zipline attachment is loaded with every look build.
        LoadZiplineObject();

        // Without a cnAvatarAnimation component, only clips whose names contain "stand" are set to
        // loop; other clips keep their default wrap mode.
        if (GetComponent(typeof(cnAvatarAnimation)) == null)
        {
            foreach (AnimationState state in Model.animation)
            {
                // 다른 것들의 경우엔 wrapmode를 지정해 주지 않는 것 
                // stand의 경우에만 제대로 지정해줌, 기본값이 clampForever임
                if (state.name.IndexOf("stand") >= 0)
                {
                    state.wrapMode = WrapMode.Loop;
                }
            }
        }

        // Style
        actorSkin.Generate();

        // Same mapping as the coroutine build. For example, iHeightType 1 gives height 0.75 and
        // iShapeType 2 gives shape 1.0.
        actorSkin.height = 1f - (iHeightType / 4.0f);
        actorSkin.shape = iShapeType / 2.0f;

        actorSkin.SetNewShape();

        SwordTrailUtility.SetSwordTrails(transform, "Stag", false);

        // Released here so that waiting coroutines can start.
        bSetAvatarLook = false;
    }


    /// <summary>
    /// Asynchronous build. It waits for the busy flag, records every part path by calling the
    /// setters with bLoad false, then loads each path in turn, generates the skin, and hooks up the
    /// shadow.
    /// </summary>
    public IEnumerator SetLook()
    {
        cnAvatarAttack attack = GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
        // Clears the attack color first when the weapon overheat option is in use.
        if (localized.WpnOverheat == eWpnOverheat.eUse && attack != null)
        {
            attack.ClearColor();
        }

        bLoadComplete = false;

        // Polls once per second until no other build holds the flag.
        while (bSetAvatarLook == true)
        {
            yield return new WaitForSeconds(1.0f);
        }

        bSetAvatarLook = true;

        if (actorSkin != null)
        {
            // Only the body part arrays are replaced here; AttachObject, Mains and Subs keep their
            // old entries for any attachment slot whose name stays empty.
            actorSkin.clothes = new GameObject[(int)eAvatarParts.eAvatarParts_Max];
            actorSkin.primaryTextures = new Texture[(int)eAvatarParts.eAvatarParts_Max];
            actorSkin.secondaryTextures = new Texture[(int)eAvatarParts.eAvatarParts_Max];

            if (iGender == 1) actorSkin.female = false;
            else if (iGender == 2) actorSkin.female = true;
        }

        actorSkin.mMainTexture = UserContainer.GetMainSpec() as Texture;
        actorSkin.mSubTexture = UserContainer.GetSubSpec() as Texture;


        {
            AssetLoader.ResultHolder resultHolder1 = new AssetLoader.ResultHolder();
            resultHolder1.result = null;
            AssetLoader.ResultHolder resultHolder2 = new AssetLoader.ResultHolder();
            resultHolder2.result = null;
            AssetLoader.ResultHolder resultHolder3 = new AssetLoader.ResultHolder();
            resultHolder3.result = null;

            // All names are emptied first so that only paths recorded by the setters below are
            // requested.
            for (int i = 0; i < 11; ++i)
            {
                clothname[i] = "";
                primaryname[i] = "";
                secondname[i] = "";
            }

            for (int i = 0; i < 6; ++i)
            {
                partname[i] = "";
                mainname[i] = "";
                subname[i] = "";
            }

            // Same part order as SetAvatarLook; with bLoad false the setters mainly record names
            // instead of loading.
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, iSkinFaceStyle, 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_UpperBody, iEquipSlot[2], 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_LowerBody, iEquipSlot[1], 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Foot, iEquipSlot[3], 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Hand, iEquipSlot[0], 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Backpack, iEquipSlot[6], 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[5], 1, false);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Head, iEquipSlot[4], 1, false);

            // This attachment is still loaded synchronously, and its recorded name makes the
            // accessory loop below request it once more.
            LoadZiplineObject();

            // Unity's overloaded equality reports a destroyed component as null, so this stops
            // work once the avatar is gone.
            if (this == null)
            {
                yield break;
            }

            // 바디
            for (int i = 0; i < 11; i++)
            {
                resultHolder1.result = null;
                resultHolder2.result = null;
                resultHolder3.result = null;

                if (clothname[i].Length > 0)
                {
                    yield return AssetLoader.RequestLoad(clothname[i], typeof(GameObject), resultHolder1);
                }
                if (primaryname[i].Length > 0)
                {
                    yield return AssetLoader.RequestLoad(primaryname[i], typeof(Texture), resultHolder2);
                }
                if (secondname[i].Length > 0)
                {
                    yield return AssetLoader.RequestLoad(secondname[i], typeof(Texture), resultHolder3);
                }

                // Checked after every batch of yields, since the avatar can be destroyed while
                // loads are pending.
                if (this == null)
                {
                    yield break;
                }

                // Only slots with a recorded name are written, so a missing asset becomes null in
                // that slot, while an unnamed slot keeps the null from the array reset.
                if (clothname[i].Length > 0)
                {
                    actorSkin.clothes[i] = resultHolder1.result as GameObject;
                }
                if (primaryname[i].Length > 0)
                {
                    actorSkin.primaryTextures[i] = resultHolder2.result as Texture;
                }
                if (secondname[i].Length > 0)
                {
                    actorSkin.secondaryTextures[i] = resultHolder3.result as Texture;
                }
            }

            /// 악세서리
            for (int i = 0; i < 6; i++)
            {
                resultHolder1.result = null;
                resultHolder2.result = null;
                resultHolder3.result = null;

                if (partname[i].Length > 0)
                {
                    yield return AssetLoader.RequestLoad(partname[i], typeof(GameObject), resultHolder1);
                }
                if (mainname[i].Length > 0)
                {
                    yield return AssetLoader.RequestLoad(mainname[i], typeof(Texture), resultHolder2);
                }
                if (subname[i].Length > 0)
                {
                    yield return AssetLoader.RequestLoad(subname[i], typeof(Texture), resultHolder3);
                }

                if (this == null)
                {
                    yield break;
                }

                if (partname[i].Length > 0)
                {
                    actorSkin.AttachObject[i] = resultHolder1.result as GameObject;
                }
                if (mainname[i].Length > 0)
                {
                    actorSkin.Mains[i] = resultHolder2.result as Texture;
                }
                if (subname[i].Length > 0)
                {
                    actorSkin.Subs[i] = resultHolder3.result as Texture;
                }
            }
        }

        if (this == null)
        {
            yield break;
        }

        // Style
        actorSkin.Generate();

        // Height and shape are reapplied here after generation, so SetNewShape works on the newly
        // combined skin.
        actorSkin.height = 1f - (iHeightType / 4.0f);
        actorSkin.shape = iShapeType / 2.0f;

        actorSkin.SetNewShape();

        // Marked complete before the shadow setup below.
        bLoadComplete = true;

        SwordTrailUtility.SetSwordTrails(transform, "Stag", false);

        bSetAvatarLook = false;

        // The "shadow" child is optional. When it has an ActorShadowCaster, the caster is told the
        // model is ready, its auto update is turned off, and it is handed to the movement
        // components that exist.
        Transform ShadowTr = transform.Find("shadow");
        cnAvatarThirdPersonMove temp_third = GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
        UserMoveController userMoveController = GetComponent(typeof(UserMoveController)) as UserMoveController;
        ActorShadowCaster tempShadowCaster = null;

        if (ShadowTr != null)
        {
            tempShadowCaster = (transform.Find("shadow").GetComponent(typeof(ActorShadowCaster))) as ActorShadowCaster;
        }

        if (tempShadowCaster)
        {
            tempShadowCaster.RegisterModelReady();

            tempShadowCaster.bAutoUpdate = false;

            if (temp_third)
            {
                // The third-person movement gets a shadow max distance of 15.
                tempShadowCaster.maxDistance = 15.0f;
                temp_third.shadow = tempShadowCaster;
            }

            if (userMoveController)
            {
                userMoveController.shadow = tempShadowCaster;
            }
        }


        // Once cleared, later SetLook(data, false) calls start their own coroutine unless a
        // container is assigned again.
        this.container = null;
    }


    /// <summary>
    /// Empties one body part slot in all three skin arrays; it does nothing while the skin or its
    /// clothes array is missing.
    /// </summary>
    private void RemoveParts(int iClothesIndex)
    {
        if (actorSkin == null) return;
        if (actorSkin.clothes == null) return;

        actorSkin.clothes[iClothesIndex] = null;
        actorSkin.primaryTextures[iClothesIndex] = null;
        actorSkin.secondaryTextures[iClothesIndex] = null;
    }

    /// <summary>
    /// Empties one attachment slot in all three attachment arrays; it does nothing while the skin
    /// or AttachObject is missing.
    /// </summary>
    private void RemoveObject(int iClothesIndex)
    {
        if (actorSkin == null) return;
        if (actorSkin.AttachObject == null) return;

        actorSkin.AttachObject[iClothesIndex] = null;
        actorSkin.Mains[iClothesIndex] = null;
        actorSkin.Subs[iClothesIndex] = null;
    }

    // 얼굴 스타일
    void SetFace(int iType, int iChoice, int iEquipType)
    {
        // Two-argument-less overloads like this one load assets immediately by passing bLoad true.
        SetFace(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Empties one body part's three recorded paths, so a later coroutine pass skips that slot.
    /// </summary>
    private void ClearCloth(int iClothesIndex)
    {
        clothname[iClothesIndex] = "";
        primaryname[iClothesIndex] = "";
        secondname[iClothesIndex] = "";
    }

    /// <summary>
    /// Empties one attachment's three recorded paths.
    /// </summary>
    private void ClearAttach(int iPart)
    {
        partname[iPart] = "";
        mainname[iPart] = "";
        subname[iPart] = "";
    }

    /// <summary>
    /// Draws the face from the face item table: the item row gives a mesh id, and the mesh row
    /// gives the gendered mesh and texture strings. A choice of 0 removes the face part instead.
    /// </summary>
    void SetFace(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string temp = "";

        iSkinFaceStyle = iChoice;
        int iClothesIndex = (int)eAvatarParts.eAvatarParts_SkinFace;

        ClearCloth(iClothesIndex);

        if (iChoice == 0)
        {
            RemoveParts((int)eAvatarParts.eAvatarParts_SkinFace);
            return;
        }

        // The row found for the choice supplies m_iMesh, which is used to look up the mesh row.
        ItemElement TempTableData = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.FaceItemTable, 0, iChoice);
        MeshNameElement temp2 = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.FaceItemTable, (int)EquipmentItemTableScript.Type.Mesh, TempTableData.m_iMesh);
        // A face with no mesh row logs and stops, leaving the face part's names empty.
        if (temp2 == null)
        {
            Logger.Log("eAvatarLookType_SkinFaceStyle Load Faile");
            return;
        }

        if (iGender == 1)
        {
            // iEquipType picks the mesh variant. For example, with iEquipType 2 the path becomes
            // "wear/<mesh>_type02.nif", which SetHat requests for mask-type hats.
            temp = temp2.m_pstrMMeshModelString + "_type0" + iEquipType + ".nif";
        }
        else if (iGender == 2)
        {
            temp = temp2.m_pstrFMeshModelString + "_type0" + iEquipType + ".nif";
        }

        if (bLoad) actorSkin.clothes[iClothesIndex] = AssetLoader.Load("wear/" + temp, typeof(GameObject)) as GameObject;
        clothname[iClothesIndex] = "wear/" + temp;

        // Also sets m_szSkinTextureName, which the secondary texture below needs.
        temp = GetEyeTexture(temp2, iEyeColor);

        if (actorSkin == null) return;

        // The skin color index is 1-based: iSkinColor 3 reads entry 2.
        actorSkin.skinColor = UserContainer.GetSkinColor(iSkinColor - 1);
        if (bLoad) actorSkin.primaryTextures[iClothesIndex] = AssetLoader.Load("Texture/" + temp, typeof(Texture)) as Texture;
        if (bLoad) actorSkin.secondaryTextures[iClothesIndex] = AssetLoader.Load("Texture/" + m_szSkinTextureName, typeof(Texture)) as Texture;
        primaryname[iClothesIndex] = "Texture/" + temp;
        secondname[iClothesIndex] = "Texture/" + m_szSkinTextureName;
    }

    // 헤어 스타일과 색갈
    void SetHead(int iType, int iChoice, int iEquipType)
    {
        SetHead(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Updates either the hair style or the hair color field from iType. A choice of 0 removes the
    /// hair part for either type.
    /// </summary>
    void SetHead(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string temp = "";
        int iClothesIndex = (int)eAvatarParts.eAvatarParts_Hair;

        if (iType == (int)eAvatarLookType.eAvatarLookType_HairStyle)
        {
            iHairStyle = iChoice;
        }
        else if (iType == (int)eAvatarLookType.eAvatarLookType_HairColor)
        {
            iHairColor = iChoice;
        }

        ClearCloth(iClothesIndex);

        if (iChoice == 0)
        {
            RemoveParts(iClothesIndex);
            return;
        }

        if (iType == (int)eAvatarLookType.eAvatarLookType_HairStyle)
        {
            // The item row found for the hair style supplies m_iMesh, which is used to look up the
            // hair mesh row.
            ItemElement TempTableData = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.HeadItemTable, 0, iChoice);
            MeshNameElement temp2 = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.HeadItemTable, (int)EquipmentItemTableScript.Type.Mesh, TempTableData.m_iMesh);

            ItemElement HatTableData = null;

            // A worn hat is looked up so its equip type can decide whether hair is drawn.
            if (iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] > 0)
            {
                HatTableData = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.HatItemTable, 0, iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD]);
            }

            // 헤어 스타일 결정
            if (HatTableData == null || (HatTableData != null && HatTableData.m_iEquipType != (int)HatEquipType.HideMask))
            {
                if (iGender == 1)
                {
                    temp = temp2.m_pstrMMeshModelString + "_type0" + iEquipType + ".nif";
                }
                else if (iGender == 2)
                {
                    temp = temp2.m_pstrFMeshModelString + "_type0" + iEquipType + ".nif";
                }
                if (bLoad) actorSkin.clothes[iClothesIndex] = AssetLoader.Load("wear/" + temp, typeof(GameObject)) as GameObject;
                clothname[iClothesIndex] = "wear/" + temp;

                // Index 0 selects the "_a.dds" suffix in GetEyeTexture, so hair always uses the
                // first texture variant.
                temp = GetEyeTexture(temp2, 0);
                if (bLoad) actorSkin.primaryTextures[iClothesIndex] = AssetLoader.Load("texture/" + temp, typeof(Texture)) as Texture;
                primaryname[iClothesIndex] = "Texture/" + temp;

                if (actorSkin == null) return;

                // The hair color index is 1-based, like the skin color.
                actorSkin.hairColor = UserContainer.GetHairColor(iHairColor - 1);
            }
        }
        else if (iType == (int)eAvatarLookType.eAvatarLookType_HairColor)
        {
            if (actorSkin == null) return;
            // A hair color change alone only recolors the hair, after ClearCloth has already
            // emptied the hair names.
            actorSkin.hairColor = UserContainer.GetHairColor(iHairColor - 1);
        }

    }

    void SetEyeColor(int iType, int iChoice, int iEquipType)
    {
        // Loads the face texture immediately.
        SetEyeColor(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Gender 1 uses the male mesh string and 2 the female one; any other gender returns an empty
    /// name.
    /// </summary>
    private string GetMeshName(MeshNameElement element)
    {
        string temp = "";
        if (iGender == 1)
        {
            temp = element.m_pstrMMeshModelString + ".nif";
        }
        else if (iGender == 2)
        {
            temp = element.m_pstrFMeshModelString + ".nif";
        }
        return temp;
    }

    /// <summary>
    /// Primary texture name for the gender with ".dds" appended; empty for any gender other than 1
    /// or 2.
    /// </summary>
    private string GetTextureName(MeshNameElement element)
    {
        string temp = "";
        if (iGender == 1)
        {
            temp = element.m_pstrMTextureString + ".dds";
        }
        else if (iGender == 2)
        {
            temp = element.m_pstrFTextureString + ".dds";
        }
        return temp;
    }

    /// <summary>
    /// Second texture name for the gender. Callers skip it when it is empty or equals "null".
    /// </summary>
    private string GetTextureName2(MeshNameElement element)
    {
        string temp = "";
        if (iGender == 1)
        {
            temp = element.m_pstrMTextureString2 + ".dds";
        }
        else if (iGender == 2)
        {
            temp = element.m_pstrFTextureString2 + ".dds";
        }
        return temp;
    }

    // 눈 색에 맞는 얼굴 텍스처 이름, 피부 텍스처 이름도 함께 정한다
    private string GetEyeTexture(MeshNameElement element, int iEyeColor)
    {
        string szSuffix = "";
        switch (iEyeColor)
        {
            case 0:
            case 1:
                szSuffix = "_a.dds";
                break;
            case 2:
                szSuffix = "_b.dds";
                break;
            case 3:
                szSuffix = "_c.dds";
                break;
            case 4:
                szSuffix = "_d.dds";
                break;
            case 5:
                szSuffix = "_e.dds";
                break;
        }

        string temp = "";
        if (iGender == 1)
        {
            if (szSuffix.Length > 0) temp = element.m_pstrMTextureString + szSuffix;
            m_szSkinTextureName = "m_skin.dds";
        }
        else if (iGender == 2)
        {
            if (szSuffix.Length > 0) temp = element.m_pstrFTextureString + szSuffix;
            m_szSkinTextureName = "f_skin.dds";
        }
        return temp;
    }

    /// <summary>
    /// Uses the current face style to find the face mesh row, then re-records only the face's
    /// primary texture, so a coroutine pass reloads only that texture for the face slot.
    /// </summary>
    void SetEyeColor(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string temp = "";
        iEyeColor = iChoice;

        ItemElement TempTableData = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.FaceItemTable, 0, iSkinFaceStyle);
        MeshNameElement temp2 = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.FaceItemTable, (int)EquipmentItemTableScript.Type.Mesh, TempTableData.m_iMesh);

        ClearCloth((int)eAvatarParts.eAvatarParts_SkinFace);

        temp = GetEyeTexture(temp2, iEyeColor);
        if (bLoad) actorSkin.primaryTextures[(int)eAvatarParts.eAvatarParts_SkinFace] = AssetLoader.Load("texture/" + temp, typeof(Texture)) as Texture;
        primaryname[(int)eAvatarParts.eAvatarParts_SkinFace] = "Texture/" + temp;
    }

    // 몸체
    void SetBody(int iType, int iChoice, int iEquipType)
    {
        SetBody(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Maps each body type to its equip slot, item table and clothes index: upper body uses slot 2
    /// and index 1, lower body uses slot 1 and index 2, and foot uses slot 3 and index 0. A choice
    /// of 0 selects fixed default mesh and texture names for the gender.
    /// </summary>
    void SetBody(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string temp2 = "";
        string temp3 = "";
        int iTableNumber = 0;
        int iClothesIndex = 0;
        int iModeSlot = 0;

        switch (iType)
        {
            case (int)eAvatarLookType.eAvatarLookType_UpperBody:	// 상체 복장
                iModeSlot = 2;
                iEquipSlot[iModeSlot] = iChoice;
                iTableNumber = (int)TableContainer.TableObject.ShirtsItemTable;
                iClothesIndex = 1;

                if (iChoice == 0)
                {
                    if (iGender == 1)
                    {
                        temp2 = "m_pants_naked.nif";
                        temp3 = "m_naked.dds";
                    }
                    else if (iGender == 2)
                    {
                        temp2 = "f_pants_naked.nif";
                        temp3 = "f_naked.dds";
                    }
                }
                break;

            case (int)eAvatarLookType.eAvatarLookType_LowerBody:  // 하체 복장
                iModeSlot = 1;
                iTableNumber = (int)TableContainer.TableObject.PantsItemTable;
                iEquipSlot[iModeSlot] = iChoice;
                iClothesIndex = 2;

                if (iChoice == 0)
                {
                    if (iGender == 1)
                    {
                        temp2 = "m_shirt_naked.nif";
                        temp3 = "m_naked.dds";
                    }
                    else if (iGender == 2)
                    {
                        temp2 = "f_shirt_naked.nif";
                        temp3 = "f_naked.dds";
                    }
                }
                break;

            case (int)eAvatarLookType.eAvatarLookType_Foot:	// 신발
                iModeSlot = 3;
                iTableNumber = (int)TableContainer.TableObject.ShoesItemTable;
                iEquipSlot[iModeSlot] = iChoice;
                iClothesIndex = 0;

                if (iChoice == 0)
                {
                    if (iGender == 1)
                    {
                        temp2 = "m_shoes_naked.nif";
                        temp3 = "m_naked.dds";
                    }
                    else if (iGender == 2)
                    {
                        temp2 = "f_shoes_naked.nif";
                        temp3 = "boysrollertee_a.dds";
                    }
                }
                break;
        }

        // For a nonzero choice, the names come from the item's mesh row. For example, mesh string
        // "abc" yields the paths "wear/abc.nif" and "texture/abc.dds".
        if (iChoice != 0)
        {
            ClearCloth(iClothesIndex);

            ItemElement TempTableData = (ItemElement)TableContainer.GetTableData(iTableNumber, 0, iChoice);
            MeshNameElement TempMeshData = (MeshNameElement)TableContainer.GetTableData(iTableNumber, (int)EquipmentItemTableScript.Type.Mesh, TempTableData.m_iMesh);

            temp2 = GetMeshName(TempMeshData);
            temp3 = GetTextureName(TempMeshData);
        }

        // Both paths end up recording all three names, so the choice-0 case needs no ClearCloth.
        if (bLoad) actorSkin.clothes[iClothesIndex] = AssetLoader.Load("wear/" + temp2, typeof(GameObject)) as GameObject;
        clothname[iClothesIndex] = "wear/" + temp2;
        if (bLoad) actorSkin.primaryTextures[iClothesIndex] = AssetLoader.Load("texture/" + temp3, typeof(Texture)) as Texture;
        if (bLoad) actorSkin.secondaryTextures[iClothesIndex] = AssetLoader.Load("texture/" + m_szSkinTextureName, typeof(Texture)) as Texture;
        primaryname[iClothesIndex] = "texture/" + temp3;
        secondname[iClothesIndex] = "texture/" + m_szSkinTextureName;
    }

    // 모자
    void SetHat(int iType, int iChoice, int iEquipType)
    {
        SetHat(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Puts on or removes a hat and then redraws the hair, face style or face item that the hat's
    /// equip type affects. The head slot is updated first, because SetHead reads it to decide
    /// whether hair is hidden.
    /// </summary>
    void SetHat(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string HatName = "";

        iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = iChoice;
        ItemElement TempTableData = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.HatItemTable, 0, iChoice);
        MeshNameElement TempMeshData = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.HatItemTable, (int)EquipmentItemTableScript.Type.Mesh, TempTableData.m_iMesh);

        // Attachment index 0 holds the hat.
        ClearAttach(0);

        // Removing the hat restores the plain hair, face style and face item.
        if (iChoice == 0)
        {
            RemoveObject(0);

            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 1, bLoad);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, iSkinFaceStyle, 1, bLoad);
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[(int)csDefines.EQUIP_SLOT_FACE], 1, bLoad);

            return;
        }

        // A missing mesh row logs and stops, leaving the hat attachment empty.
        if (TempMeshData == null)
        {
            Logger.Log("funcSetHet Table null");
            return;
        }
        HatName = GetMeshName(TempMeshData);
        if (bLoad) actorSkin.AttachObject[0] = AssetLoader.Load("wear/" + HatName, typeof(GameObject)) as GameObject;
        partname[0] = "wear/" + HatName;

        HatName = GetTextureName(TempMeshData);
        string HatName2 = GetTextureName2(TempMeshData);
        if (bLoad) actorSkin.Mains[0] = AssetLoader.Load("texture/" + HatName, typeof(Texture)) as Texture;
        // A second texture is used only when its name is longer than one character and is not
        // "null"; otherwise Subs[0] is cleared when loading.
        if (HatName2.Length > 1 && !HatName2.Equals("null"))
        {
            if (bLoad) actorSkin.Subs[0] = AssetLoader.Load("texture/" + HatName2, typeof(Texture)) as Texture;
        }
        else
        {
            if (bLoad) actorSkin.Subs[0] = null;
        }
        mainname[0] = "texture/" + HatName;
        if (HatName2.Length > 1 && !HatName2.Equals("null"))
        {
            subname[0] = "texture/" + HatName2;
        }

        if (TempTableData.m_iEquipType == (int)HatEquipType.Hide)
        {
            // The head slot is zeroed while the face item is redrawn, because SetFaceHand calls
            // SetHat again whenever the head slot is nonzero; zeroing it keeps the two setters
            // from calling each other endlessly. The slot is restored right after.
            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = 0;
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[(int)csDefines.EQUIP_SLOT_FACE], 1, bLoad);

            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = iChoice;
            // Equip type 2 makes SetHead request the "_type02" hair mesh variant for this hat
            // type.
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 2, bLoad);
        }
        else if (TempTableData.m_iEquipType == (int)HatEquipType.HideMask)
        {
            // The hair is removed both from the skin and from the recorded names, so neither build
            // path draws it.
            RemoveParts((int)eAvatarParts.eAvatarParts_Hair);
            clothname[(int)eAvatarParts.eAvatarParts_Hair] = "";

            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = 0;
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[(int)csDefines.EQUIP_SLOT_FACE], 1, bLoad);

            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = iChoice;
            // Redraws the face style with the "_type02" variant.
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, iSkinFaceStyle, 2, bLoad);
        }
        else if (TempTableData.m_iEquipType == (int)HatEquipType.Normal)
        {
            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = 0;
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[(int)csDefines.EQUIP_SLOT_FACE], 1, bLoad);

            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = iChoice;
            // Normal hats redraw the hair with the standard "_type01" variant.
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 1, bLoad);
        }
        else if (TempTableData.m_iEquipType == (int)HatEquipType.AddMask)
        {
            RemoveParts((int)eAvatarParts.eAvatarParts_Hair);
            clothname[(int)eAvatarParts.eAvatarParts_Hair] = "";
            // No head slot zeroing is needed here, since SetFace never calls back into SetHat.
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_SkinFaceStyle, iSkinFaceStyle, 2, bLoad);

            // For this type and the two types below, the AttachName.Hat slot is emptied in both
            // the skin and the name array, whatever the value of bLoad.
            actorSkin.AttachObject[(int)ActorSkinCombiner.AttachName.Hat] = null;
            partname[(int)ActorSkinCombiner.AttachName.Hat] = "";
        }
        else if (TempTableData.m_iEquipType == (int)HatEquipType.AddHat)
        {
            // SetHead only reads the head slot and never calls SetHat, so it is called here with
            // the slot unchanged.
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 1, bLoad);

            actorSkin.AttachObject[(int)ActorSkinCombiner.AttachName.Hat] = null;
            partname[(int)ActorSkinCombiner.AttachName.Hat] = "";
        }
        else if (TempTableData.m_iEquipType == (int)HatEquipType.Add)
        {
            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = 0;
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_Face, iEquipSlot[(int)csDefines.EQUIP_SLOT_FACE], 1, bLoad);

            iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] = iChoice;
            SetAvatarLookLoad((int)eAvatarLookType.eAvatarLookType_HairStyle, iHairStyle, 2, bLoad);

            actorSkin.AttachObject[(int)ActorSkinCombiner.AttachName.Hat] = null;
            partname[(int)ActorSkinCombiner.AttachName.Hat] = "";
        }
    }

    // 장갑
    void SetFaceHand(int iType, int iChoice, int iEquipType)
    {
        SetFaceHand(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Handles two attachment kinds. A face item uses slot 5, table 19 and attachment index 1. A
    /// weapon uses slot 0, table 25 and attachment index 3, and also refreshes the weapon sound
    /// elements, bullet count, weapon type and animation style.
    /// </summary>
    void SetFaceHand(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string HandName = "";
        int iTableNumber = 0;
        int iModeSlot = 0;
        int iModelIndex = 0;
        cnOwnAvatarStatus status;

        if (iType == (int)eAvatarLookType.eAvatarLookType_Face)
        {
            ClearAttach(1);

            iModeSlot = 5;

            iEquipSlot[iModeSlot] = iChoice;

            // A choice of 0 empties the face item attachment and returns before the hat is
            // reapplied.
            if (iChoice == 0)
            {
                RemoveObject(1);
                return;
            }

            iTableNumber = 19;
            iModelIndex = 1;
        }
        else if (iType == (int)eAvatarLookType.eAvatarLookType_Hand) // 무기 장착
        {
            // The own-avatar component is used only to decide whether this call is logged.
            status = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
            if (status != null)
            {
                Logger.Log("SetFaceHand iType " + iType + " iChoice " + iChoice + " iEquipType " + iEquipType);
            }

            ClearAttach(3);

            WpnItemElement = null;
            WpnSoundElement = null;
            WpnSoundElement2 = null;

            iModeSlot = 0;

            iEquipSlot[iModeSlot] = iChoice;

            // Taking the weapon off resets the animation style to 0 and empties the weapon
            // attachment.
            if (iChoice == 0)
            {
                iAniStyle = 0;
                RemoveObject(3);
                return;
            }

            iTableNumber = 25;
            ItemElement TempWpnTableScript = (ItemElement)TableContainer.GetTableData(iTableNumber, 0, iChoice);
            WpnItemElement = TempWpnTableScript;
            WpnSoundElement = (SoundElement)TableContainer.GetTableData(iTableNumber, (int)EquipmentItemTableScript.Type.Sound, TempWpnTableScript.m_iSound1);
            WpnSoundElement2 = (SoundElement)TableContainer.GetTableData(iTableNumber, (int)EquipmentItemTableScript.Type.Sound, TempWpnTableScript.m_iSound2);
            iModelIndex = 3;
            iBulletNum = TempWpnTableScript.m_iEffect1;

            if (TempWpnTableScript != null)
            {
                iWeaponType = TempWpnTableScript.m_iEquipType;
                // SMG and HANDGUN give style 1, RIFLE 2, CUDGEL 3, type 10 gives 6 and
                // LAUNCHERBALL 4, while 0 and 5 to 9 give 0. Any type not listed leaves iAniStyle
                // as it was.
                switch (TempWpnTableScript.m_iEquipType)
                {
                    case 0:
                        iAniStyle = 0;
                        break;
                    case (int)ItemConstData.WPNTYPE.SMG:		// 1 : SMG
                        iAniStyle = 1;
                        break;
                    case (int)ItemConstData.WPNTYPE.HANDGUN:	// 2 : 권총
                        iAniStyle = 1;
                        break;
                    case (int)ItemConstData.WPNTYPE.RIFLE:		// 3 : 라이플
                        iAniStyle = 2;
                        break;
                    case (int)ItemConstData.WPNTYPE.CUDGEL:		// 4 : 몽둥이
                        iAniStyle = 3;
                        break;
                    case 5:
                        iAniStyle = 0;
                        break;
                    case 6:
                        iAniStyle = 0;
                        break;
                    case 7:
                        iAniStyle = 0;
                        break;
                    case 8:
                        iAniStyle = 0;
                        break;
                    case 9:
                        iAniStyle = 0;
                        break;
                    case 10:	// 바주카포 모션과 비슷함
                        iAniStyle = 6;
                        break;
                    case (int)ItemConstData.WPNTYPE.LAUNCHERBALL:	// 11 : 공던지기 모션으로 볼리시아 런쳐 모션을 대체한다.
                        iAniStyle = 4;
                        break;
                }
            }
            else
            {
                iWeaponType = 0;
                iAniStyle = 0;
            }

        }

        // Both item kinds share this path; the item row is fetched again to reach its mesh row.
        ItemElement TempWpnItemElement = (ItemElement)TableContainer.GetTableData(iTableNumber, 0, iChoice);
        MeshNameElement TempMeshData = (MeshNameElement)TableContainer.GetTableData(iTableNumber, (int)EquipmentItemTableScript.Type.Mesh, TempWpnItemElement.m_iMesh);

        HandName = GetMeshName(TempMeshData);
        if (bLoad) actorSkin.AttachObject[iModelIndex] = AssetLoader.Load("wear/" + HandName, typeof(GameObject)) as GameObject;
        partname[iModelIndex] = "wear/" + HandName;

        HandName = GetTextureName(TempMeshData);
        string HandName2 = GetTextureName2(TempMeshData);

        if (bLoad) actorSkin.Mains[iModelIndex] = AssetLoader.Load("texture/" + HandName, typeof(Texture)) as Texture;

        // The second texture is used when it is non-empty and not "null"; otherwise Subs is
        // cleared for this attachment when loading.
        if (HandName2.Length > 0 && !HandName2.Equals("null"))
        {
            if (bLoad) actorSkin.Subs[iModelIndex] = AssetLoader.Load("texture/" + HandName2, typeof(Texture)) as Texture;
        }
        else
        {
            if (bLoad) actorSkin.Subs[iModelIndex] = null;
        }

        mainname[iModelIndex] = "texture/" + HandName;

        if (HandName2.Length > 0 && !HandName2.Equals("null"))
        {
            subname[iModelIndex] = "texture/" + HandName2;
        }

        // After a face item or weapon change, a worn hat is reapplied so its rules for hair and
        // face hold again. The hat's face item redraw runs with the head slot zeroed, which ends
        // the chain here.
        if (iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD] != 0)
        {
            SetHat((int)eAvatarLookType.eAvatarLookType_Head, iEquipSlot[(int)csDefines.EQUIP_SLOT_HEAD], 1, bLoad);
        }
    }

    void SetBackFack(int iType, int iChoice, int iEquipType)
    {
        SetBackFack(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Decides whether the backpack is part of the combined skin or a separate attachment. It first
    /// clears both the body slot and the AttachName.Back slot, and a choice of 0 empties both.
    /// </summary>
    void SetBackFack(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        string temp = "";
        string temp2 = "";

        int iClothesIndex = (int)eAvatarParts.eAvatarParts_EquipBackpack;

        ClearCloth(iClothesIndex);
        ClearAttach((int)ActorSkinCombiner.AttachName.Back);

        if (iChoice == 0)
        {
            RemoveParts(iClothesIndex);
            RemoveObject((int)ActorSkinCombiner.AttachName.Back);
            return;
        }

        // The backpack slot is updated only for a nonzero choice.
        iEquipSlot[6] = iChoice;
        ItemElement TempTableData = (ItemElement)TableContainer.GetTableData((int)TableContainer.TableObject.BackItemTable, 0, iChoice);
        MeshNameElement TempMeshData = (MeshNameElement)TableContainer.GetTableData((int)TableContainer.TableObject.BackItemTable, (int)EquipmentItemTableScript.Type.Mesh, TempTableData.m_iMesh);
        temp = GetMeshName(TempMeshData);
        temp2 = GetTextureName(TempMeshData);
        string temp3_1 = GetTextureName2(TempMeshData);

        // Normal backpacks are drawn as a body part, and the Back attachment is emptied; any other
        // equip type is drawn as an attachment, and the body slot is emptied. These emptying steps
        // run even when bLoad is false.
        if (TempTableData.m_iEquipType == (int)BackEquipType.Normal)
        {
            actorSkin.AttachObject[(int)ActorSkinCombiner.AttachName.Back] = null;
            actorSkin.Mains[(int)ActorSkinCombiner.AttachName.Back] = null;
            actorSkin.Subs[(int)ActorSkinCombiner.AttachName.Back] = null;

            if (bLoad) actorSkin.clothes[iClothesIndex] = AssetLoader.Load("wear/" + temp, typeof(GameObject)) as GameObject;
            if (bLoad) actorSkin.primaryTextures[iClothesIndex] = AssetLoader.Load("texture/" + temp2, typeof(Texture)) as Texture;
            if (bLoad) actorSkin.secondaryTextures[iClothesIndex] = null;

            if (temp3_1.Length > 0 && !temp3_1.Equals("null"))
            {
                if (bLoad) actorSkin.secondaryTextures[iClothesIndex] = AssetLoader.Load("texture/" + temp3_1, typeof(Texture)) as Texture;
            }

            clothname[iClothesIndex] = "wear/" + temp;
            primaryname[iClothesIndex] = "texture/" + temp2;
            if (temp3_1.Length > 0 && !temp3_1.Equals("null"))
            {
                secondname[iClothesIndex] = "texture/" + temp3_1;
            }
        }
        else
        {
            actorSkin.clothes[iClothesIndex] = null;
            actorSkin.primaryTextures[iClothesIndex] = null;
            actorSkin.secondaryTextures[iClothesIndex] = null;

            if (bLoad) actorSkin.AttachObject[(int)ActorSkinCombiner.AttachName.Back] = AssetLoader.Load("wear/" + temp, typeof(GameObject)) as GameObject;
            if (bLoad) actorSkin.Mains[(int)ActorSkinCombiner.AttachName.Back] = AssetLoader.Load("texture/" + temp2, typeof(Texture)) as Texture;
            if (bLoad) actorSkin.Subs[(int)ActorSkinCombiner.AttachName.Back] = null;

            if (temp3_1.Length > 0 && !temp3_1.Equals("null"))
            {
                if (bLoad) actorSkin.Subs[(int)ActorSkinCombiner.AttachName.Back] = AssetLoader.Load("texture/" + temp3_1, typeof(Texture)) as Texture;
            }

            partname[(int)ActorSkinCombiner.AttachName.Back] = "wear/" + temp;
            mainname[(int)ActorSkinCombiner.AttachName.Back] = "texture/" + temp2;
            if (temp3_1.Length > 0 && !temp3_1.Equals("null"))
            {
                subname[(int)ActorSkinCombiner.AttachName.Back] = "texture/" + temp3_1;
            }
        }
    }


    // 외모 변경
    public void SetAvatarLookType(int iType, int iChoice, int iEquipType)
    {
        // Applies one look change with immediate loading.
        SetAvatarLookLoad(iType, iChoice, iEquipType, true);
    }

    /// <summary>
    /// Routes a look change to its setter by type. Nothing happens before a model exists or for an
    /// unlisted type, and the skin color case ignores bLoad.
    /// </summary>
    public void SetAvatarLookLoad(int iType, int iChoice, int iEquipType, bool bLoad)
    {
        if (Model != null)
        {
            switch (iType)
            {
                case (int)eAvatarLookType.eAvatarLookType_SkinFaceStyle:
                    SetFace(iType, iChoice, iEquipType, bLoad);
                    break;
                case (int)eAvatarLookType.eAvatarLookType_SkinColor:
                    iSkinColor = iChoice;
                    SetSkinColor();
                    break;
                case (int)eAvatarLookType.eAvatarLookType_HairStyle:
                case (int)eAvatarLookType.eAvatarLookType_HairColor:
                    SetHead(iType, iChoice, iEquipType, bLoad);
                    break;
                case (int)eAvatarLookType.eAvatarLookType_EyeColor:
                    SetEyeColor(iType, iChoice, iEquipType, bLoad);
                    break;
                case (int)eAvatarLookType.eAvatarLookType_UpperBody:
                case (int)eAvatarLookType.eAvatarLookType_LowerBody:
                case (int)eAvatarLookType.eAvatarLookType_Foot:
                    SetBody(iType, iChoice, iEquipType, bLoad);
                    break;
                case (int)eAvatarLookType.eAvatarLookType_Head:
                    SetHat(iType, iChoice, iEquipType, bLoad);
                    break;
                case (int)eAvatarLookType.eAvatarLookType_Hand:
                case (int)eAvatarLookType.eAvatarLookType_Face:
                    SetFaceHand(iType, iChoice, iEquipType, bLoad);
                    break;
                case (int)eAvatarLookType.eAvatarLookType_Backpack:
                    SetBackFack(iType, iChoice, iEquipType, bLoad);
                    break;
            }
        }
    }


    /// <summary>
    /// Fills the base attributes from row 1 of the avatar status table. The defense rating is dodge
    /// plus protection: for example, dodge 10 and protection 15 give 25.
    /// </summary>
    private void InitAvatarAttrib()
    {
        AvatarElement TempTableData = (AvatarElement)TableContainer.GetTableData((int)TableContainer.TableObject.AvatarTable, (int)AvatarTableScript.Type.Status, 1);

        BaseAttrib.iAccuracy = TempTableData.m_iAccuracy;
        BaseAttrib.iAttackAngle = TempTableData.m_iAtkAngle;
        BaseAttrib.iAttackRange = TempTableData.m_iAtkRange;
        BaseAttrib.iDelayTime = TempTableData.m_iDelayTime;
        BaseAttrib.iDeliverTime = TempTableData.m_iDeliverTime;
        BaseAttrib.iDodge = TempTableData.m_iDodge;
        BaseAttrib.iDurationTime = TempTableData.m_iDurationTime;
        BaseAttrib.iEffectArea = TempTableData.m_iEffectArea;
        BaseAttrib.iInitialTime = TempTableData.m_iInitialTime;
        BaseAttrib.iJumpDistance = TempTableData.m_iJumpDistance;
        BaseAttrib.iJumpHeight = TempTableData.m_iJumpHeight;
        BaseAttrib.iPower = TempTableData.m_iPower;
        BaseAttrib.iProtection = TempTableData.m_iProtection;
        BaseAttrib.iRunSpeed = TempTableData.m_iRunSpeed;
        BaseAttrib.iSwimSpeed = TempTableData.m_iSwimSpeed;
        BaseAttrib.iTargetMode = TempTableData.m_iTargetMode;
        BaseAttrib.iTargetNumber = TempTableData.m_iTargetNumber;
        BaseAttrib.iDefenseRat = TempTableData.m_iDodge + TempTableData.m_iProtection;

        // Both are assigned from the freshly filled BaseAttrib, so level and class adjustments
        // later are written to BaseAttrib and BaseCopy explicitly.
        CurAttrib = BaseAttrib;
        BaseCopy = BaseAttrib;

        iViewDistance = TempTableData.m_iViewDistance;
        iViewAnge = TempTableData.m_iViewAngle;
    }

    /// <summary>
    /// Applies the growth row for the current Status level, then class bonuses for classes above
    /// STREETWALKER, writing the same results into BaseAttrib and BaseCopy.
    /// </summary>
    private void SetBaseAttrib()
    {
        Status status = GetComponent(typeof(Status)) as Status;
        PrintName print_name = GetComponent(typeof(PrintName)) as PrintName;

        AvatarGrowElement TempTableData = (AvatarGrowElement)TableContainer.GetTableData((int)TableContainer.TableObject.AvatarTable, (int)AvatarTableScript.Type.Grow, status.iLevel);

        // Max HP is reset from the table on every call, so a class bonus is never applied twice.
        status.iMaxHP = TempTableData.m_iMaxHP;

        BaseAttrib.iAccuracy = TempTableData.m_iAccuracy;
        BaseAttrib.iDodge = TempTableData.m_iDodge;
        BaseAttrib.iPower = TempTableData.m_iPower;
        BaseAttrib.iProtection = TempTableData.m_iProtection;
        // Point and group ratings are the integer mean of accuracy and power; for example, 31 and
        // 20 give 25.
        BaseAttrib.iPointRat = (TempTableData.m_iAccuracy + TempTableData.m_iPower) / 2;
        BaseAttrib.iGroupRat = (TempTableData.m_iAccuracy + TempTableData.m_iPower) / 2;
        BaseAttrib.iDefenseRat = TempTableData.m_iDodge + TempTableData.m_iProtection;

        BaseCopy.iAccuracy = TempTableData.m_iAccuracy;
        BaseCopy.iDodge = TempTableData.m_iDodge;
        BaseCopy.iPower = TempTableData.m_iPower;
        BaseCopy.iProtection = TempTableData.m_iProtection;
        BaseCopy.iPointRat = (TempTableData.m_iAccuracy + TempTableData.m_iPower) / 2;
        BaseCopy.iGroupRat = (TempTableData.m_iAccuracy + TempTableData.m_iPower) / 2;
        BaseCopy.iDefenseRat = TempTableData.m_iDodge + TempTableData.m_iProtection;

        if (iClass > (int)ePCClass.STREETWALKER)
        {
            ClassTypeElement TempClassData = (ClassTypeElement)TableContainer.GetTableData((int)TableContainer.TableObject.ClassTable, (int)ClassTableScript.Type.ClassTypeData, iClass);

            if (TempClassData != null)
            {
                // Bonus HP is a percentage. For example, 500 max HP with a 20 bonus gives a factor
                // of 1.2, or 600; the cast truncates any fraction.
                float fPercent = 1 + TempClassData.m_iBonusHP * 0.01f;
                status.iMaxHP = (int)(status.iMaxHP * fPercent);
                if (print_name)
                {
                    print_name.SetMaxHP(status.iMaxHP);
                }

                BaseAttrib.iPower += TempClassData.m_iBonusPow;
                BaseAttrib.iAccuracy += TempClassData.m_iBonusAcc;
                BaseAttrib.iProtection += TempClassData.m_iBonusPro;
                BaseAttrib.iDodge += TempClassData.m_iBonusDod;
                // The derived ratings are recomputed after the class bonuses, so they include
                // them.
                BaseAttrib.iPointRat = (BaseAttrib.iAccuracy + BaseAttrib.iPower) / 2;
                BaseAttrib.iGroupRat = (BaseAttrib.iAccuracy + BaseAttrib.iPower) / 2;
                BaseAttrib.iDefenseRat = BaseAttrib.iDodge + BaseAttrib.iProtection;

                BaseCopy.iPower = BaseAttrib.iPower;
                BaseCopy.iAccuracy = BaseAttrib.iAccuracy;
                BaseCopy.iProtection = BaseAttrib.iProtection;
                BaseCopy.iDodge = BaseAttrib.iDodge;
                BaseCopy.iPointRat = BaseAttrib.iPointRat;
                BaseCopy.iGroupRat = BaseAttrib.iGroupRat;
                BaseCopy.iDefenseRat = BaseAttrib.iDefenseRat;
            }
        }
    }

    /// <summary>
    /// Rebuilds base attributes, then adds bonuses from equip slots 0 to 6 that hold an item id
    /// above 0. The weapon slot also replaces the attack shape and timing fields.
    /// </summary>
    public void UpdateAttribute()
    {
        SetBaseAttrib();
        CurAttrib = BaseAttrib;

        int iPartsNum = 0;
        // Reset so that the target mode stays 0 when no weapon is worn.
        CurAttrib.iTargetMode = 0;
        for (uint i = 0; i <= 6; i++)
        {
            if (iEquipAttri[i] > 0)
            {
                // Each slot has its own item table; the weapon and face item slots use tables 25
                // and 19.
                switch (i)
                {
                    case 0:	// 무기
                        iPartsNum = 25; break;
                    case 1:
                        iPartsNum = (int)TableContainer.TableObject.PantsItemTable; break;
                    case 2:
                        iPartsNum = (int)TableContainer.TableObject.ShirtsItemTable; break;
                    case 3:	//신발
                        iPartsNum = (int)TableContainer.TableObject.ShoesItemTable; break;
                    case 4:
                        iPartsNum = (int)TableContainer.TableObject.HatItemTable; break;
                    case 5:
                        iPartsNum = 19; break;
                    case 6:
                        iPartsNum = (int)TableContainer.TableObject.BackItemTable; break;
                }

                Logger.Log("*** i=" + i + " iPartsNum=" + iPartsNum + "");

                Logger.Log(" (int)EquipmentItemTableScript.Type.Data=" + (int)EquipmentItemTableScript.Type.Data + " iEquipAttri[i]=" + iEquipAttri[i]);
                // Looked up by the raw item id, not by the mesh id.
                ItemElement TempTableData = (ItemElement)TableContainer.GetTableData(iPartsNum, (int)EquipmentItemTableScript.Type.Data, iEquipAttri[i]);

                switch (i)
                {
                    case 0:	// 무기
                        CurAttrib.iBatteryDrain = TempTableData.m_iBatteryDrain;	// 배터리 소모량
                        CurAttrib.iAttackAngle = TempTableData.m_iAtkAngle;		// 공격 가능 각도
                        CurAttrib.iAttackRange = TempTableData.m_iAtkRange;	// 공격 가능 거리
                        CurAttrib.iEffectArea = TempTableData.m_iEffectArea;		// 적중 범위
                        CurAttrib.iTargetMode = TempTableData.m_iTargetMode;		// 공격 형태
                        CurAttrib.iTargetNumber = TempTableData.m_iTargetNumber;		// 초기 공격 대상수
                        CurAttrib.iInitialTime = TempTableData.m_iInitalTime;		// 초기 동작 시간
                        CurAttrib.iDelayTime = TempTableData.m_iDelayTime;		// 공격 대기 시간
                        CurAttrib.iDeliverTime = TempTableData.m_iDeliverTime;		// 발사체 이동 시간
                        CurAttrib.iDurationTime = TempTableData.m_iDurationTime;
                        // Bonuses add up across slots. For example, base power 40, a weapon with
                        // +5 and a shirt with +3 give 48.
                        CurAttrib.iPower += TempTableData.m_iUp_power;			// 보너스 공격
                        CurAttrib.iAccuracy += TempTableData.m_iUp_accuracy;		// 보너스 명중
                        CurAttrib.iProtection += TempTableData.m_iUp_protection;		// 보너스 방어
                        CurAttrib.iDodge += TempTableData.m_iUp_dodge;			// 보너스 회피
                        CurAttrib.iRunSpeed += TempTableData.m_iUp_runSpeed;		// 보너스 뛰는속도
                        CurAttrib.iSwimSpeed += TempTableData.m_iUp_swimSpeed;		// 보너스 수영속도
                        CurAttrib.iJumpHeight += TempTableData.m_iUp_jumpHeight;		// 보너스 점핑 높이
                        CurAttrib.iJumpDistance += TempTableData.m_iUp_jumpDistance;	// 보너스 점핑 거리
                        CurAttrib.iPointRat += TempTableData.m_iPointRat;			// 지점사격 레이팅
                        CurAttrib.iGroupRat += TempTableData.m_iGroupRat;			// 그룹샷 레이팅
                        CurAttrib.iDefenseRat += TempTableData.m_iDefenseRat;		// 방어 레이팅
                        CurAttrib.iTargetMode = TempTableData.m_iTargetMode;

                        break;

                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:

                        // Non-weapon slots only add stat and rating bonuses; the attack fields
                        // keep the weapon's or the base values.
                        CurAttrib.iPower += TempTableData.m_iUp_power;			// 보너스 공격
                        CurAttrib.iAccuracy += TempTableData.m_iUp_accuracy;		// 보너스 명중
                        CurAttrib.iProtection += TempTableData.m_iUp_protection;		// 보너스 방어
                        CurAttrib.iDodge += TempTableData.m_iUp_dodge;			// 보너스 회피
                        CurAttrib.iRunSpeed += TempTableData.m_iUp_runSpeed;		// 보너스 뛰는속도
                        CurAttrib.iSwimSpeed += TempTableData.m_iUp_swimSpeed;		// 보너스 수영속도
                        CurAttrib.iJumpHeight += TempTableData.m_iUp_jumpHeight;		// 보너스 점핑 높이
                        CurAttrib.iJumpDistance += TempTableData.m_iUp_jumpDistance;	// 보너스 점핑 거리
                        CurAttrib.iPointRat += TempTableData.m_iPointRat;			// 지점사격 레이팅
                        CurAttrib.iGroupRat += TempTableData.m_iGroupRat;			// 그룹샷 레이팅
                        CurAttrib.iDefenseRat += TempTableData.m_iDefenseRat;		// 방어 레이팅	

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Records a newly equipped item with the same mesh override rule as the load methods, then
    /// starts the asynchronous rebuild of the matching look part.
    /// </summary>
    public void EquipItem(int iEquipSlotNum, sItemBase itemBase)
    {
        if (localized.combine == eCombine.eUse && ((itemBase.iOpt >> 16) & 0xFFFF) > 0)
        {
            iEquipSlot[iEquipSlotNum] = (int)((itemBase.iOpt >> 16) & 0xFFFF);
        }
        else
        {
            iEquipSlot[iEquipSlotNum] = itemBase.iID;
        }

        iEquipAttri[iEquipSlotNum] = itemBase.iID;

        // The BOOST1 slot changes only the ids and never the look.
        if (iEquipSlotNum == (int)csDefines.EQUIP_SLOT_BOOST1)	// 부가정보가 장착했는지는 UpdateAvatarLook에서 체크하지 않음
        {
            return;
        }

        int iModelPart = -1;
        // Slots missing from this switch leave iModelPart at -1, so no rebuild starts for them.
        switch (iEquipSlotNum)
        {
            case 0:	// 무기
                iModelPart = (int)eAvatarLookType.eAvatarLookType_Hand;
                break;
            case 2:
                iModelPart = (int)eAvatarLookType.eAvatarLookType_UpperBody;
                break;
            case 1:
                iModelPart = (int)eAvatarLookType.eAvatarLookType_LowerBody;
                break;
            case 3:	//신발
                iModelPart = (int)eAvatarLookType.eAvatarLookType_Foot;
                break;
            case 6:
                iModelPart = (int)eAvatarLookType.eAvatarLookType_Backpack;
                break;
            case 5:
                iModelPart = (int)eAvatarLookType.eAvatarLookType_Face;
                break;
            case 4:
                iModelPart = (int)eAvatarLookType.eAvatarLookType_Head;

                break;
            case 7:
                iModelPart = (int)eAvatarLookType.eAvatarLookType_Hand;
                // Slot 7 is drawn through the hand setter, which also writes iEquipSlot[0]; its
                // own slot keeps the raw item id.
                iEquipSlot[7] = itemBase.iID;
                break;
        }

        if (iModelPart >= 0)
        {
            // The coroutine gets the same override-or-id value that was stored for the slot.
            if (localized.combine == eCombine.eUse && ((itemBase.iOpt >> 16) & 0xFFFF) > 0)
            {
                StartCoroutine(EquipItem(iModelPart, (int)((itemBase.iOpt >> 16) & 0xFFFF)));
            }
            else
            {
                StartCoroutine(EquipItem(iModelPart, (int)itemBase.iID));
            }
        }
    }

    /// <summary>
    /// Rebuilds one look part asynchronously. All recorded names are emptied, the setter records
    /// only the paths this change touches (including any hat, hair or face redraws it triggers),
    /// and only those are loaded; every other skin slot keeps its current asset.
    /// </summary>
    private IEnumerator EquipItem(int iPart, int iItemID)
    {
        cnAvatarAttack attack = GetComponent(typeof(cnAvatarAttack)) as cnAvatarAttack;
        // Clears the attack color first when the weapon overheat option is in use.
        if (localized.WpnOverheat == eWpnOverheat.eUse)
        {
            if (attack != null)
            {
                attack.ClearColor();
            }
        }

        // Waits while another look build or equip change is loading, since they all share the
        // name arrays below and the load flag.
        while (bSetAvatarLook)
        {
            yield return new WaitForSeconds(1.0f);
        }

        for (int i = 0; i < 11; ++i)
        {
            ClearCloth(i);
        }

        for (int i = 0; i < 6; ++i)
        {
            ClearAttach(i);
        }

        bSetAvatarLook = true;

        // Records names only; the loops below do the loading.
        SetAvatarLookLoad(iPart, iItemID, 1, false);

        AssetLoader.ResultHolder resultHolder1 = new AssetLoader.ResultHolder();
        resultHolder1.result = null;
        AssetLoader.ResultHolder resultHolder2 = new AssetLoader.ResultHolder();
        resultHolder2.result = null;
        AssetLoader.ResultHolder resultHolder3 = new AssetLoader.ResultHolder();
        resultHolder3.result = null;

        // 바디
        for (int i = 0; i < 11; i++)
        {
            resultHolder1.result = null;
            resultHolder2.result = null;
            resultHolder3.result = null;

            if (clothname[i].Length > 0)
            {
                yield return AssetLoader.RequestLoad(clothname[i], typeof(GameObject), resultHolder1);
            }
            if (primaryname[i].Length > 0)
            {
                yield return AssetLoader.RequestLoad(primaryname[i], typeof(Texture), resultHolder2);
            }
            if (secondname[i].Length > 0)
            {
                yield return AssetLoader.RequestLoad(secondname[i], typeof(Texture), resultHolder3);
            }

            // Stops if the avatar was destroyed while loads were pending.
            if (this == null)
            {
                yield break;
            }

            if (clothname[i].Length > 0)
            {
                actorSkin.clothes[i] = resultHolder1.result as GameObject;
            }
            if (primaryname[i].Length > 0)
            {
                actorSkin.primaryTextures[i] = resultHolder2.result as Texture;
            }
            if (secondname[i].Length > 0)
            {
                actorSkin.secondaryTextures[i] = resultHolder3.result as Texture;
            }
        }


        // 악세서리
        for (int i = 0; i < 6; i++)
        {
            resultHolder1.result = null;
            resultHolder2.result = null;
            resultHolder3.result = null;

            if (partname[i].Length > 0)
            {
                yield return AssetLoader.RequestLoad(partname[i], typeof(GameObject), resultHolder1);
            }
            if (mainname[i].Length > 0)
            {
                yield return AssetLoader.RequestLoad(mainname[i], typeof(Texture), resultHolder2);
            }
            if (subname[i].Length > 0)
            {
                yield return AssetLoader.RequestLoad(subname[i], typeof(Texture), resultHolder3);
            }

            if (this == null)
            {
                yield break;
            }

            if (partname[i].Length > 0)
            {
                actorSkin.AttachObject[i] = resultHolder1.result as GameObject;
            }
            if (mainname[i].Length > 0)
            {
                actorSkin.Mains[i] = resultHolder2.result as Texture;
            }
            if (subname[i].Length > 0)
            {
                actorSkin.Subs[i] = resultHolder3.result as Texture;
            }
        }

        if (this == null)
        {
            yield break;
        }

        // Height and shape are not reapplied here, unlike a full build.
        actorSkin.Generate();

        SwordTrailUtility.SetSwordTrails(transform, "Stag", false);

        bSetAvatarLook = false;

        // 장착 성공하면 그림자 처리 다시 해줌
        Transform ShadowTr = transform.Find("shadow");
        ActorShadowCaster tempShadowCaster = null;
        if (ShadowTr != null)
        {
            tempShadowCaster = (transform.Find("shadow").GetComponent(typeof(ActorShadowCaster))) as ActorShadowCaster;
        }

        // The shadow caster is told that the rebuilt model is ready.
        if (tempShadowCaster)
        {
            tempShadowCaster.RegisterModelReady();
        }
        Logger.Log("Equip Change Succ");

        Status status = GetComponent(typeof(Status)) as Status;
        // When the status flag is set, SetVisible(false) is sent again after the rebuild.
        if (status && (status.iSpecialState & (int)ePC_STATE_FLAG.ePC_STATE_FLAG__LIGHT) != 0)
        {
            Logger.Log("GM invisible");
            SendMessage("SetVisible", false);
        }
    }

    /// <summary>
    /// The skin color index is 1-based; iSkinColor 1 reads entry 0. It does nothing while the skin
    /// is missing.
    /// </summary>
    private void SetSkinColor()
    {
        if (actorSkin == null) return;
        actorSkin.skinColor = UserContainer.GetSkinColor(iSkinColor - 1);
    }

    // 아바타 로딩 Init 패킷을 보내기위한 현재 캐릭터의 아바타 정보를 리턴
    public sPCStyle GetStyle()
    {
        // Packs the look fields into the style packet. Each value is cast to sbyte, so only values
        // from -128 to 127 survive unchanged; names, class and the name check are not included.
        sPCStyle data = new sPCStyle();
        data.iGender = (sbyte)iGender;
        data.iFaceStyle = (sbyte)iSkinFaceStyle;
        data.iHairStyle = (sbyte)iHairStyle;
        data.iHairColor = (sbyte)iHairColor;
        data.iSkinColor = (sbyte)iSkinColor;
        data.iEyeColor = (sbyte)iEyeColor;
        data.iHeight = (sbyte)iHeightType;
        data.iBody = (sbyte)iShapeType;

        return data;
    }


    /// <summary>
    /// Applies a nano skill result: it updates the current nano's stamina, drops the nano once
    /// stamina reaches 0 or less, and recomputes attributes by the path that fits this avatar.
    /// </summary>
    public void NanoSkillUseSucc(cnEvent myevent)
    {
        // 지속형 나노 스킬 적용
        sP_FE2CL_NANO_SKILL_USE_SUCC pData = (sP_FE2CL_NANO_SKILL_USE_SUCC)myevent[0];

        NanoContainer n = GetComponent(typeof(NanoContainer)) as NanoContainer;
        cnOwnAvatarStatus status = GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
        // Only avatars with a current nano update stamina; a nano with stamina left plays the
        // skill animation only on avatars without a cnOwnAvatarStatus.
        if (n.m_pCurNano)
        {
            n.SetCurrentStamina((int)pData.iNanoStamina);

            if (pData.iNanoStamina <= 0) // 스테미너를 소모했다면
            {
                iCurActiveNanoSlot = -1; // 현재 활성화되어있는 슬롯이 없음

                // 나노 정보 초기화
                sNanoInfo nanoInfo = new sNanoInfo();
                // An entry with nano id 0 is added to stand for no nano.
                nanoInfo.iNanoID = 0; // 나노 ID 초기화
                n.AddNano(nanoInfo);
            }
            else if (status == null) // 자신의 캐릭터가 아니면..
            {
                n.SkillAnimation();
            }
        }

        // The own avatar updates the shown bank stamina and runs its own UpdateAttrib; other
        // avatars recompute with UpdateAttribute.
        if (status)
        {
            // 상태창에서 보여주는 값 및 내부 모든 결과 수치를 갱신시킴
            status.aNanoBank[(int)pData.iNanoID].iStamina = pData.iNanoStamina;
            status.UpdateAttrib(myevent); // MainPlayer의 UpdateAttrib를 호출해주자
        }
        else
        {
            UpdateAttribute();
        }

        return;
    }

    /// <summary>
    /// Loads attachment slot 5 synchronously and records its name, so the coroutines request it
    /// once more; Mains[5] is left as it was, and Subs[5] is cleared.
    /// </summary>
    private void LoadZiplineObject()
    {
        actorSkin.AttachObject[5] = AssetLoader.Load("wear/pistol_trolley.nif", typeof(GameObject)) as GameObject;
        partname[5] = "wear/pistol_trolley.nif";
        actorSkin.Subs[5] = null;
    }

	/// <summary>
	/// EpZipline is 1 and each later member counts up by one, so EpRope is 7.
	/// </summary>
	public enum MoveType
	{
		None = 0,
		EpZipline = 1,	// 에픽 짚라인
		EpLauncher,	// 에픽 런쳐
		BroomStick,	// 빗자루
		EpSlope,	// 에픽 경사면 
		Dash,		// Dash
		Skill,		// 나노 활강 Skill
		EpRope		// 암벽등반 로프
	}
	
} // end of class
