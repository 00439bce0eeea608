/*
 * Drives a projectile from a source transform to a target through a state machine in Update. It
 * first waits hidden for the table's hide time. In one frame it then places itself at the source's
 * fire link or body centre, aims at the target and starts its trail and muzzle effects. It then
 * moves toward the target each frame until the table's max timer runs out. On expiry it calls
 * Crash, which spawns a scaled hit effect, passes a damage event to the target's damage components
 * and plays the hit sound, then it forwards an event to optional BulletRPSData and
 * BulletDamageData components, unregisters from BulletContainer and destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;

public class BulletMoveScript : MonoBehaviour
{
    /// <summary>
    /// Supplies every timing, scale, effect id, link name and sound the states read, so it must be
    /// set before the first Update.
    /// </summary>
    public BulletElement  pTable;
    public Transform      pSrcObject;
    public Transform      pTargetObject;
    public Vector3        vTargetPos;
    /// <summary>
    /// Styles 0 to 2 choose the hit-effect scale multiplier in Crash; any other value leaves the
    /// scale unchanged.
    /// </summary>
    public int            m_iSrcStyle;
    public int            m_iTargetStyle;
    public int            m_iPriority;
    GameObject            pParticle        = null;
    GameObject            pFire            = null;
    public int            m_iDamageType;
    public int            m_iDamageValue;
    /// <summary>
    /// Child of pTargetObject found by the table's hit link name in the Start state; when found it
    /// overrides the body-based aim point.
    /// </summary>
    Transform             pTarget          = null;
    /// <summary>
    /// Reset when Hide ends, so the Move timer counts from launch rather than from creation.
    /// </summary>
    float                 m_fStartTime     = 0;
    Bullet_Status         Status;

  
    void Start()
    {
        m_fStartTime = Time.time;
        this.Status = Bullet_Status.Hide;
    }

	/// <summary>
	/// Aims at the linked child first, then at the target root plus its controller centre or half
	/// its NPC height; if neither exists it returns the last cached vTargetPos, so the bullet keeps
	/// flying to the last known point.
	/// </summary>
	public Vector3 GetTargetPosition()
	{
        if ( pTarget != null )
            vTargetPos = pTarget.position;
        else if( pTargetObject != null )
        {
            vTargetPos = pTargetObject.position;
            CharacterController kBodyController = pTargetObject.GetComponent(typeof(CharacterController)) as CharacterController;
            if( kBodyController!=null )
                vTargetPos += kBodyController.center;
            else
            {
                // Example: an NPC at y 0 with fHeight 2 gives an aim height of 1.
                var kController  = pTargetObject.GetComponent( typeof(NpcMoveController) ) as NpcMoveController;
                if( kController )
                    vTargetPos.y += kController.fHeight * 0.5f;
            }
        }
		return vTargetPos;
	}

    public float GetSuccScale()
    {
        // Example: m_fSuccModelScale 1 gives 1.3 before the style multiplier.
        float success_scale = pTable.m_fSuccModelScale * 1.3f;
        return success_scale;
    }

    public void PreLoadParticle()
    {
        EffectController.PreloadEffect( pTable.m_iParticleScript );
        EffectController.PreloadEffect( pTable.m_iSuccScript );
    }

    /// <summary>
    /// Waits frame by frame for the preload request to finish, or not at all when it is null, then
    /// instantiates at a fixed pose and sets the particle scale.
    /// </summary>
    IEnumerator EffectLoad(int id, Vector3 vPos, Quaternion qR, float fScale, int priority)
    {
        AssetBundleRequest request = EffectController.PreloadEffect(id); 
        if( request != null )
        {
            while (!request.isDone)
                yield return 0;
        }

        GameObject myObject = EffectController.InstantiateEffect(id, vPos, qR, priority ); 
        if( myObject )
        {
	        EffectEmitterController kController = myObject.GetComponent(typeof (EffectEmitterController)) as EffectEmitterController;
            kController.SetParticleScale( fScale );
        }
    }

    /// <summary>
    /// Takes its pose from pRoot only after loading completes and parents the effect to pRoot, so
    /// it follows the bullet.
    /// </summary>
    IEnumerator EffectLoad(int id, Transform pRoot, float fScale, int priority)
    {
        AssetBundleRequest request = EffectController.PreloadEffect(id); 
        if( request != null )
        {
            while (!request.isDone)
                yield return 0;
        }

        GameObject myObject = EffectController.InstantiateEffect(id, pRoot.position, pRoot.rotation, priority ); 
        if( myObject )
        {
	        EffectEmitterController kController = myObject.GetComponent(typeof (EffectEmitterController)) as EffectEmitterController;
            kController.SetParticleScale( fScale );
            myObject.transform.parent = pRoot;
        }
    }

    public void Crash( cnEvent myEvent )
    {
        if( pParticle ) Destroy( pParticle );
        if( pFire ) Destroy( pFire );
        // With no target, only damage type 2 continues, so its hit effect and sound still play at
        // the cached target position.
        if( pTargetObject == null )
            if( m_iDamageType != 2 )   // 적용할 대상이 없으면 크래쉬 종료
                return;

        Vector3 vTarget = GetTargetPosition();
        if( pTable.m_fSuccModelScale > 0 )
        {
            float fScale = GetSuccScale();
            // A cycle: the same style gives ×1.0, a target one step ahead (src+1 mod 3) gives
            // ×1.2, and one two steps ahead gives ×0.7. Example: base 1.3, src 2, target 0 gives
            // 1.56.
            switch( m_iSrcStyle )
            {
                case 0:
                if( m_iTargetStyle == 0 )      
                    fScale = fScale * 1.0f;
                else if( m_iTargetStyle == 1 )  
                    fScale = fScale * 1.2f;
                else if( m_iTargetStyle == 2 )  
                    fScale = fScale * 0.7f;
                break;
                case 1:
                if( m_iTargetStyle == 0 )      
                    fScale = fScale * 0.7f;
                else if( m_iTargetStyle == 1 )  
                    fScale = fScale * 1.0f;
                else if( m_iTargetStyle == 2 )  
                    fScale = fScale * 1.2f;
                break;
                case 2:
                if( m_iTargetStyle == 0 )      
                    fScale = fScale * 1.2f;
                else if( m_iTargetStyle == 1 )  
                    fScale = fScale * 0.7f;
                else if( m_iTargetStyle == 2 )  
                    fScale = fScale * 1.0f;
                break;
            }

            bool bSucc = true;
            if( pTargetObject )
            {
                // 몬스터가 침식중이면 파괴결과값은 줄임.
                var kController  = pTargetObject.GetComponent( typeof(NpcMoveController) ) as NpcMoveController;
                // A target whose NpcMoveController reports bCorruptionReady gets no hit effect at
                // all.
                if( kController && kController.bCorruptionReady )
                {
                    bSucc = false;
                    fScale *= 0.3f;
                }
            }

            if( bSucc == true )
                StartCoroutine(EffectLoad(pTable.m_iSuccScript, vTarget, transform.rotation, fScale, m_iPriority ));
        }

        if( pTargetObject != null )
        {
            if( m_iDamageType != 2 ) // Heal 액션이 아니면 Damage 타입을 결정해서 적용한다.
            {
                // Slot 0 holds the damage type, 1 the value and 2 the source. An NPC controller
                // takes priority; otherwise both avatar components receive it if present, and
                // DamageMotion receives it as well.
                cnEvent  myevent;
                myevent = new cnEvent();
                myevent[0] = m_iDamageType;
                myevent[1] = m_iDamageValue;
                myevent[2] = pSrcObject;
                var kController  = pTargetObject.GetComponent( typeof(NpcMoveController) ) as NpcMoveController;
                if( kController )
                {
                    kController.Damage(myevent);
                }
                else
                {
                    var kAvatarController = pTargetObject.GetComponent( typeof(cnAvatarStatus) ) as cnAvatarStatus;
                    if( kAvatarController ) kAvatarController.Damage( myevent );
                    var kUserController = pTargetObject.GetComponent( typeof(cnOwnAvatarStatus) ) as cnOwnAvatarStatus;
                    if( kUserController ) kUserController.Damage( myevent );
                }

                var NetController = pTargetObject.GetComponent( typeof(DamageMotion) ) as DamageMotion;
                if (NetController)
                {
                    NetController.Damage(myevent);
                }
            }
        }

        // 충돌 후 소리지정.
        if( pTable.m_strSuccSound.Length > 0 )
        {
            // . ~ %A가 들어간 소리파일은 재생되지 않는 버그. (삭제처리)
            if( pTable.m_strSuccSound.IndexOf("...") == -1 && pTable.m_strSuccSound.IndexOf("\"") == -1 ) // %A = "
                SoundUtil.PlaySoundAtPoint("sound/" + pTable.m_strSuccSound + ".wav", transform.position, "SFXSound", false, cnOption.soundOption.GetSFXVolume() );
        }
    }

    /// <summary>
    /// States advance Hide → Start → Move; Start lasts a single frame.
    /// </summary>
    void Update()
    {
        switch( this.Status )
        {
            case Bullet_Status.Hide:
            {
                // The test is strictly greater than, so even a zero hide time keeps the bullet
                // hidden for its first frame.
                if( Time.time-m_fStartTime > pTable.m_fHideTime )
                {
                    m_fStartTime = Time.time;
                    this.Status = Bullet_Status.Start;
                    return;
                }
            }
            break;
            
            case Bullet_Status.Move:
            {
                // Arrival is timed, not detected: when the timer ends the bullet crashes wherever
                // it is.
                if( (Time.time-m_fStartTime) >= pTable.m_fMaxTimer )
                {
                    // Set Event
                    cnEvent  myevent;
                    myevent = new cnEvent();
                    // This event carries only the target transform in slot 0, which BulletRPSData
                    // reads.
                    myevent[0] = pTargetObject;
                    Crash( myevent );

                    // 만약 RPS 를 활성화 한다면...
                    var NetController = GetComponent( typeof( BulletRPSData ) ) as BulletRPSData;
                    if( NetController )
                    {
                        NetController.Crash( myevent );
                    }

                    var netScript = GetComponent( typeof( BulletDamageData ) ) as BulletDamageData; 
                    if( netScript )
                    {
                        netScript.Crash( myevent );
                    }

                    // 발사체 삭제처리
                    BulletContainer.Remove( this.gameObject );
                    Destroy( this.gameObject );
                    return;
                }

                float fDist1 = Time.time - m_fStartTime;
                // This is the fraction of the remaining gap to close this frame (frame time over
                // remaining time), so the bullet reaches even a moving target as the timer ends.
                // Example: max 1 s, 0.8 s elapsed, dt 0.05 gives 0.25. It is clamped at 1 when
                // less than a frame remains.
                float fDist2 = Time.deltaTime / ((pTable.m_fMaxTimer) - fDist1);
                if( fDist2 > 1.0f ) 
                    fDist2 = 1;
                
                Vector3 vTarget = GetTargetPosition();
                Vector3 vecDist = vTarget - transform.position;
                // When the bullet is already at the target it skips aiming, avoiding a zero look
                // direction.
                if( vecDist.magnitude <= 0.001f ) 
                    return;

                vecDist.Normalize();
                if( vecDist != Vector3.zero )
                    transform.rotation = Quaternion.LookRotation(vecDist, Vector3.up);

                // Recomputed because vecDist was normalized above.
                Vector3 vecDist1 = vTarget - transform.position ;
                transform.position += vecDist1 * fDist2;
            }
            break;

            case Bullet_Status.Start:
            {
                // Switches to Move first so this setup runs only once.
                this.Status = Bullet_Status.Move;
                Vector3 vStart = transform.position;

                if( pSrcObject )
                {
                    // A fire-link child on the source serves as the muzzle; without one the bullet
                    // starts at the body centre or half NPC height.
                    Transform found = AvatarUtil.FindObjectByName( pSrcObject, pTable.m_strFireLink );
                    if( found == null )
                    {
                        vStart = pSrcObject.position;
                        CharacterController kBodyController = pSrcObject.GetComponent(typeof(CharacterController)) as CharacterController;
                        if( kBodyController!=null )  // 플레이어라면 발사시작점을 가슴위치로 지정.
                            vStart += kBodyController.center;
                        else
                        {
                            var kController  = pSrcObject.GetComponent( typeof(NpcMoveController) ) as NpcMoveController;
                            if( kController ) 
                                vStart.y += kController.fHeight * 0.5f;
                        }
                     }
                    else
                        vStart = found.position;
                }

                transform.position = vStart;

                if( pTargetObject != null )
                    pTarget = AvatarUtil.FindObjectByName( pTargetObject.transform, pTable.m_strSuccLink );

                Vector3 vecDist = GetTargetPosition() - vStart;
                vecDist.Normalize();
                if( vecDist != Vector3.zero )
                    transform.rotation = Quaternion.LookRotation(vecDist, Vector3.up);

                // The trail effect is parented to the bullet and moves with it.
                StartCoroutine(EffectLoad(pTable.m_iParticleScript, transform, pTable.m_fBulletModelScale, m_iPriority ));

                // A negative fire script id means no muzzle effect; the effect is left unparented
                // at the link's pose or the bullet's pose.
                if( pTable.m_iFireScript >= 0 )
                {
                    Transform pLink = AvatarUtil.FindObjectByName( pSrcObject, pTable.m_strFireLink );
                    if( pLink == null )
                        StartCoroutine(EffectLoad(pTable.m_iFireScript, transform.position, transform.rotation, pTable.m_fFireModelScale, m_iPriority ));
                    else
                        StartCoroutine(EffectLoad(pTable.m_iFireScript, pLink.position, pLink.rotation, pTable.m_fFireModelScale, m_iPriority ));
                }
            }
            break;
        }
    }
}
