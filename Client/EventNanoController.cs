/*
 * Sets up a nano and keeps it floating beside a user. SetType looks up the nano's table rows
 * through a cnEvent request, copies its stats into a Status component if one exists, and starts
 * SetupModel. SetupModel loads the mesh and textures over several frames, then sends SetModel with
 * the new child model to the components on this GameObject. SetParent places the nano next to its
 * user. Each Update then orbits, turns and bobs it by a randomly chosen pattern, freezing orbit
 * and turn while the NanoAnimation component reports a skill, call, discharge or casting mode.
 */
using UnityEngine;
using System.Collections;

public class EventNanoController : MonoBehaviour {

    public NanoElement		m_pTable;
    public StringTableElement m_pStringData;
    public MeshNameElement	m_pMeshData;
    public IconElement		m_pIconData;

    /// <summary>
    /// Fetched in Awake; Update reads iCurMode from it once m_pUser is set.
    /// </summary>
    NanoAnimation			nanoani;
    /// <summary>
    /// The user the nano follows; Update does nothing until SetParent assigns it.
    /// </summary>
    public Transform		m_pUser;
    /// <summary>
    /// Time the current pattern started; Update rerolls or restarts it after 10 seconds.
    /// </summary>
    float fPatternTime;
    /// <summary>
    /// Bit set of Pattern flags, with one flag taken from each group: orbit, pulse and turn.
    /// </summary>
    int iPattern;
    float fRotateSpeed;
    float fTurnSpeed;
    float fPulseHeight;
    float fPulsHz;
    /// <summary>
    /// Orbit angle in degrees around the user; SetParent starts it at the user's yaw, and it grows
    /// under CWR or shrinks under CCWR.
    /// </summary>
    float fCurRotAngle;

    /// <summary>
    /// NR, CWR and CCWR pick the orbit; NP, SP and CP the vertical bob; NT, CWT and CCWT the nano's
    /// own spin.
    /// </summary>
    enum Pattern
    { 
        NR = 0x01,
        CWR = 0x02,
        CCWR = 0x04,
        NP = 0x08,
        SP = 0x10,
        CP = 0x20,
        NT = 0x40,
        CWT = 0x80,
        CCWT = 0x100

    };

    public void Call()
    {
        // The effect ID is offset by the nano's style from the table, so Call needs SetType to
        // have filled m_pTable.
        EffectController.InstantiateEffect(m_pTable.m_iStyle + 527/*iNano_CallEffectID*/, transform.position, transform.rotation); 
    }

    public void SetType( sNanoInfo Info )
    {
		int nanoID = Info.iNanoID;

		cnEvent Event = new cnEvent(
			1,// Action to request item info
			0
			);

		// Index of data we want
		Event[0] = 9; // NanoTable
		cnEvent.SendEvent(Event); // Send the event
		
		// The reply replaces slot 0; the GetAt calls then follow the nano row's name, mesh and
		// icon references into the other sub-tables.
		NanoTableScript table = (NanoTableScript)Event[0];
		m_pTable = (NanoElement)table.GetAt(0, nanoID);
		m_pStringData = (StringTableElement)table.GetAt(1, m_pTable.m_iNanoName);
		m_pMeshData = (MeshNameElement)table.GetAt(2, m_pTable.m_iMesh);
		m_pIconData = (IconElement)table.GetAt(3, m_pTable.m_iIcon1);

		Status status = gameObject.GetComponent( typeof(Status) ) as Status;
		if (status != null)
		{
			status.iType		= 4;
			status.iStyle		= m_pTable.m_iStyle;
			status.iTableID		= Info.iNanoID;
			status.iID			= Info.iNanoID;
			
			status.iCurHP		= Info.iNanoStamina;
			// Current HP comes from Info, while the maximum comes from the table's battery value.
			status.iMaxHP		= (int)m_pTable.m_iNanoBattery1;
		}

		StartCoroutine(SetupModel());
    }

