/*
 * Keeps a camera at Distance from an avatar along direction, facing the avatar and then raised by
 * fHeight. SetAvatar places it once using the avatar's own rotation; Update repositions it every
 * frame by vAngle while an avatar is set.
 */
using UnityEngine;

public class cnSimpleCharRenderCamera : MonoBehaviour
{
    Transform Avatar;
    public Vector3 vAngle;
    public float Distance;
    public float fHeight;
    public float fRenderInterval;
    float  fRenderTime;
    public Vector3 direction;

	public void SetAvatar( Transform tr )
	{
        Avatar = tr;

        if (tr != null)
        {
            Vector3 vector = Avatar.position + Avatar.rotation * direction * Distance;
            transform.position = vector;
            transform.LookAt(Avatar);
            // The height is added after LookAt, so the camera is lifted without being re-aimed.
            vector = transform.position;
            vector.y += fHeight;
            transform.position = vector;
            Logger.Log("kvec x: " + vector.x + " y: " + vector.y + " z: " + vector.z);
        }
	}

    void Awake()
    {
        fRenderTime = Time.time;
    }

	// Use this for initialization
	void Start ()
    {
		camera.fov = 45;
    }

	// Update is called once per frame
	void Update ()
    {
        if (Avatar == null)
        {
            return;
        }

        // Update uses the fixed vAngle, not the avatar's rotation, so the view does not turn with
        // the avatar; for example, direction (0, 0, 1), Distance 3 and vAngle (0, 90, 0) put the
        // camera 3 units along +x from the avatar.
        Vector3 vector = Avatar.position + Quaternion.Euler (vAngle) * direction * Distance;
        transform.position = vector;
        transform.LookAt(Avatar);
        vector = transform.position;
        vector.y += fHeight;
        transform.position = vector;
	}
}
