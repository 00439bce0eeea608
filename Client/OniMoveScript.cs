/*
 * Flies a projectile toward a target, then stops its particles and removes it. InitVelocity gives
 * the random launch velocity and starting speed and starts EffectLoad, which attaches the bullet
 * effect as a child. Each Update re-reads the target through GetTargetPosition and ends the flight
 * on arrival, past 50 units or after 5 seconds. Otherwise it steps either a free 3D homing motion
 * or a ground-bound arc that bounces at the target's height.
 */
using UnityEngine;
using System.Collections;

public class OniMoveScript : MonoBehaviour
{
	public BulletElement pTable;
	public Transform pTargetObject;
	public Vector3 vTargetPos;
	public bool bReverse = false;
	private Vector3 vVelocity;
	private float m_fStartTime;
	private bool bDestroy= false;
	private float fMoveSpeed;
	public float fSpeed = 2.0f;

	public void InitVelocity()
	{
		// X and Z fall in [-10, 10]; Y in [5, 10] unless bReverse, which launches flat.
		vVelocity.x = Random.Range(0.0f, 20.0f) - 10.0f;
		vVelocity.z = Random.Range(0.0f, 20.0f) - 10.0f;

		if(bReverse == false)
		{
			vVelocity.y = Random.Range(0.0f, 5.0f) + 5.0f;
		}
		else 
		{
			vVelocity.y = 0.0f;
		}

		fMoveSpeed = 1.0f;
		
		StartCoroutine(EffectLoad());
	}

	IEnumerator EffectLoad()
	{
		AssetBundleRequest pReq = EffectController.PreloadEffect(pTable.m_iParticleScript);
		if(pReq != null)
		{
			while(!pReq.isDone)
			{
				yield return 0;
			}
		}

		GameObject pEffect = EffectController.InstantiateEffect(pTable.m_iParticleScript, transform.position, transform.rotation);
		if(gameObject == null)
		{
			yield break;
		}

		if(pEffect)
		{
			(pEffect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController).SetParticleScale(pTable.m_fBulletModelScale);
			(pEffect.GetComponent(typeof(EffectEmitterController)) as EffectEmitterController).TrailTimes = 1.0f;
			
			//parent‚ğİ’è
			pEffect.transform.parent = transform;
		}
	}

	public Vector3 GetTargetPosition()
	{
		if(pTargetObject != null)
		{
			// Stored in vTargetPos, so the last known position is kept if the target later becomes
			// null.
			vTargetPos = pTargetObject.position;
			
			CharacterController charCtrl = pTargetObject.GetComponent(typeof(CharacterController)) as CharacterController;
			
			if(charCtrl != null)
			{
				vTargetPos += charCtrl.center;
			}
			else
			{
				NpcMoveController pNpc = pTargetObject.GetComponent(typeof(NpcMoveController)) as NpcMoveController;
				if (pNpc)
				{
					vTargetPos.y += (pNpc.fHeight / 2.0f);
				}
			}
		}

		return vTargetPos;
	}

	// Use this for initialization
	void Start ()
	{
		m_fStartTime = Time.time;
		bDestroy = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(bDestroy == true)
		{
			// Half a second lets the stopped effect fade before the object goes.
			if((Time.time - m_fStartTime) > 0.5)
			{
				GameObject.Destroy(gameObject);
			}
			return;
		}

		Vector3 diff;
		diff = GetTargetPosition() - transform.position;
		// The step test is tiny, e.g. 0.02·(1 + 0.1) = 0.022 at 50 fps with fMoveSpeed 1, so the
		// 0.3 radius usually ends the flight.
		if(!(diff.magnitude > Time.deltaTime * (fMoveSpeed + Time.deltaTime * 5.0f))
		|| (diff.magnitude < 0.3f)
		)
		{
			transform.position = GetTargetPosition();
			bDestroy = true;
			m_fStartTime = Time.time;

			ParticleEmitter pPara =  (gameObject.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter);
			if(pPara != null)
			{
				pPara.emit = false;
			}
			return;
		}
		else if((diff.magnitude > 50.0f) || ((Time.time - m_fStartTime) > 5.0f))
		{
			bDestroy = true;
			m_fStartTime = Time.time;
			
			ParticleEmitter pPara =  (gameObject.GetComponentInChildren(typeof(ParticleEmitter)) as ParticleEmitter);
			if(pPara != null)
			{
				pPara.emit = false;
			}
			return;
		}
		if(bReverse == true)
		{
			// Velocity decays by about 2 per second and gains a pull proportional to the distance,
			// so the shot homes in three dimensions without gravity.
			vVelocity *= 1.0f - Time.deltaTime * 2.0f;
			vVelocity += diff * Time.deltaTime * fSpeed;
	
			Vector3 vec = transform.position;
			vec += vVelocity * Time.deltaTime;
			transform.position = vec;
		}
		else
		{
			diff.y = 0.0f;
			fMoveSpeed += Time.deltaTime * 5f;
			vVelocity.x *= 1.0f - Time.deltaTime * 2.0f;
			vVelocity.z *= 1.0f - Time.deltaTime * 2.0f;
			vVelocity += diff * Time.deltaTime * fSpeed;
			vVelocity.y += -9.8f * Time.deltaTime;
	
			float fVelocityY = vVelocity.y;
			Vector3 vec = vVelocity;
			vec.y = 0.0f;
			// Only the horizontal direction is kept; its speed is fMoveSpeed, which grows by 5
			// each second, so the pull steers the shot rather than speeding it up.
			vec.Normalize();
			vec *= fMoveSpeed;
			vec.y = fVelocityY;
			
			vec *= Time.deltaTime;
			
			Vector3 pos = transform.position;
			pos += vec;
			
			// The target's height acts as a floor; hitting it reverses the Y velocity at half
			// strength.
			if(pos.y < vTargetPos.y)
			{
				pos.y = vTargetPos.y;
				vVelocity.y *= -0.5f;
			}
			
			transform.position = pos;
		}
	}	
}
