/*
 * Runs the client side of nano creation and tuning as a timed sequence: it places a new nano model
 * at a dead NPC or in front of the player, plays effects and camera moves, shows the tuning UI,
 * and sends the chosen tune to the server. Events reach the handlers through arrayCallFunc,
 * indexed by FuncType. InitMode must run first, because it sets myuser, ui and pNewNano, which
 * Update and the other handlers use. Update then advances iNanoCreatePhase, timing each phase
 * against fStartTimer. A server reply in ReceivePacket jumps to phase 6, and phase 7 can call
 * EndMode to leave the mode.
 */
using UnityEngine;
using System.Collections;

public class NanoFreeTuningMode : MonoBehaviour 
{
	/// <summary>
	/// Each value is an index into arrayCallFunc, and Max sets the array's length.
	/// </summary>
	public enum FuncType
	{
		InitMode,
		ReceivePacket,
		ReceiveEvent,
		ReceiveNanoFreeTune,
		ReceiveNanoSkillShow,
		EndMode,
		Max,
	}
	
	public delegate void ManagerFunc(cnEvent myevent);
	/// <summary>
	/// Filled in Awake; ReceiveEvent calls the entry at the event's ElementFuncNumber.
	/// </summary>
	ManagerFunc[] arrayCallFunc = new ManagerFunc[(int)FuncType.Max];
	
	private NpcContainer pNpcCon;
	
	/// <summary>
	/// When true, InitMode starts the full creation sequence at phase 0; otherwise it starts at
	/// phase 4. EndMode resets it to false.
	/// </summary>
	public bool bKilledFusion = false;
	
	public CnGuiNanoFreeTuning ui;
	
	/// <summary>
	/// Phases run by Update: 0 effect and camera, 1 bullets, 2 place and call the nano, 3 camera
	/// zoom, 4 show UI, 5 idle reactions, 6 skill animation after the server reply, 7 hide and
	/// possibly end.
	/// </summary>
	public int iNanoCreatePhase;
	/// <summary>
	/// Time the current phase began; each phase's wait is measured from it.
	/// </summary>
	private float fStartTimer;
	private Transform myuser;
	public GameObject pNewNano;
	
	private Quaternion rot;
	/// <summary>
	/// Anchor point: the dead NPC's position if one was found, else the player's position.
	/// </summary>
	private Vector3 sFound;
	/// <summary>
	/// When false, Update adds a forward offset along rot, so the effects appear in front of the
	/// player rather than on the player.
	/// </summary>
	private bool bFound;
	
	/// <summary>
	/// Server event stored in ReceivePacket and handed to EndMode from phase 7.
	/// </summary>
	private cnEvent saveevent;

	private int iNano;
	/// <summary>
	/// Cursor lock state saved in phase 4 and restored by EndMode.
	/// </summary>
	private bool bCursor;

	/// <summary>
	/// Holds phase 0 back while LoadEffect is still preloading effect 705.
	/// </summary>
	private bool bLoaded = true;

	void Awake()
	{
		arrayCallFunc[(int)FuncType.ReceiveEvent] = ReceiveEvent;
		arrayCallFunc[(int)FuncType.ReceivePacket] = ReceivePacket;
		arrayCallFunc[(int)FuncType.InitMode] = InitMode;
		arrayCallFunc[(int)FuncType.ReceiveNanoFreeTune] = ReceiveNanoFreeTune;
		arrayCallFunc[(int)FuncType.ReceiveNanoSkillShow] = ReceiveNanoSkillShow;
		arrayCallFunc[(int)FuncType.EndMode] = EndMode;
	}

