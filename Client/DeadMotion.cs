/*
 * Plays an enemy's death sequence after SetModel has supplied the model transform; without a
 * model, Dead does nothing. Dead arms a timer that starts negative, so the model begins sinking
 * about one second before the `"death"` animation clip ends. It then sinks at one unit per second
 * while the timer is between 0 and 10. When the killer is tagged `"Player"`, the first active
 * frame also starts a coroutine that loads and spawns an explosion effect sized to the object's
 * radius. That frame also queues a candy bullet and a blob bullet from this object toward the
 * killer through the bullet container.
 */
using UnityEngine;
using System.Collections;

public class DeadMotion : MonoBehaviour
{
	private Transform pModel;		//< NPC 이미지
	private float	fDeadTimer;		//< Dead Motion Timer
	private bool	bDeadFlag;		//< Dead 정보 활성활
    private bool bGenFlag;		//< 폭발 사전 작업 활성화
    private Transform	pFrom;		//< 상대

    /// <summary>
    /// These values are the bullet and effect type ids, passed as ints. The literal 372 used in
    /// Update equals `DeathEffect`.
    /// </summary>
    public enum Bullet
    {
        Candy = 76,         // 캔디 볼
        Blob = 77,          // 블랍
        DeathEffect = 372,  // 보스 죽을 때 폭발 이펙트
    }

	// 적의 Dead 모션 생성
	public void SetModel(Transform tr)
	{
		pModel		= tr;
	}
	
	// Dead 정보 발동
	public void Dead( Transform from )
	{
		// Only the first call takes effect, because the flag is never cleared afterward.
		if( false == bDeadFlag )
		{
			if( pModel )
			{
				// For a 3-second death clip the timer starts at -2, so sinking begins 2 seconds
				// later, one second before the clip ends.
				fDeadTimer	= -pModel.animation["death"].length + 1;
				bDeadFlag	= true;
				if( from != null && from.CompareTag( "Player" ) )
				{
                    pFrom = from;
					bGenFlag = true;
				}
			}
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		fDeadTimer	= 0;
		bDeadFlag	= false;
	}

    IEnumerator LoadEffect(int iNum, Transform tr)
	{
        AssetBundleRequest modelRequest;
		// Load Effect
        modelRequest = EffectController.PreloadEffect(iNum);
        // If `PreloadEffect` returns null, the effect is instantiated at once. Otherwise the
        // coroutine yields one frame at a time until the bundle request finishes.
        if (modelRequest != null)
        {
            while (modelRequest.isDone == false)
                yield return 0;
        }

        GameObject DeadEff = EffectController.InstantiateEffect(iNum, tr.position, tr.rotation) as GameObject;
        
        CharacterController CC = GetComponent(typeof(CharacterController)) as CharacterController;
        // The effect is scaled to the object's diameter; for example, a `CharacterController`
        // radius of 0.5 gives a scale of 1. `NpcMoveController.fRadius` is used only when there is
        // no `CharacterController`.
        if (CC && DeadEff != null)
        {
            ((DeadEff.GetComponent(typeof(EffectEmitterController))) as EffectEmitterController).SetParticleScale(CC.radius * 2);
        }
        else
        {
            NpcMoveController NpcCC = GetComponent(typeof(NpcMoveController)) as NpcMoveController;
            if (NpcCC && DeadEff != null)
            {
                ((DeadEff.GetComponent(typeof(EffectEmitterController))) as EffectEmitterController).SetParticleScale(NpcCC.fRadius * 2);
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( bDeadFlag )
		{
			fDeadTimer	+= Time.deltaTime;
			// After 10 seconds the model stops moving, but the flag stays set.
			if( fDeadTimer > 0 && fDeadTimer < 10 )
			{
				// 폭파 사전 작업
				if( bGenFlag )
				{
					StartCoroutine(LoadEffect(372, transform));

                    // If manager 8 or its `BulletContainer` is missing, the method returns before
                    // `bGenFlag` is cleared and before the model moves. The effect coroutine then
                    // starts again on the next frame.
                    GameObject Cm = GlobalManager.GetManager(8) as GameObject;
                    if (Cm == null)
                        return;
                    BulletContainer cCon = (Cm.GetComponent(typeof(BulletContainer)) as BulletContainer);
					if(cCon == null)
						return;
					BulletGenData pData;
					pData					= new BulletGenData();
					pData.iBulletType		= (int)Bullet.Candy;
					pData.pSrcObject		= transform;
					pData.pDstObject		= pFrom;
					pData.m_iPriority		= 0;
					pData.m_bOniFlag		= true;
					cCon.AddBullet(pData);
					
					pData					= new BulletGenData();
					pData.iBulletType		= (int)Bullet.Blob;
					pData.pSrcObject		= transform;
					pData.pDstObject		= pFrom;
					pData.m_iPriority		= 0;
					pData.m_bOniFlag		= true;
					cCon.AddBullet(pData);

					bGenFlag		= false;
				}
				// 그래픽 처리 
				{
					Vector3 pos = pModel.position;
					
					// Subtracting `deltaTime` each frame lowers the model by one unit per second.
					pos.y -= Time.deltaTime;
					
					pModel.position = pos;
				}
			}
		}
	}
}
