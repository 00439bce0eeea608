using UnityEngine;
using System;

/// <summary>
/// One bullet type: particle numbers, model scales, timings, arc height and sound names.
/// </summary>
[Serializable]
public class BulletElement{
	public int m_iParticleScript;      // 총알 파티슬 스크립트
	public int m_iSuccScript;    // 맞았을때 파티클 스크립트
	public int m_iCancelScript;  // 빗나갔을때 파티클 스
	
	public string m_strSuccSound; // 맞았을때 총알 사운드
	
	public float m_fBulletModelScale; // 총알 모델 스케일값
	public float m_fSuccModelScale;    // 맞았을때 모델 스케일
	public float m_fCancelModelScale;    // 빗나갔을때 모델 스케일값
	
	public float m_fMaxTimer; // 잡은 최대 시간
	public float m_fHideTime; // 총알이 사라진 뒤 몇초후 사라져야 할지
	/// <summary>
	/// Height of the arc the bullet follows.
	/// </summary>
	public float m_fCurveHeight; // 포물선이 얼마나 휘어야 할지
	
	public int m_iFireScript; // 총 쏠 때 사용하는 파티클
	public float m_fFireModelScale; // 총 쏠 때 사용하는 모델스케일
	
	public string m_strFireLink; // 총 쏠 때 사운드
	public string m_strSuccLink; // 총 맞았을 때 사운드
}

/// <summary>
/// Asset holding every bullet row.
/// </summary>
public class BulletTableScript : ScriptableObject {
	public BulletElement[] m_pBulletData;
}