	void ReceiveNanoSkillShow(cnEvent ev)
	{
		int iState = (int)ev[0];

		if (null != pNewNano)
		{
			NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Screen.lockCursor = false;
		// Phase 0 waits 0.5 s and for the preload to finish.
		if (iNanoCreatePhase == 0 
			&& Time.time - fStartTimer > 0.5f && bLoaded)
		{
			SoundUtil.Playsound("Nano_Creation");

			// Without a dead NPC, the effect sits 2 units ahead; for example, a player at the
			// origin facing +Z gives (0,0,2).
			Vector3 pos = sFound;
			if (!bFound)
			{
				Vector3 dir = rot * Vector3.forward;
				pos += dir * 2.0f;
			}

			GameObject effect = EffectController.InstantiateEffect(705,// effect
				pos, rot);

			// Resets the camera to level pitch, at the player's yaw and a distance of 5.
			cnPlayerCamera cam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
			cam.RotationX = 0;
			cam.RotationY = myuser.rotation.eulerAngles.y;
			cam.Distance = 5;
			
			iNanoCreatePhase = 1;
			fStartTimer = Time.time;
		}
		if (iNanoCreatePhase == 1
			&& Time.time - fStartTimer > 1.2f)
		{
			// Phase 1, 1.2 s after the effect, spawns two bullets owned by the player. They appear
			// 3 units above the anchor, and also 3 units ahead of it when no NPC was found.
			GameObject bullet = GlobalManager.GetManager(8);
			BulletContainer bulletcon = bullet.GetComponent(typeof(BulletContainer)) as BulletContainer;

			Vector3 pos = sFound;
			if (!bFound)
			{
				Vector3 dir = rot * Vector3.forward;
				pos += dir * 3.0f;
			}
			pos.y += 3.0f;

			BulletGenData data = new BulletGenData();
			data.iBulletType = 76;
			data.m_iPriority = 0;
			bulletcon.AddBullet(data.iBulletType, 
				myuser,	// Owner
				null,
				pos,						// Position
				0,
				0,
				-1,
				false,
				0,
				0,
				true,
				0
				);
			data = new BulletGenData();
			data.iBulletType = 77;
			data.m_iPriority = 0; 
			bulletcon.AddBullet(data.iBulletType, 
			                    myuser, // Owner
			                    null,
			                    pos,						// Position
			                    0,
			                    0,
			                    -1,
			                    false,
			                    0,
			                    0,
			                    true,
			                    0
			                    );
			iNanoCreatePhase = 2;
			fStartTimer = Time.time;
		}
		// Phase 2, after 0.8 s, moves the nano from its parked spot to the bullets' point. It
		// turns the nano to face the player, using the player's rotation plus 180 degrees, and
		// plays its call animation.
		if (iNanoCreatePhase == 2
			&& Time.time - fStartTimer > 0.8f)
		{
			NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;

			Vector3 pos = sFound;
			if (!bFound)
			{
				Vector3 dir = rot * Vector3.forward;
				pos += dir * 3.0f;
			}			
			pos.y += 3.0f;
			pNewNano.transform.position = pos;
			pNewNano.transform.rotation = myuser.rotation * Quaternion.Euler(0, 180, 0);
			ani.Call();
			
			iNanoCreatePhase = 3;
			fStartTimer = Time.time;
		}
		// Phase 3 runs every frame. It lowers the pitch by 0.7 and shrinks the distance by half
		// the elapsed time while the distance is over 0.5. After 0.3 s it moves on without
		// resetting the timer, so phase 4's 2 s wait counts from the start of phase 3.
		if (iNanoCreatePhase == 3)
		{
			float dt = Time.time - fStartTimer;
			cnPlayerCamera cam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
			cam.RotationX -= 0.7f;
			if (cam.Distance > 0.5f)
				cam.Distance -= dt/2.0f;
			
			if (Time.time - fStartTimer > 0.3f)
			{
				iNanoCreatePhase = 4;
			}
		}
		if (iNanoCreatePhase == 4
			&& Time.time - fStartTimer > 2.0f)
		{
			// Phase 4 frames the nano with the sub-target camera, sets its stand pose and shows
			// the UI. It saves the cursor lock before unlocking the cursor.
			SetCameraAngle();
			NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
			ani.SetStandMotion();
			ui.bShow = true;
			bCursor = Screen.lockCursor;
			Screen.lockCursor = false;
			
			iNanoCreatePhase = 5;
			fStartTimer = Time.time;
			
			cnFirstUseSysManager.CheckCondition(23);
		}
		// Phase 5 repeats every 3 s, picking a random reaction each time, until a server reply
		// moves the sequence to phase 6.
		if (iNanoCreatePhase == 5
			&& Time.time - fStartTimer > 3.0f)
		{
			NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
			int r = UnityEngine.Random.Range(0, 2);
			switch (r)
			{
			case 0:
				break;
			case 1:
				ani.Happy();
				break;
			case 2:
				ani.Sad();
				break;
			}
			
			fStartTimer = Time.time;
		}
		if (iNanoCreatePhase == 6)
		{
			NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
			// Waits for the length of the clip named in strCurName, which is the skill animation
			// started in ReceivePacket, then hides the nano.
			if (Time.time - fStartTimer > ani.pModel.animation[ani.strCurName].length)
			{
				fStartTimer = Time.time;
				iNanoCreatePhase = 7;
				ani.Hide();
			}
		}
		// Phase 7, 1 s after the hide, re-enables GUI input and closes the panel, then asks the
		// mission manager through IsNanoMission. A zero return ends the mode here; otherwise the
		// phase stays at 7 and this check repeats every frame.
		if (iNanoCreatePhase == 7 && Time.time - fStartTimer > 1.0f)
		{
			ui.bGUIEnabled = true;
			ui.bShow = false;
			
			cnEvent eventis = new cnEvent((int)cnEvent.ManagerType.Mission, (int)cnMissionManager.FuncType.IsNanoMission);
			cnEvent.SendEvent(eventis);
			if (eventis.iReturn == 0)
				EndMode(saveevent);
		}
	}

	/// <summary>
	/// Turns the nano to face the player, then gives the camera a sub-target: the nano's transform,
	/// the player's rotation and the values 2.0 and 0.6.
	/// </summary>
	void SetCameraAngle()
	{
		pNewNano.transform.rotation = myuser.rotation * Quaternion.Euler(0, 180, 0);
		cnEvent setcam = new cnEvent();
		setcam[0] = pNewNano.transform;
		setcam[1] = myuser.rotation;
		setcam[2] = 2.0f;
		setcam[3] = 0.6f;
		cnPlayerCamera cam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
		cam.SetSubTarget(setcam);
		cnEvent eventFade = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.FADE_IN_OUT);
		eventFade[0] = eFadeType.In;
	}
	
