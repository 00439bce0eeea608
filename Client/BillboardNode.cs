/*
 * Each LateUpdate turns the object to a rotation taken from Camera.main. The first node to run in
 * a frame recomputes the two shared static rotations, and the other nodes reuse them. Camera mode
 * copies the camera's rotation turned half round, and Up mode keeps only the camera's horizontal
 * heading.
 */
using UnityEngine;


public class BillboardNode : MonoBehaviour
{
	public enum BillboardMode
	{
		Camera,
		Up,
		RigidCamera,
		Center,
		RigidCenter
	}

	static Quaternion cameraRotation = new Quaternion();
	static Quaternion upRotation= new Quaternion();

	static int lastFrameCount = -1;

	public BillboardNode.BillboardMode mode = BillboardMode.Camera;

	void Start()
	{
		if (Camera.main == null)
			enabled = false;
	}

	void UpdateRotations()
	{
		if (Camera.main)
		{
			cameraRotation = Camera.main.transform.rotation * Quaternion.Euler(0, 180, 0);

			Vector3 forward = Camera.main.transform.forward;
			forward.y = 0;
			// A camera looking straight down has no horizontal heading, so the previous upRotation
			// is kept.
			if (forward.sqrMagnitude > float.Epsilon)
				upRotation = Quaternion.LookRotation(forward) * Quaternion.Euler(0, 180, 0);
		}

		lastFrameCount = Time.frameCount;
	}

	void LateUpdate()
	{
		if (lastFrameCount != Time.frameCount)
			UpdateRotations();

		switch (mode)
		{
			case BillboardMode.Camera:
				transform.rotation = cameraRotation;
				break;

			case BillboardMode.Up:
				transform.rotation = upRotation;
				break;
		}
	}
}
