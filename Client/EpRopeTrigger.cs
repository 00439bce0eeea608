/*
 * Measures and samples a rope stored as waypoints linked from head, using their world positions.
 * GetTotalLength sums the segment lengths. GetLengthPosition turns a distance along the rope into
 * a point and a unit direction. GetNearPosition projects a world position onto the first segment
 * that spans it and returns the rope distance to that point.
 */
using UnityEngine;

public class EpRopeTrigger : EpTrigger
{
	public float speed = 10;
	public int waypointCount = 0;
	public int moveType = 2;

	public Waypoint head;
	public Waypoint tail;


	public enum eMove
    {
        eLeft = 0,
        eRight,
        eUpDown
    };

    public float GetTotalLength()
    {
        Waypoint node = head;
        float fLength = 0.0f;

        while (node != null)
        {
            if (node.next != null)
			    fLength += (node.transform.position - node.next.transform.position).magnitude;
            node = node.next;
		}
        return fLength;
    }

    public bool GetLengthPosition(float fCurPos, float fMaxLength, ref Vector3 vRet, ref Vector3 vAngle)
    {
        Waypoint node = head;
        float fLength = 0.0f;
        while (node != null)
        {
            vRet = node.transform.position;

            if (node.next != null)
            {
                Vector3 cur = (node.transform.position - node.next.transform.position);
                fLength = cur.magnitude;
                // Walks the segments, subtracting each length. With segments of 3 and 4 and
                // fCurPos 5, the second segment is reached with 2 left, which gives a point 2
                // units past its start. A negative fCurPos lands behind the head, on the first
                // segment's line.
                if (fCurPos - fLength <= 0.0f)
                {
                    vAngle = (node.next.transform.position - node.transform.position).normalized;
                    vRet = vAngle * fCurPos + node.transform.position;
                    return true;
                }
                else
                    fCurPos -= fLength;

            }
            node = node.next;
        }

        // Distance past the rope's end returns false, with vRet left at the last node.
        return false;
    }

    public bool GetNearPosition(Vector3 vPos, ref Vector3 vDirect, ref Vector3 vOutPos, ref float fLength)
    {
        Waypoint node = head;

        float fDist = float.MaxValue;

        Vector3 vNode1 = Vector3.zero;
        Vector3 vNode2 = Vector3.zero;
        bool bInner = false;

        fLength = 0.0f;
        while (node != null)
        {
            Vector3 cur = node.transform.position - vPos;
            float now = cur.magnitude;
            // fDist stays at MaxValue until a match ends the loop. Every node therefore passes
            // this test, and the first segment containing the projection of vPos is taken, not the
            // nearest one.
            if (fDist > now)
            {
                if (node.next != null)
                {
                    Vector3 cur1 = node.transform.position;
                    Vector3 cur2 = node.next.transform.position;
                    Vector3 cVec1 = vPos - cur1;
                    Vector3 cVec2 = cur2 - cur1;

                    float c1 = Vector3.Dot(cVec1, cVec2);
                    float c2 = Vector3.Dot(cVec2, cVec2);

                    if (c1 >= 0 && c1 <= c2)
                    {
                        fDist = now;
                        vNode1 = cur1;
                        vNode2 = cur2;
                        bInner = true;
                        break;
                    }
                    // Only segments passed over add to fLength, so it ends as the rope distance to
                    // the chosen segment's start.
                    fLength += (cur2 - cur1).magnitude;
                }
            }

            node = node.next;
        }

        if (bInner == false)
            return false;

        vDirect = (vNode2 - vNode1).normalized;

        Vector3 cVec = vPos - vNode1;
        Vector3 cUseful = vNode2 - vNode1;

        float dot1 = Vector3.Dot(cVec, cUseful);
        float dot2 = Vector3.Dot(cUseful, cUseful);

        // The chosen segment met 0 <= c1 <= c2, so this branch means vPos projects exactly onto a
        // node. It counts only within 1 unit of that node.
        if (dot1 <= 0.0f)
        {
            float t = cVec.magnitude;
            if (t < 1.0f)
            {
                vOutPos = vNode1;
                Logger.Log("@@@@ Prev Rope Crush point Check!" + vOutPos);
                return true;
            }
        }
        else if (dot1 < dot2)
        {
            // For example, with segment (0,0,0) to (10,0,0) and vPos (4,3,0), fDot is 4, vOutPos
            // is (4,0,0) and fLength grows by 4.
            Vector3 cCheck = vPos - vNode1;
            float fDot = Vector3.Dot(cCheck, vDirect);
            fDot = Mathf.Abs(fDot);

            vOutPos = fDot * vDirect + vNode1;
            fLength += (vOutPos - vNode1).magnitude;
			return true;
        }
        else if (dot1 >= dot2)
        {
            Vector3 cVec2 = vPos - vNode2;
            float t = cVec2.magnitude;
            if (t < 1.0f)
            {
                vOutPos = vNode2;
                fLength += (vOutPos - vNode1).magnitude;
	            Logger.Log("@@@@Next Rope Crush point Check!" + vOutPos);
                return true;
            }
        }
        
        return false;
    }
}