	public void ReceivePacket(cnEvent myevent)
	{
		csSocketData pakPacket = (csSocketData)(myevent[0]);
		if( null != pakPacket )
		{
			// Packet 822083625 plays the skill chosen in ui.iSendSkill (0 to 2), saves the event,
			// enters phase 6 and sends mode 29 the value 6. The other two listed types only send
			// that message, and any other packet is ignored.
			int iPacketType = (int)pakPacket.GetPacketType();
			switch(iPacketType)
			{
			case 822083625:
				NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
				switch (ui.iSendSkill)
				{
				case 0:
					ani.Skill1();
					break;
				case 1:
					ani.Skill2();
					break;
				case 2:
					ani.Skill3();
					break;
				}
				saveevent = myevent;
				iNanoCreatePhase = 6;
				fStartTimer = Time.time;

				cnEvent live = new cnEvent((int)cnEvent.ManagerType.MainFrame,(int)cnGameModeEvent.SEND_TO_MODE,29);
				live[0] = 6;
				cnEvent.SendEvent(live);
				break;
			case 822083622:
			case 822083667:
				cnEvent live1 = new cnEvent((int)cnEvent.ManagerType.MainFrame,(int)cnGameModeEvent.SEND_TO_MODE,29);
				live1[0] = 6;
				cnEvent.SendEvent(live1);

				break;
			}
		}
	}
	
	public void ReceiveEvent(cnEvent myevent)
	{
		// ElementFuncNumber must lie in 0..Max-1, or the array lookup throws.
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
	}
	
	IEnumerator LoadEffect()
	{
		// bLoaded stays false while the request is polled once per frame. A null request sets it
		// back to true at once.
		bLoaded = false;

		AssetBundleRequest async = EffectController.PreloadEffect(705);
		if(async != null)
			while(async.isDone == false)
				yield return 0;
		
		bLoaded = true;
	}

