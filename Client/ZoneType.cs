/// <summary>
/// The zone kinds of the asset manifest (CachingManifest.HasJalvelorInZoneType).
/// </summary>
public enum ZoneType
{
	None,
	TutorialZone,
	FreeZone,
	PaidZone,
}
