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

	// the attack key held until the condition holds (as long as Until waits: the server answers in its time)
	static void AttackUntil(InWorld w, Func<bool> done, string what)
	{
		w.HoldUntil(KeyCode.Mouse0, done, 900, what);
	}

	// the attack key held until the client has fired one shot (its attack cool time starts anew), then
	// no more key till the server's answer to that shot: a key held on fires again while the answer is on its way
	static void Shoot(InWorld w, string what)
	{
		float last = GameCondition.GetCoolTime(0);
		AttackUntil(w, () => GameCondition.GetCoolTime(0) != last, what);
	}

	// the nano key pressed once, past its cool time (1 s from the request before), and its answer waited for
	static void Press(InWorld w, KeyCode key, Func<bool> done, string what)
	{
		w.Until(() => !GameCondition.IsCoolTime((int)eCoolTime.eCoolTime_NanoChange), 300, "the nano key's cool time");
		w.Hold(key, 1);
		w.Until(done, 300, what);
	}

	// up to the mob
	static void UpToTheMob(InWorld w)
	{
		for (int i = 0; i < 300 && Vector3.Distance(w.Player.transform.position, Mob().transform.position) > 3f; i++)
			w.Hold(KeyCode.W, 1);
	}

	// a click in the middle of the last frame's control of that kind and text (the nth of them, from 0)
	static void ClickButton(InWorld w, string text, string kind = "Button", int nth = 0)
	{
		MatchCollection m = Regex.Matches(EngineHost.Screen(), "^" + kind + " \"" + Regex.Escape(text) + "\" (-?\\d+),(-?\\d+),(\\d+),(\\d+)$", RegexOptions.Multiline);
		Assert.True(m.Count > nth, "no " + kind + " " + text + "\n" + EngineHost.Screen());
		w.ClickMiddle(m[nth].Value);
	}

	// the width of the health bar drawn at that place (the own panel's at 76,56, the target panel's at 460,56; 160 full)
	static int Bar(int x, int y)
	{
		Match m = Regex.Match(EngineHost.Screen(), "^Texture \"\" " + x + "," + y + ",(\\d+),10$", RegexOptions.Multiline);
		return m.Success ? int.Parse(m.Groups[1].Value) : -1;
	}

	// The own panel shows the character's name and health, the target panel the mob in front
	// (300 HP, 100 a shot); the attack key held from the start shoots the mob, whose health falls on
	// the target panel (a step forward in the hit's hit-stop leaves the attack clip playing on after it),
	// and it strikes back (50 a strike): the own health falls; the character falls
	// at its second shot and the defeat screen comes; its GO revives the character at full health,
	// and the next shot kills the mob.
	[Fact]
	public void ShootAMobFallRiseAndKillIt()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => Mob() != null && EngineHost.Screen().Contains("Label \"Spiky Slime\" 460,8,"), 600, "the mob on the target panel");
			Status me = (Status)w.Player.GetComponent(typeof(Status));
			cnAvatarStatus avatar = (cnAvatarStatus)w.Player.GetComponent(typeof(cnAvatarStatus));
			Assert.Contains("Label \"" + avatar.szFirstName + " " + avatar.szLastName + "\" 76,8,", EngineHost.Screen());
			Assert.Equal(160, Bar(76, 56));
			Assert.Equal(160, Bar(460, 56));

			Shoot(w, "the first shot");
			AnimationState attack = avatar.Model.animation["attack1"];
			w.Until(() => attack.speed == 0f, 60, "the hit-stop");
			w.Hold(KeyCode.W, 1);
			w.Frames(10);
			Assert.Equal(1f, attack.speed);
			w.Until(() => Mob().iCurHP == 200, 300, "the first shot's hit");
			w.Until(() => Bar(460, 56) == 107 && Bar(76, 56) == 80, 300, "the panels' health after a shot and a strike");
			Assert.DoesNotContain("INVITE TO TRADE", EngineHost.Screen());

			Shoot(w, "the second shot");
			w.Until(() => me.iCurHP <= 0, 300, "the character's fall");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.Resurrect) && EngineHost.Screen().Contains("Button \"GO\""), 300, "the defeat screen");
			Assert.Equal(100, Mob().iCurHP);

			ClickButton(w, "GO");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && me.iCurHP == 100, 300, "the revival");
			Shoot(w, "the third shot");
			w.Until(() => Mob() != null && Mob().iCurHP == 0, 300, "the mob's death");
			Assert.Equal(100, me.iCurHP);
		}
	}

	// The server's nano book gives the character its first nano, carried in slot 1: key 1 summons it (its panel
	// under the own one) and, pressed again, puts it away, and nothing throws (the nano's model is there for its dismissal).
	// Summoned again, it is out when Vendor Vicky's NANO STATION's nano tuner shows it: UNEQUIP takes it out of slot 1
	// and it goes back, with nothing thrown; NANO 2 puts it in slot 2, and the third power's ACTIVATE tunes it to the Guard
	// Tune (skill 3), for the character's fusion matter and battery; back in the game the nano wheel shows it in slot 2,
	// key 2 summons it, and the nano skill key (N) fires its skill at the mob the character faces, which loses the skill's 100.
	[Fact]
	public void NanoStationEquipsAndTunesANanoThatThenStrikes()
	{
		using (InWorld w = InWorld.Enter())
		{
			cnOwnAvatarStatus own = (cnOwnAvatarStatus)w.Player.GetComponent(typeof(cnOwnAvatarStatus));
			NanoContainer nanos = (NanoContainer)w.Player.GetComponent(typeof(NanoContainer));
			w.Until(() => GameFrame.IsReadyForPlay() && Mob() != null && own.aNanoBank[1].iID == 1, 600, "the mob and the nano book");
			Assert.Equal(new int[] { 1, 0, 0 }, own.iNanoSlot);

			string log = SocialTests.Logged(() =>
			{
				Press(w, KeyCode.Alpha1, () => EngineHost.Screen().Contains("Label \"Buzz\" 64,92,"), "the nano out");
				Press(w, KeyCode.Alpha1, () => nanos.m_pCurNano == null && !EngineHost.Screen().Contains("Label \"Buzz\" 64,92,"), "the nano put away");
				Press(w, KeyCode.Alpha1, () => EngineHost.Screen().Contains("Label \"Buzz\" 64,92,"), "the nano out again");

				ItemTests.Talk(w, ShardServer.VendorNpcId, "NANO STATION");
				w.Until(() => EngineHost.Screen().Contains("Box \"<nanoicon_01>\""), 300, "the nano tuner");
				ClickButton(w, "<nanoicon_01>", "Box");
				w.Until(() => EngineHost.Screen().Contains("Button \"UNEQUIP\""), 60, "the nano's popup");
				ClickButton(w, "UNEQUIP");
				w.UntilServer("-> P_FE2CL_REP_NANO_UNEQUIP_SUCC");
				w.Until(() => nanos.m_pCurNano == null, 60, "the nano gone back");
			});
			Assert.DoesNotContain("Exception", log);
			w.Frames(5);
			ClickButton(w, "<nanoicon_01>", "Box");
			w.Until(() => EngineHost.Screen().Contains("Button \"NANO 2\""), 60, "the equip buttons");
			ClickButton(w, "NANO 2");
			w.UntilServer("-> P_FE2CL_REP_NANO_EQUIP_SUCC");
			w.Until(() => own.iNanoSlot[1] == 1, 60, "the nano in slot 2");
			w.Frames(5);
			ClickButton(w, "<nanoicon_01>", "Box");
			w.Until(() => EngineHost.Screen().Contains("Label \"Guard Tune\"") && EngineHost.Screen().Contains("Button \"ACTIVATE\""), 60, "the powers");
			ClickButton(w, "ACTIVATE", "Button", 1);	// the Guard Tune's (the Speed Tune's comes first; the power the nano has shows none)
			w.UntilServer("-> P_FE2CL_REP_NANO_TUNE_SUCC");
			w.Until(() => own.aNanoBank[1].iSkillID == 3 && own.iFusionMatter == 0, 60, "the tuned power");
			w.Frames(5);
			w.Click(1012, 74);	// My Stuff's close button
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 120, "the game again");
			Assert.Equal(new int[] { 0, 1, 0 }, own.iNanoSlot);

			w.Hold(KeyCode.Alpha2, 1);
			w.Until(() => nanos.m_pCurNano != null && EngineHost.Screen().Contains("Label \"<nanoicon_01>\" 852,686,"), 300, "the summoned nano, in the wheel's slot 2");
			Assert.Equal(1, nanos.m_iNanoID);

			UpToTheMob(w);
			for (int i = 0; i < 20 && Mob().iCurHP == 300; i++)
			{
				w.Hold(KeyCode.N, 1);
				w.Frames(30);
			}
			Assert.Equal(200, Mob().iCurHP);
		}
	}

	// The rocket launcher (slot 8, target mode 5) and the grenade (slot 9, target mode 6) the character carries,
	// each worn with a click in My Stuff, fire at the held attack key: the server gives the rocket or grenade a bullet
	// id, it lands where its flight ends (the grenade's an arc), by the mob, and its landing is taken up by the server,
	// which hits the mob for 100. Held again, the weapon fires again within a few seconds (its attack delay: 1 s).
	[Theory]
	[InlineData(8, "ROCKET")]
	[InlineData(9, "GRENADE")]
	public void WarheadLandsByTheMobHitsItAndFiresAgain(int slot, string style)
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(() => GameFrame.IsReadyForPlay() && Mob() != null, 600, "the mob");
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
			w.Click(ItemTests.X(slot), ItemTests.Y(slot));
			w.UntilServer("-> P_FE2CL_PC_ITEM_MOVE_SUCC");
			w.Click(1012, 74);
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
			w.Hold(KeyCode.D, 10);	// a step aside, out of the trader's way (ShardExchange)

			string fire = "<- P_CL2FE_REQ_PC_" + style + "_STYLE_FIRE";
			AttackUntil(w, () => w.ServerSaw(fire), "the first fired");
			cnWarHeadContainer warheads = (cnWarHeadContainer)w.Player.GetComponent(typeof(cnWarHeadContainer));
			w.Until(() => warheads.pWarHead[0] != null, 100, "the warhead in flight");
			w.Until(() => warheads.pWarHead[0] == null, 100, "the warhead landed");
			w.UntilServer("-> P_FE2CL_PC_ROCKET_STYLE_HIT");
			w.Until(() => Mob().iCurHP <= 200, 100, "the mob hit");

			float held = Time.time;
			AttackUntil(w, () => w.ServerCount(fire) == 2, "the second fired");
			Assert.InRange(GameCondition.GetCoolTime(0) - held, 0f, 3f);
		}
	}
}
