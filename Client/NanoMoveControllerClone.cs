/*
 * Sets up a nano object from table data and loads its visual model. SetType fetches the nano table
 * through a TableManager event, reads the nano, string, mesh and icon rows, and copies stats into
 * a sibling Status component. It then starts the SetupModel coroutine, which loads the model and
 * up to two textures, clones the model as a child, textures its renderers and hands it to the
 * NanoAnimation component. Start picks a random movement pattern bitmask and speeds, and Call
 * spawns an effect chosen by the nano's style.
 */
using System;

using System.Collections;

using System.Collections.Generic;




using UnityEngine;



public class NanoMoveControllerClone : MonoBehaviour
{
    public Transform m_pUser;

    public NanoElement m_pTable;
    public StringTableElement m_pStringData;
    public MeshNameElement m_pMeshData;
    public IconElement m_pIconData;

    /// <summary>
    /// Cached from a sibling component in Awake; SetupModel looks the component up again instead of
    /// reading this field.
    /// </summary>
    private NanoAnimation nanoani;
    private float fPatternTime;

    /// <summary>
    /// Bitwise OR of one rotation, one turn and one translation flag from Pattern, rebuilt by
    /// SetNewPattern.
    /// </summary>
    private int iPattern;

    /// <summary>
    /// Each flag is a distinct power of two, so one value from each group of three can be combined
    /// in iPattern without overlap.
    /// </summary>
    enum Pattern
    {
        NR = 1,
        CWR = 2,
        CCWR = 4,
        NP = 8,
        SP = 16,
        CP = 32,
        NT = 64,
        CWT = 128,
        CCWT = 256
    }

    private float fRotateSpeed;
    private float fTurnSpeed;
    private float fPulseHeight;
    private float fPulsHz;
    private float fCurRotAngle;
    /// <summary>
    /// Skill animation to play once the model is ready; only values above zero are used, so it must
    /// be set before SetupModel finishes.
    /// </summary>
    public int iStartSkillAni = 0;



    public void Call()
    {
        // The effect id is the table style offset by 527, spawned at this object's current
        // position and rotation; m_pTable must already be set by SetType.
        EffectController.InstantiateEffect((int)m_pTable.m_iStyle + 527, transform.position, transform.rotation);
    }

    public void SetType(sNanoInfo Info)
    {
        int tableID = Info.iNanoID;//copy current id

        cnEvent NanoSearchFuncPacket = new cnEvent((int)cnEvent.ManagerType.TableManager, (int)TableContainer.FuncType.GetTable);
        // The request argument goes in slot 0, and after SendEvent the resulting NanoTableScript
        // is read back from the same slot.
        NanoSearchFuncPacket[0] = (object)9;//load

        cnEvent.SendEvent(NanoSearchFuncPacket);

        NanoTableScript pTable = (NanoTableScript)NanoSearchFuncPacket[0];
        // The nano row is fetched first because the string, mesh and icon lookups below use ids
        // taken from it.
        m_pTable = (NanoElement)pTable.GetAt(0, tableID);

        //Load StringTable
        m_pStringData = (StringTableElement)pTable.GetAt(1, m_pTable.m_iNanoName);

        //Load MeshTable
        m_pMeshData = (MeshNameElement)pTable.GetAt(2, m_pTable.m_iMesh);

        m_pIconData = (IconElement)pTable.GetAt(3, m_pTable.m_iIcon1);

        // Stats are copied only when the object carries a Status component; current HP comes from
        // the nano's stamina and max HP from the table's battery value.
        Status status = gameObject.GetComponent(typeof(Status)) as Status;

        if (status != null)
        {
            status.iType = 4;
            status.iStyle = m_pTable.m_iStyle;
            status.iTableID = Info.iNanoID;
            status.iID = Info.iNanoID;
            status.iCurHP = Info.iNanoStamina;
            status.iMaxHP = m_pTable.m_iNanoBattery1;
        }

        // Model loading runs as a coroutine, so SetType returns before the model exists.
        StartCoroutine(SetupModel());
    }

