/*
 * Serializable row of 22 condition map ints, zeroed until deserialized data replaces them.
 */
using UnityEngine;

[System.Serializable]
public class StatusElement : BaseTableElement
{
	public int[] m_iConditionMap =new int[22];
}
