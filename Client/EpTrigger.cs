/*
 * Base behaviour for EP map elements that holds the element type, the ids, and the switched and
 * activated flags. Player collisions and use requests become SendMessage calls on the player
 * object, chosen by triggerType, and several branches cast this to the subclass matching that
 * type. Switches drive their target element through Active and Deactive, and rings show or hide
 * their whole object. InitFlag and InitTime restore state from server flags and the accumulated
 * time.
 */
using UnityEngine;

[System.Serializable]
public class EpTrigger : MonoBehaviour {
	public enum TriggerType{
		None,
		Slope,
		Zipline,
		Launcher,
		Platform,
		Jumppad,
		Door,
		Trap,
		Switch,
		Ecom,
		Xcom,
		Ring,
		Rope,
		Belt,
		MaxEpType
	};
	
	public TriggerType triggerType;
	public Vector3 startPosition;
	
	public int objectId = -1;
	public int serverId = -1;
	public int cneId = -1;
	
	protected bool switchedOn = false;
	
	public float radius;
	
	protected bool updateTransformPosition = true;
	
	protected bool firstStep = true;
	
	/// <summary>
	/// Phase of a platform's motion; InitTime sets it and Active resets it to 0.
	/// </summary>
	protected float timer = 0;
	
	protected bool activated = true;
	
	protected void UseTriggerEnter(Collider hit){
		// Slopes report entering their head waypoint; every other type registers itself for user
		// interaction.
		if (hit.gameObject.tag == "Player") {
			if( triggerType == TriggerType.Slope)
				hit.gameObject.SendMessage ("EnteredSlopeHeadWaypoint", this);
			else
				hit.gameObject.SendMessage ("RegisterForUserInteraction", this);
		}
	}
	
	protected void UseTriggerExit(Collider hit){
		if (hit.gameObject.tag == "Player"){
			hit.gameObject.SendMessage ("UnregisterForUserInteraction", this);
		}
	}
	
	public bool Use(GameObject go){
		if( activated ){
			// A switch that is off and has a target tells the player and returns SwitchOn's
			// result; ziplines and launchers only message the player and return false.
			if( triggerType == TriggerType.Switch && !switchedOn && ((EpSwitchTrigger)this).targetElementTrigger != null){
				if( go.tag == "Player" ){
					go.SendMessage("SwitchOn", this);
				}
				return SwitchOn();
			}
			
			if( triggerType == TriggerType.Zipline && go.tag == "Player" ){
				go.SendMessage("UseEp", this);
			}
			
			if( triggerType == TriggerType.Launcher && go.tag == "Player" ){
				Logger.Log("Using Launcher");
				go.SendMessage("UseEp", this);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Contact-driven use: jumppads pass their addPower to the player, and rings are reported and
	/// then deactivated, so a ring fires once until Active restores it.
	/// </summary>
	protected bool CrashUse(GameObject go){
		if( activated ){
			if( triggerType == TriggerType.Jumppad && go.tag == "Player" ){
				float addPower = ((EpJumppadTrigger)this).addPower;
				go.SendMessage("InsideJumppadRange", addPower);
			}
			
			if( triggerType == TriggerType.Ring && go.tag == "Player" ){
				go.SendMessage("UseRing", this);
				Deactive();
			}
		}
		return false;
	}
	
	public bool SwitchOff(){
		if( triggerType == TriggerType.Switch ){
			// The switch moves up 0.5 only when it was on, and SwitchOn moves it down 0.5 only
			// when it was off, so repeated calls do not drift its position.
			if( switchedOn ){
				Vector3 vec = transform.position;
				vec.y += 0.5f;
				transform.position = vec;
			}
						
			switchedOn = false;

			if( ((EpSwitchTrigger)this).targetElementTrigger ){
				Logger.Log("@@@ switch off!");
				return ((EpSwitchTrigger)this).targetElementTrigger.Deactive();
			}
		}
		
		return false;
	}
	
	public bool SwitchOn(){
		if( triggerType == TriggerType.Switch ){
			if( !switchedOn ){
				Vector3 vec = transform.position;
				vec.y -= 0.5f;
				transform.position = vec;
			}
			switchedOn = true;
			
			if( ((EpSwitchTrigger)this).targetElementTrigger ){
				Logger.Log("@@@ switch on!");
				return ((EpSwitchTrigger)this).targetElementTrigger.Active();
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns true only when the state actually changes; re-activation also resets firstStep and
	/// timer.
	/// </summary>
	public bool Active(){
		if( triggerType == TriggerType.Ring ){
			gameObject.SetActiveRecursively(true);
			gameObject.active = true;
		}
		
		if( !activated ){
			enabled = true;
			activated = true;
			firstStep = true;
			timer = 0;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Mirrors Active but leaves timer unchanged.
	/// </summary>
	public bool Deactive(){
		if( triggerType == TriggerType.Ring ){
			gameObject.SetActiveRecursively(false);
			gameObject.active = false;
		}
		
		if( activated ){
			enabled = true;
			activated = false;
			firstStep = true;
			return true;
		}
		
		return false;
	}
		
	public void InitFlag( bool bSwitch, bool bActive, ulong uiAccumTime){
		// Flags are set first because InitTime reads activated for doors.
		switchedOn = bSwitch;
		activated = bActive;
		
		// 이 Trigger가 켜져있나 꺼져있나 체크하는 flag를 세팅.
		if( triggerType == TriggerType.Switch && ((EpSwitchTrigger)this).targetElementTrigger ){
			((EpSwitchTrigger)this).CheckSwitch();
		}
		
		InitTime(uiAccumTime);
	}
	
	public void InitTime(ulong uiAccumTime){
		if( !updateTransformPosition )
			return;
		
		if( triggerType == TriggerType.Platform ){
			// Calculate timer sec.
			EpPlatformTrigger ept = this as EpPlatformTrigger;
			// One round trip in milliseconds: velocity 0.5 gives 2000/0.5 + 0.05, truncated to
			// 4000. The accumulated time is reduced modulo this, so 9000 leaves 1000 and timer =
			// 0.5 × 1.0 = 0.5, on the outward leg.
			ulong u32TrackTime = (ulong)((2000f/ept.velocity)+0.05f);
			
			ulong u32MultipleTime = (ulong)( uiAccumTime / (ulong)u32TrackTime);
			uiAccumTime -= (ulong)(u32MultipleTime * u32TrackTime);
			
			float fMilliTime = (float)uiAccumTime;
			timer = ept.velocity * (fMilliTime/1000f);
			
			// Path platforms skip leg folding and call MovePath with 0.
			if(ept.moveType == EpPlatformTrigger.MoveType.Line_Path
			|| ept.moveType == EpPlatformTrigger.MoveType.xRotate_Path
			|| ept.moveType == EpPlatformTrigger.MoveType.zRotate_Path){
				firstStep = true;
				ept.MovePath(0f);
				return;
			}
			
			// timer runs from 0 to 2 over a round trip. From 1 upward it is on the return leg and
			// gets folded back, so 1.5 becomes 0.5 with firstStep false.
			if( timer < 1f){
				firstStep = true;
				ept.MoveToTo(0f);
			}
			else{
				timer = 2f - timer;
				firstStep = false;
				ept.MoveToFrom(0f);
			}
		}
		else if( triggerType == TriggerType.Door ){
			EpDoorTrigger ept = this as EpDoorTrigger;
			// Doors are set open or closed to match activated.
			if( activated ){
				ept.OpenDoor(1f);
			}
			else{
				ept.CloseDoor(1f);
			}
		}
	}
}
