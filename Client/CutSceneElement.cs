/*
 * Serializable cut-scene row holding an event id, its text lines and a separately stored count.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneElement : BaseTableElement
{
	public int m_iEvent;
	public CutSceneTableElement[] m_TextElement;
	public int m_iElementCnt;
}
