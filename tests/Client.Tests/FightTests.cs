using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FightTests
{
	// the mob the server keeps in front of the character (NPC_ENTER on loading)
	static Status Mob()
	{
		Transform mob = NpcContainer.SearchNpc(10001);
		return mob != null ? (Status)mob.GetComponent(typeof(Status)) : null;
	}

	// the attack key held until the condition holds
	static void AttackUntil(InWorld w, Func<bool> done, string what)
	{
		for (int i = 0; i < 900 && !done(); i++)
		{
			EngineHost.Key(KeyCode.Mouse0);
			w.Frame();
		}
		w.Until(done, 1, what);
	}

	// a click in the middle of the last frame's button
	static void ClickButton(InWorld w, string text)
	{
		Match m = Regex.Match(EngineHost.Screen(), "^Button \"" + Regex.Escape(text) + "\" (-?\\d+),(-?\\d+),(\\d+),(\\d+)$", RegexOptions.Multiline);
		Assert.True(m.Success, "no button " + text + "\n" + EngineHost.Screen());
		w.ClickMiddle(m.Value);
	}

	// Job 8: the held attack key shoots the mob in front of the character (300 HP, 100 a shot); it
	// strikes back (50 a strike) until the character falls at its second shot and the defeat screen
	// comes; its GO revives the character at full health, and the next shot kills the mob.
	[Fact]
	public void ShootAMobFallRiseAndKillIt()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay() && Mob() != null, 600, "the mob");
			Status me = (Status)w.Player.GetComponent(typeof(Status));

			AttackUntil(w, () => me.iCurHP <= 0, "the character's fall");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.Resurrect) && EngineHost.Screen().Contains("Button \"GO\""), 300, "the defeat screen");
			Assert.Equal(100, Mob().iCurHP);

			ClickButton(w, "GO");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && me.iCurHP == 100, 300, "the revival");
			AttackUntil(w, () => Mob() != null && Mob().iCurHP == 0, "the mob's death");
			Assert.Equal(100, me.iCurHP);
		}
	}

	// Job 9: the server's nano book gives the character its first nano, carried in slot 1; key 1
	// summons it beside the character, and the nano skill key (N) fires its skill at the mob the
	// character faces, which loses the skill's 100.
	[Fact]
	public void SummonANanoAndStrikeWithItsSkill()
	{
		using (InWorld w = InWorld.Enter())
		{
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			NanoContainer nanos = (NanoContainer)w.Player.GetComponent(typeof(NanoContainer));
			w.Until(() => GameFrame.IsReadyForPlay() && Mob() != null && own.aNanoBank[1].iID == 1, 600, "the mob and the nano book");
			Assert.Equal(1, own.iNanoSlot[0]);

			w.Hold(KeyCode.Alpha1, 1);
			w.Until(() => nanos.m_pCurNano != null, 300, "the summoned nano");
			Assert.Equal(1, nanos.m_iNanoID);

			// up to the mob, past the trader who stands between (ShardE)
			for (int i = 0; i < 300 && Vector3.Distance(w.Player.transform.position, Mob().transform.position) > 3f; i++)
				w.Hold(KeyCode.W, 1);
			for (int i = 0; i < 20 && Mob().iCurHP == 300; i++)
			{
				w.Hold(KeyCode.N, 1);
				w.Frames(30);
			}
			Assert.Equal(200, Mob().iCurHP);
		}
	}

	// Job 26: the rocket launcher the character carries (its fifth slot), worn with a click in My Stuff,
	// fires a rocket (target mode 5) at the held attack key: the server gives it a bullet id, it lands
	// where its flight ends, by the mob, and its landing is taken up by the server, which hits the mob for 100.
	[Fact]
	public void RocketLandsByTheMobAndHitsIt()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay() && Mob() != null, 600, "the mob");
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
			w.Click(945, 150);
			w.UntilServer("-> P_FE2CL_PC_ITEM_MOVE_SUCC");
			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
			w.Hold(KeyCode.D, 10);	// a step aside, out of the trader's way (ShardE)

			AttackUntil(w, () => w.ServerSaw("<- P_CL2FE_REQ_PC_ROCKET_STYLE_FIRE"), "the rocket fired");
			cnWarHeadContainer warheads = (cnWarHeadContainer)w.Player.GetComponent(typeof(cnWarHeadContainer));
			w.Until(() => warheads.pWarHead[0] != null, 100, "the rocket in flight");
			w.Until(() => warheads.pWarHead[0] == null, 100, "the rocket landed");
			w.UntilServer("-> P_FE2CL_PC_ROCKET_STYLE_HIT");
			w.Until(() => Mob().iCurHP <= 200, 100, "the mob hit");
		}
	}
}
