using UnityEngine;
using Xunit;

public class MoveTests
{
	// The in-world fixture reaches the main game with the own avatar.
	[Fact]
	public void EntersTheWorld()
	{
		using (InWorld w = InWorld.Enter()) { }
	}
}
