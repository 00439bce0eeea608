/*
 * Puts the local player into a launcher mode. An event routed through ReceiveEvent runs
 * ReceiveLuncherInit, which reads the player's components and the trigger carried by the event,
 * places the main camera above the trigger, hands camera control to CameraUpdate, and hides the
 * trigger and avatar renderers. Each Update then aims with the mouse inside MaxRotate, lets ATTACK
 * start a power value that swings between the trigger's minimum and maximum, and on ATTACK release
 * launches the avatar along the aim scaled by that power. Firing, HP at or below zero, or an
 * accepted CANCEL each restore renderers, release the camera, re-enable the name display and send
 * CHANGE_GAMEMODE.
 */
using UnityEngine;

class cnLauncher : MonoBehaviour {
	private Status baseStatus;
	private cnAvatarStatus status;
	private cnOwnAvatarStatus ownstatus;
	private cnAvatarAnimation ani;
	private cnAvatarThirdPersonMove thirdmove;
	private Transform tOwn;
	public float fRotateSpeed = 0.5f;
	public int iAddPos = 10;
	
	
	
	private EpLauncherTrigger trigger;
	private CnGuiLauncher guiLauncher;
	
	public Vector3 CurRotate;
	public Vector3 StartRotate;
	public Vector3 MaxRotate;
	
	
	private Vector3 OldPosition;
	
	public enum FuncType {
		
		Init = 0,
		Max,
		w
	};
	
	private float fCurPower;
	private bool bPower;
	private bool bUpDown;
	
	private cnPlayerCamera cam;
	
	private PrintName username;
	
	public void Awake() {
		
		
		// The delegate array has a single slot, so element function number 0 is the only one
		// ReceiveEvent can dispatch.
		arrayCallFunc[0] = ReceiveLuncherInit;
		
		
	}
	
	void Start() {
	}
	/// <summary>
	/// Dereferences guiLauncher and trigger every frame, so it depends on ReceiveLuncherInit having
	/// run with a trigger.
	/// </summary>
	void Update() {
		if (username != null)
			username.SetCombatIcon(-1);
		
		if (cnSystemMessageManager.IsSysPopUp()) {
			return;
		}
		
		float fMouseY = ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseY);
		float fMouseX = ConfigurableInput.GetAxis(ConfigurableInput.Axis.MouseX);

		// Pitch is clamped to [-MaxRotate.x, 0], so the view tilts in one direction only; with
		// MaxRotate.x = 30 the range is -30 to 0.
		CurRotate.x -= fMouseY * fRotateSpeed;
		CurRotate.x = Mathf.Clamp(CurRotate.x, -MaxRotate.x, 0f);
		
		CurRotate.y += fMouseX * fRotateSpeed;
		float fRR = CurRotate.y;
		
		fRR = Mathf.Abs(fRR);
		// Yaw is clamped symmetrically by magnitude; with MaxRotate.y = 45, a value of 50 becomes
		// 45 and -50 becomes -45.
		if (fRR > MaxRotate.y) {
			if (CurRotate.y < 0)
				CurRotate.y = -MaxRotate.y;
			else
				CurRotate.y = MaxRotate.y;
		}
		
				
		// Charging starts only once, because bPower is reset only by ReceiveLuncherInit.
		if (!bPower )
			if ( ConfigurableInput.GetKeyDown(ConfigurableInput.Key.ATTACK) ) {
				SoundUtil.Playsound("Launcher_StartPower");
				SoundUtil.Playsound("Launcher_PowerPulse");
				bPower = true;
				guiLauncher.Down();
			}

		if (bPower) {
			// Power ping-pongs at (max - min) per second, so one sweep takes one second; with min
			// 10 and max 30 it rises by 20 per second, reaches 30, then falls.
			if (bUpDown) {
				fCurPower += (trigger.maxPower - trigger.minPower) * Time.deltaTime;
				
				if (fCurPower > trigger.maxPower) {
					fCurPower = trigger.maxPower;
					bUpDown = false;
					
					SoundUtil.Playsound("Launcher_PowerPulse");
				}
				
			}
			else {
				fCurPower -= (trigger.maxPower - trigger.minPower) * Time.deltaTime;
				if (fCurPower < trigger.minPower) {
					fCurPower = trigger.minPower;
					bUpDown = true;
					
					SoundUtil.Playsound("Launcher_PowerPulse");
				}
				
			}
		}
		
