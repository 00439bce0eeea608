// Effect numbers: EffectController loads effect n from ES[n].prefab.
public static class EffectsIndex
{
	// the warp portal, as NpcIconMode's warp plays it (394)
	public const int FX_PORTAL = 394;
	// the inventory hologram Dexter shows in the ship scene after character creation
	public const int CC_INVENTORY_EFFECT = 701;
}