	// init
	public void InitMode(cnEvent myEvent)
	{
		// Starts the preload of the creation effect while the rest of InitMode runs; phase 0 waits
		// on it.
		StartCoroutine(LoadEffect());

		cnEvent getMyCharacter = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
		cnEvent.SendEvent(getMyCharacter);
		myuser = (Transform)getMyCharacter[0];
		
		GameObject npc = GlobalManager.GetManager(4);
		pNpcCon = npc.GetComponent(typeof(NpcContainer)) as NpcContainer;
		
		ui = GetComponent(typeof(CnGuiNanoFreeTuning)) as CnGuiNanoFreeTuning;
		
		// myEvent[0] is the nano id. It drives the first-use checks: condition 23 for every id
		// except 43, plus one mapped condition below.
		iNano = (int)myEvent[0];
		if (iNano != 43)
		{
			cnFirstUseSysManager.CheckCondition(23);
		}
		cnFirstUseSysManager.eConditon condition = cnFirstUseSysManager.eConditon.None;
		switch (iNano)
		{
		case 3:
		case 19:
			condition = cnFirstUseSysManager.eConditon.GuardPower;
			break;
		case 5:
		case 20:
		case 34:
			condition = cnFirstUseSysManager.eConditon.AntidotePower;
			break;
		case 8:
		case 16:
		case 21:
		case 28:
		case 31:
			condition = cnFirstUseSysManager.eConditon.RevivePower;
			break;
		case 2:
		case 9:
		case 22:
		case 23:
		case 25:
		case 29:
		case 39:
			condition = cnFirstUseSysManager.eConditon.RecallPower;
			break;
		case 11:
		case 13:
		case 26:
		case 36:
			condition = cnFirstUseSysManager.eConditon.FreedomSelf;
			break;
		}
		// A mapped condition is checked. An id of 4, which has no mapping, checks condition 39
		// instead.
		if ((int)condition != 0)
		{
			cnFirstUseSysManager.CheckCondition((int)condition);
		}
		else if (iNano == 4)
		{
			cnFirstUseSysManager.CheckCondition(39);
		}
		ui.SetNanoInfo(iNano);
		
		bFound = false;
		// The first NPC found with HP at or below zero becomes the anchor, and the player is
		// turned toward it through SetAngleKey.
		foreach (DictionaryEntry member in pNpcCon.member)
		{
			Transform npcList = (Transform)member.Value;
			Status stat = npcList.GetComponent(typeof(Status)) as Status;
			
			if (stat.iCurHP <= 0)
			{
				bFound = true;
				sFound = npcList.position;
				rot = npcList.rotation;
				myuser.SendMessage("SetAngleKey", sFound);
				break;
			}
		}
		if (!bFound)
		{
			sFound = myuser.position;
			rot = myuser.rotation;
		}

		sNanoInfo newNanoInfo = new sNanoInfo();
		newNanoInfo.iNanoID = iNano;
		
		// Any earlier nano is destroyed before a new one is built with an animation component and
		// two move components, typed by the nano id.
		if (pNewNano != null)
			Destroy(pNewNano);
		pNewNano = null;
		pNewNano = new GameObject("newNano");
		pNewNano.AddComponent(typeof(NanoAnimation));
		pNewNano.AddComponent(typeof(NanoMoveControllerClone));
		pNewNano.AddComponent(typeof(NanoMoveController));
		NanoAnimation ani = pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation;
		NanoMoveControllerClone nanoMove = pNewNano.GetComponent(typeof(NanoMoveControllerClone)) as NanoMoveControllerClone;
		nanoMove.SetType(newNanoInfo);
		NanoMoveController nanoMove2 = pNewNano.GetComponent(typeof(NanoMoveController)) as NanoMoveController;
		nanoMove2.m_iPriority = 0;
		// The nano is parked at z = -3000; phase 2 is what moves it to the anchor.
		pNewNano.transform.position = new Vector3(0,0,-3000);
		
		cnPlayerCamera cam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
		// Aims the camera 1 unit above the anchor.
		Vector3 playerPos = sFound;
		playerPos.y += 1.0f;
		cam.transform.LookAt(playerPos);
		
		if (bKilledFusion)
			iNanoCreatePhase = 0;
		else
			iNanoCreatePhase = 4;
		fStartTimer = Time.time;
	}
	
	public void ReceiveNanoFreeTune(cnEvent ev)
	{
		SoundUtil.Playsound("Add_Attribute");

		// GUI input stays disabled until phase 7 turns it back on.
		ui.bGUIEnabled = false;
	
		int i = (int)ev[0];
		
        sP_CL2FE_REQ_NANO_TUNE pakTune;
        pakTune = new sP_CL2FE_REQ_NANO_TUNE();
        pakTune.iNanoID = (short)ui.curNanoInfo.iID;
		// ev[0] indexes arrTuneInfo, so it must be within that array.
		pakTune.iTuneID = (short)ui.curNanoInfo.arrTuneInfo[i].iTuneNum;

		cnEvent cl2FEEvent = new cnEvent((int)cnEvent.ManagerType.Network,(int)cnNetworkManager.FuncType.SendPacket); // 3: SOCKET_MANAGER, 2: SendPacket
		csSocketData sendPakData = new csSocketData();
		// The packet is sized by the struct's marshalled size, and the struct is written at offset
		// 0.
		sendPakData.InitPacket(global::System.Runtime.InteropServices.Marshal.SizeOf(typeof(sP_CL2FE_REQ_NANO_TUNE)), 318767120);
		sendPakData.SetStruct(pakTune, (0));
		cl2FEEvent[0] = sendPakData;
		cnEvent.SendEvent(cl2FEEvent);	// Send Packet To Server
	}

	public void EndMode(cnEvent ev)
	{
		cnPlayerCamera cam = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
		cam.EndSubTarget();
		// Restores the lock saved in phase 4, or false if phase 4 never ran.
		Screen.lockCursor = bCursor;
		
		if (pNewNano != null)
			Destroy(pNewNano);
		
		cnEvent eventEnd = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
		cnEvent.SendEvent(eventEnd);
		
		// Resetting this makes the next InitMode start at phase 4 unless it is set again.
		bKilledFusion = false;
		
		cnFirstUseSysManager.CheckCondition(93);
	}
}
