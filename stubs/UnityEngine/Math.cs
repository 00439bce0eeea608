// Part of the stand-in for the game engine: value types and math.
using System;

namespace UnityEngine
{
	public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
	public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } }
	public struct Vector4 { public float x, y, z, w; public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; } }
	public struct Quaternion { public float x, y, z, w; public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; } }
	public struct Matrix4x4 { }
	public struct Rect { }
	public struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } }
	public struct Bounds { }
	public struct Ray { }
	public struct RaycastHit { }
	public struct Keyframe { }
	public struct Resolution { }
	public struct LayerMask { }
	public class AnimationCurve { }
	public static class Mathf { }
	public static class Random { }
}
