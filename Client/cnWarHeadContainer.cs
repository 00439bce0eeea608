/*
 * Keeps up to three live projectiles in slots and spawns them from a prefab. ReceiveWarHeadAdd
 * places a projectile in the slot given by its iID, replacing any existing one. Projectiles run
 * their impact effects through LoadEffect here, so the effects finish after the projectile is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class cnWarHeadContainer : MonoBehaviour {
	
	public GameObject	pWarHeadPrefab;
	
	/// <summary>
	/// Indexed by sWarheadInfo.iID; a slot compares equal to null again once its projectile is
	/// destroyed, which IsShootable relies on.
	/// </summary>
	public GameObject[]	pWarHead = new GameObject[3];

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// -1 : no, 0,1,2 : list position
	public int IsShootable()
	{
		int ret = -1;
		
		for(int i = 0; i < 3; i++)
		{
			if(pWarHead[i] == null)
			{
				ret = i;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// info.iID must be 0 to 2. An existing projectile in that slot is destroyed without a crash or
	/// report.
	/// </summary>
	public void AddWarHead(sWarheadInfo info)
	{
		if(pWarHead[info.iID])
			Destroy(pWarHead[info.iID]);
	
		pWarHead[info.iID] = Instantiate(pWarHeadPrefab,info.kStartPos,Quaternion.identity) as GameObject;
		
		cnWarHead astptr = pWarHead[info.iID].GetComponent(typeof(cnWarHead)) as cnWarHead;
		astptr.pParent = this;
		astptr.InitInfo(info);
	}
	
	public void ReceiveWarHeadAdd(cnEvent myevent)
	{
		// The sWarheadInfo is expected at index 1 of the event.
		sWarheadInfo info = (sWarheadInfo)myevent[1];
		
		AddWarHead(info);
	}
	
	public IEnumerator LoadEffect(int iNum, Vector3 pos, float scale) {
		AssetBundleRequest kRequest = EffectController.PreloadEffect(iNum);
	
		if (kRequest != null)
			while (!kRequest.isDone)
				yield return 0;
		
		// Done loading.
		GameObject pkEffect = EffectController.InstantiateEffect(iNum, pos, Quaternion.identity);
					
		if (pkEffect)
		{
			EffectEmitterController pEmit = pkEffect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController;
			pEmit.SetParticleScale(scale);
		}
	}
}
