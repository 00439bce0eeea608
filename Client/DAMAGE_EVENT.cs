// BulletGenData.m_iDamageEvent: non-zero makes BulletContainer give the bullet its style-match
// data (BulletRPSData), which works out the tie/win/lose event when the bullet lands.
public enum DAMAGE_EVENT
{
	NONE = 0,
	BULLET_HIT = 1
}
