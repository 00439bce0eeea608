/*
 * Serializable starting-appearance row with two sets of shirt, pants, shoes, hair and face ids,
 * suffixed M and F, plus one weapon id.
 */
using UnityEngine;

[System.Serializable]
public class CreationItemElement : BaseTableElement
{
	public int m_iShirtM;
	public int m_iPantsM;
	public int m_iShoesM;
	public int m_iHairM;
	public int m_iFaceM;
	public int m_iShirtF;
	public int m_iPantsF;
	public int m_iShoesF;
	public int m_iHairF;
	public int m_iFaceF;
	public int m_iWeapon;
}
