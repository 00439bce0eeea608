/*
 * Serializable asset holding environment sounds, each a world position and a file name.
 */
using UnityEngine;
using System;

[Serializable]
public class EvSound {
	public Vector3 Position;
	public string FileName;
}

[Serializable]
public class EnviroSoundScript : ScriptableObject {
	public EvSound[] EvSoundArray;
}
