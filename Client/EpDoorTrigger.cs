/*
 * Animates one or two door parts between rest and open poses, driven by the inherited activated
 * flag and timer. Each frame Update moves timer toward 1 when activated or toward 0 when not, at
 * one unit per second, and UpdateDoor places the parts at their rest pose plus an offset scaled by
 * timer. When timer reaches either end the component disables itself, so the door stays still
 * until it is enabled again and firstStep is set true.
 */
using UnityEngine;

public class EpDoorTrigger : EpTrigger
{
	/// <summary>
	/// Slide types move a part 4 local units and Turn types rotate it 90 degrees about local Y. The
	/// plain Slide and One types move both parts the same way, while Horizontal, Vertical and Duel
	/// move them in opposite directions; Closed moves nothing.
	/// </summary>
	public enum OpenType
	{
		Closed				= 0x00,
		SlideLeft			= 0x01,
		SlideRight			= 0x02,
		SlideUp				= 0x03,
		SlideBottom			= 0x04,
		SlideHorizontal		= 0x05,
		SlideVertical		= 0x06,
		TurnFrontOne		= 0x07,
		TurnBackOne			= 0x08,
		TurnFrontDuel		= 0x09,
		TurnBackDuel		= 0x0a
	}

	public OpenType openType = OpenType.Closed;
	public int leftOpenObjectIndex;
	public int rightOpenObjectIndex;

	public Transform leftObject = null;
	public Transform rightObject = null;

	/// <summary>
	/// Rest poses that every offset is added to; they must match the parts' closed placement or the
	/// parts jump on the first step.
	/// </summary>
	public Vector3 leftObjectStartPosition = Vector3.zero;
	public Vector3 rightObjectStartPosition = Vector3.zero;

	public Vector3 leftObjectStartRotation = Vector3.zero;
	public Vector3 rightObjectStartRotation = Vector3.zero;

	void Update()
	{
		if (activated)
		{
			OpenDoor(Time.deltaTime);
		}
		else
		{
			CloseDoor(Time.deltaTime);
		}
	}

	public void OpenDoor(float fTime)
	{
		// Clamping keeps overshoot from a long frame out of the pose and makes the exact
		// comparison with 1.0 below reliable.
		timer += fTime;
		timer = Mathf.Clamp01(timer);
			UpdateDoor();
	
		if (timer == 1.0f)
		{
			// Clearing firstStep stops UpdateDoor from moving the parts, even after re-enabling,
			// until firstStep is set again.
			firstStep = false;
			enabled = false;
		}
	}

	public void CloseDoor(float fTime)
	{
		timer -= fTime;
		timer = Mathf.Clamp01(timer);
			UpdateDoor();

		if (timer == 0.0f)
		{
			firstStep = false;
			enabled = false;
		}
	}

	/// <summary>
	/// Registration runs in Awake, so it happens before any Start.
	/// </summary>
	void Awake()
	{
		// A parent without an EpSynchronizer is skipped.
		if (transform.parent)
		{
			EpSynchronizer _synchronizer = transform.parent.GetComponent( typeof( EpSynchronizer ) ) as EpSynchronizer;
			if( _synchronizer != null )
				_synchronizer.AddEpTrigger( this );
		}
	}

	void UpdateDoor()
	{
		// Without firstStep nothing moves, though OpenDoor and CloseDoor still advance timer.
		if (!firstStep)
			return;

		if (openType == OpenType.SlideLeft)
		{
			if (leftObject)
				leftObject.localPosition = leftObjectStartPosition + new Vector3(-4.0f, 0.0f, 0.0f) * timer;

			if (rightObject) 
				rightObject.localPosition = rightObjectStartPosition + new Vector3(-4.0f, 0.0f, 0.0f) * timer;
		}

		if (openType == OpenType.SlideRight)
		{
			if (leftObject)
				leftObject.localPosition = leftObjectStartPosition + new Vector3(4.0f, 0.0f, 0.0f) * timer;

			if (rightObject)
				rightObject.localPosition = rightObjectStartPosition + new Vector3(4.0f, 0.0f, 0.0f) * timer;
		}

		if (openType == OpenType.SlideUp)
		{
			if (leftObject)
				leftObject.localPosition = leftObjectStartPosition + new Vector3(0.0f, 4.0f, 0.0f) * timer;

			if (rightObject)
				rightObject.localPosition = rightObjectStartPosition + new Vector3(0.0f, 4.0f, 0.0f) * timer;
		}

		if (openType == OpenType.SlideBottom)
		{
			if (leftObject)
				leftObject.localPosition = leftObjectStartPosition + new Vector3(0.0f, -4.0f, 0.0f) * timer;

			if (rightObject)
				rightObject.localPosition = rightObjectStartPosition + new Vector3(0.0f, -4.0f, 0.0f) * timer;
		}

		// Example: at timer 0.5 the left part sits 2 units left of its rest position and the right
		// part 2 units right.
		if (openType == OpenType.SlideHorizontal)
		{
			if (leftObject)
				leftObject.localPosition = leftObjectStartPosition + new Vector3(-4.0f, 0.0f, 0.0f) * timer;

			if (rightObject)
				rightObject.localPosition = rightObjectStartPosition + new Vector3(4.0f, 0.0f, 0.0f) * timer;
		}

		if (openType == OpenType.SlideVertical)
		{
			if (leftObject)
				leftObject.localPosition = leftObjectStartPosition + new Vector3(0.0f, 4.0f, 0.0f) * timer;

			if (rightObject)
				rightObject.localPosition = rightObjectStartPosition + new Vector3(0.0f, -4.0f, 0.0f) * timer;
		}

		// Rotation is rebuilt from the stored Euler start each time, so the part turns from its
		// rest angle, e.g. 45 degrees at timer 0.5.
		if (openType == OpenType.TurnFrontOne)
		{
			if (leftObject)
				leftObject.localRotation = Quaternion.Euler(leftObjectStartRotation + new Vector3(0.0f, 90.0f * timer, 0.0f));

			if (rightObject)
				rightObject.localRotation = Quaternion.Euler(rightObjectStartRotation + new Vector3(0.0f, 90.0f * timer, 0.0f));
		}

		if (openType == OpenType.TurnBackOne)
		{
			if (leftObject)
				leftObject.localRotation = Quaternion.Euler(leftObjectStartRotation + new Vector3(0.0f, -90.0f * timer, 0.0f));

			if (rightObject) 
				rightObject.localRotation = Quaternion.Euler(rightObjectStartRotation + new Vector3(0.0f, -90.0f * timer, 0.0f));
		}

		if (openType == OpenType.TurnFrontDuel)
		{
			if (leftObject)
				leftObject.localRotation = Quaternion.Euler(leftObjectStartRotation + new Vector3(0.0f, 90.0f * timer, 0.0f));

			if (rightObject)
				rightObject.localRotation = Quaternion.Euler(rightObjectStartRotation + new Vector3(0.0f, -90.0f * timer, 0.0f));
		}

		if (openType == OpenType.TurnBackDuel)
		{
			if (leftObject)
				leftObject.localRotation = Quaternion.Euler(leftObjectStartRotation + new Vector3(0.0f, -90.0f * timer, 0.0f));

			if (rightObject)
				rightObject.localRotation = Quaternion.Euler(rightObjectStartRotation + new Vector3(0.0f, 90.0f * timer, 0.0f));
		}
	}
}