	IEnumerator SetupModel() {
		var resultHolder = new AssetLoader.ResultHolder();
		// The load runs across frames; the result is read from resultHolder after the yield.
		yield return AssetLoader.RequestLoad(
			"nano/" + m_pMeshData.m_pstrMMeshModelString + ".kfm",
			typeof(Transform),
			resultHolder
			);

		var mobResult = resultHolder.result as Transform;
		if (mobResult == null) {
			Logger.LogError("Failed to load asset Mob/" + m_pMeshData.m_pstrMMeshModelString + ".kfm");
			yield break;
		}
		if(animation) {
			animation.playAutomatically=false;
		}
		// The component may be destroyed while the load waits; in that case nothing is
		// instantiated.
		if (this == null) {
			Logger.Log("container npc became null during load operation" + m_pMeshData.m_pstrMMeshModelString + ".kfm");
			yield break;
		}
		var model = (Transform)Instantiate(mobResult, this.transform.position, this.transform.rotation);
		// Parenting keeps the model moving with this object as Update repositions it.
		model.parent = this.transform;

		// Check shader texture name
		var rds = model.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer rd in rds)
		{
			// Renderers whose material name contains sub get the second texture unless the table
			// gives it as the text null; those containing main get the first, so a material
			// matching both ends with the main texture.
			if (rd && rd.material.name.Contains("sub"))
			{
				if(!m_pMeshData.m_pstrMTextureString2.Equals("null")) {
					var resultHolder2 = new AssetLoader.ResultHolder();
					yield return AssetLoader.RequestLoad(
						"texture/" + m_pMeshData.m_pstrMTextureString2 + ".dds",
						typeof(Texture),
						resultHolder2
						);
					
					// rd is checked again because the renderer can be destroyed during the yield.
					if(rd && resultHolder2.result != null) {
						rd.material.SetTexture("_MainTex", resultHolder2.result as Texture);
						rd.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
						SetMatterial(rd);
					}
				}
			}
			
			if (rd && rd.material.name.Contains("main"))
			{
				var resultHolder2 = new AssetLoader.ResultHolder();
				yield return AssetLoader.RequestLoad(
					"texture/" + m_pMeshData.m_pstrMTextureString + ".dds",
					typeof(Texture),
					resultHolder2
					);			
				
				if(rd && resultHolder2.result != null) {
					rd.material.SetTexture("_MainTex", resultHolder2.result as Texture);
					rd.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
					SetMatterial(rd);
				}
			}
		}

