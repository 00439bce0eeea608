// Part of the stand-in for the game engine: rendering, animation, audio and physics keep their state and draw nothing.
using System;

namespace UnityEngine
{
	public class Texture : Object { }
	public sealed class Texture2D : Texture { }
	public sealed class RenderTexture : Texture { }
	public sealed class MovieTexture : Texture { }
	public enum TextureWrapMode { Repeat, Clamp }
	public sealed class Material : Object { }
	public sealed class Shader : Object { }
	public sealed class Mesh : Object { }
	public struct CombineInstance { }
	public sealed class Camera : Behaviour { }
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
	public class Renderer : Component { }
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }
	public sealed class MeshFilter : Component { }
	public class ParticleEmitter : Component { }
	public sealed class Skybox : Behaviour { }
	public sealed class GUITexture : Behaviour { }
	public static class Graphics { }
	public static class RenderSettings { }
	public sealed class Animation : Behaviour { }
	public sealed class AnimationState { }
	public sealed class AnimationEvent { }
	public enum AnimationBlendMode { Blend, Additive }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum QueueMode { CompleteOthers, PlayNow }
	public sealed class AudioClip : Object { }
	public sealed class AudioSource : Behaviour { }
	public sealed class AudioListener : Behaviour { }
	public class Collider : Component { }
	public sealed class MeshCollider : Collider { }
	public sealed class TerrainCollider : Collider { }
	public sealed class CharacterController : Collider { }
	public sealed class ControllerColliderHit { }
	public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }
	public sealed class Rigidbody : Component { }
	public static class Physics { }
	public sealed class Terrain : Behaviour { }
	public sealed class TerrainData : Object { }
}
