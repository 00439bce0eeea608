/*
 * Loads effect and particle prefabs by index from fixed resource folders and clones them at a
 * given pose, but only when the graphics option's particle level reaches the requested priority.
 * The overloads without a priority pass 0. Preloading stores one asset bundle request per index in
 * a static table that callers poll. As a component, it also draws a small on-screen picker that
 * steps through effect indices and respawns the chosen effect at its own transform.
 */
using System;
using UnityEngine;

public class EffectController : MonoBehaviour
{
	private	const	string	 	baseEffectScriptPath	 	= "Prefabs/Particle/EffectScripts/";
	private	const	string	 	baseParticleSystemPath	 	= "Prefabs/Particle/ParticleSystems/";
	public  static  float       currentParticleCount = 0;
	private         GameObject  prefab;
	private         int         selection                = 31;
	
	/// <summary>
	/// Priority is a threshold: with iParticleEffect at 2, priority 2 passes and priority 3 is
	/// refused.
	/// </summary>
	public static bool AllowParticleEffect(int priority)
	{
		return cnOption.graphicOption.iParticleEffect >= priority;
	}
	
	public static GameObject LoadEffectPrefab(int index)
	{
		return Resources.LoadAssetAtPath("Assets/_BuildProducts/Prefabs/Particle/EffectScripts/ES["+index+"].prefab", typeof (GameObject)) as GameObject;
	}
	
	public static GameObject InstantiateEffect(int index, Vector3 _position, Quaternion _rotation)
	{
		return InstantiateEffect(index, _position, _rotation, 0); 
	}
	
	
	public static GameObject InstantiateEffectPriority(int index, Vector3 _position, Quaternion _rotation, int priority)
	{
		return InstantiateEffect(index, _position, _rotation, priority); 
	}
	
	public static AssetBundleRequest PreloadEffect(int index)
	{
		return AssetLoader.RequestPreload(baseEffectScriptPath+"ES["+index+"].prefab", typeof (GameObject)); 
	}

	// Preloads kept by effect index, so a caller can wait for its own.
	private static System.Collections.Hashtable ms_Preloads = new System.Collections.Hashtable();

	public static void PreloadEffectById(int index)
	{
		// A second preload of the same index replaces the earlier request in the table.
		ms_Preloads[index] = PreloadEffect(index);
	}

	public static bool IsPreloadFinishedById(int index)
	{
		AssetBundleRequest request = ms_Preloads[index] as AssetBundleRequest;
		// An index that was never preloaded reads back null and so counts as finished, as does a
		// null request.
		return request == null || request.isDone;
	}
	
	public static GameObject InstantiateEffect(int index, Vector3 _position, Quaternion _rotation, int priority)
	{
		GameObject res = AssetLoader.RequestImmediateLoad(baseEffectScriptPath+"ES["+index+"].prefab", typeof (GameObject)) as GameObject; 
		// A missing asset and a refused priority both give null, so callers must check the result.
		if (res != null && AllowParticleEffect(priority))
		{
			EffectEmitterController effect = res.GetComponent(typeof (EffectEmitterController)) as EffectEmitterController;
			if (effect)
			{
				// Priority is written on the loaded prefab before cloning, so the clone carries
				// the same value.
				effect.priority = priority;
			}
			return (GameObject)GameObject.Instantiate (res, _position, _rotation) as GameObject;
		} 
		return null;
	}
	

	public static GameObject InstantiateParticle(int index, Vector3 _position, Quaternion _rotation)
	{
		return InstantiateParticle(index, _position, _rotation, 0); 
	}	

	
	public static GameObject InstantiateParticle(int index, Vector3 _position, Quaternion _rotation, int priority)
	{
		GameObject res = AssetLoader.RequestImmediateLoad(baseParticleSystemPath+"PS["+index+"].prefab", typeof (GameObject)) as GameObject; 
		if (res != null && AllowParticleEffect(priority))
		{
			return (GameObject)GameObject.Instantiate (res, _position, _rotation) as GameObject;
		} 
		return null;
	}
	

	void OnGUI()
	{
		// The leading zero lets an empty field parse as 0, and typing 31 gives "031", which is 31.
		selection = Convert.ToInt32("0"+GUI.TextField (new Rect (0, 0, 200, 20), ""+selection));
		if (GUI.Button (new Rect (600, 0, 200, 20), "Emit Next")) 
		{
			selection++;
			if (prefab != null)
			{
				// The previous clone is removed before the next spawn, so the picker keeps at most
				// one clone of its own alive.
				DestroyImmediate (prefab);
			}
			prefab = InstantiateEffect (selection, transform.position, transform.rotation); 
		}
		
		if (GUI.Button (new Rect (400, 0, 200, 20), "Emit Last")) 
		{
			selection--;
			if (prefab != null)
			{
				DestroyImmediate (prefab);
			}
			prefab = InstantiateEffect (selection, transform.position, transform.rotation); 
		}
		

		if (GUI.Button (new Rect (200, 0, 200, 20), "Emit Again")) 
		{
			if (prefab != null)
			{
				DestroyImmediate (prefab);
			}
			prefab = InstantiateEffect (selection, transform.position, transform.rotation); 
		}
	}
}