    IEnumerator SetupModel()
    {
        string model = "nano/" + m_pMeshData.m_pstrMMeshModelString+".kfm";

        var loadedAsset = new AssetLoader.ResultHolder();

        yield return AssetLoader.RequestLoad(model, typeof(Transform), loadedAsset);

        var loadedSub = new AssetLoader.ResultHolder();

        // A texture name equal to the literal string "null" means no texture; its holder then
        // stays empty and the matching renderers are left untouched.
        if (!m_pMeshData.m_pstrMTextureString2.Equals("null"))
            yield return AssetLoader.RequestLoad("texture/" + m_pMeshData.m_pstrMTextureString2 + ".dds", typeof(Texture), loadedSub);

        var loadedMain = new AssetLoader.ResultHolder();
        if (!m_pMeshData.m_pstrMTextureString.Equals("null"))
            yield return AssetLoader.RequestLoad("texture/" + m_pMeshData.m_pstrMTextureString + ".dds", typeof(Texture), loadedMain);

        var asset = loadedAsset.result as Transform;
        if (asset == null)
        {
            Logger.LogError("Failed to load asset " + "Mob/" + m_pMeshData.m_pstrMMeshModelString + ".kfm");
            yield break;
        }

        // Unity objects compare equal to null once destroyed, so this stops the setup if the nano
        // was removed while the loads were pending.
        if (this == null)
        {
            Logger.Log("container npc became null during load operation" + m_pMeshData.m_pstrMMeshModelString + ".kfm");
            yield break; // container npc has gone away since we initiated load
        }

        // Auto-play is turned off on the source asset before it is cloned, so the clone carries
        // the same setting.
        if (asset.animation)
        {
            asset.animation.playAutomatically = false;
        }

        Transform real_model = (Transform)Instantiate(asset, transform.position, transform.rotation);
        // Parenting makes the model follow this object's transform.
        real_model.parent = transform;

        Component[] rechildren = real_model.GetComponentsInChildren(typeof(Renderer));

        foreach (Renderer rd in rechildren)
        {
            // Materials whose names contain "sub" get the secondary texture and those containing
            // "main" get the primary one; a name containing both gets both, with main applied
            // last. Both use the same spec map from UserContainer.
            if (rd && rd.material.name.Contains("sub") && !m_pMeshData.m_pstrMTextureString2.Equals("null") && rd && loadedSub.result != null)
            {
                rd.material.SetTexture("_MainTex", loadedSub.result as Texture);
                rd.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
                SetMatterial(rd);
            }

            if (rd && rd.material.name.Contains("main") && rd && loadedMain.result != null)
            {
                rd.material.SetTexture("_MainTex", loadedMain.result as Texture);
                rd.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
                SetMatterial(rd);
            }
        }



        // The model is handed over only after texturing, and any requested skill is started after
        // the stand motion is set.
        NanoAnimation new_ani = GetComponent(typeof(NanoAnimation)) as NanoAnimation;
        if (new_ani)
        {
            new_ani.SetModel(real_model);
            new_ani.SetStandMotion();
            if (iStartSkillAni > 0) new_ani.SkillSpecial(iStartSkillAni);
        }
    }

    /// <summary>
    /// Replaces an emission of exactly black (0, 0, 0) with grey 0.25 per channel and zero alpha;
    /// any other emission colour is kept as it is.
    /// </summary>
    void SetMatterial(Renderer rd)
    {
        Color col = rd.material.GetColor("_Emission");

        if (col.r == 0 && col.g == 0 && col.b == 0)
        {
            rd.material.SetColor("_Emission", new Color(0.25f, 0.25f, 0.25f, 0f));
        }
    }


    void Awake()
    {
        nanoani = GetComponent(typeof(NanoAnimation)) as NanoAnimation;
    }

    // Use this for initialization
    void Start()
    {
        SetNewPattern();
    }

    private void SetNewPattern()
    {
        // Records when this pattern began.
        fPatternTime = Time.time;
        int iPatternRotate = (int)Pattern.NR; int iPatternTurn = (int)Pattern.NP; int iPatternTrans = (int)Pattern.NT;

        // Range with int bounds excludes the top value, so 0 to 9 are drawn: clockwise and
        // counter-clockwise rotation each have a 1 in 10 chance, and the default NR has the other
        // 8 in 10.
        switch (UnityEngine.Random.Range(0, 10))
        { case 0: iPatternRotate = (int)Pattern.CWR; break; case 1: iPatternRotate = (int)Pattern.CCWR; break; }

        // Draws 0 to 2, giving SP, CP and the default NP one third each.
        switch (UnityEngine.Random.Range(0, 3))
        { case 0: iPatternTurn = (int)Pattern.SP; break; case 1: iPatternTurn = (int)Pattern.CP; break; }



        switch (UnityEngine.Random.Range(0, 10))
        { case 0: iPatternTrans = (int)Pattern.CCWT; break; case 1: iPatternTrans = (int)Pattern.CWT; break; }

        // Example: the defaults give 1 | 8 | 64 = 73.
        iPattern = iPatternRotate | iPatternTurn | iPatternTrans;
        // Multiplying by 180/3.14 converts a radian rate to degrees, so draws of 1.0 to 2.0 give
        // about 57.3 to 114.6.
        fRotateSpeed = UnityEngine.Random.Range(1.0f, 2.0f) * 180 / 3.14f;
        fTurnSpeed = UnityEngine.Random.Range(0.5f, 2.0f) * 180 / 3.14f;
        // Pulse height lies in 0.1 to 0.3 and frequency in 0.5 to 1.5; Unity's float Range
        // includes both ends.
        fPulseHeight = UnityEngine.Random.Range(0.1f, 0.3f);
        fPulsHz = UnityEngine.Random.Range(0.5f, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
