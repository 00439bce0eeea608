// Part of the stand-in for the game engine: the scripted input device and the immediate-mode GUI, recorded as text.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's input device and immediate-mode GUI. Queued host events become each
	/// frame's key and mouse state. GUI calls do not draw: during the repaint pass they record each
	/// visible control's kind, text and screen rectangle. Simple row-and-column layout and fixed
	/// text metrics stand in for the engine's skins, fonts and drawing.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32, Plus = 43, Minus = 45, Equals = 61,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Backslash = 92, BackQuote = 96,
		/// <summary>
		/// The letters H, K, P, T, U, X, Y and Z have no member here, and most keys of the engine's
		/// KeyCode are absent, while the engine's enum names every letter.
		/// </summary>
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, I = 105, J = 106, L = 108, M = 109, N = 110, O = 111, Q = 113, R = 114, S = 115, V = 118, W = 119,
		Delete = 127, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, KeypadMinus = 269, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F9 = 290, F10 = 291, F12 = 293, LeftShift = 304, Break = 318, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337
	}

	// The input device: what the host queued for the frame (clicks at a point, typed text, keys).
	public static class Input
	{
		internal static List<Event> s_pending = new List<Event>();
		internal static List<Event> s_events = new List<Event>();
		static HashSet<KeyCode> s_keys = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>(), s_lastKeys = new HashSet<KeyCode>();
		static bool s_clicked;
		internal static Vector2 s_mouse;
		static Vector2 s_motion;	// how far the mouse moved in the frame while a button was held

		internal static void Queue(Event e) { s_pending.Add(e); }
		internal static void Reset() { s_pending.Clear(); s_events.Clear(); s_keys.Clear(); s_keysUp.Clear(); s_lastKeys.Clear(); s_clicked = false; s_mouse = s_motion = Vector2.zero; }
		internal static void BeginFrame()
		{
			s_events = s_pending;
			s_pending = new List<Event>();
			s_lastKeys = new HashSet<KeyCode>(s_keys);
			s_keys.Clear();
			s_keysUp.Clear();
			s_clicked = false;
			s_motion = Vector2.zero;
			Vector2? held = null;
			foreach (Event e in s_events)
			{
				if (e.type == EventType.MouseDown) held = e.m_mouse;
				if (e.type == EventType.MouseUp && held != null) { s_motion += e.m_mouse - held.Value; held = null; }
				if (e.type == EventType.MouseDown && e.button == 1) { s_mouse = e.m_mouse; s_keys.Add(KeyCode.Mouse1); }
				else if (e.type == EventType.MouseDown) { s_clicked = true; s_mouse = e.m_mouse; s_keys.Add(KeyCode.Mouse0); }
				if (e.type == EventType.MouseUp) s_keysUp.Add(e.button == 1 ? KeyCode.Mouse1 : KeyCode.Mouse0);
				if (e.type == EventType.KeyDown && e.keyCode != KeyCode.None) s_keys.Add(e.keyCode);
				if (e.type == EventType.KeyUp && e.keyCode != KeyCode.None) s_keysUp.Add(e.keyCode);
			}
		}
		// the engine's mouse position counts from the bottom of the screen
		public static Vector3 mousePosition { get { return new Vector3(s_mouse.x, Screen.height - s_mouse.y, 0); } }
		/// <summary>
		/// A key counts as held only in a frame whose queued events include it going down. In the
		/// engine, GetKey stays true every frame until the key is released.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		// a key pressed in this frame and the one before is held: it went down only once
		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key) && !s_lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		// the engine's default axes: Horizontal and Vertical from the arrow keys, Mouse X and Y from the mouse's
		// motion while a button is held (0.1 a pixel, Y upwards); the device has no joystick or wheel
		public static float GetAxis(string axisName)
		{
			// Unknown axis names give 0 here, where the engine throws an ArgumentException.
			// Horizontal and Vertical jump straight to -1, 0 or 1 with no smoothing. They also
			// ignore the a, d, w and s keys of the engine's default axes.
			switch (axisName)
			{
				case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
				case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
				case "Mouse X": return s_motion.x * 0.1f;
				case "Mouse Y": return -s_motion.y * 0.1f;
				default: return 0f;
			}
		}
		/// <summary>
		/// A name not handled by KeyOf and longer than one character gives KeyCode.None, and so
		/// false. The engine throws an ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
		// the engine's key names for those the game asks for by name
		static KeyCode KeyOf(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "return": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				default: return name.Length == 1 ? (KeyCode)char.ToLowerInvariant(name[0]) : KeyCode.None;
			}
		}
		/// <summary>
		/// The middle button (2) and any other number always give false here, unlike the engine.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 ? s_clicked : button == 1 && s_keysUp.Contains(KeyCode.Mouse1); }
		public static bool anyKey { get { return s_keys.Count > 0 || s_clicked; } }
		/// <summary>
		/// Gives the same value as anyKey here; the engine's anyKeyDown is true only in the frame a
		/// key or button first goes down.
		/// </summary>
		public static bool anyKeyDown { get { return s_keys.Count > 0 || s_clicked; } }
	}

	/// <summary>
	/// There are no MouseMove, MouseDrag, ScrollWheel or drag-and-drop event types here; the host
	/// queues only button and key downs and ups.
	/// </summary>
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12, mouseDown = 0, repaint = 7 }

	public sealed class Event
	{
		internal Vector2 m_mouse;
		EventType m_type;
		// a click over a window is the window's: the engine gives it to the windows first, so the
		// scripts' own GUI outside them sees it used
		public EventType type
		{
			get { return (m_type == EventType.MouseDown || m_type == EventType.MouseUp) && GUIState.UnderWindow(m_mouse) ? EventType.Used : m_type; }
			set { m_type = value; }
		}
		public KeyCode keyCode;
		public char character;
		public int button;
		public int clickCount;
		public static Event current { get; set; }
		// inside groups, windows and scroll views the position is that of their contents
		public Vector2 mousePosition { get { return m_mouse - GUIState.s_offset; } set { m_mouse = value + GUIState.s_offset; } }
		public void Use() { type = EventType.Used; }
		internal Event Copy() { return (Event)MemberwiseClone(); }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public sealed class Font : Object { }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";
		/// <summary>
		/// Each read builds a new empty GUIContent, whereas the engine's none is one shared
		/// instance.
		/// </summary>
		public static GUIContent none { get { return new GUIContent(""); } }
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
		internal string Shown { get { return text.Length == 0 && image != null ? "<" + image.name + ">" : text; } }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
			onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
			border = Copy(other.border); margin = Copy(other.margin); padding = Copy(other.padding); overflow = Copy(other.overflow);
		}
		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
		static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }

		// text is measured as if each character were half the font size wide (7 pixels for the default font)
		float CharWidth { get { return fontSize > 0 ? fontSize * 0.6f : 7f; } }
		float LineHeight { get { return fontSize > 0 ? fontSize * 1.3f : 16f; } }
		public Vector2 CalcSize(GUIContent content)
		{
			float w = 0, h = 0;
			string text = content == null ? "" : content.text;
			foreach (string line in text.Split('\n')) { w = Math.Max(w, line.Length * CharWidth); h += LineHeight; }
			if (content != null && content.image != null) { w += content.image.width; h = Math.Max(h, content.image.height); }
			Vector2 size = new Vector2(w + padding.horizontal, h + padding.vertical);
			if (fixedWidth > 0) size.x = fixedWidth;
			if (fixedHeight > 0) size.y = fixedHeight;
			return size;
		}
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0) return fixedHeight;
			if (!wordWrap) return CalcSize(content).y;
			float inner = Math.Max(width - padding.horizontal, CharWidth);
			int lines = 0;
			foreach (string line in (content == null ? "" : content.text).Split('\n'))
				lines += Math.Max(1, (int)Math.Ceiling(line.Length * CharWidth / inner));
			return lines * LineHeight + padding.vertical;
		}
		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			maxWidth = CalcSize(content).x;
			minWidth = wordWrap ? CharWidth + padding.horizontal : maxWidth;
		}
		/// <summary>
		/// The Draw overloads record a "Style" entry with the content's text and ignore the hover,
		/// active, on, focus and control ID arguments. The engine draws the style's background and
		/// content for the state given.
		/// </summary>
		public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUIState.Record("Style", "", position, false); }
		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUIState.Record("Style", text, position, false); }
		public void Draw(Rect position, Texture image, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUIState.Record("Style", new GUIContent(image).Shown, position, false); }
		public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUIState.Record("Style", content.Shown, position, false); }
		public void Draw(Rect position, GUIContent content, int controlID) { GUIState.Record("Style", content.Shown, position, false); }
		public void Draw(Rect position, GUIContent content, int controlID, bool on) { GUIState.Record("Style", content.Shown, position, false); }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = Named("box"), button = Named("button"), toggle = Named("toggle"), label = Named("label"), textField = Named("textfield"), textArea = Named("textarea"), window = Named("window");
		public GUIStyle horizontalSlider = Named("horizontalslider"), horizontalSliderThumb = Named("horizontalsliderthumb"), verticalSlider = Named("verticalslider"), verticalSliderThumb = Named("verticalsliderthumb");
		public GUIStyle horizontalScrollbar = Named("horizontalscrollbar"), horizontalScrollbarThumb = Named("horizontalscrollbarthumb"), horizontalScrollbarLeftButton = Named("horizontalscrollbarleftbutton"), horizontalScrollbarRightButton = Named("horizontalscrollbarrightbutton");
		public GUIStyle verticalScrollbar = Named("verticalscrollbar"), verticalScrollbarThumb = Named("verticalscrollbarthumb"), verticalScrollbarUpButton = Named("verticalscrollbarupbutton"), verticalScrollbarDownButton = Named("verticalscrollbardownbutton");
		public GUIStyle scrollView = Named("scrollview");
		public GUIStyle[] customStyles = new GUIStyle[0];
		[NonSerialized] Dictionary<string, GUIStyle> m_blank;

		static GUIStyle Named(string n)
		{
			GUIStyle s = new GUIStyle();
			s.name = n;
			if (n == "button" || n == "textfield" || n == "textarea" || n == "box" || n == "window") s.padding = new RectOffset(4, 4, 3, 3);
			return s;
		}
		GUIStyle[] Builtin()
		{
			return new GUIStyle[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb,
				horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton, horizontalScrollbarRightButton,
				verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton, verticalScrollbarDownButton, scrollView };
		}
		// names are matched without regard to case, as the engine does
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in Builtin()) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null) foreach (GUIStyle s in customStyles) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
		// a style the skin lacks (its art is not here) is a blank one of that name
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s != null) return s;
			if (m_blank == null) m_blank = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
			if (!m_blank.TryGetValue(styleName ?? "", out s)) { s = new GUIStyle(); s.name = styleName ?? ""; m_blank[s.name] = s; }
			return s;
		}
	}

	public sealed class GUILayoutOption
	{
		internal int kind;
		internal float value;
		internal GUILayoutOption(int kind, float value) { this.kind = kind; this.value = value; }
	}

	// One pass of OnGUI calls (layout, an input event or repaint): where the contents are, what has focus,
	// and the controls drawn in the frame's repaint.
	internal static class GUIState
	{
		internal struct Control { public string kind, text; public Rect rect; }
		sealed class Clip { public Rect rect; public Vector2 offset; }
		internal sealed class Group { public Rect rect; public bool horizontal, knownWidth, isArea, isScroll; public float cursor, extent; public Rect view; }
		sealed class Window { public int id; public Rect rect; public GUI.WindowFunction func; public GUIContent title; public GUISkin skin; public Color color; }

		internal static Vector2 s_offset;
		static Rect s_clip;
		static Stack<Clip> s_clips = new Stack<Clip>();
		internal static Stack<Group> s_layout = new Stack<Group>();
		static List<Window> s_windows = new List<Window>();
		static List<Rect> s_windowRects = new List<Rect>(), s_lastWindowRects = new List<Rect>();
		static bool s_inWindow, s_repaint, s_outsideWindows;
		internal static bool UnderWindow(Vector2 p)
		{
			if (!s_outsideWindows || s_inWindow) return false;
			foreach (Rect w in s_lastWindowRects) if (w.Contains(p)) return true;
			return false;
		}
		static List<Control> s_controls = new List<Control>();
		internal static List<Control> s_lastScreen = new List<Control>();
		static Dictionary<MonoBehaviour, int> s_depth = new Dictionary<MonoBehaviour, int>();
		internal static Rect? s_focus, s_hot;
		internal static string s_nextName, s_focusRequest;
		internal static Dictionary<string, Rect> s_names = new Dictionary<string, Rect>();
		internal static Dictionary<Rect, float> s_scrollContents = new Dictionary<Rect, float>();	// a layout scroll view's contents' height, by its place
		internal static GUISkin s_defaultSkin;

		internal static void Reset()
		{
			s_clips.Clear(); s_layout.Clear(); s_windows.Clear(); s_windowRects.Clear(); s_lastWindowRects.Clear();
			s_controls.Clear(); s_lastScreen.Clear(); s_depth.Clear(); s_names.Clear(); s_scrollContents.Clear();
			s_focus = s_hot = null; s_nextName = s_focusRequest = null; s_offset = Vector2.zero; s_inWindow = false;
			s_defaultSkin = null; GUI.s_skin = null; GUI.depth = 0; Event.current = null;
		}

		internal static void RunFrame(List<MonoBehaviour> scripts)
		{
			foreach (Event e in Input.s_events)
			{
				RunPass(scripts, new Event { type = EventType.Layout, m_mouse = e.m_mouse });
				RunPass(scripts, e);
			}
			RunPass(scripts, new Event { type = EventType.Layout, m_mouse = Input.s_mouse });
			s_controls = new List<Control>();
			RunPass(scripts, new Event { type = EventType.Repaint, m_mouse = Input.s_mouse });
			s_lastScreen = s_controls;
			s_controls = new List<Control>();
		}
		static void RunPass(List<MonoBehaviour> scripts, Event e)
		{
			s_repaint = e.type == EventType.Repaint;
			Event.current = e;
			s_windows.Clear();
			List<MonoBehaviour> order = new List<MonoBehaviour>(scripts);
			int sign = s_repaint ? -1 : 1;
			// scripts further back (higher depth) draw first; input goes first to those in front
			List<KeyValuePair<int, MonoBehaviour>> keyed = new List<KeyValuePair<int, MonoBehaviour>>();
			for (int i = 0; i < order.Count; i++) { int d; s_depth.TryGetValue(order[i], out d); keyed.Add(new KeyValuePair<int, MonoBehaviour>(d, order[i])); }
			order.Clear();
			foreach (KeyValuePair<int, MonoBehaviour> k in StableSort(keyed, sign)) order.Add(k.Value);
			s_outsideWindows = true;
			try { EngineCore.CallOnGUI(order); }
			finally { s_outsideWindows = false; }
			s_windowRects = new List<Rect>();
			foreach (Window w in s_windows.ToArray())
			{
				s_windowRects.Add(w.rect);
				ResetState(w.skin);
				GUI.color = w.color;
				Record("Window", w.title.Shown, w.rect, true);
				s_inWindow = true;
				PushClip(w.rect);
				s_layout.Push(new Group { rect = new Rect(6, 20, w.rect.width - 12, w.rect.height - 26), knownWidth = true });
				try { w.func(w.id); }
				catch (Exception ex) { Debug.LogException(ex); }
				s_inWindow = false;
			}
			ResetState(null);
			s_lastWindowRects = s_windowRects;
		}
		static List<KeyValuePair<int, MonoBehaviour>> StableSort(List<KeyValuePair<int, MonoBehaviour>> l, int sign)
		{
			List<KeyValuePair<int, MonoBehaviour>> r = new List<KeyValuePair<int, MonoBehaviour>>();
			foreach (KeyValuePair<int, MonoBehaviour> k in l)
			{
				int at = r.Count;
				while (at > 0 && sign * r[at - 1].Key > sign * k.Key) at--;
				r.Insert(at, k);
			}
			return r;
		}
		static void ResetState(GUISkin skin)
		{
			s_clips.Clear(); s_layout.Clear();
			s_offset = Vector2.zero;
			s_clip = new Rect(0, 0, Screen.width, Screen.height);
			GUI.s_skin = skin;
			GUI.color = GUI.backgroundColor = GUI.contentColor = Color.white;
			GUI.enabled = true;
			GUI.changed = false;
			GUI.matrix = Matrix4x4.identity;
			s_nextName = null;
		}
		internal static void BeginScript(MonoBehaviour mb) { ResetState(null); }
		internal static void EndScript(MonoBehaviour mb) { s_depth[mb] = GUI.depth; }
		internal static void AddWindow(int id, Rect rect, GUI.WindowFunction func, GUIContent title)
		{
			s_windows.Add(new Window { id = id, rect = rect, func = func, title = title, skin = GUI.s_skin, color = GUI.color });
		}

		// ---- where things are
		internal static Rect ToScreen(Rect r) { return new Rect(r.x + s_offset.x, r.y + s_offset.y, r.width, r.height); }
		static Rect Intersect(Rect a, Rect b)
		{
			float x0 = Math.Max(a.xMin, b.xMin), y0 = Math.Max(a.yMin, b.yMin), x1 = Math.Min(a.xMax, b.xMax), y1 = Math.Min(a.yMax, b.yMax);
			return new Rect(x0, y0, Math.Max(0, x1 - x0), Math.Max(0, y1 - y0));
		}
		// screen: the contents' rectangle on screen; origin: where their (0,0) is on screen
		internal static void PushClip(Rect screen) { PushClip(screen, new Vector2(screen.x, screen.y)); }
		internal static void PushClip(Rect screen, Vector2 origin)
		{
			s_clips.Push(new Clip { rect = s_clip, offset = s_offset });
			s_clip = Intersect(s_clip, screen);
			s_offset = origin;
		}
		internal static void PopClip()
		{
			if (s_clips.Count == 0) return;
			Clip c = s_clips.Pop();
			s_clip = c.rect; s_offset = c.offset;
		}
		static bool Visible(Rect screen) { return screen.xMax > s_clip.xMin && screen.xMin < s_clip.xMax && screen.yMax > s_clip.yMin && screen.yMin < s_clip.yMax; }

		internal static void Record(string kind, string text, Rect rect, bool screen)
		{
			if (!s_repaint) return;
			Rect r = screen ? rect : ToScreen(rect);
			if (!Visible(r)) return;
			s_controls.Add(new Control { kind = kind, text = text ?? "", rect = r });
		}
		internal static string ScreenText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Control c in s_lastScreen)
				sb.Append(c.kind).Append(" \"").Append(c.text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", ""))
					.Append("\" ").Append(Math.Round(c.rect.x)).Append(',').Append(Math.Round(c.rect.y)).Append(',')
					.Append(Math.Round(c.rect.width)).Append(',').Append(Math.Round(c.rect.height)).Append('\n');
			return sb.ToString();
		}

		// ---- input: does the current mouse event land on this control (on screen, not under a window)?
		static bool Hit(Rect screen)
		{
			Event e = Event.current;
			if (e == null || !GUI.enabled) return false;
			Vector2 p = e.m_mouse;
			if (!screen.Contains(p) || !s_clip.Contains(p)) return false;
			if (!s_inWindow) foreach (Rect w in s_lastWindowRects) if (w.Contains(p)) return false;
			return true;
		}
		static EventType Type { get { return Event.current == null ? EventType.Layout : Event.current.type; } }
		internal static string TakeName(Rect screen)
		{
			string name = s_nextName;
			s_nextName = null;
			if (name != null)
			{
				s_names[name] = screen;
				if (s_focusRequest == name) { s_focus = screen; s_focusRequest = null; }
			}
			return name;
		}
		// a click: the mouse goes down on the control and comes up on it
		internal static bool Clicked(Rect screen)
		{
			if (Type == EventType.MouseDown && Hit(screen)) { s_hot = screen; Event.current.Use(); return false; }
			if (Type == EventType.MouseUp && s_hot == screen && Hit(screen)) { s_hot = null; Event.current.Use(); GUI.changed = true; return true; }
			return false;
		}
		internal static bool Pressed(Rect screen)
		{
			if (Type == EventType.MouseDown && Hit(screen)) { Event.current.Use(); return true; }
			return false;
		}
		internal static string Text(string kind, Rect rect, string text, int maxLength, bool multiline, char mask)
		{
			Rect s = ToScreen(rect);
			TakeName(s);
			text = text ?? "";
			Record(kind, mask != '\0' ? new string(mask, text.Length) : text, s, true);
			if (Type == EventType.MouseDown && Hit(s)) { s_focus = s; Event.current.Use(); return text; }
			if (Type == EventType.KeyDown && s_focus == s && GUI.enabled)
			{
				Event e = Event.current;
				if (e.keyCode == KeyCode.Backspace || e.character == '\b')
				{
					if (text.Length > 0) { text = text.Substring(0, text.Length - 1); GUI.changed = true; }
					e.Use();
				}
				else if (e.character >= ' ' || (multiline && e.character == '\n'))
				{
					if (maxLength <= 0 || text.Length < maxLength) { text += e.character; GUI.changed = true; }
					e.Use();
				}
			}
			return text;
		}
		internal static float Slider(Rect rect, float value, float left, float right)
		{
			Rect s = ToScreen(rect);
			TakeName(s);
			Record("Slider", value.ToString("0.###"), s, true);
			if (Type == EventType.MouseDown && Hit(s))
			{
				float t = s.width > 0 ? Mathf.Clamp01((Event.current.m_mouse.x - s.x) / s.width) : 0;
				value = left + (right - left) * t;
				GUI.changed = true;
				Event.current.Use();
			}
			return value;
		}

		// ---- automatic layout: controls are placed one after another in vertical or horizontal groups
		internal static Group Top()
		{
			if (s_layout.Count == 0)
				s_layout.Push(new Group { rect = new Rect(0, 0, Screen.width, Screen.height), knownWidth = true });
			return s_layout.Peek();
		}
		internal const float Spacing = 4f;
		internal static Rect GetRect(float w, float h, bool stretch, GUILayoutOption[] options)
		{
			Group g = Top();
			bool fixedW = false;
			if (stretch && !g.horizontal && g.knownWidth) w = g.rect.width;
			if (options != null)
				foreach (GUILayoutOption o in options)
				{
					if (o.kind == 0) { w = o.value; fixedW = true; }
					else if (o.kind == 1) h = o.value;
					else if (o.kind == 2 && !fixedW) w = Math.Min(w, o.value);
				}
			Rect r;
			if (g.horizontal) { r = new Rect(g.rect.x + g.cursor, g.rect.y, w, h); g.cursor += w + Spacing; g.extent = Math.Max(g.extent, h); }
			else { r = new Rect(g.rect.x, g.rect.y + g.cursor, w, h); g.cursor += h + Spacing; g.extent = Math.Max(g.extent, w); }
			return r;
		}
		internal static void BeginGroup(bool horizontal, GUILayoutOption[] options)
		{
			Group p = Top();
			Rect r = p.horizontal ? new Rect(p.rect.x + p.cursor, p.rect.y, 0, p.rect.height) : new Rect(p.rect.x, p.rect.y + p.cursor, p.knownWidth ? p.rect.width : 0, 0);
			bool known = !p.horizontal && p.knownWidth;
			if (options != null) foreach (GUILayoutOption o in options) if (o.kind == 0) { r.width = o.value; known = true; }
			s_layout.Push(new Group { rect = r, horizontal = horizontal, knownWidth = known });
		}
		internal static void EndGroup()
		{
			if (s_layout.Count < 2) return;
			Group g = s_layout.Pop();
			float used = Math.Max(0, g.cursor - Spacing);
			float w = g.horizontal ? used : (g.knownWidth ? g.rect.width : g.extent);
			float h = g.horizontal ? g.extent : used;
			Group p = s_layout.Peek();
			if (p.horizontal) { p.cursor += w + Spacing; p.extent = Math.Max(p.extent, h); }
			else { p.cursor += h + Spacing; p.extent = Math.Max(p.extent, w); }
		}
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Both only change GUI.matrix, which nothing here reads when recording or hit-testing
		/// controls, so scaled or rotated GUI keeps its unscaled rectangles. In the engine the
		/// matrix moves both drawing and input.
		/// </summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUIClip
	{
		public static Rect Unclip(Rect rect) { return GUIState.ToScreen(rect); }
		public static Vector2 Unclip(Vector2 pos) { return pos + GUIState.s_offset; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		internal static GUISkin s_skin;
		public static GUISkin skin
		{
			get
			{
				if (s_skin != null) return s_skin;
				if (GUIState.s_defaultSkin == null) { GUIState.s_defaultSkin = ScriptableObject.CreateInstance<GUISkin>(); GUIState.s_defaultSkin.name = "GameSkin"; }
				return GUIState.s_defaultSkin;
			}
			set { s_skin = value; }
		}
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true, changed;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static GUIContent C(string text) { return new GUIContent(text); }
		static GUIContent C(Texture image) { return new GUIContent(image); }

		public static void Label(Rect position, string text) { Label(position, C(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, C(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, C(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, C(image), style); }
		/// <summary>
		/// The style is ignored here, as in the other controls: the recorded text and rectangle are
		/// the same for any style. The engine draws with the style's font, colours and background.
		/// </summary>
		public static void Label(Rect position, GUIContent content, GUIStyle style) { GUIState.Record("Label", content.Shown, position, false); }

		public static void Box(Rect position, string text) { Box(position, C(text), skin.box); }
		public static void Box(Rect position, Texture image) { Box(position, C(image), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, C(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, C(image), style); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { GUIState.Record("Box", content.Shown, position, false); }

		public static bool Button(Rect position, string text) { return Button(position, C(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, C(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, C(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, C(image), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Rect s = GUIState.ToScreen(position);
			GUIState.TakeName(s);
			GUIState.Record("Button", content.Shown, s, true);
			return GUIState.Clicked(s);
		}

		public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, C(text), skin.button); }
		public static bool RepeatButton(Rect position, Texture image) { return RepeatButton(position, C(image), skin.button); }
		public static bool RepeatButton(Rect position, GUIContent content) { return RepeatButton(position, content, skin.button); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, C(text), style); }
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return RepeatButton(position, C(image), style); }
		/// <summary>
		/// Returns true only in the pass of the mouse-down event here; the engine's RepeatButton
		/// keeps returning true while the button is held down.
		/// </summary>
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
		{
			Rect s = GUIState.ToScreen(position);
			GUIState.TakeName(s);
			GUIState.Record("RepeatButton", content.Shown, s, true);
			return GUIState.Pressed(s);
		}

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, C(text), skin.toggle); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, C(image), skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, C(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, C(image), style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Rect s = GUIState.ToScreen(position);
			GUIState.TakeName(s);
			GUIState.Record(value ? "Toggle[x]" : "Toggle[ ]", content.Shown, s, true);
			return GUIState.Clicked(s) ? !value : value;
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, skin.textField); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, skin.textField); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }
		/// <summary>
		/// Typing only appends at the end or removes the last character, and the style is ignored.
		/// There is no cursor, selection, arrow-key movement or clipboard as in the engine's text
		/// fields.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return GUIState.Text("TextField", position, text, maxLength, false, '\0'); }
		public static string PasswordField(Rect position, string password, char maskChar) { return PasswordField(position, password, maskChar, -1, skin.textField); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return PasswordField(position, password, maskChar, maxLength, skin.textField); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return PasswordField(position, password, maskChar, -1, style); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return GUIState.Text("PasswordField", position, password, maxLength, false, maskChar); }
		public static string TextArea(Rect position, string text) { return TextArea(position, text, -1, skin.textArea); }
		public static string TextArea(Rect position, string text, int maxLength) { return TextArea(position, text, maxLength, skin.textArea); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return TextArea(position, text, -1, style); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return GUIState.Text("TextArea", position, text, maxLength, true, '\0'); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return GUIState.Slider(position, value, leftValue, rightValue); }
		/// <summary>
		/// The value moves only to where the mouse goes down; dragging the thumb, which the engine
		/// supports, does nothing here. The slider and thumb styles are ignored.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return GUIState.Slider(position, value, leftValue, rightValue); }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return SelectionGrid(position, selected, Array.ConvertAll(texts, C), xCount, skin.button); }
		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount) { return SelectionGrid(position, selected, Array.ConvertAll(images, C), xCount, skin.button); }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) { return SelectionGrid(position, selected, content, xCount, skin.button); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return SelectionGrid(position, selected, Array.ConvertAll(texts, C), xCount, style); }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			int n = contents.Length;
			if (n == 0) return selected;
			xCount = Math.Max(1, xCount);
			int rows = (n + xCount - 1) / xCount;
			float w = position.width / xCount, h = position.height / rows;
			int result = selected;
			for (int i = 0; i < n; i++)
			{
				Rect s = GUIState.ToScreen(new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h));
				GUIState.Record(i == selected ? "SelectionGrid[x]" : "SelectionGrid[ ]", contents[i].Shown, s, true);
				if (GUIState.Clicked(s)) result = i;
			}
			return result;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0); }
		/// <summary>
		/// Only the texture's name is recorded; scale mode, alpha blending and aspect are ignored,
		/// where the engine uses them to draw.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { GUIState.Record("Texture", image != null ? image.name : "", position, false); }

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, C(text), GUIStyle.none); }
		public static void BeginGroup(Rect position, Texture image) { BeginGroup(position, C(image), GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position, content, GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, C(text), style); }
		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			Rect s = GUIState.ToScreen(position);
			if (content.Shown.Length > 0) GUIState.Record("Group", content.Shown, s, true);
			GUIState.PushClip(s);
		}
		public static void EndGroup() { GUIState.PopClip(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }
		/// <summary>
		/// No scrollbars are drawn or recorded, and none take room from the view, so both
		/// alwaysShow flags have no effect here. In the engine a scrollbar shows when the contents
		/// exceed the view or a flag asks for it.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			// the engine keeps the position within the contents (at most their size less the view's)
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(viewRect.width - position.width, 0));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(viewRect.height - position.height, 0));
			Rect s = GUIState.ToScreen(position);
			GUIState.PushClip(s, new Vector2(s.x - scrollPosition.x - viewRect.x, s.y - scrollPosition.y - viewRect.y));
			return scrollPosition;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }
		/// <summary>
		/// The flags and scrollbar styles given are dropped here: false is passed for both flags.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) { return BeginScrollView(position, scrollPosition, viewRect, false, false); }
		public static void EndScrollView() { GUIState.PopClip(); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, C(text), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, C(image), skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content, skin.window); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, C(text), style); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image, GUIStyle style) { return Window(id, clientRect, func, C(image), style); }
		/// <summary>
		/// The window is queued and runs after every script's OnGUI. The rectangle returned is
		/// always the one passed in, and the style is ignored.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style) { GUIState.AddWindow(id, clientRect, func, title); return clientRect; }
		/// <summary>
		/// The four calls below do nothing here. In the engine, DragWindow lets the mouse move the
		/// window, and FocusWindow and BringWindowToFront change window focus and order.
		/// </summary>
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void FocusWindow(int windowID) { }
		public static void BringWindowToFront(int windowID) { }

		public static void SetNextControlName(string name) { GUIState.s_nextName = name; }
		public static void FocusControl(string name)
		{
			Rect r;
			if (name != null && GUIState.s_names.TryGetValue(name, out r)) GUIState.s_focus = r;
			else GUIState.s_focus = null;
			GUIState.s_focusRequest = name;
		}
		public static string GetNameOfFocusedControl()
		{
			foreach (KeyValuePair<string, Rect> p in GUIState.s_names) if (GUIState.s_focus == p.Value) return p.Key;
			return "";
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(0, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(1, height); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(2, maxWidth); }

		static GUIContent C(string text) { return new GUIContent(text); }
		static GUIContent C(Texture image) { return new GUIContent(image); }
		static Rect Place(GUIContent content, GUIStyle style, bool stretch, GUILayoutOption[] options)
		{
			Vector2 size = (style ?? GUIStyle.none).CalcSize(content);	// as GUI draws a control given no style
			return GUIState.GetRect(size.x, Math.Max(size.y, 20f), stretch, options);
		}

		public static void Label(string text, params GUILayoutOption[] options) { Label(C(text), GUI.skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(C(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(C(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(C(image), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Place(content, style, true, options), content, style); }

		public static void Box(string text, params GUILayoutOption[] options) { Box(C(text), GUI.skin.box, options); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(C(image), GUI.skin.box, options); }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { Box(content, GUI.skin.box, options); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(C(text), style, options); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { Box(C(image), style, options); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Box(Place(content, style, true, options), content, style); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(C(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(C(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(C(text), style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(C(image), style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Place(content, style, true, options), content, style); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, C(text), GUI.skin.toggle, options); }
		public static bool Toggle(bool value, Texture image, params GUILayoutOption[] options) { return Toggle(value, C(image), GUI.skin.toggle, options); }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return Toggle(value, content, GUI.skin.toggle, options); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, C(text), style, options); }
		public static bool Toggle(bool value, Texture image, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, C(image), style, options); }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Toggle(Place(content, style, false, options), value, content, style); }

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, -1, GUI.skin.textField, options); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return TextField(text, maxLength, GUI.skin.textField, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return TextField(text, -1, style, options); }
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.TextField(Place(C(text ?? ""), style, true, options), text, maxLength, style); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return TextArea(text, -1, GUI.skin.textArea, options); }
		public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) { return TextArea(text, maxLength, GUI.skin.textArea, options); }
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return TextArea(text, -1, style, options); }
		public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.TextArea(Place(C(text ?? ""), style, true, options), text, maxLength, style); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.HorizontalSlider(GUIState.GetRect(100f, 12f, true, options), value, leftValue, rightValue); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return HorizontalSlider(value, leftValue, rightValue, options); }

		public static void Space(float pixels) { GUIState.Group g = GUIState.Top(); g.cursor += pixels; }
		/// <summary>
		/// Adds no space here; in the engine, flexible space grows to push the controls after it to
		/// the far end of the group.
		/// </summary>
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUIState.BeginGroup(true, options); }
		/// <summary>
		/// The style is ignored, so no background is recorded for the group, unlike the engine,
		/// which draws the style behind it; the same holds for BeginVertical with a style.
		/// </summary>
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GUIState.BeginGroup(true, options); }
		public static void EndHorizontal() { GUIState.EndGroup(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GUIState.BeginGroup(false, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GUIState.BeginGroup(false, options); }
		public static void EndVertical() { GUIState.EndGroup(); }

		// an area is a group of its own, its contents laid out from its top left corner
		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIContent.none, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, string text) { BeginArea(screenRect, C(text), GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect, GUIContent.none, style); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, C(text), style); }
		public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style)
		{
			GUI.BeginGroup(screenRect, content, style);
			GUIState.s_layout.Push(new GUIState.Group { rect = new Rect(0, 0, screenRect.width, screenRect.height), knownWidth = true, isArea = true });
		}
		public static void EndArea()
		{
			while (GUIState.s_layout.Count > 0) { GUIState.Group g = GUIState.s_layout.Pop(); if (g.isArea) break; }
			GUI.EndGroup();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, GUI.skin.scrollView, options); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options)
		{
			GUIState.Group p = GUIState.Top();
			float h = p.horizontal ? p.rect.height : Math.Max(20f, p.rect.height - p.cursor);
			Rect r = GUIState.GetRect(p.knownWidth ? p.rect.width : 200f, h, true, options);
			// the contents as tall as they were laid out in the pass before (the engine's layout pass)
			Rect view = GUIState.ToScreen(r);
			float contents;
			GUIState.s_scrollContents.TryGetValue(view, out contents);
			scrollPosition = GUI.BeginScrollView(r, scrollPosition, new Rect(0, 0, r.width - 16, Math.Max(r.height, contents)));
			GUIState.s_layout.Push(new GUIState.Group { rect = new Rect(0, 0, r.width - 16, r.height), knownWidth = true, isScroll = true, view = view });
			return scrollPosition;
		}
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, GUI.skin.scrollView, options); }
		public static void EndScrollView()
		{
			while (GUIState.s_layout.Count > 0)
			{
				GUIState.Group g = GUIState.s_layout.Pop();
				if (g.isScroll) { GUIState.s_scrollContents[g.view] = Math.Max(0, g.cursor - GUIState.Spacing); break; }
			}
			GUI.EndScrollView();
		}
	}
}

namespace UnityEngineInternal
{
	// the namespace exists in the engine; the game names it in a using directive only
	internal static class Marker { }
}
