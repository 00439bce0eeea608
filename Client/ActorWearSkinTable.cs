/*
 * Component that only stores a serialized array of SkinnedMeshRenderer references.
 */
using UnityEngine;

public class ActorWearSkinTable : MonoBehaviour {
	public SkinnedMeshRenderer[] skins;
}