		// SendMessage reaches every component on this GameObject that has a SetModel method,
		// handing the finished model over to it.
		SendMessage("SetModel", model);
    }

	void SetMatterial(Renderer rd)
	{
		Color color = rd.material.GetColor("_Emission");
		// Only a fully black emission is replaced, with 0.25 grey, so materials that already glow
		// keep their colour.
		if (color.r == 0.0 && color.g == 0.0 && color.b == 0.0)
		{
			rd.material.SetColor("_Emission", new Color(0.25f, 0.25f, 0.25f, 0));
		}
	}

    public void SetParent(Transform tr)
    {
        m_pUser = tr;
        // The nano sits 0.7 units along the user's yaw-rotated x axis and 1.12 above; at yaw 0 the
        // offset is (0.7, 1.12, 0), at yaw 90 it is (0, 1.12, -0.7).
        Vector3 vRot = m_pUser.rotation.eulerAngles;
        fCurRotAngle = vRot.y;
        Matrix4x4 m44 = Matrix4x4.identity;
        m44.SetTRS(Vector3.zero, Quaternion.Euler(0, fCurRotAngle, 0), Vector3.one);
        Vector3 vdir = new Vector3(0.7f, 0, 0);
        Vector3 vpos = m44.MultiplyPoint3x4(vdir);
        vpos += m_pUser.position;
        vpos.y += 1.12f;
        transform.position = vpos;
        transform.rotation = m_pUser.rotation;
    }

	// Use this for initialization
	void Awake () 
	{
        nanoani = GetComponent(typeof(NanoAnimation)) as NanoAnimation;
	}

    void Start()
    {
        SetNewPattern();
    }

    void SetNewPattern()
    {
        fPatternTime = Time.time;
        iPattern = 0;

        // Range(0, 10) returns 0 to 9, so clockwise and counter-clockwise orbit each have a 10%
        // chance and no orbit has 80%.
        int i = UnityEngine.Random.Range(0, 10);
        switch (i)
        {
            case 0:
                iPattern |= (int)Pattern.CWR;
                break;

            case 1:
                iPattern |= (int)Pattern.CCWR;
                break;

            default:
                iPattern |= (int)Pattern.NR;
                break;
        }

        // Each of the three pulse kinds gets one third.
        int j = UnityEngine.Random.Range(0, 3);
        switch (j)
        {
            case 0:
                iPattern |= (int)Pattern.SP;
                break;

            case 1:
                iPattern |= (int)Pattern.CP;
                break;

            default:
                iPattern |= (int)Pattern.NP;
                break;
        }

        switch (UnityEngine.Random.Range(0, 10))
        {
            case 0:
                iPattern |= (int)Pattern.CCWT;
                break;

            case 1:
                iPattern |= (int)Pattern.CWT;
                break;

            default:
                iPattern |= (int)Pattern.NT;
                break;
        }

        // Multiplying by 180 / 3.14 treats the random value as radians per second and turns it
        // into degrees: 1.0 gives about 57.3 degrees per second.
        fRotateSpeed = (UnityEngine.Random.Range(1.0f, 2.0f)) * 180 / 3.14f;
        fTurnSpeed = (UnityEngine.Random.Range(0.5f, 2.0f)) * 180 / 3.14f;
        fPulseHeight = (UnityEngine.Random.Range(0.1f, 0.3f));
        // With sin(fPulsHz * t * 3.14), one bob cycle lasts about 2 / fPulsHz seconds, so 1.0
        // gives roughly a 2 second bob.
        fPulsHz = (UnityEngine.Random.Range(0.5f, 1.5f));
    }
	
	// Update is called once per frame
	void Update () 
	{
        if (m_pUser == null)
        {
            return;
        }

        bool bCasting = false;
        float fElapsedTime = Time.deltaTime;
        // During these modes the orbit and spin are frozen and the pattern timer is not checked.
        if (nanoani.iCurMode == (int)NanoAnimation.eAniMode.Skill1 ||
            nanoani.iCurMode == (int)NanoAnimation.eAniMode.Skill2 ||
            nanoani.iCurMode == (int)NanoAnimation.eAniMode.Skill3 ||
            nanoani.iCurMode == (int)NanoAnimation.eAniMode.Call ||
            nanoani.iCurMode == (int)NanoAnimation.eAniMode.Discharge ||
            nanoani.iCurMode == (int)NanoAnimation.eAniMode.Casting)
        {
            bCasting = true;
        }
        else if (Time.time - fPatternTime > 10.0f)
        {
            // After 10 seconds there is a one-in-three chance of a new pattern; otherwise the
            // timer restarts and the same pattern runs another 10 seconds.
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                SetNewPattern();
            }
            else
            {
                fPatternTime = Time.time;
            }
        }

        if (bCasting)
        {
            if (nanoani.iCurMode == (int)NanoAnimation.eAniMode.Skill1 ||
                nanoani.iCurMode == (int)NanoAnimation.eAniMode.Skill2 ||
                nanoani.iCurMode == (int)NanoAnimation.eAniMode.Skill3)
            {
                // During skills the nano faces the same way as the user.
                transform.rotation = m_pUser.rotation;
            }

            // Zero elapsed time freezes the orbit angle and turn below, while the position still
            // follows the user.
            fElapsedTime = 0.0f;
        }

        if ((iPattern & (int)Pattern.CWT) == (int)Pattern.CWT)
        {
            transform.Rotate(0, fElapsedTime * fTurnSpeed, 0);
        }
        else if ((iPattern & (int)Pattern.CCWT) == (int)Pattern.CCWT)
        {
            transform.Rotate(0, -fElapsedTime * fTurnSpeed, 0);
        }

        if ((iPattern & (int)Pattern.CWR) == (int)Pattern.CWR)
        {
            fCurRotAngle += fElapsedTime * fRotateSpeed;
        }

        if ((iPattern & (int)Pattern.CCWR) == (int)Pattern.CCWR)
        {
            fCurRotAngle -= fElapsedTime * fRotateSpeed;
        }

        Matrix4x4 m44 = Matrix4x4.identity;
        m44.SetTRS(Vector3.zero, Quaternion.Euler(0, fCurRotAngle, 0), Vector3.one);
        Vector3 vdir = new Vector3(0.7f, 0, 0);
        // The offset only needs rotating because the translation is zero, so MultiplyVector gives
        // the same result as SetParent's MultiplyPoint3x4.
        Vector3 vpos = m44.MultiplyVector(vdir);
        vpos += m_pUser.position;
        float fHeight = 1.12f;

        if ((iPattern & (int)Pattern.SP) == (int)Pattern.SP)
        {
            // The bob offset comes from the running time, so the height rises and falls each frame.
            fHeight += Mathf.Sin(fPulsHz * Time.time * 3.14f) * fPulseHeight;
        }

        if ((iPattern & (int)Pattern.CP) == (int)Pattern.CP)
        {
            // The cosine bob is the sine bob shifted by a quarter cycle.
            fHeight += Mathf.Cos(fPulsHz * Time.time * 3.14f) * fPulseHeight;
        }

        vpos.y += fHeight;
        Vector3 vOrg = transform.position;
        // Each frame the nano moves a fraction deltaTime * 3 of the way to the target; at 60
        // frames per second that is 5%, so it trails the user smoothly.
        transform.position = (1.0f - Time.deltaTime * 3.0f) * vOrg + Time.deltaTime * 3.0f * vpos;
    }
}
