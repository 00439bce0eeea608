/*
 * Loads numbered EP element prefabs and shows a small GUI that respawns the chosen one at this
 * object's position and rotation.
 */
using UnityEngine;
using System;

public class EPController : MonoBehaviour
{
    GameObject prefab = null;
    int selection = 295;

	public static GameObject LoadEPElementPrefab(int index)
	{
		return Resources.LoadAssetAtPath( "Assets/_BuildProducts/Prefabs/EPs/EPElements/epe["+index+"].prefab" , typeof(GameObject) ) as GameObject;
	}

    public static GameObject InstantiateEPELement(int index, Vector3 _position, Quaternion _rotation)
    {
		// Returns null instead of instantiating when AssetLoader.Load yields no GameObject.
		GameObject _prefab = ( AssetLoader.Load( "Prefabs/EPs/EPElements/epe["+index+"].prefab" , typeof(GameObject) ) ) as GameObject;
        if (_prefab != null)
            return Instantiate(_prefab, _position, _rotation) as GameObject;
        else
            return null;
    }

    void OnGUI()
    {
        // The "0" prefix turns an empty field into 0 and keeps digits intact, e.g. "12" becomes
        // "012", then 12; letters make Convert throw.
        selection = Convert.ToInt32("0" + GUI.TextField(new Rect(0, 25, 200, 20), "" + selection));
        if (GUI.Button(new Rect(200, 25, 200, 20), "Emit Again"))
        {
            // Only the last spawned instance is tracked, so it is destroyed before the next one is
            // made.
            if (prefab != null)
                DestroyImmediate(prefab);

            prefab = InstantiateEPELement(selection, transform.position, transform.rotation);
        }
    }
}
