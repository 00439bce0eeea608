/*
 * Moves a platform rigidbody between from and to, along a half circle per leg, with a spin, or
 * around a linked waypoint loop, as chosen by moveType. Start records the placed pose and starts a
 * coroutine that registers with the parent's synchronizer, finds an optional target trigger, and
 * checks the player's distance every two seconds to decide whether positions are written. Update
 * advances the shared timer each frame through MovePath, or through MoveToTo and MoveToFrom, which
 * hand over to each other at the ends. It then copies the pose onto the target trigger.
 */
using System.Collections;
using UnityEngine;

public class EpPlatformTrigger : EpTrigger
{
    public enum MoveType
    {
        Line = 0,
        xCurve,
        zCurve,
        yCurve,
        xRotate,
        zRotate,
        xRotate_Move,
        zRotate_Move,
        Line_Path,
        xRotate_Path,
        zRotate_Path
    };

    /// <summary>
    /// Offsets in the platform's local frame. Their difference, rotated by the start rotation, is
    /// the travel vector, and their distance is the travel length.
    /// </summary>
    public Vector3 from;
    Vector3 worldFrom;
    public Vector3 to;
    Vector3 worldTo;

    /// <summary>
    /// Each leg runs the timer from 0 to 1, so velocity 0.5 takes two seconds per leg.
    /// </summary>
    public float velocity = 1.0f;
    public float spinvelocity = 0.1f;

    public MoveType moveType = MoveType.Line;

    /// <summary>
    /// Pose captured in Start. Offsets and spins are built on these rather than on the current
    /// transform.
    /// </summary>
    Vector3 initialPosition;
    Quaternion initialRotation;

    Vector3 center;

    public EpTrigger targetElementTrigger;
    public int targetElementId;

    public int waypointCount = 0;
    public Waypoint head;
    public Waypoint tail;

    /// <summary>
    /// Used as the curve diameter and to widen the update range. A Line platform stays inactive
    /// when this is near zero.
    /// </summary>
    float moveLength = 0.0f;

    Transform playerTransform = null;
    /// <summary>
    /// Shared by every platform and set through SetPlayer. The coroutine waits until it is
    /// non-null.
    /// </summary>
    static Transform Player = null;

    static int updateTransformDistance = 80;

    bool bInitPosition = false;
    public static void SetPlayer(Transform tr)
    {
        Player = tr;
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        updateTransformPosition = true;
        bInitPosition = true;
        
        initialPosition = transform.position;
        initialRotation = transform.rotation;

        center = (to - from) * 0.5f;

        moveLength = Vector3.Distance(to, from);

        // Travel vector in world orientation. For example, from (0,0,0) to (0,4,0) with no start
        // rotation gives (0,4,0), which the linear types scale by the eased t0.
        Vector3 vDir = to - from;
        worldTo = initialRotation * vDir;

        // Only a Line platform shorter than 0.01 is switched off, and it never starts the
        // coroutine.
        if (moveLength < 0.01f && moveType == MoveType.Line)
            activated = false;
        else
            StartCoroutine("LocatePlayerCharacter");
    }

