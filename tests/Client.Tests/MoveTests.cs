using UnityEngine;
using Xunit;

public class MoveTests
{
	// Job 6: W walks the own avatar forward with the camera keeping its place behind it, and the server
	// hears the moves; Space jumps it off the ground and it lands back, the server hearing the jump.
	[Fact]
	public void WalkAndJumpWithTheCameraFollowing()
	{
		using (InWorld w = InWorld.Enter())
		{
			Transform me = w.Player.transform, camera = Camera.main.transform;
			Vector3 start = me.position, behind = camera.position - me.position, forward = me.forward;

			w.Hold(KeyCode.W, 30);

			Assert.True(Vector3.Dot(me.position - start, forward) > 3f, "walked " + (me.position - start));
			Assert.True((camera.position - me.position - behind).magnitude < 0.1f, "the camera stayed at " + camera.position);
			w.UntilServer("P_CL2FE_REQ_PC_MOVE");

			float ground = me.position.y, top = ground;
			w.Hold(KeyCode.Space, 1);
			for (int i = 0; i < 20; i++) { w.Frame(); top = Mathf.Max(top, me.position.y); }
			Assert.True(top > ground + 0.3f, "jumped to " + top);
			w.Until(() => me.position.y == ground, 300, "the landing");
			w.UntilServer("P_CL2FE_REQ_PC_JUMP");
		}
	}

	// Job 7: the NPCs the server stands near the start come into sight with their names over them, and
	// go (fade out and are removed) once the avatar has walked out of the server's sight range.
	[Fact]
	public void NpcsComeIntoSightAndGo()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => NpcContainer.SearchNpc(1001) != null && EngineHost.Screen().Contains("Spiky Slime"), 300, "the NPCs");
			w.Until(() => NpcContainer.SearchNpc(1001).position.y == 0f, 100, "the NPC on the ground");

			w.Hold(KeyCode.W, 300);
			w.UntilServer("P_FE2CL_NPC_EXIT");
			w.Until(() => NpcContainer.SearchNpc(1001) == null, 300, "the NPC gone");
			Assert.DoesNotContain("Spiky Slime", EngineHost.Screen());
		}
	}
}
