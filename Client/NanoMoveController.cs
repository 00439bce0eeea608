/*
 * Spawns a companion model and keeps it floating beside a user transform. SetType looks up the
 * table rows for an ID, fills the Status component and starts SetupModel, which loads the mesh and
 * up to two textures, instantiates the model under this object and hands it to NanoAnimation,
 * Status and a shadow caster. Until m_pUser is set (SetParent does this), ForceUpdate returns at
 * once. After that, each call eases the object toward a point circling the user, shaped by a
 * randomly chosen bit pattern. Call and the LoadEffect coroutines spawn particle effects after
 * their asset bundle has been preloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NanoMoveController : MonoBehaviour
{
	/// <summary>
	/// Waits one frame at a time until the preload request finishes, then spawns and scales the
	/// effect. A null request skips the wait. A null pRoot leaves the effect unparented.
	/// </summary>
	public IEnumerator LoadEffect(int iNum, Vector3 pos, Quaternion qR, float scale, Transform pRoot)
	{
		AssetBundleRequest pRequest = EffectController.PreloadEffect(iNum);
		while (pRequest != null && !pRequest.isDone)
		{
			yield return(0);
		}

		GameObject instance = EffectController.InstantiateEffect(iNum, pos, qR);
		if(instance) {
			((EffectEmitterController)instance.GetComponent(typeof(EffectEmitterController))).SetParticleScale(scale);
			if(pRoot)
				instance.transform.parent = pRoot;
		}
	}


	/// <summary>
	/// Same as LoadEffect, but spawns through the priority variant with iPriority.
	/// </summary>
	public IEnumerator LoadEffectPriority(int iNum, Vector3 pos, Quaternion qR, float scale, Transform pRoot, int iPriority)
	{
		AssetBundleRequest pRequest = EffectController.PreloadEffect(iNum);
		while (pRequest != null && 
			!pRequest.isDone)
		{
			yield return(0);
		}

		GameObject instance = EffectController.InstantiateEffectPriority(iNum, pos, qR, iPriority);
		if(instance) {
			((EffectEmitterController)instance.GetComponent(typeof(EffectEmitterController))).SetParticleScale(scale);
			if(pRoot)
				instance.transform.parent = pRoot;
		}
	}
	

	public void Call()
	{
		// Needs m_pTable from SetType and the priority from SetParent. The effect ID is the style
		// plus 527, so style 3 gives effect 530.
		base.StartCoroutine(this.LoadEffectPriority(m_pTable.m_iStyle+527, base.transform.position, base.transform.rotation, 1f, null, m_iPriority));
	}

	public NanoElement m_pTable;

	public StringTableElement m_pStringData;

	public MeshNameElement m_pMeshData;

	public IconElement m_pIconData;

	private NanoAnimation nanoani;

	/// <summary>
	/// Each GetAt call reads a different table column (0 to 3), keyed by the nano ID or by indexes
	/// stored in its row, so m_pTable must be loaded first. The model load starts last, after
	/// m_pMeshData is known.
	/// </summary>
	public void SetType(sNanoInfo Info)
	{
		int nanoID = Info.iNanoID;
		NanoTableScript nanoTableScript = (NanoTableScript)TableContainer.GetTable(9);
		this.m_pTable = (NanoElement)nanoTableScript.GetAt(0, nanoID);
		this.m_pStringData = (StringTableElement)nanoTableScript.GetAt(1, this.m_pTable.m_iNanoName);
		this.m_pMeshData = (MeshNameElement)nanoTableScript.GetAt(2, this.m_pTable.m_iMesh);
		this.m_pIconData = (IconElement)nanoTableScript.GetAt(3, this.m_pTable.m_iIcon1);
		this.m_Index = Info.iNanoID;
		Status status = (Status)base.gameObject.GetComponent(typeof(Status));
		if (status != null)
		{
			status.iType = 4;
			status.iStyle = this.m_pTable.m_iStyle;
			status.iTableID = Info.iNanoID;
			status.iID = Info.iNanoID;
			status.iCurHP = Info.iNanoStamina;
			status.iMaxHP = this.m_pTable.m_iNanoBattery1;
		}
		base.StartCoroutine(this.SetupModel());
	}

	private IEnumerator SetupModel()
	{
		AssetLoader.ResultHolder result = new AssetLoader.ResultHolder();
		// The three loads run one after another. A texture whose name is the literal "null" is not
		// requested, and its holder stays empty.
		yield return AssetLoader.RequestLoad("nano/" + this.m_pMeshData.m_pstrMMeshModelString + ".kfm", typeof(Transform), result);
		AssetLoader.ResultHolder result2 = new AssetLoader.ResultHolder();
		if (!this.m_pMeshData.m_pstrMTextureString2.Equals("null"))
		{
			yield return AssetLoader.RequestLoad("texture/" + this.m_pMeshData.m_pstrMTextureString2 + ".dds", typeof(Texture), result2);
		}
		AssetLoader.ResultHolder result3 = new AssetLoader.ResultHolder();
		if (!this.m_pMeshData.m_pstrMTextureString.Equals("null"))
		{
			yield return AssetLoader.RequestLoad("texture/" + this.m_pMeshData.m_pstrMTextureString + ".dds", typeof(Texture), result3);
		}
		Transform tr = result.result as Transform;
		if (tr == null)
		{
			Logger.LogError("Failed to load asset Mob/" + this.m_pMeshData.m_pstrMMeshModelString + ".kfm");
			yield break;
		}
		// Unity's overloaded equality reports a destroyed component as null, so this stops the
		// coroutine if the object was destroyed during the loads.
		if (this == null)
		{
			Logger.Log("container npc became null during load operation" + this.m_pMeshData.m_pstrMMeshModelString + ".kfm");
			yield break;
		}
		if (tr.animation)
		{
			tr.animation.playAutomatically = false;
		}
		Transform m = (Transform)UnityEngine.Object.Instantiate(tr, base.transform.position, base.transform.rotation);
		m.parent = base.transform;
		Component[] comps = m.GetComponentsInChildren(typeof(Renderer));
		Component[] array = comps;
		int num = array.Length;
		for (int i = 0; i < num; i++)
		{
			Renderer renderer = (Renderer)array[i];
			// Materials named with "sub" take the second texture and those with "main" take the
			// first. A material matching both gets both assignments in that order, so the "main"
			// texture ends up on it.
			if (renderer && renderer.material.name.Contains("sub") && !this.m_pMeshData.m_pstrMTextureString2.Equals("null") && renderer && result2.result != null)
			{
				renderer.material.SetTexture("_MainTex", result2.result as Texture);
				renderer.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
				this.SetMatterial(renderer);
			}
			if (renderer && renderer.material.name.Contains("main") && renderer && result3.result != null)
			{
				renderer.material.SetTexture("_MainTex", result3.result as Texture);
				renderer.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
				this.SetMatterial(renderer);
			}
		}
		NanoAnimation nanoAnimation = (NanoAnimation)base.GetComponent(typeof(NanoAnimation));
		if (nanoAnimation)
		{
			nanoAnimation.SetModel(m);
			nanoAnimation.Call();
		}
		Status component = (Status)base.GetComponent(typeof(Status));
		if (component)
		{
			component.SetModel(m);
		}
		// Reuses an existing "shadow" child; otherwise it creates one with scale 1 and then looks
		// it up again.
		Transform transform = base.transform.Find("shadow");
		if (transform)
		{
			this.shadow = (base.transform.Find("shadow").GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster);
		}
		else
		{
			GameObject gameObject = new GameObject("shadow");
			gameObject.transform.parent = base.transform;
			(gameObject.AddComponent(typeof(ActorShadowCaster)) as ActorShadowCaster).scale = 1f;
			this.shadow = (base.transform.Find("shadow").GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster);
		}
		if (this.shadow)
		{
			this.shadow.RegisterModelReady();
			this.shadow.bAutoUpdate = false;
			this.shadow.maxDistance = 1f;
		}
		yield break;
	}

	/// <summary>
	/// Lifts only a pure black emission (alpha is not checked) to a dim grey, so any emission
	/// colour already set is kept.
	/// </summary>
	private void SetMatterial(Renderer rd)
	{
		Color color = rd.material.GetColor("_Emission");
		if (color.r == 0f && color.g == 0f && color.b == 0f)
		{
			rd.material.SetColor("_Emission", new Color(0.25f, 0.25f, 0.25f, 0f));
		}
	}

	/// <summary>
	/// Places the object 0.7 units along the user's yaw-rotated X axis and 1.12 above. For example,
	/// a user at the origin with yaw 0 gives (0.7, 1.12, 0). The orbit angle also restarts from the
	/// user's yaw.
	/// </summary>
	public void RePos()
	{
		Vector3 eulerAngles = this.m_pUser.rotation.eulerAngles;
		this.fCurRotAngle = eulerAngles.y;
		Matrix4x4 identity = Matrix4x4.identity;
		identity.SetTRS(Vector3.zero, Quaternion.Euler(0f, this.fCurRotAngle, 0f), Vector3.one);
		Vector3 point = new Vector3(0.7f, 0f, 0f);
		Vector3 position = identity.MultiplyPoint3x4(point);
		position += this.m_pUser.position;
		position.y += 1.12f;
		base.transform.position = position;
		base.transform.rotation = this.m_pUser.rotation;
		Logger.Log("RePos Nano");
	}

	public void SetParent(Transform tr, int iPriority)
	{
		// Same placement as RePos, but it also stores the user and the effect priority that
		// ForceUpdate and Call rely on.
		this.m_pUser = tr;
		Vector3 eulerAngles = this.m_pUser.rotation.eulerAngles;
		this.fCurRotAngle = eulerAngles.y;
		Matrix4x4 identity = Matrix4x4.identity;
		identity.SetTRS(Vector3.zero, Quaternion.Euler(0f, this.fCurRotAngle, 0f), Vector3.one);
		Vector3 point = new Vector3(0.7f, 0f, 0f);
		Vector3 position = identity.MultiplyPoint3x4(point);
		position += this.m_pUser.position;
		position.y += 1.12f;
		base.transform.position = position;
		base.transform.rotation = this.m_pUser.rotation;
		this.m_iPriority = iPriority;
	}

	private void Awake()
	{
		// Cached here because ForceUpdate reads its iCurMode on every call.
		this.nanoani = (NanoAnimation)base.GetComponent(typeof(NanoAnimation));
	}

	private void Start()
	{
		this.SetNewPattern();
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound. The first draw gives bit 2 or 4 with 10%
	/// chance each, otherwise 1. The second gives 16, 32 or 8 with one third each. The third gives
	/// 256 or 128 at 10% each, otherwise 64.
	/// </summary>
	private void SetNewPattern()
	{
		this.fPatternTime = Time.time;
		int num = 1;
		switch (UnityEngine.Random.Range(0, 10))
		{
		case 0:
			num = 2;
			break;
		case 1:
			num = 4;
			break;
		}
		int num2 = 8;
		switch (UnityEngine.Random.Range(0, 3))
		{
		case 0:
			num2 = 16;
			break;
		case 1:
			num2 = 32;
			break;
		}
		int num3 = 64;
		switch (UnityEngine.Random.Range(0, 10))
		{
		case 0:
			num3 = 256;
			break;
		case 1:
			num3 = 128;
			break;
		}
		this.iPattern = (num | num2 | num3);
		// Draws in radians per second are converted to degrees with 180/3.14. For example, 1.5
		// becomes about 86 degrees per second.
		this.fRotateSpeed = UnityEngine.Random.Range(1f, 2f) * 180f / 3.14f;
		this.fTurnSpeed = UnityEngine.Random.Range(0.5f, 2f) * 180f / 3.14f;
		this.fPulseHeight = UnityEngine.Random.Range(0.1f, 0.3f);
		this.fPulsHz = UnityEngine.Random.Range(0.5f, 1.5f);
	}

	public void ForceUpdate()
	{
		if (this.m_pUser == null)
		{
			return;
		}
		bool flag = false;
		float num = Time.deltaTime;
		// In these modes, the orbit and spin freeze and the pattern timer is not checked.
		if (this.nanoani.iCurMode == 11 || this.nanoani.iCurMode == 12 || this.nanoani.iCurMode == 13 || this.nanoani.iCurMode == 2 || this.nanoani.iCurMode == 3 || this.nanoani.iCurMode == 4)
		{
			flag = true;
		}
		else if (Time.time - this.fPatternTime > 10f)
		{
			// Once 10 seconds have passed, one draw in three picks a new pattern. Otherwise the
			// timer restarts, so the next check comes 10 seconds later.
			if (UnityEngine.Random.Range(0, 3) == 0)
			{
				this.SetNewPattern();
			}
			else
			{
				this.fPatternTime = Time.time;
			}
		}
		if (flag)
		{
			if (this.nanoani.iCurMode == 11 || this.nanoani.iCurMode == 12 || this.nanoani.iCurMode == 13)
			{
				base.transform.rotation = this.m_pUser.rotation;
			}
			// A zero step stops every rotation below, but the position still eases toward the
			// frozen orbit point.
			num = 0f;
		}
		// Bits 128 and 256 spin the object itself, and 128 wins if both are set. Bits 2 and 4 move
		// the orbit angle. Bits 1, 8 and 64 change nothing here.
		if ((this.iPattern & 128) == 128)
		{
			base.transform.Rotate(0f, num * this.fTurnSpeed, 0f);
		}
		else if ((this.iPattern & 256) == 256)
		{
			base.transform.Rotate(0f, -num * this.fTurnSpeed, 0f);
		}
		if ((this.iPattern & 2) == 2)
		{
			this.fCurRotAngle += num * this.fRotateSpeed;
		}
		if ((this.iPattern & 4) == 4)
		{
			this.fCurRotAngle -= num * this.fRotateSpeed;
		}
		Matrix4x4 identity = Matrix4x4.identity;
		identity.SetTRS(Vector3.zero, Quaternion.Euler(0f, this.fCurRotAngle, 0f), Vector3.one);
		Vector3 vector = new Vector3(0.7f, 0f, 0f);
		// The offset is rotated only by yaw, with no translation, and the user's position is then
		// added.
		Vector3 vector2 = identity.MultiplyVector(vector);
		vector2 += this.m_pUser.position;
		float num2 = 1.12f;
		if ((this.iPattern & 16) == 16)
		{
			// The phase uses the running time, so the bob height rises and falls each frame.
			num2 += Mathf.Sin(this.fPulsHz * Time.time * 3.14f) * this.fPulseHeight;
		}
		if ((this.iPattern & 32) == 32)
		{
			// With fPulsHz 1, the phase advances by pi per second, giving a two-second bob cycle.
			// When both 16 and 32 are set, the two waves add together.
			num2 += Mathf.Cos(this.fPulsHz * Time.time * 3.14f) * this.fPulseHeight;
		}
		vector2.y += num2;
		Vector3 position = base.transform.position;
		// Moves a deltaTime×3 share of the way toward the target each call. At 60 fps that is
		// about 5% per frame, which smooths the motion.
		base.transform.position = (1f - Time.deltaTime * 3f) * position + Time.deltaTime * 3f * vector2;
		if (this.shadow)
		{
			this.shadow.OnUpdateNano();
		}
	}

	/// <summary>
	/// Stays -1 until SetType stores the nano ID.
	/// </summary>
	public int m_Index = -1;

	/// <summary>
	/// Bit flags combined into iPattern; CWR takes the value 2.
	/// </summary>
	private enum Pattern
	{
		NR = 1,
		CWR,
		CCWR = 4,
		NP = 8,
		SP = 16,
		CP = 32,
		NT = 64,
		CWT = 128,
		CCWT = 256
	}

	public Transform m_pUser;

	/// <summary>
	/// Time.time when the current pattern was chosen or its timer last restarted.
	/// </summary>
	private float fPatternTime;

	private int iPattern;

	private float fRotateSpeed;

	private float fTurnSpeed;

	private float fPulseHeight;

	private float fPulsHz;

	/// <summary>
	/// Orbit yaw in degrees. It starts from the user's yaw and then drifts with bits 2 and 4.
	/// </summary>
	private float fCurRotAngle;

	public int m_iPriority;

	private ActorShadowCaster shadow;
}
