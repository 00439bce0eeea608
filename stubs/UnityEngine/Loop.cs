// Part of the stand-in for the game engine: the frame loop, time, coroutines and the application.
using System;

namespace UnityEngine
{
	public static class Time { }
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsynchronousOperation : YieldInstruction { }
	public static class Application { }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor }
	public static class Debug { }
	public static class Screen { }
	public static class PlayerPrefs { }
	public static class SystemInfo { }
	public static class QualitySettings { }
	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
}
