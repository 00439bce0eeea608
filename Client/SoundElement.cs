/*
 * Table row of up to three sound name strings.
 */
using System;

[Serializable]
public class SoundElement : BaseTableElement {
	public string m_pstrSoundString1; 
	public string m_pstrSoundString2;
	public string m_pstrSoundString3;
}
