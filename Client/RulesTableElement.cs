/*
 * Serializable rules page holding a string id, an image id, and prev and next values.
 */
using UnityEngine;

[System.Serializable]
public class RulesTableElement : BaseTableElement
{
	public int m_iString;
	public int m_iImage;
	public int m_iPrev;
	public int m_iNext;
}
