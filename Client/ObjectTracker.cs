/*
 * Holds only a GUISkin, set in the Unity inspector.
 */
using UnityEngine;

public class ObjectTracker : MonoBehaviour
{
	public GUISkin skin;
}
