/*
 * Component that only stores two serialized int arrays, transformIndicesM and transformIndicesF.
 */
using UnityEngine;

public class ActorWearIndexTable : MonoBehaviour {
	public int[] transformIndicesM;
	public int[] transformIndicesF;
}
