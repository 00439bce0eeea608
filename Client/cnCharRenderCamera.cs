/*
 * Each late frame, places this camera Distance units from the avatar, or from the TargetName child
 * of its model, along the avatar's rotation turned by vAngle. It then aims at that point and
 * raises itself by fHeight.
 */
using UnityEngine;

public class cnCharRenderCamera : MonoBehaviour {
	
	private Transform Avatar;
	public string TargetName;
	public Vector3 vAngle=Vector3.zero;
	
	private Transform pTarget;
	
	public float Distance=10;
	public float fHeight=1;
	
	public void SetAvatar( Transform tr )
	{
		Avatar=tr;
		cnAvatarStatus st=Avatar.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		if( st ){
			Transform model=st.Model;
			// If the child isn't found, pTarget stays null and the avatar itself is used.
			pTarget=model.Find(TargetName);
		}
	}
		
	void OnEnable()
	{
		camera.enabled=false;
	}
		
	void Awake () {
	
	}
	
	void LateUpdate () {
		
		if( Avatar==null ){
			return;
		}
		
		Vector3 p;
		
		if( pTarget ){
			p=pTarget.position + Avatar.rotation * Quaternion.Euler(vAngle) * Vector3.forward * Distance;

		}else{
			p=Avatar.position + Avatar.rotation * Quaternion.Euler(vAngle) * Vector3.forward * Distance;
		}
		
		transform.position=p;
		if( pTarget ){
			transform.LookAt( pTarget );
		}else{
			transform.LookAt( Avatar );
		}
		// The height is added after LookAt, so the camera keeps its earlier aim rather than
		// re-aiming from the raised spot.
		p=transform.position;
		p.y+=fHeight;
		
		transform.position=p;	
		
	}
}
