using System;

/// <summary>
/// Animation row: state number, sequence name and follow-up motion.
/// </summary>
[Serializable]
public class AnimationElement : BaseTableElement {
	public int m_iAniState;                // an enum that describes the state of the character
	public string m_szSequenceName;           // the name of the animation
	public string m_szNextMotion;           // next motion
	public int m_iEndOfSequence;            // 1 if this ani should loop
}
