using System;

/// <summary>
/// Emote row linking avatar and nano animations, a texture and a duration.
/// </summary>
[Serializable]
public class EmoteAnimationElement : BaseTableElement {
	public int m_iEmoteNumber;                // 이모트 번호
	public int m_iUser;                       // 이미트 사용자
	public int m_iAvatarAnimation;            // 캐릭터 이모트 애니메이션시퀀스
	public int m_iNanoAnimation;              // 나노폰 이모트 애니메이션시퀀스
	public int m_iTexture;                    // 나노폰 텍스쳐 이미지
	public int m_iDuration;                   // 이모트 소유시간
}
