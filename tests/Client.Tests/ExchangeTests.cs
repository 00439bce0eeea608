using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The exchange jobs in the world: trade, combine and enchant, the shops that take money, a player's
// own store (stubs/Server/ShardE.cs answers them).
public class ExchangeTests
{
	// The upsell offer: an unpaid account entering the world is shown it once (cnMainGame asks, the
	// Upsell mode opens and marks it shown); its pages, whose pictures come from addresses not
	// reached here, close back into the game, and the account is still unpaid.
	[Fact]
	public void UnpaidAccountIsOfferedTheUpsellOnEnteringTheWorld()
	{
		FieldInfo display = typeof(cnMainGame).Assembly.GetType("cnUpsell").GetField("bDisplayUpsell");
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() =>
			{
				if (EngineHost.Screen().Contains("CONTINUE PLAYING")) EngineHost.Click(512, 594);
				return !(bool)display.GetValue(null) && GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame);
			}, 600, "the upsell shown and closed");
			Assert.Equal(0, CnCharSelectionMode.iPaymentFlag);
		}
	}
}
