using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The options screen and the engine-loaded tools: each built as a scene would hold it, run frame by
// frame on the engine stand-in, and checked by what it leaves (saved settings, files, objects, sounds,
// the screen).
public class ToolsTests : IDisposable
{
	public ToolsTests()
	{
		EngineHost.Reset();
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Client", "Data")))
			dir = Path.GetDirectoryName(dir);
		EngineHost.DataPath = Path.Combine(dir, "Client", "Data");
		localized.bIsFontLoad = false;
		// as when the program starts: no bundle loaded, no loading stage done, the world not ready
		// and no load or unload of it under way, no sound counted, no system message or help up
		foreach (string name in new[] { "m_IsReadyForPlay", "m_IsUnloading", "ms_IsLoading" })
		{
			FieldInfo f = typeof(JalvelorLoader).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
			f.SetValue(null, Activator.CreateInstance(f.FieldType));
		}
		// and no music or ambient sound fading in
		typeof(MusicController).GetField("musicRunning", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(MusicController).GetField("ambientRunning", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		SoundUtil.StopAllSound();
		cnSystemMessageManager.SetSysPopUp(false);
		GameFrame.bHelp = false;
		AssetLoader.m_LoadWWWClasses.Clear();
		Array.Clear(AssetLoader.m_CurrentStreamCompleted, 0, AssetLoader.m_CurrentStreamCompleted.Length);
		AssetLoader.bLoadMainMusic = AssetLoader.bLoadBGM = false;
	}

	string m_temp;

	public void Dispose()
	{
		if (m_temp != null)
		{
			// the links go, not what they point at
			foreach (string f in Directory.GetFileSystemEntries(m_temp, "*", SearchOption.AllDirectories))
				if (new FileInfo(f).LinkTarget != null)
					File.Delete(f);
			Directory.Delete(m_temp, true);
			// the bundles read from it are gone with it
			AssetLoader.m_LoadWWWClasses.Clear();
			Array.Clear(AssetLoader.m_CurrentStreamCompleted, 0, AssetLoader.m_CurrentStreamCompleted.Length);
		}
		csSocketManager.Disconnect();
		EngineHost.PrefsPath = null;
		EngineHost.Reset();
		localized.bIsFontLoad = false;
		ConfigurableInput.ResetMappings();
		ConfigurableInput.ResetPadMap();
		cnOption.soundOption.CopyForm(new cnOption.cnSoundOption());
	}

	// a data folder of its own: Client/Data's files linked in, but for those named
	string DataFolderWithout(params string[] without)
	{
		string data = EngineHost.DataPath;
		m_temp = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_temp);
		foreach (string f in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
		{
			string rel = Path.GetRelativePath(data, f);
			if (Array.IndexOf(without, rel.Replace('\\', '/')) >= 0)
				continue;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(m_temp, rel)));
			File.CreateSymbolicLink(Path.Combine(m_temp, rel), f);
		}
		EngineHost.DataPath = m_temp;
		return m_temp;
	}

	static GameObject Make(string name, params string[] components)
	{
		GameObject go = new GameObject(name);
		foreach (string c in components)
			go.AddComponent(c);
		return go;
	}

	// the world loading test's scene until it has loaded the asset bundles up to character selection's, as the
	// scripts of the tools that read them start (player/ToolScenes.cs)
	static void Loaded()
	{
		Scene.Load("TestJalvelorLoader");
		Frames(600, () => AssetLoader.IsReadyFor(AssetLoader.Mode.CharacterSelection));
	}

