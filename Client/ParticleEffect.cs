/*
 * Spawns a particle prefab under this object and removes it after a lifetime. One Create overload
 * places it and passes fMaxTime; Update then stops the child emitter once m_fMaxTime has passed
 * since Start and destroys the object when no particles remain.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour
{
	public float m_fMaxTime;
	private float fStartTime;

	// Use this for initialization
	void Start ()
	{
		fStartTime = Time.time;
	}

	public void Create(Transform pRoot, int iParticle, float fScale, float fMaxTime)
	{
		// Prefabs are looked up as Effects/Effect plus the number, e.g. 12 gives Effects/Effect12,
		// with a sample effect as fallback.
		Transform pParticle = Resources.Load("Effects/Effect" + iParticle.ToString(), typeof(Transform)) as Transform;
		
		if(pParticle == null)
		{
			pParticle = Resources.Load("Effects/succSampleEffect", typeof(Transform)) as Transform;
		}
		
		transform.position = pRoot.position;
		transform.rotation = pRoot.rotation;
		transform.localScale = new Vector3(fScale, fScale, fScale);

		Transform pInstance = Instantiate(pParticle, pRoot.position, pRoot.rotation) as Transform;
		pInstance.parent = transform;
		// Parenting to pRoot makes the effect follow the root.
		transform.parent = pRoot;
		
		m_fMaxTime = fMaxTime;
	}
	
	public void Create(Vector3 pos, int iParticle, float fScale, float fMaxTime)
	{
		Transform pParticle = Resources.Load("Effects/Effect" + iParticle.ToString(), typeof(Transform)) as Transform;
		
		if(pParticle == null)
		{
			pParticle = Resources.Load("Effects/SuccSampleEffect", typeof(Transform)) as Transform;
		}
		
		transform.position = pos;
		transform.localScale = new Vector3(fScale, fScale, fScale);
		
		// There is no root here, so the effect stays unparented and unrotated.
		Transform pInstance = Instantiate(pParticle, pos, Quaternion.identity) as Transform;
		pInstance.parent = transform;
		
		m_fMaxTime = fMaxTime;
	}
	
	public void Create(Transform pRoot, Vector3 pos, int iParticle, float fScale, float fMaxTime)
	{
		Transform pParticle = Resources.Load("Effects/Effect" + iParticle.ToString(), typeof(Transform)) as Transform;
		
		if(pParticle == null)
		{
			pParticle = Resources.Load("Effects/SuccSampleEffect", typeof(Transform)) as Transform;
		}
		
		// pos is added in world space and is not rotated by the root.
		transform.position = pRoot.position + pos;
		transform.rotation = pRoot.rotation;
		transform.localScale = new Vector3(fScale, fScale, fScale);

		Transform pInstance = Instantiate(pParticle, pRoot.position + pos, pRoot.rotation) as Transform;
		pInstance.parent = transform;
		transform.parent = pRoot;
		
		m_fMaxTime = fMaxTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.time - fStartTime > m_fMaxTime)
		{
			ParticleEmitter pPara =  (gameObject.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter);
			if(pPara != null)
			{
				pPara.emit = false;
				// Emission stops first; the object goes only once its remaining particles have
				// died out.
				if(pPara.particleCount == 0)
				{
					GameObject.Destroy(gameObject);
				}
			}
		}
	}
}
