using UnityEngine;
using Xunit;

// The in-world jobs of group C (chat, buddies and groups, system messages, quitting), run from the
// player's scene with the server stand-in through real keys, typing and clicks.
public class SocialTests
{
	// Job 10: Return opens the chat bar, the typed line goes out on Return as free chat to all, and
	// the server's answer comes back into the chat window under the speaker's name.
	[Fact]
	public void FreeChatToAllComesBackUnderTheSpeakersName()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay(), 900, "play");
			EngineHost.Key(KeyCode.Return); w.Frames(40);
			EngineHost.Type("hello all"); w.Frame();
			EngineHost.Key(KeyCode.Return); w.Frame();
			w.UntilServer("P_FE2CL_REP_SEND_FREECHAT_MESSAGE_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Ann Tester: hello all"), 100, "the chat line");
		}
	}
}