		// Sends the power as a 0..1 fraction; a power of 20 with a range of 10..30 gives 0.5.
		guiLauncher.SetPower((fCurPower - trigger.minPower) / (trigger.maxPower - trigger.minPower));
		
		
		if (bPower && ConfigurableInput.GetKeyUp(ConfigurableInput.Key.ATTACK)) {
			Component[] a = ((GameObject) trigger.gameObject).GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer b in a) {
				b.enabled = true;
			}
			
			a = ((GameObject) status.gameObject).GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer b in a) {
				b.enabled = true;
			}
			
			SoundUtil.Playsound("Launcher_StopPower");
			
			Vector3 vCameraVector = new Vector3(0, 0, 1);
			// Uses the same angles as CameraUpdate, so the launch follows the view; the +180 turns
			// the heading opposite the trigger's yaw.
			Quaternion qq = Quaternion.Euler(CurRotate.x, StartRotate.y + CurRotate.y + 180, CurRotate.z);
			vCameraVector = qq * Vector3.forward;
			
			// The launch starts iAddPos units ahead of the camera along the aim.
			Vector3 vv = Camera.main.transform.position + vCameraVector * iAddPos;
			
			vCameraVector = vCameraVector * fCurPower;
			cam.pCustomControll = null;
			float rr = StartRotate.y + CurRotate.y;
			thirdmove.StartLauncher(vv, vCameraVector, rr + 180, fCurPower);
			cam.RotationY = rr + 180;
			
			SoundUtil.Playsound("Launcher_Firing");
			
			
			
			
			
			cnEvent recevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
			cnEvent.SendEvent(recevent);
			
			PrintName Name = ((GameObject) tOwn.gameObject).GetComponent(typeof(PrintName)) as PrintName;
			Name.enabled = true;

		}
		
		// Checked every frame, including frames with no firing; it also returns the player to the
		// position saved at init.
		if (baseStatus.iCurHP <= 0) {
			Logger.Log("Launcher Out " + baseStatus.iCurHP);
			
			Component[] a = ((GameObject) trigger.gameObject).GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer b in a) {
				b.enabled = true;
			}
			
			cam.pCustomControll = null;
			
			
			a = ((GameObject) status.gameObject).GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer b in a) {
				b.enabled = true;
			}
			
			cnEvent recevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
			cnEvent.SendEvent(recevent);
			PrintName Name = ((GameObject) tOwn.gameObject).GetComponent(typeof(PrintName)) as PrintName;
			tOwn.position = OldPosition;
			Name.enabled = true;
			
		} else {
			// Asks the main frame whether leaving is allowed; an iReturn of 1 means accepted.
			if (ConfigurableInput.GetKeyDown(ConfigurableInput.Key.CANCEL)) {
				cnEvent recevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CLOSE_FIRSTUSECONPUTRESS);
				cnEvent.SendEvent(recevent);
				
				if (recevent.iReturn == 1) {
					
					
					Logger.Log("Launcher Out " + baseStatus.iCurHP);
					
					Component[] a = ((GameObject) trigger.gameObject).GetComponentsInChildren(typeof(Renderer));
					
					foreach (Renderer b in a) {
						b.enabled = true;
					}
					
					cam.pCustomControll = null;
					
					
					a = ((GameObject) status.gameObject).GetComponentsInChildren(typeof(Renderer));
					
					foreach (Renderer b in a) {
						b.enabled = true;
					}
					// Clears the answered event before a new one is built for the mode change.
					recevent.Clear();
					recevent = new cnEvent((int)cnEvent.ManagerType.MainFrame, (int)cnGameModeEvent.CHANGE_GAMEMODE);
					cnEvent.SendEvent(recevent);
					
					PrintName Name = ((GameObject) tOwn.gameObject).GetComponent(typeof(PrintName)) as PrintName;
					Name.enabled = true;
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// An out-of-range ElementFuncNumber throws before iReturn is set, so the sender only sees 1
	/// after a dispatched call.
	/// </summary>
	public void ReceiveEvent(cnEvent myevent) {
		arrayCallFunc[myevent.ElementFuncNumber](myevent);
		myevent.iReturn = 1;
	}
	
	public void ReceivePacket(cnEvent myEvent) {
	}
	public delegate void ManagerFunc(cnEvent myevent);
	ManagerFunc[] arrayCallFunc = new ManagerFunc[1];
	/// <summary>
	/// Runs as cam.pCustomControll while aiming, turning the camera to look one unit along the
	/// current aim from its own position.
	/// </summary>
	private void CameraUpdate() {
		Vector3 vCameraVector = new Vector3(0, 0, 1);
		Quaternion qq = Quaternion.Euler(CurRotate.x, CurRotate.y + StartRotate.y + 180, CurRotate.z);
		vCameraVector = qq * vCameraVector + Camera.main.transform.position;
		Camera.main.transform.LookAt(vCameraVector);
	}
	
	public void ReceiveLuncherInit(cnEvent recEvent) {
		Logger.Log("ReceiveLuncherInit");		
		
		SoundUtil.Playsound("Launcher_ClickOn");
		
		fCurPower = 0.0f;
		bPower = false;
		// bUpDown starts true, so the first swing rises from the minimum.
		bUpDown = true;
		
		CurRotate = new Vector3();
		StartRotate = new Vector3();
		MaxRotate = new Vector3();
		
		
		
		cnEvent recevent = new cnEvent((int)cnEvent.ManagerType.User, (int)UserContainer.FuncType.GetPlayer);
		cnEvent.SendEvent(recevent);
		
		// The player transform is the first element of the GetPlayer reply.
		tOwn = (Transform) recevent[0];
		
		OldPosition = tOwn.position;
		
		ownstatus = ((GameObject) tOwn.gameObject).GetComponent(typeof(cnOwnAvatarStatus)) as cnOwnAvatarStatus;
		status = ((GameObject) tOwn.gameObject).GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		ani = ((GameObject) tOwn.gameObject).GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;
		thirdmove = ((GameObject) tOwn.gameObject).GetComponent(typeof(cnAvatarThirdPersonMove)) as cnAvatarThirdPersonMove;
		baseStatus = ((GameObject) tOwn.gameObject).GetComponent(typeof(Status)) as Status;
		
		username = ((GameObject) tOwn.gameObject).GetComponent(typeof(PrintName)) as PrintName;
		// Hides the name display while aiming; every exit path enables it again.
		username.enabled = false;
		
		guiLauncher = GetComponent(typeof(CnGuiLauncher)) as CnGuiLauncher;
		
		guiLauncher.SetPower(0);
		guiLauncher.Start();
		// If the event's first element is not a trigger, the block below is skipped, leaving cam
		// unset and the rotations zero.
		trigger = (EpLauncherTrigger) recEvent[0];
		
		if (trigger != null) {
			fCurPower = trigger.minPower;
			
			
			Quaternion rot = trigger.transform.rotation;
			StartRotate = rot.eulerAngles;
		
			
			// The start heading is the trigger's rotation plus its initRotate offset.
			StartRotate += trigger.initRotate;
			MaxRotate = trigger.maxRotate;
			
			Logger.Log("MaxRotate  " + MaxRotate);
			Logger.Log("StartRotate  " + StartRotate);
			Logger.Log("trigger " + trigger.initRotate);
			
			
			// Normalizes the yaw; 400 becomes 40 and -30 becomes 330, while exactly 360 stays 360.
			while (StartRotate.y > 360) {
				StartRotate.y -= 360;
			}
			while (StartRotate.y < 0) {
				StartRotate.y += 360;
			}
			
			Logger.Log("StartRotate  " + StartRotate);
			
			CurRotate.x = 0;
			CurRotate.y = 0;
			
			cam = ((GameObject) Camera.main.gameObject).GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
			
			Vector3 st = trigger.transform.position;
			 
			Vector3 vv = new Vector3(st.x, trigger.transform.position.y, trigger.transform.position.z);
			
			// Places the camera at the trigger raised by cam.fHeight.
			vv.y += cam.fHeight;
			
			Camera.main.transform.position = vv;
			
			Logger.Log("start  " + vv);
			
			cam.pCustomControll = CameraUpdate;
			
			// Hides the trigger and avatar during aiming; the exit paths turn them back on.
			Component[] a = ((GameObject) trigger.gameObject).GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer b in a) {
				b.enabled = false;
			}
			
			a = ((GameObject) status.gameObject).GetComponentsInChildren(typeof(Renderer));
			
			foreach (Renderer b in a) {
				b.enabled = false;
			}
			
			
		}
		
	}
	
	
}
