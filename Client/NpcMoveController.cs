/*
 * Runs one networked NPC on the client. Awake fills a handler table indexed by FuncType, and
 * ReceiveEvent sends each incoming cnEvent to one handler by its ElementFuncNumber; the handlers
 * update the target position, rotation, HP, animation, sounds and effects. WearItems (humanoid
 * NPCs built from wear pieces) or SetupNPC (a single Mob model) loads the visual model over
 * several frames, passes it to sibling components through SetModel, then loads the icon texture
 * and calls MakeGameIcon. Each frame Update moves the object toward kTargetPosition, keeps it on
 * the ground with raycasts and gravity, pushes it off obstacles, turns it smoothly toward
 * targetRotation and sometimes shows a barker line. Quest symbols, the smart indicator and the
 * game icon are effect objects made by coroutines, and load flags keep those coroutines from being
 * started twice.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NpcMoveController : MonoBehaviour {
	/// <summary>
	/// Values index arrayCallFunc and match cnEvent.ElementFuncNumber. Max only sizes the array, so
	/// any new entry must go before Max and be bound in Awake.
	/// </summary>
	public enum FuncType {
		Move    = 0,
		Damage,
		Attack,
		AttackResult,
		WarHeadHit,
		SkillReady,
		CorruptionReady,
		CorruptionHit,
		MakeGameIcon, // PE로부터 받은 메시지로 gameicon을 만들어야 하는 경우
		Max,
	};
	
	/// <summary>
	/// Table row for this NPC. An m_iNpcType of 100 or more marks an NPC that is hidden, gets no
	/// textures or game icon, and is never moved by Update.
	/// </summary>
	public NpcTableElement pTable;
	public StringTableElement pStringTable;
	/// <summary>
	/// When set, Update may show one of its four strings as a barker bubble. When null, no barker
	/// lines appear.
	/// </summary>
	public StringTableElement pBarkerTable;
	public IconElement pIconTable;
	public MeshNameElement pMeshTable;
	
	public bool bAddGravity = true;
	/// <summary>
	/// Used both as the downward acceleration per second and as the cap on falling speed, so a fall
	/// never goes faster than 10 units per second.
	/// </summary>
	private float fGravity = 10.0f;
	/// <summary>
	/// Up vector the model leans toward. With leg style 0 it follows the ground normal under the
	/// NPC; with any other style it is world up.
	/// </summary>
	private Vector3 UpAngle;

	/// <summary>
	/// Horizontal speed in client units per second. Each move message or Goto replaces it, and
	/// Update also uses twice this value as the catch-up distance threshold.
	/// </summary>
	private float fMoveSpeed = 6.0f;
	/// <summary>
	/// Vertical fall speed, despite its name. It is negative while falling and is reset to zero
	/// whenever the NPC lands or steps up.
	/// </summary>
	private float fVelocityZ = 0.0f;
	/// <summary>
	/// Rotation actually applied to the transform. Update slerps it toward targetRotation every
	/// frame, so writes to targetRotation turn the NPC gradually.
	/// </summary>
	private Quaternion kRotation;
	/// <summary>
	/// Destination in client coordinates. Update steps toward it every frame, and ForceStop sets it
	/// to the current position.
	/// </summary>
	private Vector3 kTargetPosition;
	
	/// <summary>
	/// Every fBarketPeriod seconds Update rolls 0 to 99 and shows a barker line when the roll is
	/// below iBarkerChance and the player is within fBarketDistance. fBarkerTime holds the time of
	/// the last roll.
	/// </summary>
	public int iBarkerChance = 10;
	public float fBarketPeriod = 15.0f;
	public float fBarketDistance = 10.0f;
	private float fBarkerTime = 0.0f;
	/// <summary>
	/// Effect object created by GameIconCoroutine and parented to the NPC. SetQuestSymbol destroys
	/// it when a quest symbol takes its place.
	/// </summary>
	public GameObject pEffectGameIcon;
	public GameObject pQuestSymbol;
	public GameObject pSmartIdicator;

	private NpcAnimation anicontroller;
	public delegate void ManagerFunc(cnEvent myevent);
	/// <summary>
	/// Sized by FuncType.Max and filled in Awake with one handler for each value from Move to
	/// MakeGameIcon, so every index below Max is bound.
	/// </summary>
	private ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	
	public Texture pMobIcon;
	public int iUseSkill;
	public ActorShadowCaster pShadowCaster;
	/// <summary>
	/// Reference height for the fall check in Update. Dropping more than 100 units below its y puts
	/// the NPC back at that height.
	/// </summary>
	public Vector3 ServerStartPos;
	
	/// <summary>
	/// fRadius extends the horizontal obstacle probe and sets the size of the indicator and
	/// corruption effects (2 × fRadius). fHeight is how far above the feet the ground ray starts
	/// and scales the fallback quest-symbol offset.
	/// </summary>
	public float fRadius = 0.5f;
	public float fHeight = 2.0f;
	private int hitMask;
	private Transform pModel;
	private bool bWalk;
	private PrintName Printname;
	/// <summary>
	/// Set false when WearItems or SetupNPC starts. It becomes true once the model is attached, or
	/// when loading logs an error and stops.
	/// </summary>
	public bool bLoadComplete = false;
	private bool bEffectIcon = false;
	private Quaternion targetRotation;
	/// <summary>
	/// When true, Update does only its timer and voice checks and then returns, which freezes
	/// movement and rotation. It is set through SetForceUpdate.
	/// </summary>
	private bool bForceUpdate = false;
	/// <summary>
	/// Once set through SetSmartIndicatorDelete, SetSmartIndicator does nothing until the flag is
	/// cleared.
	/// </summary>
	private bool bForceDeleteIndicator = false;
	/// <summary>
	/// These stay true while the matching loader coroutine runs, so a second request neither starts
	/// a duplicate load nor destroys a half-made object.
	/// </summary>
	private bool bLoadIndicator = false;
	private bool bLoadQuestSymbol = false;
	/// <summary>
	/// True while a clip started by PlayVO is playing. Update clears it and releases the sound
	/// count when the AudioSource stops.
	/// </summary>
	private bool bVOPlay = false;
	
	/// <summary>
	/// Effect id chosen by MakeGameIcon. -1 means none, and the value is kept between calls.
	/// </summary>
	private int iParticleNum = -1;
	/// <summary>
	/// Effect id of the quest symbol currently shown, or 0 for none.
	/// </summary>
	public int iQuestSymbol = 0;

	//---For Skill Effect Hardcoding
	private int iNPCSkillReadyTargetPosEffect = 486; // bdsImpactRedB01
	/// <summary>
	/// Effect1 is a base id: the ready effect used is this value plus the message's iStyle, so
	/// styles 0, 1 and 2 give 530, 531 and 532.
	/// </summary>
	private int iNpcCorruptionSkillReadyEffect1 = 530;
	private int iNpcCorruptionSkillReadyEffect2 = 592;
	/// <summary>
	/// Set by the corruption ready handler. It is cleared by the corruption hit handler, or by
	/// Update once 2 seconds have passed since fCorruptTimer.
	/// </summary>
	public bool bCorruptionReady = false;
	private float fCorruptTimer = 0.0f;
	
	/// <summary>
	/// Builds the mask and the dispatch table before any event can arrive. It also caches
	/// NpcAnimation and PrintName from the same GameObject.
	/// </summary>
	void Awake() {
		// Raycast mask that hits every layer except 8, 9, 10 and 14. Both the ground ray and the
		// obstacle ray in Update use it.
		hitMask = ~((1<<8) | (1<<9) | (1<<10) | (1<<14));
		
		arrayCallFunc[(int)FuncType.Move] = ReceiveMove;
		arrayCallFunc[(int)FuncType.Damage] = Damage;
		arrayCallFunc[(int)FuncType.AttackResult] = ReceiveAttackResult;
		arrayCallFunc[(int)FuncType.Attack] = ReceiveAttack;
		arrayCallFunc[(int)FuncType.WarHeadHit] = ReceiveWarHeadHit;
		arrayCallFunc[(int)FuncType.SkillReady] = ReceiveSkillReady;
		arrayCallFunc[(int)FuncType.CorruptionReady] = ReceiveCorruptionSkillReady;
		arrayCallFunc[(int)FuncType.CorruptionHit] = ReceiveCorruptionSkillHit;
		arrayCallFunc[(int)FuncType.MakeGameIcon] = ReceiveMakeGameIcon;
		
		anicontroller = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
		Printname = GetComponent(typeof(PrintName)) as PrintName;
	}
	
	/// <summary>
	/// ElementFuncNumber is used directly as the array index, so it must lie between 0 and Max-1.
	/// Each handler reads its payload from fixed event slots.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent) {
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}
	
	void Start () {
		// Gives each NPC a random start time in [0, fBarketPeriod), so its first barker roll comes
		// between one and two periods into game time rather than at the same moment for all.
		fBarkerTime = UnityEngine.Random.RandomRange(0.0f, fBarketPeriod);
	}
	
	/// <summary>
	/// Passes the new model transform to each sibling component that exists (DeadMotion,
	/// NpcAnimation, Status, VisibleNpc, DamageMotion), skipping any that are missing, then starts
	/// AppearEffect.
	/// </summary>
	void SetModel(Transform tr) {
		pModel = tr;
		
		DeadMotion deadmotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
		if(deadmotion) {
			deadmotion.SetModel(tr);
		}

		NpcAnimation npcanimation = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
		if(npcanimation) {
			npcanimation.SetModel(tr);
		}

		Status status = GetComponent(typeof(Status)) as Status;
		if(status) {
			status.SetModel(tr);
		}
		
		
		VisibleNpc visiblenpc = GetComponent(typeof(VisibleNpc)) as VisibleNpc;
		if(visiblenpc) {
			visiblenpc.SetModel(tr);
		}		
		
		DamageMotion damagemotion = GetComponent(typeof(DamageMotion)) as DamageMotion;
		if (damagemotion) {
			damagemotion.SetModel (tr);
		}
		
		AppearEffect appearEffect = GetComponent (typeof(AppearEffect)) as AppearEffect;
		if (appearEffect) {
			appearEffect.Appear ();
		}
	}
	
	
	//---GameIcon 에 해당하는 Particle의 ID를 자동으로 매치하는 함수
	public void MakeGameIcon() {
		//---테이블의 에펙트 아이디가 0도 아니고 30도 아닐 경우 파티클을 만들도록 한다.
		if(pTable != null) {
			// For type 17, when the player's iRXCom differs from this NPC's Status.iID, any
			// current icon is destroyed and the table effect is used. When they match, effect 811
			// is used and the current icon is left alone.
			if(pTable.m_iNpcType == 17){
				Transform player = UserContainer.GetPlayer();
				cnOwnAvatarStatus sts = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				Status status = GetComponent(typeof(Status)) as Status; 
				if(sts.iRXCom != status.iID){
					if(pEffectGameIcon){
						GameObject.Destroy(pEffectGameIcon);
						pEffectGameIcon = null;
					}
					
					iParticleNum = pTable.m_iEffect;
				} else{
					iParticleNum = 811;
				}
				
			}
			else if(pTable.m_iNpcType == 13){
				// Type 13 uses the table effect only when the player's bRingRace is false, and
				// type 14 only when it is true. Otherwise iParticleNum keeps its earlier value.
				Transform player = UserContainer.GetPlayer();
				cnOwnAvatarStatus sts = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				if(!sts.bRingRace){
					iParticleNum = pTable.m_iEffect;
				}
				
			}
			else if(pTable.m_iNpcType == 14){
				Transform player = UserContainer.GetPlayer();
				cnOwnAvatarStatus sts = player.GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
				if(sts.bRingRace){
					iParticleNum = pTable.m_iEffect;
				}
			}
			else if(pTable.m_iNpcType != 0 && pTable.m_iNpcType != 6 && pTable.m_iEffect != 0){
					// All other types except 0 and 6 use the table effect when it is nonzero.
					iParticleNum = pTable.m_iEffect;
			} 
			
			// iParticleNum may still be -1 or hold the value set by an earlier call.
			// MakeGameIcon(int) ignores -1 and 30.
			MakeGameIcon (iParticleNum);
		} //---if(pTable != null) { end
	}

	//-- NPC 비주얼 렌더러 에 착용시킬 이퀴프 장비 세팅 함수
	public IEnumerator WearItems (HNpcTableElement hnpc)
	{
		// Cleared first so loading shows as in progress. Each error exit below that logs a message
		// sets it back to true.
		bLoadComplete = false;

		string sBody;
				
		// Even iType means female and odd means male. The same test later chooses
		// skinCombiner.female and the body skin texture.
		if (hnpc.iType % 2 == 0)
		{ // 여
			sBody = "Actor/w.kfm";
			
		}
		else
		{ // 남
			sBody = "Actor/m.kfm";
		}
		
	    //---Character Load
		while(!GameFrame.IsReadyForPlay())
			yield return new WaitForSeconds(0.1f);
	
		// Loading waits, polling every 0.1 s, until GameFrame reports ready. A body prefab that
		// fails to load is logged and ends the coroutine.
		AssetLoader.ResultHolder rh_model = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad(sBody, typeof(GameObject), rh_model);
		GameObject source = rh_model.result as GameObject;
		if (source == null)
		{
			bLoadComplete = true;
			Logger.LogError("hnpc actor load error");
			yield break;
		}
		// Autoplay is turned off on the source prefab, so the clone made from it also starts
		// without playing a clip.
		if (source.animation)
		{
			source.animation.playAutomatically = false;
		}

		GameObject instance = Instantiate(source, transform.position, transform.rotation) as GameObject;
		if (instance == null)
		{
			bLoadComplete = true;
			Logger.LogError("hnpc actor Instantiate error");
			yield break;
		}

		Transform model = instance.transform;
		ActorSkinCombiner skinCombiner = model.GetComponent(typeof(ActorSkinCombiner)) as ActorSkinCombiner;

		//-- Body (+얼굴 +타입에 따른 기본 바디 스킨)
		if (hnpc.iType % 2 == 0) // 여
			skinCombiner.female = true;
		else // 남
			skinCombiner.female = false;
			
		// Both spec maps come from UserContainer and are shared with player avatars.
		skinCombiner.mMainTexture = UserContainer.GetMainSpec();
		skinCombiner.mSubTexture = UserContainer.GetSubSpec();
		
		// Six slots each. Slots 0 to 4 are filled below with hair, face, shirt, pants and shoes,
		// and slot 5 is never assigned here.
		skinCombiner.clothes = new GameObject[6];
		skinCombiner.primaryTextures = new Texture[6];
		skinCombiner.secondaryTextures = new Texture[6];

		string sBodyTexture;
	
		if (hnpc.iType % 2 == 0)
			sBodyTexture = "f_skin.dds";
		else
			sBodyTexture = "m_skin.dds";
					
		// The body skin texture is loaded once. It is reused as the secondary texture for shirt,
		// pants and shoes, and as the sub texture for attachments whose S texture name is not
		// "null".
		AssetLoader.ResultHolder rh_tex_body = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad("texture/" + sBodyTexture, typeof(Texture), rh_tex_body);
		
		// Two result holders are reused for every piece. Their results are cleared before each
		// request, so a failed load leaves null rather than the previous piece.
		AssetLoader.ResultHolder rh_item = new AssetLoader.ResultHolder();
		AssetLoader.ResultHolder rh_tex_item = new AssetLoader.ResultHolder();
		//-- Head (머리 바디 겹침)
		if (hnpc.strHairMesh.Length > 0 && !hnpc.strHairMesh.Equals("null"))
		{	
	
			// An empty mesh name or the literal "null" means the piece is absent. Hair and face
			// get only a primary texture.
			rh_item.result = null;
			rh_tex_item.result = null;
		
			yield return AssetLoader.RequestLoad("wear/" + hnpc.strHairMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strHairTexture, typeof(Texture), rh_tex_item);
		
			skinCombiner.clothes[0] = rh_item.result as GameObject;
			skinCombiner.primaryTextures[0] = rh_tex_item.result as Texture;
		
		}
		
		//-- Face
		if (hnpc.strFaceMesh.Length > 0 && !hnpc.strFaceMesh.Equals("null"))
		{
		
			rh_item.result = null;
			rh_tex_item.result = null;
		
			yield return AssetLoader.RequestLoad("wear/" + hnpc.strFaceMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strFaceTexture, typeof(Texture), rh_tex_item);

			skinCombiner.clothes[1] = rh_item.result as GameObject;
			skinCombiner.primaryTextures[1] = rh_tex_item.result as Texture;
		
		}

		//-- Shirts
		if (hnpc.strShirtMesh.Length > 0 && !hnpc.strShirtMesh.Equals("null"))
		{
		
			rh_item.result = null;
			rh_tex_item.result = null;
		
			yield return AssetLoader.RequestLoad("wear/" + hnpc.strShirtMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strShirtTexture, typeof(Texture), rh_tex_item);

			skinCombiner.clothes[2] = rh_item.result as GameObject;
			skinCombiner.primaryTextures[2] = rh_tex_item.result as Texture;
			skinCombiner.secondaryTextures[2] = rh_tex_body.result as Texture;	
		
		}
				
		//-- Pants
		if (hnpc.strPantsMesh.Length > 0 && !hnpc.strPantsMesh.Equals("null"))
		{
	
			rh_item.result = null;
			rh_tex_item.result = null;
		
			yield return AssetLoader.RequestLoad("wear/" + hnpc.strPantsMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strPantsTexture, typeof(Texture), rh_tex_item);
		
			skinCombiner.clothes[3] = rh_item.result as GameObject;
			skinCombiner.primaryTextures[3] = rh_tex_item.result as Texture;
			skinCombiner.secondaryTextures[3] = rh_tex_body.result as Texture;	
			
		}
			
		//-- Shoes
		if (hnpc.strShoesMesh.Length > 0 && !hnpc.strShoesMesh.Equals("null"))
		{
			rh_item.result = null;
			rh_tex_item.result = null;
		
			yield return AssetLoader.RequestLoad("wear/" + hnpc.strShoesMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strShoesTexture, typeof(Texture), rh_tex_item);

			skinCombiner.clothes[4] = rh_item.result as GameObject;
			skinCombiner.primaryTextures[4] = rh_tex_item.result as Texture;
			skinCombiner.secondaryTextures[4] = rh_tex_body.result as Texture;	
			
		}
		

		//-- Hat
		if (hnpc.strHatMesh.Length > 0 && !hnpc.strHatMesh.Equals("null"))
		{
			rh_item.result = null;
			rh_tex_item.result = null;

			yield return AssetLoader.RequestLoad("wear/" + hnpc.strHatMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strHatTextureM, typeof(Texture), rh_tex_item);

			// Attachments use fixed slots in AttachObject, Mains and Subs: hat 0, glasses 1,
			// left-hand weapon 2, right-hand weapon 3, back 4.
			skinCombiner.AttachObject[0] = rh_item.result as GameObject;
			skinCombiner.Mains[0] = rh_tex_item.result as Texture;
			// The S texture name only decides whether Subs gets the body skin texture. The named
			// file itself is not loaded.
			if (!hnpc.strHatTextureS.Equals("null"))
				skinCombiner.Subs[0] = rh_tex_body.result as Texture;
			else
				skinCombiner.Subs[0] = null;
		}
		
		//-- Glass
		if (hnpc.strGlassMesh.Length > 0 && !hnpc.strGlassMesh.Equals("null"))
		{
		
			rh_item.result = null;
			rh_tex_item.result = null;

			yield return AssetLoader.RequestLoad("wear/" + hnpc.strGlassMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strGlassTextureM, typeof(Texture), rh_tex_item);

			skinCombiner.AttachObject[1] = rh_item.result as GameObject;
			skinCombiner.Mains[1] = rh_tex_item.result as Texture;
			if (!hnpc.strGlassTextureS.Equals("null"))
				skinCombiner.Subs[1] = rh_tex_body.result as Texture;
			else
				skinCombiner.Subs[1] = null;
			
		}

		
		//--Back
		if (hnpc.strBackMesh.Length > 0 && !hnpc.strBackMesh.Equals("null"))
		{
			rh_item.result = null;
			rh_tex_item.result = null;

			yield return AssetLoader.RequestLoad("wear/" + hnpc.strBackMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strBackTextureM, typeof(Texture), rh_tex_item);

			skinCombiner.AttachObject[4] = rh_item.result as GameObject;
			skinCombiner.Mains[4] = rh_tex_item.result as Texture;
			if (!hnpc.strBackTextureS.Equals("null"))
				skinCombiner.Subs[4] = rh_tex_body.result as Texture;
			else
				skinCombiner.Subs[4] = null;
		}

		
		
		//-- RHandWpn
		if (hnpc.strRHandWpnMesh.Length > 0 && !hnpc.strRHandWpnMesh.Equals("null"))
		{
			rh_item.result = null;
			rh_tex_item.result = null;

			yield return AssetLoader.RequestLoad("wear/" + hnpc.strRHandWpnMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strRHandWpnTextureM, typeof(Texture), rh_tex_item);

			skinCombiner.AttachObject[3] = rh_item.result as GameObject;
			skinCombiner.Mains[3] = rh_tex_item.result as Texture;
			if (!hnpc.strRHandWpnTextureS.Equals("null"))
				skinCombiner.Subs[3] = rh_tex_body.result as Texture;
			else
				skinCombiner.Subs[3] = null;
			
		}
	
		//-- LHandWpn
		if (hnpc.strLHandWpnMesh.Length > 0 && !hnpc.strLHandWpnMesh.Equals("null"))
		{
			rh_item.result = null;
			rh_tex_item.result = null;

			yield return AssetLoader.RequestLoad("wear/" + hnpc.strLHandWpnMesh, typeof(GameObject), rh_item);
			yield return AssetLoader.RequestLoad("texture/" + hnpc.strLHandWpnTextureM, typeof(Texture), rh_tex_item);

			skinCombiner.AttachObject[2] = rh_item.result as GameObject;
			skinCombiner.Mains[2] = rh_tex_item.result as Texture;
			if (!hnpc.strLHandWpnTextureS.Equals("null"))
				skinCombiner.Subs[2] = rh_tex_body.result as Texture;
			else
				skinCombiner.Subs[2] = null;
			
		}


		//-- Skin Color
		if (hnpc.iSkinColor >= 0) // 스킨 컬러 사용시
		{
			// A negative colour index leaves the combiner's current colour unchanged. The hair
			// colour check below follows the same rule.
			skinCombiner.skinColor = UserContainer.GetSkinColor (hnpc.iSkinColor);
		}
 
		//-- Hair Color
		if (hnpc.iHairColor >= 0) // 머리 컬러 사용시
		{
			skinCombiner.hairColor = UserContainer.GetHairColor(hnpc.iHairColor);
		}

		// The component may have been destroyed while a load was pending. Unity's overloaded ==
		// makes this test true in that case, and the coroutine stops before attaching anything.
		if (this == null)
		{
			yield break;
		}

		// The model is placed on the NPC and parented to it, so it moves with the root that Update
		// drives.
		model.position = transform.position;
		model.rotation = transform.rotation;
		model.parent = transform;
		
		
		// Generate must run before the height and shape values are applied through SetNewShape.
		skinCombiner.Generate();
		
		// Height drops by a quarter for each iHeight step, and shape is half of iShape. For
		// iHeight 1 and iShape 1 this gives height 0.75 and shape 0.5.
		skinCombiner.height = 1f - (float)hnpc.iHeight / 4;
		skinCombiner.shape = (float)hnpc.iShape / 2;
		skinCombiner.SetNewShape();

		
		// The flag is set and SetModel runs before the shadow and icon steps, so sibling
		// components get the model right after it is built.
		bLoadComplete = true;
		SetModel(model);

		// Expects a child named shadow. Its ActorShadowCaster, if present, is told the model is
		// ready and is given a range of 4 units.
		ActorShadowCaster actorshadowcaster = transform.FindChild("shadow").GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster;
		if (actorshadowcaster) {
			actorshadowcaster.RegisterModelReady ();
			actorshadowcaster.maxDistance = 4f;
		}
		
		string iconname;

		// The icon name comes from pIconTable, and the loaded texture is kept in pMobIcon.
		iconname = AvatarUtil.GetIconName (pIconTable);
		
		AssetLoader.ResultHolder rh_icon = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad("Icons/" + iconname + ".png", typeof(Texture), rh_icon);
		pMobIcon = rh_icon.result as Texture;
		// The game icon is made only after the icon texture request returns.
		MakeGameIcon();
	}

	//-- 일반 NPC 모델 로드 및 텍스쳐 세팅 함수
	public IEnumerator SetupNPC (MeshNameElement meshtable, NpcTableElement npctable)
	{
		// Same start rule as WearItems: the flag is false during the load and true after attaching
		// or after a logged failure.
		bLoadComplete = false;

		// Without a mesh table there is no model name, so the coroutine logs and stops at once,
		// marking loading done.
		if (meshtable == null)
		{
			bLoadComplete = true;
			Logger.LogError("Failed to load asset Mob/ because mesh table doesn't exist");
			yield break;
		}

		while(!GameFrame.IsReadyForPlay())
			yield return new WaitForSeconds(0.1f);

		AssetLoader.ResultHolder rh_model = new AssetLoader.ResultHolder();
		// Loads Mob/<name>.kfm as a Transform. A null result is only checked after the texture
		// requests below have finished.
		yield return AssetLoader.RequestLoad("Mob/" + meshtable.m_pstrMMeshModelString + ".kfm", typeof(Transform), rh_model);
		Transform source = rh_model.result as Transform;

		//-- Sub Texture
		Texture subTexture = null;
		// Types 100 and above skip texture loading, and a texture name of "null" means that slot
		// has no texture. rh_model is reused with its result cleared, so a failed load gives null.
		if (!meshtable.m_pstrMTextureString2.Equals("null") && npctable.m_iNpcType < 100)
		{
			rh_model.result = null;
			yield return AssetLoader.RequestLoad("texture/" + meshtable.m_pstrMTextureString2 + ".dds", typeof(Texture), rh_model);
			subTexture = rh_model.result as Texture;
		}

		//-- Main Texture
		Texture mainTexture = null;
		if (!meshtable.m_pstrMTextureString.Equals("null") && npctable.m_iNpcType < 100)
		{
			rh_model.result = null;
			yield return AssetLoader.RequestLoad("texture/" + meshtable.m_pstrMTextureString + ".dds", typeof(Texture), rh_model);
			mainTexture = rh_model.result as Texture;
		}

		if (source == null)
		{
			bLoadComplete = true;
			Logger.LogError("Failed to load asset Mob/" + meshtable.m_pstrMMeshModelString + ".kfm");
			yield break;
		}

		// Stops if the component was destroyed during loading. Unlike the other exits, this one
		// leaves bLoadComplete false.
		if (this == null)
		{
			Logger.LogError("container npc became null during load operation" + meshtable.m_pstrMMeshModelString + ".kfm");
			yield break;
		}

		if (source.animation)
		{
			source.animation.playAutomatically = false;
		}

		// The clone is checked because Instantiate can return null. A failure is logged and counts
		// as load complete.
		Transform model = Instantiate(source, transform.position, transform.rotation) as Transform;
		if (model == null)
		{
			bLoadComplete = true;
			Logger.LogError("Failed to Instantiate asset Mob/" + meshtable.m_pstrMMeshModelString + ".kfm");
			yield break;
		}

		model.position = transform.position;
		model.rotation = transform.rotation;
		model.parent = transform;
		// The table scale is applied evenly on all three axes.
		model.localScale = new Vector3(npctable.m_fScale, npctable.m_fScale, npctable.m_fScale);

		// Textures are assigned by material name. Names containing "sub" get the sub texture and
		// sub spec map, and names containing "main" get the main texture. Other materials with
		// _SpecMap get only a spec map: the main one for type 0, the sub one for other types. The
		// sub test runs first, so a name containing both words takes the sub branch when a sub
		// texture name is set.
		if (npctable.m_iNpcType < 100)
		{
			Component[] renderers = model.GetComponentsInChildren(typeof(Renderer));
			foreach (Component comp in renderers)
			{
				Renderer render = comp as Renderer;

				if (render && render.material.name.Contains("sub") && !meshtable.m_pstrMTextureString2.Equals("null"))
				{
					if (render && subTexture)
					{
						render.material.SetTexture("_MainTex", subTexture);
						if (render.material.HasProperty("_SpecMap"))
							render.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
					}
				}
				else if (render && render.material.name.Contains("main") && !meshtable.m_pstrMTextureString.Equals("null"))
				{
					if (render && mainTexture)
					{
						render.material.SetTexture("_MainTex", mainTexture);
						if (render.material.HasProperty("_SpecMap"))
						{
							if (npctable.m_iNpcType == 0)
								render.material.SetTexture("_SpecMap", UserContainer.GetMainSpec());
							else
								render.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
						}
					}
				}
				else if (render && render.material.HasProperty("_SpecMap"))
				{
					if (npctable.m_iNpcType == 0)
						render.material.SetTexture("_SpecMap", UserContainer.GetMainSpec());
					else
						render.material.SetTexture("_SpecMap", UserContainer.GetSubSpec());
				}
			}
		}

		// Unlike WearItems, SetModel runs before bLoadComplete is set to true.
		SetModel(model);
		bLoadComplete = true;

		ActorShadowCaster actorshadowcaster = transform.Find("shadow").GetComponent(typeof(ActorShadowCaster)) as ActorShadowCaster;
		if (actorshadowcaster) {
			actorshadowcaster.RegisterModelReady ();
			actorshadowcaster.maxDistance = 4f;
		}

		//-- 타입 100 이상은 보이지 않는 NPC
		if (npctable.m_iNpcType >= 100)
		{
			// Types 100 and above are hidden through VisibleNpc, PrintName and DamageMotion, and
			// the coroutine stops before any icon or game icon is made.
			VisibleNpc visiblenpc = GetComponent(typeof(VisibleNpc)) as VisibleNpc;
			if (visiblenpc)
				visiblenpc.SetVisible(false);

			PrintName printname = GetComponent(typeof(PrintName)) as PrintName;
			if (printname)
				printname.SetVisible(false);

			DamageMotion damagemotion = GetComponent(typeof(DamageMotion)) as DamageMotion;
			if (damagemotion)
				damagemotion.SetVisible(false);

			yield break;
		}

		string iconname = AvatarUtil.GetIconName (pIconTable);

		AssetLoader.ResultHolder rh_icon = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad("Icons/" + iconname + ".png", typeof(Texture), rh_icon);
		pMobIcon = rh_icon.result as Texture;
		MakeGameIcon();
	}
	
	/// <summary>
	/// Ids below zero and id 30 make nothing. Any other id starts GameIconCoroutine, whose result
	/// replaces the reference in pEffectGameIcon; destroying an earlier icon is left to callers
	/// such as the type 17 branch and SetQuestSymbol.
	/// </summary>
	public void MakeGameIcon (int iParticleNum) {
		if (iParticleNum < 0 || iParticleNum == 30) {
			return;
		} else {
			StartCoroutine(GameIconCoroutine (iParticleNum));
		}
	}
	private IEnumerator GameIconCoroutine (int iParticleNum) {
		// Waits one frame at a time while a preload request is pending, then spawns the effect
		// with priority 1 at the NPC's position and sets its particle scale to 1.
		AssetBundleRequest request = EffectController.PreloadEffect (iParticleNum);
		
		if (request != null) {
			while (!request.isDone) {
				yield return 0;
			}
		}

		pEffectGameIcon = EffectController.InstantiateEffectPriority(iParticleNum, transform.position, transform.rotation, 1);
		
		if (pEffectGameIcon) {
			((EffectEmitterController)pEffectGameIcon.GetComponent(typeof(EffectEmitterController))).SetParticleScale(1.0f);
			
			// The transform test fails if the NPC was destroyed while the effect was loading, and
			// then the effect is left unparented.
			if (transform) {
				pEffectGameIcon.transform.parent = transform;
			}
		}
	}
	
	/// <summary>
	/// Sets only the goal rotation. Update turns toward it with Slerp at t = deltaTime × 4 per
	/// frame, about 7% of the remaining angle per frame at 60 fps.
	/// </summary>
	public void SetAngle(float fYaw) {
		targetRotation = Quaternion.Euler(0, fYaw, 0);
	}

	/// <summary>
	/// With the target equal to the current position, Update's horizontal step becomes zero and
	/// StandMotion plays. Gravity and ground snapping still run.
	/// </summary>
	public void ForceStop() {
		kTargetPosition = transform.position;
	}

	public void SetAngle (Transform tr)
	{
		// LookAt is used only to read the yaw, and the saved rotation is then restored, so nothing
		// turns this frame. Pitch and roll are dropped from the goal.
		Quaternion q = transform.rotation;
		transform.LookAt(tr);
		targetRotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);
		transform.rotation = q;
	}	

	public void SetAngle (Vector3 kPos)
	{
		Quaternion q = transform.rotation;
		transform.LookAt(kPos);
		targetRotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);
		transform.rotation = q;
	}

	/// <summary>
	/// Sets the goal and the applied rotation together, so the turn happens at once and Update's
	/// slerp has nothing left to close.
	/// </summary>
	public void SetForceAngle(float fYaw) {
		targetRotation = Quaternion.Euler(0, fYaw, 0);
		kRotation = targetRotation;
		transform.rotation = kRotation;
	}

	public void SetForceAngle (Transform tr)
	{
		// The rotation set by LookAt is not restored here. It is overwritten on the next lines by
		// the yaw-only rotation.
		transform.LookAt(tr);
		targetRotation = Quaternion.Euler (0, transform.rotation.eulerAngles.y, 0);
		kRotation = targetRotation;
		transform.rotation = kRotation;
	}

	private void ReceiveMove(cnEvent myevent) {
		// Slot 1 holds the move packet. Speed is converted from server distance units, style 0
		// walks and any other style runs, and the destination is converted into kTargetPosition.
		// Move does the same for a packet passed in directly.
		sP_FE2CL_NPC_MOVE move = (sP_FE2CL_NPC_MOVE)myevent[1];

		fMoveSpeed = CoordUtil.Distance_SToC(move.iSpeed);
		if( move.iMoveStyle == 0) {
			bWalk = true;
		} else {
			bWalk = false;
		}
		CoordUtil.ServerToClient(ref move.iToX, ref move.iToY, ref move.iToZ, ref kTargetPosition);
	}

	public void Move(sP_FE2CL_NPC_MOVE move) {
		fMoveSpeed = CoordUtil.Distance_SToC(move.iSpeed);
		if( move.iMoveStyle == 0) {
			bWalk = true;
		} else {
			bWalk = false;
		}
		
		CoordUtil.ServerToClient(ref move.iToX, ref move.iToY, ref move.iToZ, ref kTargetPosition);
	}
	
	private void ReceiveAttack(cnEvent myevent) {
		// Reads the target type from slot 2 and the result from slot 3, then writes results back
		// into the same event: slot 0 gets this transform and slot 1 the effect id returned by
		// Attack.
		sAttackResult result = (sAttackResult)myevent[3];
		int type = (int)myevent[2];
		
		myevent[0] = transform;
		myevent[1] = Attack(result, type);
		anicontroller.AttackMotion();
		
	}
	
	public int Attack(sAttackResult result, int type) {
		Transform target;
		
		// Type 2 looks the target up among players, and any other type among NPCs. A found target
		// sets targetRotation from the horizontal direction only. pTable.m_iEffect is returned
		// whether or not the target is found.
		if(type == 2) {
			target = UserContainer.SearchPlayer(result.iID);
		} else {
			target = NpcContainer.SearchNpc(result.iID);
		}
		
		anicontroller.AttackMotion();
		
		if (target) {
			Vector3 temp = target.position - transform.position;
			temp.y = 0f;
			targetRotation = Quaternion.LookRotation (temp);
		}
		
		return pTable.m_iEffect;
	}
	
	
	/// <summary>
	/// Copies the server HP into Status and returns this transform in event slot 0. AttackResult
	/// does the same HP copy without an event.
	/// </summary>
	private void ReceiveAttackResult(cnEvent myevent) {
		sAttackResult result = (sAttackResult)myevent[1];
		Status status = GetComponent(typeof(Status)) as Status;
		
		status.iCurHP = result.iHP;
		
		myevent[0] = transform;
	}
	
	public void AttackResult(sAttackResult result) {
		Status status = GetComponent(typeof(Status)) as Status;
		
		status.iCurHP = result.iHP;
	}
	
	/// <summary>
	/// Sets the speed directly in client units, unlike Move, which converts it from server units.
	/// </summary>
	public void Goto(Vector3 Target, float fSpeed) {
		fMoveSpeed = fSpeed;
		kTargetPosition = Target;
	}
	
	public void Damage(cnEvent myevent) {
		// Slot 0 is the damage type. On death, slot 2 is the attacker transform passed to
		// DeadMotion.Dead.
		if( myevent.GetCount() < 1 )
			return;
		int eDT = (int)myevent[0];
		
		if ( pMeshTable != null ) {
			// Type 7 plays the sound named by m_pstrFTextureString2. Other types pick one of two
			// names at random (Range(0, 2) gives 0 or 1) and fall back to m_pstrFMeshModelString
			// when the pick is "null".
			if ( eDT == 7 ) {
				SoundUtil.PlaySoundAtPoint("sound/" + pMeshTable.m_pstrFTextureString2 + ".wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
			} else {
				int rand = UnityEngine.Random.Range(0, 2);
				string sndname;
				
				if(rand == 1)
					sndname = pMeshTable.m_pstrFMeshModelString;
				else
					sndname = pMeshTable.m_pstrFTextureString;
				
				if (sndname.Equals("null")) 
					sndname = pMeshTable.m_pstrFMeshModelString;
				
				// When both names are "null", no sound plays.
				if(!sndname.Equals("null"))
				{	
					SoundUtil.PlaySoundAtPoint("sound/" + sndname + ".wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
				}
			}
		}
		
		// Death is decided from the HP already stored in Status, not from this event. HP of 0 or
		// less plays the death motion; anything higher plays the hit motion.
		Status status = GetComponent(typeof(Status)) as Status;
		if (status.iCurHP <= 0) {
			Transform target = (Transform)myevent[2];
			DeadMotion deadmotion = GetComponent(typeof(DeadMotion)) as DeadMotion;
			if ( deadmotion ) {
				deadmotion.Dead(target);
			}
			anicontroller.DeadMotion();
		} else {
			anicontroller.DamageMotion();
		}
	}
	
	private void SetForceUpdate(bool bFlag)
	{
		bForceUpdate = bFlag;
	}
	
	/// <summary>
	/// Matches both rotations to the current transform, so Update does not turn the NPC back toward
	/// an older goal.
	/// </summary>
	public void SetStartAngle() {
		kRotation = transform.rotation;
		targetRotation = kRotation;
	}
	
	/// <summary>
	/// The frame loop runs in a fixed order: timers, hidden-type exit, catch-up jump, horizontal
	/// step, ground snap or fall, obstacle push, turn, fall reset, barker.
	/// </summary>
	void Update () {
		
		//---fCorruptTimer가 2 이상이면 corruptionready를 풀어준다.
		if ( bCorruptionReady && Time.time - fCorruptTimer > 2.0f){
			bCorruptionReady = false;
		}
		
		// This runs before the force-update return, so a finished voice clip always releases its
		// sound count, even while movement is frozen.
		if(bVOPlay && !audio.isPlaying)
		{
			bVOPlay = false;
			SoundUtil.DecSndCount(gameObject);
		}
		
		//---해당 함수가 호출되면 움직임을 멈추는 비헤이비어로 동작한다.
		if(bForceUpdate)
			return;

		// Hidden types of 100 and above stop here and never move, turn or bark.
		if(pTable != null && pTable.m_iNpcType >= 100)
			return;

		//---legstyle은 0일 경우 지형에 따라 기울어지고 0이 아닌 값이면 기울기가 똑바로 선다.
		if (pTable.m_iLegStyle == 0) {
			// With leg style 0, the up vector eases back toward world up each frame. The ground
			// ray below replaces it with the surface normal whenever it hits.
			UpAngle = Vector3.Lerp(UpAngle, Vector3.up, Time.deltaTime);
		}
		else {
			UpAngle = Vector3.up;
		}
		
		Vector3 kOriPos = transform.position;
		Vector3 all_diff = kTargetPosition - kOriPos;

		// 튜토리얼이 아닐 때 목표 위치와 너무 멀면 중간 지점으로 이동한다
		if (!cntutorialscript.bTutorial && all_diff.magnitude > fMoveSpeed * 2.0f)
		{
			// Example: with speed 6 and a gap of 20, the NPC jumps 10 at once. On the next frame
			// the gap of about 10 is under 12, so normal movement resumes.
			transform.position += (kTargetPosition - kOriPos) / 2.0f;
			kOriPos = transform.position;
			all_diff = kTargetPosition - kOriPos;
		}

		Vector3 xz_diff = all_diff;
		xz_diff.y = 0;
		bool bTurn = false;
		
		// A horizontal distance under 0.1 units counts as arrived: there is no horizontal motion
		// and StandMotion plays.
		if(xz_diff.magnitude >= 0.1f) {
			float magnitude = xz_diff.magnitude;
			
			xz_diff.Normalize();
			
			
			// 경로에 이동거리보다 가까우면 도착처리
			if( magnitude < fMoveSpeed * Time.deltaTime) 
			{
				// On the last step the speed is chosen so that speed × deltaTime equals the
				// remaining distance. For example, 0.11 left at deltaTime 0.02 gives 5.5 per
				// second and lands exactly on the target.
				xz_diff.x = xz_diff.x * (magnitude / Time.deltaTime);
				xz_diff.z = xz_diff.z * (magnitude / Time.deltaTime);
			}
			else
			{
				xz_diff.x = xz_diff.x * fMoveSpeed;
				xz_diff.z = xz_diff.z * fMoveSpeed;
			}
			
			anicontroller.MoveMotion (bWalk);
			
			bTurn = true;
		} else {
			if( xz_diff.magnitude < 0.1f )
				xz_diff = Vector3.zero;
			anicontroller.StandMotion ();
		}
		
		
		RaycastHit hit;
		// The ray starts fHeight above the feet and reaches fHeight + 10 down, which is 10 units
		// below the feet. Ground and obstacle checks run only once GameFrame is ready; before
		// that, y does not change.
		Vector3 kRayFrom = kOriPos + Vector3.up * fHeight;
		if (GameFrame.IsReadyForPlay())
		{
			float fTargetY;
			if(Physics.Raycast(kRayFrom , Vector3.down, out hit, fHeight + 10.0f, hitMask))
			{
				fTargetY = hit.point.y; // 타겟 높이
	
				if (pTable.m_iLegStyle == 0) {
					UpAngle = hit.normal;
				}
			}
			else
			{
				// With no ground hit, the target height is the ray's end point, so the NPC keeps
				// falling.
				fTargetY = kOriPos.y - (fHeight + 10.0f);
			}
	
			if(fTargetY < kOriPos.y) // 타겟이 현재보다 밑에 있을 경우. fTarget과 비교
			{
				// The fall speeds up by fGravity each second, capped at -fGravity. At the cap the
				// map height table is checked, and if the map height is above the NPC, the NPC is
				// placed on it and the fall restarts from zero.
				fVelocityZ -= fGravity * Time.deltaTime;
				if (fVelocityZ < -fGravity)
				{
					fVelocityZ = -fGravity;
					float fMapHeight = MapAttributeTable.GetHeight(transform.position);
					if (fMapHeight > transform.position.y)
					{
						kOriPos.y = fMapHeight;
						transform.position = kOriPos;
						fVelocityZ = 0f;
					}
				}
				xz_diff.y = fVelocityZ;
				
				// 도착 처리
				if (kOriPos.y + xz_diff.y * Time.deltaTime < fTargetY) {
					
					// If this frame's fall would pass below the ground, the vertical speed is cut
					// so the NPC lands exactly on fTargetY, and the fall speed resets.
					xz_diff.y = (fTargetY - kOriPos.y) / Time.deltaTime;
					fVelocityZ = 0f;
				}

				
				
			}
			else // velocity로 y을 이동해 주면 안되기 때문에 확인절차를 거쳐야 한다.
			{
				// When the ground is at or above the feet, y jumps to it within one frame, so
				// slopes and steps are climbed at once.
				xz_diff.y = (fTargetY - kOriPos.y) / Time.deltaTime;
				fVelocityZ = 0f;
			}
		}
		else
		{
			xz_diff.y = 0f;
		}
		
		Vector3 diff = xz_diff * Time.deltaTime;
		
		
		if (GameFrame.IsReadyForPlay())
		{
			// Probes along the horizontal step, reaching fRadius past it. On a hit, the step is
			// pushed out along the wall normal by the overlap, scaled by how directly the move
			// faces the wall. A head-on move with probe length 0.6 and a hit at 0.5 is pushed back
			// 0.1, while a glancing move keeps most of its slide along the wall.
			Vector3 projectDiff = new Vector3(diff.x, 0, diff.z);
	  		float fMoveLength = projectDiff.magnitude;
			Vector3 kHorizontalDir = projectDiff * (1.0f / fMoveLength);
			float fDetectDist = fRadius + fMoveLength;
			
			if(Physics.Raycast(kRayFrom, kHorizontalDir, out hit, fDetectDist, hitMask))
			{
				diff += hit.normal * Vector3.Dot(-kHorizontalDir, hit.normal) * (fDetectDist - hit.distance); 
			}	
		}
		
		transform.position = transform.position + diff;
		
		if(bTurn) {
			
			Vector3 kTargetDir = xz_diff;
			kTargetDir.y = 0;
			kTargetDir.Normalize();
			
			// LookRotation takes UpAngle as its forward and the move direction as its up; the
			// fixed Euler(270, 0, 180) then swaps these axes. The result faces the move direction
			// with its up axis on UpAngle, and with UpAngle equal to world up this is a plain yaw.
			targetRotation = Quaternion.LookRotation (UpAngle, kTargetDir) * Quaternion.Euler (270, 0, 180);

		}
		// Both goal changes and turns made by the handlers pass through this slerp, so all turning
		// is smoothed at the same rate.
		kRotation = Quaternion.Slerp(kRotation, targetRotation, Time.deltaTime * 4);
		transform.rotation = kRotation;
		
		// 로딩 후 평평한 지역에 있는 지 확인
		Vector3 pos = transform.position;
		// If the NPC ends up more than 100 units below the server start height, its y is reset to
		// ServerStartPos.y and x and z are kept.
		if( pos.y - ServerStartPos.y < -100 )
		{
			Logger.Log("Npc fall!!");
			transform.position = new Vector3(transform.position.x, ServerStartPos.y, transform.position.z);
		}
		
		//---npc의 음성 및 문자를 출력하는 부분으로, pBarkerTable 테이블이 있어야만 동작한다.
		//---세부 동작은 npc 마다 다르다.
		if( pBarkerTable != null && Time.time - fBarkerTime > fBarketPeriod ) {
			fBarkerTime = Time.time;
			// Range(0, 100) gives 0 to 99, so an iBarkerChance of 10 is a 10% chance each period.
			// fBarkerTime resets whether or not a line is shown.
			int chance = UnityEngine.Random.Range(0, 100);
			if( chance < iBarkerChance ) {
				Transform target = UserContainer.GetPlayer();

				if( (target.position - transform.position).magnitude < fBarketDistance ) {
					string str;
					// Range(0, 4) picks one of four strings with equal chance: name, comment,
					// comment1 or comment2.
					chance = UnityEngine.Random.Range(0, 4);
					if( chance == 0 ) {
						str = pBarkerTable.m_strName;
					} else if( chance == 1 ) {
						str = pBarkerTable.m_strComment;
					} else if( chance == 2 ){
						str = pBarkerTable.m_strComment1;
					} else {
						str = pBarkerTable.m_strComment2;
					}
					
					Printname.SetChatBubble(str, eChatbubbleType.Barker);
				}

			}
		}
	}

	public void SetSmartIndicatorDelete(bool bFlag)
	{
		// Setting true destroys any indicator at once and blocks SetSmartIndicator from then on.
		// Setting false only lifts the block.
		bForceDeleteIndicator = bFlag;
		
		if (bForceDeleteIndicator && pSmartIdicator)
			GameObject.DestroyImmediate(pSmartIdicator);
	}
	
	public void SetSmartIndicator(bool bFlag)
	{
		// True creates the indicator if none exists, and false destroys it. Both do nothing while
		// a load is in progress, so a request made during loading is dropped.
		if (bForceDeleteIndicator)
			return;
		
		if(bFlag)
		{
			if(pSmartIdicator == null && !bLoadIndicator)
			{
				int iEffectIndex = 668; // 전술 단말기 사람 머리 인디케이트 - 그라운드 이펙트
				Vector3 vPos = transform.position;
				// The effect is spawned at the NPC's feet, scaled to the NPC's diameter (2 ×
				// fRadius) and parented to the NPC so it follows.
				StartCoroutine(LoadSmartIndicator(iEffectIndex, vPos, transform.rotation, fRadius * 2.0f, transform));
			}
		}
		else
		{
			if(pSmartIdicator != null && !bLoadIndicator)
			{
				Logger.Log("Delete smart indicator");
				GameObject.DestroyImmediate(pSmartIdicator);
			}
		}
	}
	
	public void SetQuestSymbol(int iSymbol)
	{
		// Needs a loaded model, and does nothing while a symbol load is still in progress.
		if(pModel == null)
			return;
		
		if(bLoadQuestSymbol)
			return;

		//---Quest가 미완료되어 F표시가 사라질 경우. 해당 Quest Symbol과 Game Icon을 삭제한다.
		if(iSymbol == 0 && pQuestSymbol != null)
		{
			// Removing the symbol also brings the game icon back through MakeGameIcon.
			iQuestSymbol = 0;
			GameObject.DestroyImmediate(pQuestSymbol);
			MakeGameIcon();
			return;
		}
		
		if(bEffectIcon)
			return;

		//---Quest 심볼이 생기거나 Quest 심볼이 바뀌지 않았을 경우의 처리로 함수를 강제 종료한다.
		if((iQuestSymbol == iSymbol && pQuestSymbol != null) || iSymbol == 0)
			return;
		
		//---GameIcon을 삭제
		if(pEffectGameIcon != null)
			GameObject.DestroyImmediate(pEffectGameIcon);
		
		//---Quest 심볼을 삭제
		if(pQuestSymbol != null)
			GameObject.DestroyImmediate(pQuestSymbol);
				
		// The new id is stored before the load starts. A repeat call with the same id during
		// loading is blocked by bLoadQuestSymbol rather than by the id comparison above.
		iQuestSymbol = iSymbol;

		Transform tr = null;
		Vector3 localPos = new Vector3(0, 0, 0);

		// Anchors are tried in order: a child named GameIcon with no offset, then the head bone
		// offset by -0.6 on local x, then the NPC root rotated 90° on x at 0.9 × fHeight (1.8 with
		// the default 2.0).
		tr = AvatarUtil.FindObjectByName(transform, "GameIcon");
		Quaternion localrotation = Quaternion.identity;
		
		if(tr == null) {
			tr = AvatarUtil.FindObjectByName(transform, "Bip01 Head");
			localPos = new Vector3(-0.6f, 0, 0);
		}	
			
		if(tr == null) {
			tr = transform;
			localrotation = Quaternion.Euler(90, 0, 0);
			localPos = new Vector3(0, fHeight * 0.9f, 0);
		}
				
		Vector3 pos = tr.position;
		StartCoroutine(LoadQuestSymbol(iQuestSymbol, pos, tr.rotation, tr, localPos, localrotation));
	}
	//	Quest 심볼... 게임 아이콘...
	private IEnumerator LoadEffect (int iNum, Vector3 pos, Quaternion qR, float scale, Transform pRoot)
	{

		// Spawns a one-off effect: it waits for the preload, spawns with priority 1, sets the
		// scale and optionally parents it. The object is not kept in any field.
		AssetBundleRequest request = EffectController.PreloadEffect (iNum);

		if (request != null)
		{
			while (!request.isDone)
			{
				yield return 0;
			}
		}

		GameObject result = EffectController.InstantiateEffectPriority(iNum, pos, qR, 1);

		if (result)
		{
			EffectEmitterController emitter = result.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
			emitter.SetParticleScale(scale);

			if (pRoot)
				result.transform.parent = pRoot;
		}
	}
	
	private IEnumerator LoadSmartIndicator (int iNum, Vector3 pos, Quaternion qR, float scale, Transform pRoot)
	{
		// bLoadIndicator stays true through the whole wait, so SetSmartIndicator neither starts a
		// second load nor deletes a half-made indicator.
		bLoadIndicator = true;

		AssetBundleRequest request = EffectController.PreloadEffect (iNum);

		if (request != null) {
			while (!request.isDone) {
				yield return 0;
			}
		}

		pSmartIdicator = EffectController.InstantiateEffectPriority(iNum, pos, qR, 1);

		if (pSmartIdicator) {
			EffectEmitterController emitter = pSmartIdicator.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
			emitter.SetParticleScale (scale);

			if (pRoot)
				pSmartIdicator.transform.parent = pRoot;
		}
		Logger.Log ("LoadSmartIndicator");
		bLoadIndicator = false;
	}

	private IEnumerator LoadQuestSymbol (int iNum, Vector3 pos, Quaternion qR, Transform pRoot, Vector3 localPos, Quaternion localR)
	{
		bLoadQuestSymbol = true;

		AssetBundleRequest request = EffectController.PreloadEffect (iNum);

		if (request != null) {
			while (!request.isDone) {
				yield return 0;
			}
		}

		// Uses priority 0, while the other effects here use 1. The local rotation and position are
		// applied after parenting, so they are relative to the anchor; with no anchor they are not
		// applied.
		pQuestSymbol = EffectController.InstantiateEffectPriority (iNum, pos, qR, 0);

		if (pQuestSymbol && pRoot) {
			pQuestSymbol.transform.parent = pRoot;
			pQuestSymbol.transform.localRotation = localR;
			pQuestSymbol.transform.localPosition = localPos;
		}
		Logger.Log ("LoadQuestSymbol");
		bLoadQuestSymbol = false;
	}
	
	//---게임 아이콘에 관련된 코드
	private IEnumerator LoadEffect (int iNum, Vector3 pos, Quaternion qR, float scale, Transform pRoot, Quaternion q)
	{

		// Same as the other LoadEffect, except it also sets localRotation after the optional
		// parenting. Without a root, that rotation is relative to the world.
		AssetBundleRequest request = EffectController.PreloadEffect (iNum);

		if (request != null)
		{
			while (!request.isDone)
			{
				yield return 0;
			}
		}

		GameObject result = EffectController.InstantiateEffectPriority(iNum, pos, qR, 1);

		if (result)
		{
			EffectEmitterController emitter = result.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
			emitter.SetParticleScale(scale);

			if (pRoot)
				result.transform.parent = pRoot;

			result.transform.localRotation = q;
		}
	}

	public IEnumerator PlayVO(string name)
	{
		// The clip is loaded first. If another clip is playing, it is stopped and its sound count
		// released before the new clip starts, so each playing clip holds exactly one count, which
		// Update releases when playback ends.
		Logger.Log("PlayVO " +name);

		AssetLoader.ResultHolder rh_voice = new AssetLoader.ResultHolder();
		yield return AssetLoader.RequestLoad(name, typeof(AudioClip), rh_voice);
		
		if( rh_voice.result == null)
			yield break;
		
		if(gameObject == null)
			yield break;
		
		if(audio.isPlaying)
		{
			bVOPlay = false;
			audio.Stop();
			SoundUtil.DecSndCount(gameObject);
		}
		
		audio.playOnAwake = false;
		audio.clip = rh_voice.result as AudioClip;
		// The low rolloff keeps the voice audible at a distance from the NPC.
		audio.rolloffFactor = 0.1f;
		audio.volume = cnOption.soundOption.GetVOVolume();
		bVOPlay = true;
		audio.Play();
		SoundUtil.IncSndCount(gameObject);
	}

	private void ReceiveWarHeadHit (cnEvent myevent)
	{
		// Slot 1 is the warhead index, slot 2 the bullet info, and slots 3 onward the transforms
		// that were hit.
		int index = (int)myevent [1];
		cnWarHeadContainer WHContainer = GetComponent (typeof(cnWarHeadContainer)) as cnWarHeadContainer;

		int iBulletID;
		sPCBullet PCBullet = (sPCBullet)myevent [2];

		// GetBulletInfo
		
		if (PCBullet.eAT == eAttackType.eAT_Skill) {
			// Skill bullets take their effect id from the skill element's m_iTargetEffect, and
			// others from the item element's m_iEffect1. That id selects the BulletElement used
			// below.
			SkillElement SkillElem = (SkillElement)TableContainer.GetTableData (12, 0, PCBullet.iID);
			iBulletID = SkillElem.m_iTargetEffect;
		} else {
			ItemElement ItemElem = (ItemElement)TableContainer.GetTableData (25, 0, PCBullet.iID);
			iBulletID = ItemElem.m_iEffect1;
		}
		
		BulletElement bullet_elem = BulletContainer.GetTableData (iBulletID);
		
		
		
		
		// The warhead object at that index gets a success effect at its own position and is then
		// destroyed.
		if (WHContainer.pWarHead [index] != null) {
			Transform WarHead = WHContainer.pWarHead [index].transform;
				
			if (bullet_elem != null) {
				StartCoroutine (LoadEffect (bullet_elem.m_iSuccScript, WarHead.position, WarHead.rotation, bullet_elem.m_fSuccModelScale, transform));
			}
			
			Destroy (WHContainer.pWarHead [index]);
		}
		
		
		if (bullet_elem != null) {
			// Each non-null hit transform is sent a Damage message with a new event, and gets a
			// half-scale success effect one unit above it.
			for (int i=3; i<myevent.GetCount (); ++i) {
				
				Transform tr = (Transform)myevent [i];
				
				if (tr == null)
					continue;
				

				// evt carries two zero values and this transform as the attacker.
				cnEvent evt = new cnEvent ();
				evt [0] = (int)0;
				evt [1] = (int)0;
				evt [2] = this.transform;

				tr.SendMessage ("Damage", evt);
				
				StartCoroutine (LoadEffect (bullet_elem.m_iSuccScript, tr.position+Vector3.up, tr.rotation, bullet_elem.m_fSuccModelScale * 0.5f, tr));
			}
		}
	}
	
	//---해당 함수는 PEClientHandler로 부터 넘어온 Event 객체로 동작한다
	public void ReceiveSkillReady (cnEvent myevent)
	{
		// Slot 1 holds the ready packet, whose three values are converted from server coordinates
		// into the target position.
		sP_FE2CL_NPC_SKILL_READY ReadyMSG = (sP_FE2CL_NPC_SKILL_READY)myevent [1];
		
		int iCurrentSkillId = ReadyMSG.iSkillID;
		SkillElement pSkillTable = (SkillElement)TableContainer.GetTableData (12, 0, iCurrentSkillId);
		
		//---Current  skill ID
		Vector3 TargetPos = Vector3.zero;
		
		//---타겟 포지션을 Client 기준으로 바꿔준다.
		CoordUtil.ServerToClient (ref ReadyMSG.iValue1, ref ReadyMSG.iValue2, ref ReadyMSG.iValue3, ref TargetPos);
		
		// The NPC turns toward the target for every effect target except 2 and 5.
		if(pSkillTable.m_iEffectTarget != 2 && pSkillTable.m_iEffectTarget != 5)
		{
			Vector3 kDir = TargetPos - transform.position;
			float fSqrDist = kDir.magnitude;
			
			if(fSqrDist > 0.0f)
			{
				kDir.Normalize();
				
				// atan2 gives the heading in radians. Adding π, converting to degrees and adding
				// 180 gives the same heading plus 360°. For example, a target along +x gives 90 +
				// 180 + 180 = 450, which Euler treats as 90.
				float addf = (Mathf.Atan2 (kDir.x, kDir.z) + Mathf.PI) * 180 / Mathf.PI + 180.0f;
				SetAngle (addf);
			}	
		}

		
		
		
		//---해당 msg packetData 의 SkillID와 pTable의 m_iMegaType의 값이 같을 경우
		if(pTable.m_iMegaType == iCurrentSkillId && pSkillTable.m_iSkillType != 23)
		{
			//MegaAttackMark	
			GameObject megaAtk = new GameObject("Mega Attack Object");
			// Only the mega skill, and only when its skill type is not 23, gets the ground marker,
			// spell sound and bullet. The marker scale is m_iEffectArea × 0.02 × 1.414 × 1.3, so
			// an area of 100 gives about 3.68.
			MegaAttackMark megaAttackMark = megaAtk.AddComponent("MegaAttackMark") as MegaAttackMark;
			megaAttackMark.kTargetPos = TargetPos;
			megaAttackMark.scale = pSkillTable.m_iEffectArea * 0.02f * 1.414f * 1.3f;
			megaAttackMark.fMaxTimer = 3.0f;
			
			SoundUtil.PlaySoundAtPoint("sound/MegaAttackSpell.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
			
			AvatarUtil.MakeBullet (transform, transform, pSkillTable.m_iEffect, 0);
			anicontroller.MegaReadyMotion ();
			
			
		} else
		{
			anicontroller.SkillReadyMotion ();
		}
		
		// The chat line's string id comes from FindNpcSkillString. For a skill this NPC does not
		// list, that id is 0.
		StringTableElement pStringTable = (StringTableElement)TableContainer.GetTableData (10, 1, FindNpcSkillString(iCurrentSkillId));
			
		PrintName print = GetComponent (typeof(PrintName)) as PrintName;
		print.SetChatBubble (pStringTable.m_strComment1, eChatbubbleType.Barker);
		
	}
	
	public void SkillHit (sP_FE2CL_NPC_SKILL_HIT hit)
	{
		// Chooses the animation for whichever of the four skill slots matches. The mega skill also
		// converts the target position, plays the missile sound and spawns effect 766 there with
		// no parent. A skill that matches no slot does nothing.
		if (pTable != null && anicontroller != null) {
			if (pTable.m_iMegaType == hit.iSkillID) {
				anicontroller.Skill (pTable.m_iMegaAni);
				
				Vector3 TargetPos;
				TargetPos = new Vector3 (0.0f, 0.0f, 0.0f);
				
				//---타겟 포지션을 받아와서 TargetPos에 담는다.
				CoordUtil.ServerToClient (ref hit.iValue1, ref hit.iValue2, ref hit.iValue3, ref TargetPos);
				
				SoundUtil.PlaySoundAtPoint ("sound/MegaAttackMissile.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
				
				StartCoroutine (LoadEffect (766, TargetPos, Quaternion.identity, 0.6f, null));
				
			} else if (pTable.m_iActiveSkill1 == hit.iSkillID) {
				anicontroller.Skill (pTable.m_iActiveSkill1Ani);
				
			} else if (pTable.m_iActiveSkill2 == hit.iSkillID) {
				anicontroller.Skill (pTable.m_iActiveSkill2Ani);
				
			} else if (pTable.m_iSupportSkill == hit.iSkillID) {
				anicontroller.Skill (pTable.m_iSupportSkillAni);
				
			}
		}
	}

	int FindNpcSkillString (int iSkillID)
	{
		// Checks the slots in the same order as SkillHit: mega, active 1, active 2, support.
		// Returns 0 when none match or when pTable is null.
		int iStringID = 0;

		if (pTable != null) {
			if (pTable.m_iMegaType == iSkillID) {
				iStringID = pTable.m_iMegaString;
			} else if (pTable.m_iActiveSkill1 == iSkillID) {
				iStringID = pTable.m_iActiveSkill1String;
			} else if (pTable.m_iActiveSkill2 == iSkillID) {
				iStringID = pTable.m_iActiveSkill2String;
			} else if (pTable.m_iSupportSkill == iSkillID) {
				iStringID = pTable.m_iSupportSkillString;
			}
		}

		return iStringID;
	}
	
	//---Corruption 스킬 시전 시 Corruption Skill Ready 이펙트가 나와야하므로 이 함수가 호출된다.
	public void ReceiveCorruptionSkillReady(cnEvent myevent)
	{
		// Marks the NPC as ready and records the time, so Update clears the flag after 2 s if no
		// hit arrives.
		bCorruptionReady = true;
		fCorruptTimer = Time.time;
		
		Logger.Log("Corruption skill ready!! " + Time.time);
		
		
		sP_FE2CL_NPC_SKILL_CORRUPTION_READY hit = (sP_FE2CL_NPC_SKILL_CORRUPTION_READY)myevent[1];
		Vector3 TargetPos = new Vector3(0, 0, 0);
		CoordUtil.ServerToClient(ref hit.iValue1, ref hit.iValue2, ref hit.iValue3, ref TargetPos);
		
		Vector3 temp = TargetPos - transform.position;
		temp.y = 0f;
		// Only kRotation changes here; targetRotation is left as it was. Update then slerps from
		// this rotation toward targetRotation.
		kRotation = Quaternion.LookRotation(temp);
			
		if (anicontroller)
		{
			anicontroller.CorrupReadyMotion();
		}
		
		// The effects anchor on a child named center rotated 90° on x when it exists, and
		// otherwise on the root with no extra rotation.
		Transform tr = AvatarUtil.FindObjectByName (transform, "center");
		Quaternion readyTargetRotate = Quaternion.identity;
		
		if(tr == null)
			tr = transform;
		else
		{
			readyTargetRotate = Quaternion.Euler(90, 0, 0);
		}

		//---이펙트 생성
		StartCoroutine (LoadEffect (iNpcCorruptionSkillReadyEffect1 + hit.iStyle, tr.position, tr.rotation, fRadius * 2.0f, tr, readyTargetRotate));
		
		// Styles 0, 1 and 2 each have a casting sound. Any other style plays no sound but still
		// uses the base-plus-style effect id.
		if(hit.iStyle == 0)
		{
			SoundUtil.PlaySoundAtPoint("sound/CorruptionAtypeCasting.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
		}
		else if(hit.iStyle == 1)
		{
			SoundUtil.PlaySoundAtPoint("sound/CorruptionBtypeCasting.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
		}
		else if(hit.iStyle == 2)
		{
			SoundUtil.PlaySoundAtPoint("sound/CorruptionCtypeCasting.wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume());
		}

		if(pTable != null)
		{
			// An m_iSound of 2 adds a second ready effect on the same anchor.
			if (pTable.m_iSound == 2)
			{
				StartCoroutine (LoadEffect (iNpcCorruptionSkillReadyEffect2, tr.position, tr.rotation, fRadius * 2.0f, tr, readyTargetRotate));
			}
		
			StringTableElement pStringTable = (StringTableElement)TableContainer.GetTableData (10, 1, pTable.m_iCorruptionString);
	
			PrintName print = GetComponent (typeof(PrintName)) as PrintName;
			print.SetChatBubble (pStringTable.m_strComment1, eChatbubbleType.Barker);
		}
	}

	//---Corruption 스킬이 공격하는 대상이 있을 경우 스킬 타격 이펙트가 실행된다.
	public void ReceiveCorruptionSkillHit(cnEvent myevent)
	{
		// The hit clears the ready flag at once, so the 2 second timeout in Update only applies
		// when no hit follows.
		bCorruptionReady = false;
		
		Logger.Log("Corruption skill hit!! " + Time.time);
		
		sP_FE2CL_NPC_SKILL_CORRUPTION_HIT hit = (sP_FE2CL_NPC_SKILL_CORRUPTION_HIT)myevent[1];
		Vector3 TargetPos = new Vector3(0, 0, 0);
		CoordUtil.ServerToClient(ref hit.iValue1, ref hit.iValue2, ref hit.iValue3, ref TargetPos);
		
		//---targetpos에서 현재 원래 내 위치를 차감한 값을 기준으로 y값을 0으로 초기화 하여 
		Vector3 temp = TargetPos - transform.position;
		//---회전값을 구해온다
		temp.y = 0f;
		kRotation = Quaternion.LookRotation(temp);

		
		// Looks up NpcAnimation again into a local variable that hides the cached field of the
		// same name.
		NpcAnimation anicontroller = GetComponent(typeof(NpcAnimation)) as NpcAnimation;
		if (anicontroller)
		{
			anicontroller.CorruptAttackMotion();
		}
		
	}
	
	private void ReceiveMakeGameIcon(cnEvent eve)
	{
		// Lets a MakeGameIcon event rebuild the icon from the table and the player's current
		// state.
		MakeGameIcon();
	}
}
