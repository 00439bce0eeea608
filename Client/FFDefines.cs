using UnityEngine;

/// <summary>
/// Scale of the screen layouts against the 1920x1440 design size that the panels are laid out in.
/// The panels draw that design size centred on the screen, so both rates are 1.
/// </summary>
public class FFDefines
{
	public const float mf_RateX = 1.0f;
	public const float mf_RateY = 1.0f;
}
