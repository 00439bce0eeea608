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

	// the asset loader and the world loader, as the scene holds them (the loader's skin and textures
	// set before it wakes), a camera, and the test's own objects made by more
	static void AssetScene(Action more)
	{
		EngineHost.LoadScene(delegate
		{
			Make("Main Camera", "Camera").tag = "MainCamera";
			GameObject go = Make("AssetLoaderManager", "AssetLoader");
			AssetLoader loader = (AssetLoader)go.GetComponent(typeof(AssetLoader));
			loader.pMenuSkin = ScriptableObject.CreateInstance<GUISkin>();
			loader.LoadTexture = loader.BackTexture = new Texture2D(1, 1);
			Make("JalvelorLoaderManager", "JalvelorLoader");
			Make("SoundUtil", "SoundUtil");
			more();
		});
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

	// Job 23. In the world O opens the options as the scene lays them out: master volume off on the graphics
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

	// Job 33, world loading. The test screen starts the asset lookup, waits for the free zone's
	// assets, loads the world at its own position and, once the world is ready to play, moves on.
	[Fact]
	public void TestJalvelorLoaderLoadsTheFreeZoneAndMovesOn()
	{
		GameObject tester = null;
		AssetScene(delegate
		{
			Make("Player").tag = "Player";
			tester = Make("TestJalvelorLoader", "TestJalvelorLoader");
			tester.transform.position = new Vector3(256, 0, 768);	// tile 0,1 of the free zone
		});
		Frames(600, JalvelorLoader.IsReadyForPlay);
		Assert.True(AssetLoader.IsReadyFor(AssetLoader.Mode.FreeZoneComplete));
		Assert.True(AssetLoader.IsWWWLoaded("Map_00_01.unity3d"));
		float z = tester.transform.position.z;
		EngineHost.Frame();
		Assert.Equal(z + 30f * EngineHost.FrameStep, tester.transform.position.z, 3);
	}

	// Job 33, frame rate. The frame-rate box shows the worst rate of the last hundred frames (the
	// engine here steps 30 frames a second) and the count of sounds playing.
	[Fact]
	public void HUDFPSShowsTheFrameRateBox()
	{
		EngineHost.LoadScene(delegate
		{
			HUDFPS hud = (HUDFPS)Make("HUDFPS", "HUDFPS").GetComponent(typeof(HUDFPS));
			hud.m_Show = hud.m_SoundShow = true;
		});
		Frames(120, () => EngineHost.Screen().Contains("Label \"30.00 min FPS\""));
		Assert.Contains("Label \"Sound Count : 0\"", EngineHost.Screen());
	}

	// Job 29. Where the table asset is missing, the asset loader builds it from the table files when
	// it wakes; the loaders then fetch its bundle, and the tables load from it as their users load
	// them, rows found through the table scripts.
	[Fact]
	public void TheTableAssetIsBuiltFromTheTableFilesAndItsRowsLookedUp()
	{
		string data = DataFolderWithout("TableData.resourceFile/xdtdatas.asset");
		AssetScene(delegate { });
		Assert.True(File.Exists(Path.Combine(data, "TableData.resourceFile", "xdtdatas.asset")));
		AssetLoader loader = (AssetLoader)GameObject.Find("AssetLoaderManager").GetComponent(typeof(AssetLoader));
		loader.StartCoroutine(AssetLoader.DoBaseUrlLookup());
		Frames(300, () => AssetLoader.IsWWWLoaded("TableData.resourceFile"));

		XdtTableScript tables = (XdtTableScript)AssetLoader.Load("xdtdatas.asset", typeof(XdtTableScript));
		NpcTableElement npc = (NpcTableElement)tables.m_pNpcTable.GetAt((int)NpcTableScript.Type.Data, 1);
		Assert.Equal("Vendor Vicky", ((StringTableElement)tables.m_pNpcTable.GetAt((int)NpcTableScript.Type.String, npc.m_iNpcName)).m_strName);
		Assert.Equal(300, ((ItemElement)tables.m_pWeaponItemTable.GetAt((int)EquipmentItemTableScript.Type.Data, 2)).m_iItemPrice);
	}

	// Job 32. The music tester plays the music and the ambient sound of the zone under the mouse
	// (scaled to map coordinates), with the music zones of the data folder, faded in to the volumes
	// of the options; sounds at points play and stop by their distance from the listener.
	[Fact]
	public void MusicAndSoundPlayByZoneAndDistance()
	{
		AssetScene(delegate
		{
			GameObject music = Make("MusicManager");
			((MusicController)music.AddComponent(typeof(MusicController))).musicDataStorage =
				(MusicDataStorage)ScriptableObject.LoadAsset(typeof(MusicDataStorage), Path.Combine(EngineHost.DataPath, "Freearea_shared", "MusicDataStorage.asset"));
			Make("MusicTester", "MusicTester");
		});
		AssetLoader loader = (AssetLoader)GameObject.Find("AssetLoaderManager").GetComponent(typeof(AssetLoader));
		loader.StartCoroutine(AssetLoader.DoBaseUrlLookup());
		Frames(300, () => AssetLoader.bLoadMainMusic);

		AudioSource musicSource = GameObject.Find("MusicSource").audio, ambientSource = GameObject.Find("AmbientSource").audio;
		EngineHost.Click(22, 768 - 87);	// (253, 1000) on the map: the free zone
		Frames(200, () => musicSource.isPlaying && ambientSource.isPlaying);
		Assert.Equal("freezone", musicSource.clip.name);
		Assert.Equal("wind", ambientSource.clip.name);
		// faded in to the options' volumes
		Frames(100, () => musicSource.volume == cnOption.soundOption.GetMusicVolume() && ambientSource.volume == cnOption.soundOption.GetAmbientVolume());

		// a sound at a point near the listener plays; a looping one near enough starts; both stop
		// (the one-shot gone) once the listener is far
		GameObject listener = Make("listener");
		SoundUtil.SetPlayer(listener.transform);
		SoundUtil.PlaySoundAtPoint("Sound/SFX_Landing_Water.wav", new Vector3(5, 0, 0), "SFXSound", false, 1f);
		SoundUtil.PlaySoundAtPoint(Make("ambient").transform, "Enviro Sound/wind.wav", new Vector3(0, 0, 20), "EnviroSound", true, 1f);
		Frames(100, () => SoundUtil.GetSndCount() == 2);
		AudioSource shot = GameObject.FindWithTag("SFXSound").audio, loop = GameObject.FindWithTag("EnviroSound").audio;
		Assert.Equal("SFX_Landing_Water", shot.clip.name);
		Assert.True(shot.isPlaying && loop.isPlaying);
		listener.transform.position = new Vector3(0, 0, -100);
		Frames(100, () => SoundUtil.GetSndCount() == 0 && !loop.isPlaying);
		Assert.Null(GameObject.FindWithTag("SFXSound"));
	}

	// a picture file as the image server keeps it: a PNG of the given size, padded to length bytes
	static void Picture(string path, int width, int height, int length)
	{
		byte[] b = new byte[length];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
		b[19] = (byte)width;
		b[23] = (byte)height;
		for (int i = 24; i < length; i++)
			b[i] = (byte)(i * 7);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, b);
	}

	// Job 30. The manifest of a folder of picture files holds each file's hash; the preloader's file
	// list downloads the files its list names (file:// addresses in the data folder), whose bytes
	// hash as the manifest says; a zone picture streams in through a RemoteFile into the preloader's
	// cache, and is served from there when asked for again.
	[Fact]
	public void FilesDownloadByTheirListIntoTheCacheWithTheManifestsHashes()
	{
		string images = Path.Combine(DataFolderWithout(), "images");
		Picture(Path.Combine(images, "sponsor.png"), 8, 4, 400);
		Picture(Path.Combine(images, "zoneInfo_00_01.png"), 4, 2, 500);
		File.WriteAllText(Path.Combine(m_temp, "sponsor.txt"), "file://" + Path.Combine(images, "sponsor.png") + "\n");

		Manifest built = new Manifest();
		built.Populate(images, new[] { "*.png" });
		built.Serialize(Path.Combine(m_temp, "manifest.txt"));
		Manifest manifest = new Manifest();
		manifest.Deserialize(Path.Combine(m_temp, "manifest.txt"));
		Assert.Equal(2, manifest.content.Count);

		AssetPreloader.loadedTextures.Clear();	// as when the program starts
		AssetPreloader.levelImage = null;
		EngineHost.LoadScene(delegate { Make("AssetPreloader", "AssetPreloader"); });
		Frames(300, () => AssetPreloader.levelImage != null);	// its own image server is not reached here
		AssetPreloader preloader = AssetPreloader.instance;

		DownloadFileList list = AssetPreloader.sponsorImageList;
		preloader.StartCoroutine(list.Download("file://" + Path.Combine(m_temp, "sponsor.txt")));
		Frames(100, () => list.completed);
		Assert.True(list.success);
		Assert.Equal(manifest.content[Path.Combine(images, "sponsor.png")].hash, HashBuilder.GetChecksum(list.ToByteArray()[0]));
		Assert.Equal(8, list.ToTextureArray()[0].width);

		// the image server's answer: the address the zone pictures are under
		typeof(AssetPreloader).GetField("url", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(preloader, "file://" + images + "/");
		preloader.GetCharInfo(0, 1, 0);
		Frames(100, () => AssetPreloader.levelImage[0] != null);
		Assert.Equal(4, AssetPreloader.levelImage[0].width);
		Assert.True(AssetPreloader.loadedTextures.ContainsKey("zoneInfo_00_01.png"));
		preloader.GetCharInfo(0, 1, 1);
		Assert.Same(AssetPreloader.levelImage[0], AssetPreloader.levelImage[1]);
		Assert.Single(preloader.GetComponents(typeof(RemoteFile)));
	}

	// Job 33, error report. The hosting page gives the report's address and starts the tracking
	// (its messages to the reporter the asset loader made); each file of the loading stages is then
	// reported there, up to the last one of the last stage.
	[Fact]
	public void ReporterReportsEachDownloadedFileOnceTheTrackingStarts()
	{
		AssetScene(delegate { });
		GameObject loaderObject = GameObject.Find("AssetLoaderManager");
		loaderObject.SendMessage("setWebAddress", "file://" + Path.Combine(EngineHost.DataPath, "WWW", "track"));
		loaderObject.SendMessage("startDownloadTracking", "TEG1");
		Reporter reporter = Reporter.Instance();
		Assert.True(reporter.isTracking);
		Assert.Equal("TEG1", reporter.tegid);

		loaderObject.GetComponent<AssetLoader>().StartCoroutine(AssetLoader.DoBaseUrlLookup());
		Frames(600, () => AssetLoader.IsReadyFor(AssetLoader.Mode.CharacterSelection));
		EngineHost.Frame();
		Assert.Equal("Character_Texture_npc3.resourceFile", typeof(Reporter).GetField("lastManifestName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reporter));
	}

	// Job 33, key configuration. The test screen lists each command's pad button; the command picked
	// in the list takes the next key pressed.
	[Fact]
	public void ConfigurableInputTestRemapsThePickedCommandsPadButton()
	{
		EngineHost.LoadScene(delegate { Make("ConfigurableInputTest", "ConfigurableInputTest"); });
		EngineHost.Frame();
		Click(Find("SelectionGrid[ ]", "JoystickButton0"));	// the jump command's
		Assert.Contains("SelectionGrid[x] \"JoystickButton0\"", EngineHost.Screen());
		EngineHost.Key(KeyCode.UpArrow);
		EngineHost.Frame();
		Assert.Equal("UpArrow", ConfigurableInput.GetPadKeyName(ConfigurableInput.Key.JUMP));
		Assert.Contains("SelectionGrid[ ] \"UpArrow\"", EngineHost.Screen());
		Assert.DoesNotContain("SelectionGrid[x]", EngineHost.Screen());
	}

	// Job 31. The actor test screen builds its actors from the tables (the generator's parts: face,
	// head, shirt, pants and shoes rows 2) and dresses them; "Face +" builds the last one again with
	// the next face.
	[Fact]
	public void ActorTestGUIBuildsAndDressesActorsFromTheTables()
	{
		AssetScene(delegate { });
		GameObject.Find("AssetLoaderManager").GetComponent<AssetLoader>().StartCoroutine(AssetLoader.DoBaseUrlLookup());
		Frames(600, () => AssetLoader.IsReadyFor(AssetLoader.Mode.CharacterSelection));
		GameObject test = new GameObject("ActorTest");
		test.AddComponent(typeof(ActorGenerator));	// its tables load as it wakes
		test.AddComponent(typeof(ActorTestGUI));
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
}
