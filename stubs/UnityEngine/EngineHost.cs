// Part of the stand-in for the game engine: the host's side of it, which the player and the tests call to drive the frames and the input device.
using System;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_dataPath = Directory.GetCurrentDirectory();
		public static float FrameStep = 1f / 30f;

		// the data folder: Application.dataPath
		public static string DataPath { get { return s_dataPath; } set { s_dataPath = value; } }

		// the file PlayerPrefs are kept in from one run to the next, as the engine keeps them: read when set and at each
		// Reset (a fresh start), written by PlayerPrefs.Save and when the application quits; null (the default): in memory only
		public static string PrefsPath { get { return PlayerPrefs.s_path; } set { PlayerPrefs.s_path = value; PlayerPrefs.Load(); } }

		// the functions of the hosting web page that the game has called (Application.ExternalCall), in order
		public static readonly System.Collections.Generic.List<string> PageCalls = new System.Collections.Generic.List<string>();

		// the application quits (its window closed): the scripts' OnApplicationQuit, then PlayerPrefs written
		public static void Quit() { EngineCore.ApplicationQuit(); }

		// loads a scene: the objects made in build (with their components and fields set there) get their Awake and
		// OnEnable when build returns, all of them, in the order they were made; Start comes with the first frame
		public static void LoadScene(Action build) { EngineCore.LoadScene(build); }

		// one frame: pending Awake/OnEnable/Start, Update, Invoke and coroutines, LateUpdate, OnGUI (for each queued
		// input a layout and an event pass, then a layout and a repaint pass), end-of-frame coroutines and destroys; then Time advances
		public static void Frame() { EngineCore.Frame(); }

		// input for the next frame: a click (mouse down and up) at a point, in screen coordinates from the top left
		public static void Click(float x, float y)
		{
			Vector2 p = new Vector2(x, y);
			Input.Queue(new Event { type = EventType.MouseDown, m_mouse = p, button = 0, clickCount = 1 });
			Input.Queue(new Event { type = EventType.MouseUp, m_mouse = p, button = 0, clickCount = 1 });
		}
		// input for the next frame: a click of the right mouse button at a point
		public static void RightClick(float x, float y)
		{
			Vector2 p = new Vector2(x, y);
			Input.Queue(new Event { type = EventType.MouseDown, m_mouse = p, button = 1, clickCount = 1 });
			Input.Queue(new Event { type = EventType.MouseUp, m_mouse = p, button = 1, clickCount = 1 });
		}
		// input for the next frame: a drag (mouse down at one point, up at another), in screen coordinates from the top left,
		// with the left mouse button (or the one given: 1 the right)
		public static void Drag(float x0, float y0, float x1, float y1, int button = 0)
		{
			Input.Queue(new Event { type = EventType.MouseDown, m_mouse = new Vector2(x0, y0), button = button, clickCount = 1 });
			Input.Queue(new Event { type = EventType.MouseUp, m_mouse = new Vector2(x1, y1), button = button, clickCount = 1 });
		}
		// typed text: a key-down event for each character
		public static void Type(string text)
		{
			foreach (char c in text)
			{
				KeyCode k = c >= 'A' && c <= 'Z' ? (KeyCode)char.ToLowerInvariant(c) : c < 128 ? (KeyCode)c : KeyCode.None;
				Input.Queue(new Event { type = EventType.KeyDown, keyCode = k, character = c });
			}
		}
		// a key pressed and released in the frame
		public static void Key(KeyCode key)
		{
			Input.Queue(new Event { type = EventType.KeyDown, keyCode = key });
			Input.Queue(new Event { type = EventType.KeyUp, keyCode = key });
		}

		// the GUI controls of the last frame's repaint, one a line: Kind "text" x,y,w,h
		public static string Screen() { return GUIState.ScreenText(); }

		// every object destroyed; time, input and the engine's static state cleared; PlayerPrefs as their file holds them
		public static void Reset()
		{
			EngineCore.Reset();
			Input.Reset();
			GUIState.Reset();
			PlayerPrefs.Load();
			Shader.Reset();
			UnityEngine.Screen.s_width = 1024;
			UnityEngine.Screen.s_height = 768;
			UnityEngine.Screen.fullScreen = UnityEngine.Screen.lockCursor = false;
			Time.fixedDeltaTime = 0.02f;
			RenderSettings.fog = false;
			RenderSettings.fogColor = Color.gray;
			RenderSettings.fogDensity = 0.01f;
			AudioListener.volume = 1f;
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			QualitySettings.masterTextureLimit = 0;
			QualitySettings.softVegetation = false;
			Random.rng = new System.Random(0);
			PageCalls.Clear();
		}
	}
}
