/*
 * Starts free-zone asset loading, waits for it, loads Jalvelor content at this position, then
 * moves this object forward at 30 units per second once JalvelorLoader is ready for play.
 */
using UnityEngine;
using System.Collections;

public class TestJalvelorLoader : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
		AssetLoader.ms_LoadFreezone = true;
		// Needs an object tagged Player in the scene; otherwise FindWithTag returns null and this
		// line throws.
		SoundUtil.ListenPlayer = GameObject.FindWithTag( "Player" ).transform;
		StartCoroutine(AssetLoader.DoBaseUrlLookup());
		// Polls once per frame while the lookup coroutine runs alongside.
		while(!AssetLoader.IsReadyFor(AssetLoader.Mode.FreeZoneComplete)){
			yield return 0;
		}
		JalvelorLoader.LoadPosition(transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		if( JalvelorLoader.IsReadyForPlay() ){
			transform.position += transform.forward * Time.deltaTime * 30.0f;
		}
	}
}
