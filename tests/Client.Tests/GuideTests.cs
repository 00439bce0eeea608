using System.Reflection;
using UnityEngine;
using Xunit;

public class GuideTests
{
	// clicks the middle of the control drawn with the text in the last frame
	static void Click(InWorld w, string text)
	{
		foreach (string line in EngineHost.Screen().Split('\n'))
			if (line.Contains("\"" + text + "\""))
			{
				string[] r = line.Substring(line.LastIndexOf(' ') + 1).Split(',');
				w.Click(float.Parse(r[0]) + float.Parse(r[2]) / 2, float.Parse(r[1]) + float.Parse(r[3]) / 2);
				return;
			}
		Assert.Fail("no " + text + " on the screen\n" + EngineHost.Screen());
	}

	// Job 24. The first-use tip the world gave on entering shows once the inventory is open (I); its
	// Learn More opens the game guide at the tip's page, the next section steps through the pages and
	// on to the next topic and back round to the first; Escape closes the guide, and F1 in the inventory opens it again.
	[Fact]
	public void FirstUseTipLeadsIntoTheGameGuide()
	{
		using (InWorld w = InWorld.Enter())
		{
			w.Until(GameFrame.IsReadyForPlay);
			w.UntilServer("<- P_CL2FE_REQ_PC_FIRST_USE_FLAG_SET");
			w.Hold(KeyCode.I, 1);
			w.Until(() => EngineHost.Screen().Contains("Learn More"));
			Assert.Contains("Available Missions: open the Game Guide", EngineHost.Screen());

			Click(w, "Learn More");
			w.Frame();
			Assert.Contains("GAME GUIDE", EngineHost.Screen());
			Assert.DoesNotContain("Learn More", EngineHost.Screen());
			Assert.Contains("Press W to walk forward.", EngineHost.Screen());
			Click(w, "NEXT SECTION >");
			Assert.Contains("Press Space to jump.", EngineHost.Screen());
			Click(w, "NEXT SECTION >");
			Assert.Contains("Label \"  Fighting\"", EngineHost.Screen());
			Assert.Contains("Click a monster to attack it.", EngineHost.Screen());
			Click(w, "NEXT SECTION >");
			Assert.Contains("Press W to walk forward.", EngineHost.Screen());

			w.Hold(KeyCode.Escape, 1);
			w.Frame();
			Assert.DoesNotContain("GAME GUIDE", EngineHost.Screen());
			w.Hold(KeyCode.I, 1);
			w.Hold(KeyCode.F1, 1);
			w.Frame();
			Assert.Contains("Press W to walk forward.", EngineHost.Screen());
		}
	}

	// Job 25. A character made on the creation screen plays the ship's cut scene (input off, Skip
	// offered, nothing sent yet); Space skips it, and its end starts the ship's event scene, which saves
	// the tutorial as done, selects the character and takes it into the world.
	[Fact]
	public void NewCharacterPlaysTheShipCutSceneThenEntersTheWorld()
	{
		// the fixture up to the server selection (its login without the character it makes first)
		InWorld w = (InWorld)typeof(InWorld).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new System.Type[0], null).Invoke(null);
		using (w)
		{
			typeof(InWorld).GetMethod("LogIn", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w, new object[] { "bob" });
			w.Click(750, 288);
			w.Click(700, 309);
			w.Click(765, 528);
			w.Until(() => EngineHost.Screen().Contains("CREATE CHARACTER"));
			Click(w, "CREATE CHARACTER");
			w.Until(() => EngineHost.Screen().Contains("CONTINUE"));
			Click(w, "CONTINUE");
			w.UntilServer("-> P_LS2CL_REP_CHAR_CREATE_SUCC");
			w.Until(() => EngineHost.Screen().Contains("Button \"Skip\""));
			Assert.False(cnCutSceneManager.Instance.IsComplete);
			Assert.True(ConfigurableInput.InputDisbaled);
			w.Frames(30);
			Assert.False(w.ServerSaw("P_CL2LS_REQ_SAVE_CHAR_TUTOR"));

			w.Hold(KeyCode.Space, 1);
			Assert.True(cnCutSceneManager.Instance.IsComplete);
			Assert.False(ConfigurableInput.InputDisbaled);
			Assert.DoesNotContain("Button \"Skip\"", EngineHost.Screen());
			w.UntilServer("<- P_CL2LS_REQ_SAVE_CHAR_TUTOR");
			w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame) && w.Player != null && GameFrame.IsReadyForPlay(), 1800, "the world");
		}
	}
}
