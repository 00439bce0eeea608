/*
 * Turns a bullet's stored damage into a floating number: Crash, given the hit transform in slot 0,
 * sends an AddFloatingPt event carrying target, type and value, unless this component is disabled
 * or floating numbers are turned off.
 */
using UnityEngine;

public class BulletDamageData : MonoBehaviour
{
    public int m_iDamageType;
    public int m_iDamageValue;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Crash(cnEvent myEvent)
    {
        if (enabled == false)
            return;

        if (cnOption.displayOption.bFloatNumber == false)
            return;

        cnEvent nEvent = new cnEvent((int)cnEvent.ManagerType.Bullet, (int)BulletContainer.FuncType.AddFloatingPt);

        Transform pDstObject = (Transform)myEvent[0];
        if (pDstObject != null)
        {
            nEvent[0] = pDstObject;
            nEvent[1] = m_iDamageType;
            nEvent[2] = m_iDamageValue;
            cnEvent.SendEvent(nEvent);
        }
    }
}
