/*
 * Serializable cut-scene text line holding a line number and its text.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneTableElement : BaseTableElement
{
	public int m_iLine;
	public string m_strText;
}