    IEnumerator LocatePlayerCharacter()
    {
        if (transform.parent)
	    {
            // A parent without an EpSynchronizer is skipped.
            EpSynchronizer synchronizer = transform.parent.GetComponent(typeof(EpSynchronizer)) as EpSynchronizer;
            if (synchronizer != null && !synchronizer.CheckEpTrigger(this))
                synchronizer.AddEpTrigger(this);
        }


        // Takes the first EpTrigger whose objectId matches. Zero means no target.
        if (targetElementId != 0)
        {
            Object[] trArray = Object.FindObjectsOfType(typeof(EpTrigger));
            foreach (EpTrigger tr in trArray)
            {
                if (tr.objectId == targetElementId)
                {
                    targetElementTrigger = tr;
                    break;
                }
            }
        }

        // Polls once a second until SetPlayer has supplied a transform.
        while (Player == null)
        {
            yield return new WaitForSeconds(1.0f);
        }

        playerTransform = Player;
        // A destroyed component compares equal to null in Unity, which ends the loop.
        while (this != null)
        {
            if (playerTransform != null)
            {
                // Positions are written only within the smaller of the cull distance and 80, plus
                // moveLength. For example, cull 60 and moveLength 10 give 70.
                updateTransformPosition = Vector3.Distance(transform.position, playerTransform.position)
											< Mathf.Min(cnOption.graphicOption.GetDefaultObjectCull(), updateTransformDistance) + moveLength;
            }
            else
            {
                playerTransform = Player;
            }

            yield return new WaitForSeconds(2.0f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!activated)
            return;

        // Path types loop one way around the waypoints. The others alternate a forward and a
        // return leg, chosen by firstStep.
        if (moveType == MoveType.Line_Path || moveType == MoveType.xRotate_Path || moveType == MoveType.zRotate_Path)
            MovePath(Time.deltaTime);
        else
        {
            if (firstStep)
                MoveToTo(Time.deltaTime);
            else
                MoveToFrom(Time.deltaTime);
        }

        // Runs after the move so that the target follows the platform's transform.
        if (targetElementTrigger)
        {
            targetElementTrigger.transform.position = transform.position;
            targetElementTrigger.transform.rotation = transform.rotation;
        }
    }

    /// <summary>
    /// Follows next links idx times from head, so the list must hold at least idx + 1 nodes.
    /// </summary>
    Waypoint GetWayPoint(int idx)
    {
        Waypoint node = head;
        for (int i = 0; i < idx; i++)
            node = node.next;
        return node;
    }

    Vector3 GetLerpPosition(float fTime)
    {
        // Each segment gets an equal share of the 0 to 1 timer. With 4 waypoints and fTime 0.6,
        // the share is 0.25, idxStart is 2 and fRate is 0.4, so the result lies 40% of the way
        // from waypoint 2 to waypoint 3.
        float pathLength = 1.0f / waypointCount;
        int idxStart = (int)(fTime / pathLength);
        float fRate = (fTime - pathLength * idxStart) / pathLength;

        Waypoint start = GetWayPoint(idxStart);
        Vector3 dir = start.point;

        if (start.next)
            dir = dir * (1.0f - fRate) + start.next.point * fRate;

        return dir;
    }

    public void MovePath(float fTime)
    {
        if (!bInitPosition)
            return;
        // The timer wraps instead of reversing, so the loop repeats in one direction. For example,
        // 0.98 plus 0.05 becomes 0.03.
        timer += fTime * velocity;
        if (timer > 1.0f)
        {
            timer--;
        }

        // The timer keeps advancing while out of range, so a returning platform jumps to its
        // current phase.
        if (!updateTransformPosition)
            return;

        if (moveType == MoveType.xRotate_Path)
        {
            // The angle is timer times 360 degrees times spinvelocity.
            float t = timer * 2.0f;
            float angle = t * Mathf.PI * Mathf.Rad2Deg * spinvelocity;
            transform.rotation = initialRotation * Quaternion.Euler(angle, 0.0f, 0.0f);
        }
        else if (moveType == MoveType.zRotate_Path)
        {
            float t = timer * 2.0f;
            float angle = t * Mathf.PI * Mathf.Rad2Deg * spinvelocity;
            transform.rotation = initialRotation * Quaternion.Euler(0.0f, 0.0f, angle);
        }

        Vector3 dir = GetLerpPosition(timer);

    
        worldTo = initialRotation * (dir * transform.localScale.x);

        Vector3 pos = initialPosition + worldTo;

        rigidbody.MovePosition(pos);
    }

    public void MoveToTo(float fTime)
    {
        if (!bInitPosition)
            return;
        timer += fTime * velocity;
        // Overshoot past 1 is reflected onto the return leg, so 1.05 becomes 0.95. MoveToFrom with
        // zero time places the platform in the same frame.
        if (timer >= 1.0f)
        {
            timer = 2.0f - timer;
            firstStep = false;
            MoveToFrom(0.0f);
            return;
        }

        if (!updateTransformPosition)
            return;

        // Rotate types without _Move keep this position, so only their rotation changes.
        Vector3 dir = transform.position;
        
        if (moveType == MoveType.xCurve)
        {
			dir.x = 0.0f;
            // The angle runs from 90 to 270 degrees. At timer 0 the point is (0,1,0), at 0.5 it is
            // (0,0,-1) and at 1 it is (0,-1,0), each times the radius and shifted by center: a
            // half circle in the local y-z plane.
            dir.y = Mathf.Sin(timer * Mathf.PI + Mathf.PI * 0.5f);
            dir.z = Mathf.Cos(timer * Mathf.PI + Mathf.PI * 0.5f);

            float radius = moveLength * 0.5f;
            dir *= radius;
            dir += center;
            dir = initialRotation * (dir * transform.localScale.x) + initialPosition;
        }
        else if (moveType == MoveType.yCurve)
        {
            dir.y = 0.0f;
            dir.x = Mathf.Sin(timer * Mathf.PI + Mathf.PI * 0.5f);
            dir.z = Mathf.Cos(timer * Mathf.PI + Mathf.PI * 0.5f);

            float radius = moveLength * 0.5f;
            dir *= radius;
            dir += center;
            dir = initialRotation * (dir * transform.localScale.x) + initialPosition;
        }
        else if (moveType == MoveType.zCurve)
        {
            dir.z = 0.0f;
            dir.x = Mathf.Sin(timer * Mathf.PI + Mathf.PI * 0.5f);
            dir.y = Mathf.Cos(timer * Mathf.PI + Mathf.PI * 0.5f);

            float radius = moveLength * 0.5f;
            dir *= radius;
            dir += center;
            dir = initialRotation * (dir * transform.localScale.x) + initialPosition;
        }
        else if (moveType == MoveType.xRotate || moveType == MoveType.xRotate_Move)
        {
            // Eased progress. Timer 0.25 gives 0.1 and 0.75 gives 0.9, and the clamp keeps the
            // result within 0 to 1.
            float t0 = Mathf.Max(0.0f, Mathf.Min(1.0f, timer - Mathf.Sin(timer * 2 * Mathf.PI) * 0.15f));
            // The spin in degrees is t0 times 180 times spinvelocity, so the default 0.1 gives 18
            // degrees at timer 1.
            float angle = t0 * Mathf.PI * Mathf.Rad2Deg * spinvelocity;
            transform.rotation = initialRotation * Quaternion.Euler(angle, 0.0f, 0.0f);
            if (moveType == MoveType.xRotate_Move)
            {
                dir.x = initialPosition.x + worldTo.x * t0;
                dir.y = initialPosition.y + worldTo.y * t0;
                dir.z = initialPosition.z + worldTo.z * t0;
            }
        }
        else if (moveType == MoveType.zRotate || moveType == MoveType.zRotate_Move)
        {
            float t0 = Mathf.Max(0.0f, Mathf.Min(1.0f, timer - Mathf.Sin(timer * 2 * Mathf.PI) * 0.15f));
            float angle = t0 * Mathf.PI * Mathf.Rad2Deg * spinvelocity;
            transform.rotation = initialRotation * Quaternion.Euler(0.0f, 0.0f, angle);
            if (moveType == MoveType.zRotate_Move)
            {
                dir.x = initialPosition.x + worldTo.x * t0;
                dir.y = initialPosition.y + worldTo.y * t0;
                dir.z = initialPosition.z + worldTo.z * t0;
            }
        }
		else
        {
            float t0 = Mathf.Max(0.0f, Mathf.Min(1.0f, timer - Mathf.Sin(timer * 2 * Mathf.PI) * 0.15f));
            dir.x = initialPosition.x + worldTo.x * t0;
            dir.y = initialPosition.y + worldTo.y * t0;
            dir.z = initialPosition.z + worldTo.z * t0;
        }
        rigidbody.MovePosition(dir);
    }

    public void MoveToFrom(float fTime)
    {
        if (!bInitPosition)
            return;
        timer -= fTime * velocity;
        if (timer <= 0.0f)
        {
            // Undershoot below 0 reflects onto the forward leg, so -0.03 becomes 0.03.
            timer = -timer;
            firstStep = true;
            MoveToTo(0.0f);
            return;
        }

        if (!updateTransformPosition)
            return;

        Vector3 dir = transform.position;

        if (moveType == MoveType.xCurve)
        {
            dir.x = 0.0f;
            // The angle now runs from 450 down to 270 degrees, so timer 0.5 gives (0,0,1) times
            // the radius. The return leg traces the other half of the circle.
            dir.y = Mathf.Sin((2 * Mathf.PI) - timer * Mathf.PI + Mathf.PI * 0.5f);
            dir.z = Mathf.Cos((2 * Mathf.PI) - timer * Mathf.PI + Mathf.PI * 0.5f);

            float radius = moveLength * 0.5f;
            dir *= radius;
            dir += center;
            dir = initialRotation * (dir * transform.localScale.x) + initialPosition;
        }
        else if (moveType == MoveType.yCurve)
        {
            dir.y = 0.0f;
            dir.x = Mathf.Sin((2 * Mathf.PI) - timer * Mathf.PI + Mathf.PI * 0.5f);
            dir.z = Mathf.Cos((2 * Mathf.PI) - timer * Mathf.PI + Mathf.PI * 0.5f);

            float radius = moveLength * 0.5f;
            dir *= radius;
            dir += center;
            dir = initialRotation * (dir * transform.localScale.x) + initialPosition;
        }
        else if (moveType == MoveType.zCurve)
        {
            dir.z = 0.0f;
            dir.x = Mathf.Sin((2 * Mathf.PI) - timer * Mathf.PI + Mathf.PI * 0.5f);
            dir.y = Mathf.Cos((2 * Mathf.PI) - timer * Mathf.PI + Mathf.PI * 0.5f);

            float radius = moveLength * 0.5f;
            dir *= radius;
            dir += center;
            dir = initialRotation * (dir * transform.localScale.x) + initialPosition;
        }
        else if (moveType == MoveType.xRotate || moveType == MoveType.xRotate_Move)
        {
            float t0 = Mathf.Max(0.0f, Mathf.Min(1.0f, timer - Mathf.Sin(timer * 2 * Mathf.PI) * 0.15f));
            // The angle is negated on the return leg, giving -18 degrees at timer 1 with the
            // default spinvelocity.
            float angle = -t0 * Mathf.PI * Mathf.Rad2Deg * spinvelocity;
            transform.rotation = initialRotation * Quaternion.Euler(angle, 0.0f, 0.0f);
            if (moveType == MoveType.xRotate_Move)
            {
                dir.x = initialPosition.x + worldTo.x * t0;
                dir.y = initialPosition.y + worldTo.y * t0;
                dir.z = initialPosition.z + worldTo.z * t0;
            }
        }
        else if (moveType == MoveType.zRotate || moveType == MoveType.zRotate_Move)
        {
            float t0 = Mathf.Max(0.0f, Mathf.Min(1.0f, timer - Mathf.Sin(timer * 2 * Mathf.PI) * 0.15f));
            float angle = -t0 * Mathf.PI * Mathf.Rad2Deg * spinvelocity;
            transform.rotation = initialRotation * Quaternion.Euler(0.0f, 0.0f, angle);
            if (moveType == MoveType.zRotate_Move)
            {
                dir.x = initialPosition.x + worldTo.x * t0;
                dir.y = initialPosition.y + worldTo.y * t0;
                dir.z = initialPosition.z + worldTo.z * t0;
            }
        }
		else
        {
            float t0 = Mathf.Max(0.0f, Mathf.Min(1.0f, timer - Mathf.Sin(timer * 2 * Mathf.PI) * 0.15f));
            dir.x = initialPosition.x + worldTo.x * t0;
            dir.y = initialPosition.y + worldTo.y * t0;
            dir.z = initialPosition.z + worldTo.z * t0;
        }
        rigidbody.MovePosition(dir);
    }
}
