/*
 * Computes a rock-paper-scissors outcome from source and target styles when a bullet crashes and
 * hands it to a NanoContainer on the target; Crash, called by BulletMoveScript, is its only
 * behaviour.
 */
using UnityEngine;


public class BulletRPSData : MonoBehaviour
{
    public int                  m_iSrcStyle;
    public int                  m_iTargetStyle;
    public int                  m_iDamageEvent;
    public Transform            pParticlePrefab;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A disabled component does nothing. Codes are 1 for equal styles, 3 when the target is one
    /// step ahead cyclically (0→1, 1→2, 2→0) and otherwise 2. Example: src 2, target 0 gives a
    /// difference of -2, hence 3. Slot 0 must hold a Transform or the cast throws.
    /// </summary>
    public void Crash( cnEvent myevent )
    {
        if( enabled == false ) 
            return;

        if ( m_iSrcStyle == m_iTargetStyle )
        {
            m_iDamageEvent = 1;
        }
        else if ( (m_iTargetStyle-m_iSrcStyle == 1) || (m_iTargetStyle-m_iSrcStyle == -2) )
        {
            m_iDamageEvent = 3;
        }
        else
        {
            m_iDamageEvent = 2;
        }

        if( myevent[0] != null )
        {
            Transform pObject = (Transform) myevent[0];
            if( pObject != null )            
            {
                var kController  = pObject.GetComponent( typeof(NanoContainer) ) as NanoContainer;
                if( kController ) 
                {
                    kController.RPSDamage( m_iDamageEvent );
                    return;
                }
            }
        }
    }
}