	// the engine's log (standard output) while the action runs
	static string Log(Action action)
	{
		TextWriter output = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(output); }
		return log.ToString();
	}

	static void Frames(int max, Func<bool> until)
	{
		for (int i = 0; i < max && !until(); i++)
			EngineHost.Frame();
		Assert.True(until());
	}

	// the centre of the last frame's control of that kind and text
	static Vector2 Find(string kind, string text)
	{
		Match m = Regex.Match(EngineHost.Screen(), "^" + Regex.Escape(kind) + " \"" + Regex.Escape(text) + "\" (-?\\d+),(-?\\d+),(\\d+),(\\d+)$", RegexOptions.Multiline);
		Assert.True(m.Success, kind + " \"" + text + "\" is not on the screen:\n" + EngineHost.Screen());
		return new Vector2(float.Parse(m.Groups[1].Value) + float.Parse(m.Groups[3].Value) / 2, float.Parse(m.Groups[2].Value) + float.Parse(m.Groups[4].Value) / 2);
	}

	static void Click(Vector2 p)
	{
		EngineHost.Click(p.x, p.y);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	// In the world O opens the options as the scene lays them out: master volume off on the graphics
	// tab; on the controls tab Jump's key, first one in use (refused with a message), then 4; applied. O closes
	// them (and they stay closed), 4 jumps; quit, the next start loads the keys and the sound as saved.
	[Fact]
	public void OptionsRemapAKeyAndTurnTheSoundOffSavedForTheNextStart()
	{
		Directory.CreateDirectory(m_temp = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N")));
		EngineHost.PrefsPath = Path.Combine(m_temp, "prefs");	// the test's own, empty
		using (InWorld w = InWorld.Enter())
		{
			EngineHost.Key(KeyCode.O);
			w.Until(() => EngineHost.Screen().Contains("APPLY CHANGE"));
			cnOptionMode mode = (cnOptionMode)UnityEngine.Object.FindObjectOfType(typeof(cnOptionMode));
			Vector2 page = Find("Label", "GRAPHICS") - mode.Box[12].center;	// the tab's page on the screen
			w.Click(page.x + mode.RRadioBox[1].center.x, page.y + mode.RRadioBox[1].center.y);	// master volume: Off
			Tap(w, Find("Toggle[ ]", "CONTROLS"));
			Tap(w, Find("Toggle[ ]", "Space"));
			EngineHost.Key(KeyCode.W);
			w.Until(() => EngineHost.Screen().Contains("That key is already used for another command."));
			Tap(w, Find("Button", "OKAY"));
			Tap(w, Find("Toggle[ ]", "Space"));
			EngineHost.Key(KeyCode.Alpha4);
			w.Frame();
			Tap(w, Find("Button", "APPLY CHANGE"));
			EngineHost.Key(KeyCode.O);
			w.Frames(3);
			Assert.DoesNotContain("APPLY CHANGE", EngineHost.Screen());
			Assert.True(GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame));
			Assert.Equal(0f, AudioListener.volume);
			EngineHost.Key(KeyCode.Alpha4);
			w.UntilServer("<- P_CL2FE_REQ_PC_JUMP");

			EngineHost.Quit();
			ConfigurableInput.ResetMappings();	// a fresh start's keys and sound
			cnOption.soundOption.CopyForm(new cnOption.cnSoundOption());
			w.LogIn("ann");
			Assert.Equal("Alpha4", ConfigurableInput.GetKeyName(ConfigurableInput.Key.JUMP));
			Assert.False(cnOption.soundOption.bMasterVolume);
		}
	}

	static void Tap(InWorld w, Vector2 p)
	{
		w.Click(p.x, p.y);
	}

	// World loading. The test screen starts the asset lookup, waits for the free zone's
	// assets, loads the world at its own position and, once the world is ready to play, moves on.
	[Fact]
	public void TestJalvelorLoaderLoadsTheFreeZoneAndMovesOn()
	{
		Scene.Load("TestJalvelorLoader");
		GameObject tester = GameObject.Find("TestJalvelorLoader");	// on tile 0,1 of the free zone
		Frames(600, JalvelorLoader.IsReadyForPlay);
		Assert.True(AssetLoader.IsReadyFor(AssetLoader.Mode.FreeZoneComplete));
		Assert.True(AssetLoader.IsWWWLoaded("Map_00_01.unity3d"));
		float z = tester.transform.position.z;
		EngineHost.Frame();
		Assert.Equal(z + 30f * EngineHost.FrameStep, tester.transform.position.z, 3);
	}

	// Frame rate. The frame-rate box shows the worst rate of the last hundred frames (the
	// engine here steps 30 frames a second) and the count of sounds playing.
	[Fact]
	public void HUDFPSShowsTheFrameRateBox()
	{
		Scene.Load("HUDFPS");
		Frames(120, () => EngineHost.Screen().Contains("Label \"30.00 min FPS\""));
		Assert.Contains("Label \"Sound Count : 0\"", EngineHost.Screen());
	}

	// Where the table asset is missing, the asset loader builds it from the table files when
	// it wakes; the loaders then fetch its bundle, and the tables load from it as their users load
	// them, rows found through the table scripts.
	[Fact]
	public void TheTableAssetIsBuiltFromTheTableFilesAndItsRowsLookedUp()
	{
		string data = DataFolderWithout("TableData.resourceFile/xdtdatas.asset");
		Scene.Build();
		Assert.True(File.Exists(Path.Combine(data, "TableData.resourceFile", "xdtdatas.asset")));
		Frames(300, () => AssetLoader.IsWWWLoaded("TableData.resourceFile"));

		XdtTableScript tables = (XdtTableScript)AssetLoader.Load("xdtdatas.asset", typeof(XdtTableScript));
		NpcTableElement npc = (NpcTableElement)tables.m_pNpcTable.GetAt((int)NpcTableScript.Type.Data, 1);
		Assert.Equal("Vendor Vicky", ((StringTableElement)tables.m_pNpcTable.GetAt((int)NpcTableScript.Type.String, npc.m_iNpcName)).m_strName);
		Assert.Equal(300, ((ItemElement)tables.m_pWeaponItemTable.GetAt((int)EquipmentItemTableScript.Type.Data, 2)).m_iItemPrice);
	}

	// The manifest's download fails (the data folder has no manifest): the asset loader logs it and loads no
	// more, and the login screen comes up all the same.
	[Fact]
	public void AFailedManifestDownloadIsLoggedAndTheLoginScreenStillComesUp()
	{
		DataFolderWithout("Manifest.resourceFile/Manifest.asset");
		string log = Log(() =>
		{
			Scene.Build();
			Frames(600, () => EngineHost.Screen().Contains("Button \"Log In\""));
			// the loader asks for the manifest once the login screen has looked up the assets' address
			for (int i = 0; i < 100; i++)
				EngineHost.Frame();
		});
		Assert.Contains("Failed to DL the manifest!!!", log);
		Assert.DoesNotContain("Exception", log);
		Assert.Contains("Button \"Log In\"", EngineHost.Screen());
	}

	// The music tester plays the music and the ambient sound of the zone under the mouse
	// (scaled to map coordinates), with the music zones of the data folder, faded in from silence to the
	// volumes of the options, and switches the music where the mouse goes into another zone.
	[Fact]
	public void MusicTesterPlaysAndSwitchesTheZonesMusic()
	{
		Loaded();
		Scene.Load("MusicTester");
		AudioSource musicSource = GameObject.Find("MusicSource").audio, ambientSource = GameObject.Find("AmbientSource").audio;
		float least = 0;
		bool rising = false;
		// each frame's volumes: the lowest of them and whether the music stood between silence and full
		Func<bool, bool> heard = delegate(bool until)
		{
			least = Math.Min(least, Math.Min(musicSource.volume, ambientSource.volume));
			rising |= musicSource.volume > 0 && musicSource.volume < cnOption.soundOption.GetMusicVolume();
			return until;
		};
		EngineHost.Click(22, 768 - 87);	// (253, 1000) on the map: the free zone
		Frames(200, () => heard(musicSource.clip != null && ambientSource.isPlaying));
		Assert.Equal("freezone", musicSource.clip.name);
		Assert.Equal("wind", ambientSource.clip.name);
		// faded in to the options' volumes, rising from silence, never below it
		Frames(100, () => heard(musicSource.volume == cnOption.soundOption.GetMusicVolume() && ambientSource.volume == cnOption.soundOption.GetAmbientVolume()));
		Assert.Equal(0, least, 4);
		Assert.True(rising);

		EngineHost.Click(0.1f, 767.9f);	// (1.15, 1.15): the lobby
		string log = Log(() => Frames(200, () => musicSource.clip.name == "lobby"));
		Assert.Contains("AudioSource: MusicSource plays lobby", log);
	}

	// Music in the game. The zone's music plays; the world's ambient loop beside the start plays
	// until the player is far from it; the menus' sounds end and are freed, so after twenty menus
	// the next one still plays its sound.
	[Fact]
	public void InTheWorldTheZonesMusicAndLoopsPlayAndMenuSoundsKeepPlaying()
	{
		using (InWorld w = InWorld.Enter())
		{
			AudioSource music = GameObject.Find("MusicSource").audio;
			w.Until(() => music.clip != null && music.clip.name == "freezone", 300, "the free zone's music");
			AudioSource loop = GameObject.Find("EnviroSound wind.wav").audio;
			w.Until(() => loop.isPlaying, 300, "the ambient loop");

			for (int i = 0; i < 20; i++)
				Menu(w);
			Assert.Contains("AudioSource: SFXSound ui sound/Open_Screen.wav plays Open_Screen", Log(() => Menu(w)));

			for (int i = 0; i < 600 && Vector3.Distance(w.Player.transform.position, loop.transform.position) < 45; i++)
				w.Hold(KeyCode.W, 1);
			w.Until(() => !loop.isPlaying, 150, "the loop stopped");
		}
	}

	// My Stuff opened and closed
	static void Menu(InWorld w)
	{
		w.Hold(KeyCode.I, 1);
		w.Until(() => EngineHost.Screen().Contains("EQUIPMENT"), 60, "My Stuff");
		w.Click(1012, 74);
		w.Until(() => GameFrame.myGameFrame.IsGameMode(eGameMode.MainGame), 60, "the game");
	}

	// The preloader's sponsor list, from its own address (reached through the http_proxy setting on the
	// server stand-in's web port), downloads the pictures it names; a zone picture streams in from the address
	// its image server gives through a RemoteFile into the preloader's cache and its slot; the manifest of a
	// folder of the downloaded pictures holds each file's hash, as the bytes downloaded hash, and a material's
	// entry, though its last bytes begin the name that a material's hash looks for.
	[Fact]
	public void FilesDownloadByTheirListIntoTheCacheWithTheManifestsHashes()
	{
		using (InWorld w = InWorld.Start())
		{
			AssetPreloader.loadedTextures.Clear();	// as when the program starts
			AssetPreloader.levelImage = null;
			EngineHost.LoadScene(delegate { Make("AssetPreloader", "AssetPreloader"); });
			Frames(300, () => AssetPreloader.levelImage != null);
			DownloadFileList list = AssetPreloader.sponsorImageList;
			Assert.True(list.success);
			Assert.Equal(800, AssetPreloader.sponsorImage.width);

			w.UntilServer("web GET images.example/");
			w.Frame();	// (the pictures' address read from its reply)
			AssetPreloader.instance.GetCharInfo(0, 2, 0);	// as character selection asks for a character's tile's
			Frames(100, () => AssetPreloader.levelImage[0] != null);
			Assert.Equal(600, AssetPreloader.levelImage[0].height);
			Assert.True(AssetPreloader.loadedTextures.ContainsKey("zoneInfo_00_02.png"));

			string images = Path.Combine(DataFolderWithout(), "images");
			Directory.CreateDirectory(images);
			File.WriteAllBytes(Path.Combine(images, "sponsor.png"), list.ToByteArray()[0]);
			// and a material whose last bytes are the start of the name "_AmbColor", which its hash looks for
			string material = "a material with no ambient colour, only _AmbCo";
			File.WriteAllText(Path.Combine(images, "plain.mat"), material);
			// built where the editor builds it, in the project's folder with the build products it always adds
			Directory.CreateDirectory(Path.Combine(m_temp, "Assets", "_BuildProducts"));
			foreach (string product in new[] { "xdtdatas", "worldname", "clientnpc", "all_hnpc" })
				File.WriteAllText(Path.Combine(m_temp, "Assets", "_BuildProducts", product + ".asset"), product);
			string cwd = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(m_temp);
			Manifest built = new Manifest();
			bool populated = built.Populate(images, new[] { "*.png", "*.mat" });
			Directory.SetCurrentDirectory(cwd);
			Assert.True(populated);
			built.Serialize(Path.Combine(m_temp, "manifest.txt"));
			Manifest manifest = new Manifest();
			manifest.Deserialize(Path.Combine(m_temp, "manifest.txt"));
			Assert.Equal(6, manifest.content.Count);
			Assert.Equal(HashBuilder.GetChecksum(list.ToByteArray()[0]), manifest.content[Path.Combine(images, "sponsor.png")].hash);
			Assert.Equal(material.Length, manifest.content[Path.Combine(images, "plain.mat")].fileSize);
			Assert.NotEmpty(manifest.content[Path.Combine(images, "plain.mat")].hash);
		}
	}

	// Error report. The hosting page starts the tracking (its message to the reporter the
	// asset loader made); each file of the loading stages is then reported to the tracking address
	// (the server stand-in's web port, through the http_proxy setting, logs each report's fields), up
	// to the last one of the last stage.
	[Fact]
	public void ReporterReportsEachDownloadedFileOnceTheTrackingStarts()
	{
		using (InWorld w = InWorld.Start())
		{
			Scene.Build();
			GameObject.Find("AssetLoaderManager").SendMessage("startDownloadTracking", "TEG1");	// as player/'s `send` line
			Reporter reporter = Reporter.Instance();
			Assert.True(reporter.isTracking);
			Assert.Equal("TEG1", reporter.tegid);

			Frames(600, () => AssetLoader.IsReadyFor(AssetLoader.Mode.CharacterSelection));
			w.UntilServer("fileName=Character_Texture_npc3.resourceFile");
			Assert.Contains(w.ServerLog, l => l.StartsWith("server: tracking report TEGid=TEG1, ts=") && l.Contains(", state=downloading, dlStep="));
		}
	}

	// Key configuration. The test screen lists each command's pad button; the command picked
	// in the list takes the next key pressed.
	[Fact]
	public void ConfigurableInputTestRemapsThePickedCommandsPadButton()
	{
		Scene.Load("ConfigurableInputTest");
		EngineHost.Frame();
		Click(Find("SelectionGrid[ ]", "JoystickButton0"));	// the jump command's
		Assert.Contains("SelectionGrid[x] \"JoystickButton0\"", EngineHost.Screen());
		EngineHost.Key(KeyCode.UpArrow);
		EngineHost.Frame();
		Assert.Equal("UpArrow", ConfigurableInput.GetPadKeyName(ConfigurableInput.Key.JUMP));
		Assert.Contains("SelectionGrid[ ] \"UpArrow\"", EngineHost.Screen());
		Assert.DoesNotContain("SelectionGrid[x]", EngineHost.Screen());
	}

	// The actor test screen builds its actors from the tables (the generator's parts: face,
	// head, shirt, pants and shoes rows 2) and dresses them; "Face +" builds the last one again with
	// the next face.
	[Fact]
	public void ActorTestGUIBuildsAndDressesActorsFromTheTables()
	{
		Loaded();
		Scene.Load("ActorTestGUI");	// its generator's tables load as it wakes
		EngineHost.Frame();

		ActorSkinCombiner[] actors = (ActorSkinCombiner[])UnityEngine.Object.FindObjectsOfType(typeof(ActorSkinCombiner));
		Assert.Equal(20, actors.Length);
		ActorSkinCombiner last = actors[actors.Length - 1];
		Assert.Equal(new[] { "face_02", "head_02", "shirt_02", "pants_02", "shoes_02" }, Array.ConvertAll(last.clothes, c => c.name));
		Assert.NotNull(last.transform.Find("shadow").GetComponent(typeof(ActorShadowCaster)));
		Assert.NotNull(((SkinnedMeshRenderer)last.renderer).sharedMesh);

		Click(Find("Button", "Face +"));
		actors = (ActorSkinCombiner[])UnityEngine.Object.FindObjectsOfType(typeof(ActorSkinCombiner));
		Assert.Equal(20, actors.Length);
		Assert.Equal("face_03", actors[actors.Length - 1].clothes[0].name);
	}

	// The pose generator. Its actor is built from the tables and dressed; its buttons change
	// the face and the shirt, put the weapon table's next weapon in its hand and pose it (an animation,
	// and the point of it on the slider).
	[Fact]
	public void ActorPoseGeneratorChangesFaceClothesWeaponAndPose()
	{
		Loaded();
		Scene.Load("ActorPoseGenerator");
		EngineHost.Frame();
		GameObject actor = ((ActorPoseGenerator)UnityEngine.Object.FindObjectOfType(typeof(ActorPoseGenerator))).actor;
		Assert.Equal("face_02", ((ActorSkinCombiner)actor.GetComponent(typeof(ActorSkinCombiner))).clothes[0].name);

		Click(Find("Button", "Face +"));
		Click(Find("Button", "Shirt -"));
		GameObject[] clothes = ((ActorSkinCombiner)actor.GetComponent(typeof(ActorSkinCombiner))).clothes;
		Assert.Equal(new[] { "face_03", "shirt_01" }, new[] { clothes[0].name, clothes[2].name });

		Click(Find("Button", "Next Weapon"));
		Transform hand = actor.transform.Find("Bip01/Bip01 NonAccum/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 Rweapon01");
		Assert.Equal("wpn_03(Clone)", hand.GetChild(0).name);

		Click(Find("Button", "jump"));
		Click(new Vector2(120 + 80, 30 + 10));	// the animation state slider, four fifths along
		Assert.True(actor.animation["jump"].enabled);
		Assert.Equal(0.8f, actor.animation["jump"].normalizedTime, 2);

		// Girl builds a new body in place of the boy's; New Character in the NPC mode builds one too
		ActorPoseGenerator tool = (ActorPoseGenerator)UnityEngine.Object.FindObjectOfType(typeof(ActorPoseGenerator));
		Click(Find("Button", "Girl"));
		Assert.Equal("w(Clone)", tool.actor.name);
		Click(Find("Button", "Next Mode"));
		Click(Find("Button", "New Character"));
		Find("Button", "jump");	// its animations listed
	}
}
