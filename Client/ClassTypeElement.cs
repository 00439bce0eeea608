/*
 * Serializable class row: class number, an int name id, two weapon types, a basic weapon, five
 * stat bonuses and an icon id.
 */
using UnityEngine;

[System.Serializable]
public class ClassTypeElement : BaseTableElement
{
	public int m_iClassNum;
	public int m_iClassName;
	public int m_iWpnType1;
	public int m_iWpnType2;
	public int m_iBasicWpn;
	public int m_iBonusHP;
	public int m_iBonusPow;
	public int m_iBonusAcc;
	public int m_iBonusPro;
	public int m_iBonusDod;
	public int m_iIcon;
}
