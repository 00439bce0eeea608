// Part of the stand-in for the game engine: the scripted input device and the immediate-mode GUI.
using System;

namespace UnityEngine
{
	public static class Input { }
	public enum KeyCode { None = 0 }
	public sealed class Event { }
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11, mouseDown = 0, mouseUp = 1, repaint = 7, layout = 8 }
	public static class GUI { }
	public static class GUILayout { }
	public static class GUIUtility { }
	public static class GUIClip { }
	public sealed class GUILayoutOption { }
	public class GUIStyle { }
	public class GUIStyleState { }
	public class RectOffset { }
	public sealed class GUISkin : ScriptableObject { }
	public class GUIContent { }
	public sealed class Font : Object { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
}

namespace UnityEngineInternal
{
	internal static class Marker { }
}
