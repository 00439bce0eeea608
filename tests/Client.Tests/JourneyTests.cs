using UnityEngine;
using Xunit;

// The journeys of group F through the player's scene and the server stand-in: email (job 16),
// missions (job 17) and travel (job 18).
public class JourneyTests
{
	static void Loaded(InWorld w)
	{
		w.Until(() => JalvelorLoader.IsReadyForPlay() && w.ServerSaw("P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC"), 900, "the world loaded");
	}

	// Job 16: the mailbox key opens the mail screen; its player tab lists the character's mailbox as
	// the server holds it, and a new mail is not sent while the character lacks the postage.
	[Fact]
	public void MailboxShowsTheServersMailboxAndANewMailWantsItsPostage()
	{
		using (InWorld w = InWorld.Enter())
		{
			Loaded(w);
			w.Hold(KeyCode.L, 1);
			w.Until(() => EngineHost.Screen().Contains("SEND MAIL"), 100, "the mail screen");
			w.Click(90, 391);	// PLAYER EMAIL
			w.UntilServer("-> P_FE2CL_REP_PC_RECV_EMAIL_PAGE_LIST_SUCC");
			w.Frames(2);
			Assert.Contains("There are no messages in this folder.", EngineHost.Screen());

			w.Click(465, 156);	// SEND MAIL
			w.Until(() => EngineHost.Screen().Contains("NEW EMAIL"), 100, "the new mail");
			w.Click(300, 272);
			EngineHost.Type("Hello");
			w.Frame();
			w.Click(491, 667);	// SEND: the postage of 50 taros is more than the character's 0
			w.Frames(5);
			Assert.True(cnSystemMessageManager.IsSysPopUp());
			Assert.False(w.ServerSaw("P_CL2FE_REQ_PC_SEND_EMAIL"));
		}
	}
}
