// Part of the stand-in for the game engine: rendering, animation, audio and physics keep the state set on them and draw, play or collide nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width = 64, m_height = 64;
		public int width { get { return m_width; } set { m_width = value; } }
		public int height { get { return m_height; } set { m_height = value; } }
		public TextureWrapMode wrapMode;
	}
	public enum TextureWrapMode { Repeat, Clamp }

	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
		internal static Texture2D Placeholder(string name) { Texture2D t = new Texture2D(64, 64); t.name = name ?? ""; return t; }
		// a blank texture of the image's size (read from a PNG header when the file is one)
		internal static Texture2D FromBytes(string name, byte[] b)
		{
			Texture2D t = Placeholder(name);
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				t.m_width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				t.m_height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
			}
			return t;
		}
		Color[] Pixels { get { return m_pixels ?? (m_pixels = new Color[Math.Max(1, m_width * m_height)]); } }
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			Pixels[y * m_width + x] = color;
		}
		public Color GetPixel(int x, int y)
		{
			if (m_width == 0 || m_height == 0) return Color.clear;
			x = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(x, 0, m_width - 1) : ((x % m_width) + m_width) % m_width;
			y = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(y, 0, m_height - 1) : ((y % m_height) + m_height) % m_height;
			return Pixels[y * m_width + x];
		}
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_width - 0.5f, fy = v * m_height - 0.5f;
			int x = Mathf.FloorToInt(fx), y = Mathf.FloorToInt(fy);
			float tx = fx - x, ty = fy - y;
			Color a = Color.Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx), b = Color.Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
			return Color.Lerp(a, b, ty);
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Apply uploads the pixels set by SetPixel
		/// to the graphics card; here SetPixel already changes what GetPixel reads.
		/// </summary>
		public void Apply() { }
		internal override void Cloned() { if (m_pixels != null) m_pixels = (Color[])m_pixels.Clone(); }
	}
	public sealed class RenderTexture : Texture { }
	public sealed class MovieTexture : Texture
	{
		public AudioClip audioClip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Always true in this stub, unlike Unity, where a streamed movie reports true only once
		/// enough of it has loaded to play.
		/// </summary>
		public bool isReadyToPlay { get { return true; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		internal static Dictionary<string, Matrix4x4> s_globalMatrices = new Dictionary<string, Matrix4x4>();
		public int maximumLOD = 1000;
		public bool isSupported { get { return true; } }
		/// <summary>
		/// A name with no shader gives a new blank shader in this stub, cached under that name,
		/// unlike Unity, which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_shaders.TryGetValue(name, out s) || s == null) { s = new Shader(); s.name = name; s_shaders[name] = s; }
			return s;
		}
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { s_globalMatrices[propertyName] = mat; }
		internal static void Reset() { s_shaders.Clear(); s_globalMatrices.Clear(); }
	}

	public sealed class Material : Object
	{
		Dictionary<string, object> m_values = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; m_values = new Dictionary<string, object>(source.m_values); }
		internal Material() { shader = Shader.Find(""); }
		internal override void Cloned() { m_values = new Dictionary<string, object>(m_values); }
		T Get<T>(string p, T d) { object v; return m_values.TryGetValue(p, out v) && v is T ? (T)v : d; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public bool HasProperty(string propertyName) { return m_values.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex"; }
		public void SetColor(string propertyName, Color color) { m_values[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_values[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { m_values[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_values[propertyName] = matrix; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_values[propertyName + "_Offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_values[propertyName + "_Scale"] = scale; }
		public void SetTexturePivot(string propertyName, Vector2 pivot) { m_values[propertyName + "_Pivot"] = pivot; }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		/// <summary>
		/// Fixed at 1 in this stub, unlike Unity, where it is the number of submeshes the mesh
		/// holds.
		/// </summary>
		public int subMeshCount { get { return 1; } }
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		// the meshes' vertices moved by their matrices, one after the other, and their triangles
		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		/// <summary>
		/// In this stub mergeSubMeshes and subMeshIndex are ignored, and colors and uv2 are not
		/// carried over, unlike Unity, which combines those too.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> t = new List<Vector2>();
			List<int> tri = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				int start = v.Count;
				foreach (Vector3 p in c.mesh.vertices) v.Add(useMatrices ? c.transform.MultiplyPoint3x4(p) : p);
				foreach (Vector3 p in c.mesh.normals) n.Add(useMatrices ? c.transform.MultiplyVector(p).normalized : p);
				t.AddRange(c.mesh.uv);
				foreach (int i in c.mesh.triangles) tri.Add(start + i);
			}
			vertices = v.ToArray(); normals = n.ToArray(); uv = t.ToArray(); triangles = tri.ToArray();
		}
	}
	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public sealed class Camera : Behaviour
	{
		public Rect pixelRect = new Rect(0, 0, Screen.width, Screen.height);
		public float fov = 60f, farClipPlane = 1000f, nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float[] layerCullDistances = new float[32];
		public float pixelHeight { get { return pixelRect.height; } }
		// a perspective projection from the camera's transform: x and y in pixels from the bottom left, z the distance ahead
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			Vector3 s = transform.lossyScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			float f = 1f / Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
			float aspect = pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;
			float z = Math.Abs(p.z) < 1e-5f ? 1e-5f : p.z;
			float nx = p.x * f / aspect / z, ny = p.y * f / z;
			return new Vector3(pixelRect.x + (nx + 1f) * 0.5f * pixelRect.width, pixelRect.y + (ny + 1f) * 0.5f * pixelRect.height, p.z);
		}
		// the first enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which renders the camera's view at once.
		/// </summary>
		public void Render() { }
	}
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new Material[] { value }; } }
		public Material[] materials
		{
			get { Material[] m = new Material[Math.Max(1, sharedMaterials.Length)]; m[0] = material; for (int i = 1; i < m.Length; i++) m[i] = sharedMaterials[i]; return m; }
			set { sharedMaterials = value; m_material = value.Length > 0 ? value[0] : null; }
		}
		public Material material
		{
			get
			{
				if (m_material == null) { m_material = sharedMaterials.Length > 0 && sharedMaterials[0] != null ? new Material(sharedMaterials[0]) : new Material(); m_material.name = name; }
				return m_material;
			}
			set { m_material = value; }
		}
		/// <summary>
		/// A box of zero size at the renderer's position in this stub, unlike Unity, where it is
		/// the world-space box enclosing the rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
		public bool updateWhenOffscreen;
	}
	public class ParticleRenderer : Renderer
	{
		public AnimationCurve widthCurve, heightCurve;
		public float uvAnimationCycles;
		public Rect[] uvTiles = new Rect[0];
	}
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		/// <summary>
		/// Always 0 in this stub, and Emit adds nothing, unlike Unity, where it counts the live
		/// particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { }
	}
	public sealed class Skybox : Behaviour { public Material material; }
	public sealed class GUITexture : Behaviour { public Texture texture; public Color color = Color.gray; public Rect pixelInset; }

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { GUIState.Record("Texture", texture != null ? texture.name : "", screenRect, true); }
		/// <summary>
		/// In this stub these overloads ignore the material, source rect, borders and color and
		/// record only the texture's name and screen rect.
		/// </summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { DrawTexture(screenRect, texture); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { DrawTexture(screenRect, texture); }
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { DrawTexture(screenRect, texture); }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which copies the source texture into dest
		/// through the material.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f;
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		// the clips a model's file names (a prefab's "clips"): it has those and no others; null: none named
		internal string[] m_clips;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		// a model's clip, or null; where no clips are named, a state asked for by name stands for a clip whose
		// art is not here: it is made blank on first use
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states) if (s.name == name) return s;
				if (m_clips != null) return null;
				return NewState(name);
			}
		}
		AnimationState NewState(string name)
		{
			AnimationState n = new AnimationState(); n.name = name; n.wrapMode = wrapMode;
			m_states.Add(n);
			return n;
		}
		internal void SetClips(string[] clips) { m_clips = clips; Cloned(); }
		internal override void Cloned() { m_states = new List<AnimationState>(); if (m_clips != null) foreach (string c in m_clips) NewState(c); }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }
		public bool isPlaying { get { foreach (AnimationState s in m_states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { foreach (AnimationState s in m_states) if (s.name == name) return s.enabled; return false; }
		public bool Play() { return m_states.Count > 0 && Play(m_states[0].name); }
		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) { Debug.Log("Default clip could not be found in attached animations list: " + name); return false; }
			foreach (AnimationState s in m_states) if (s != st && s.layer == st.layer) s.enabled = false;
			st.enabled = true; st.time = 0; st.weight = 1;
			return true;
		}
		public int GetClipCount() { return m_states.Count; }
		public void Sample() { }
		/// <summary>
		/// No fade in this stub: the clip starts at once at full weight and the others on its layer
		/// stop, unlike Unity, which blends over the fade length.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { return PlayQueued(name, queue); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Blend(string name) { Blend(name, 1f); }
		public void Blend(string name, float targetWeight) { AnimationState s = this[name]; if (s != null) { s.enabled = true; s.weight = targetWeight; } }
		public AnimationState PlayQueued(string name, QueueMode queue) { Play(name); return this[name]; }
		public void Stop() { foreach (AnimationState s in m_states) s.enabled = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.enabled = false; }
	}
	public sealed class AnimationState
	{
		public string name = "";
		public bool enabled;
		public int layer;
		public float speed = 1f, time, weight, length = 1f;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0 ? speed / length : 0; } set { speed = value * length; } }
		public static implicit operator bool(AnimationState s) { return s != null; }
	}
	public sealed class AnimationEvent
	{
		public AnimationState animationState;
		public string data = "";
	}
	public enum AnimationBlendMode { Blend, Additive }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }

	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Always 0 in this stub, unlike Unity, where it is the clip's length in seconds; so a clip
		/// that does not loop stops being played right away.
		/// </summary>
		public float length { get { return 0f; } }
	}
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, maxVolume = 1f, rolloffFactor = 1f, time;
		bool m_playing;
		float m_end;
		// a clip plays for its length (a blank placeholder's is 0: it plays in the frame it starts) and then stops, unless it loops
		public bool isPlaying { get { return m_playing && clip != null && (loop || Time.time <= m_end); } }
		// what a speaker would give out: the log says which clip starts where
		public void Play()
		{
			m_playing = clip != null;
			time = 0;
			if (clip == null) return;
			m_end = Time.time + clip.length;
			Debug.Log("AudioSource: " + gameObject.name + " plays " + clip.name + (loop ? " (looping)" : ""));
		}
		public void Stop() { m_playing = false; }
	}
	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}
	public sealed class MeshCollider : Collider { public Mesh sharedMesh; }
	public sealed class TerrainCollider : Collider { public TerrainData terrainData; }
	// a box (center and size in its object's space); a character controller steps up onto its top
	public sealed class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}
	public sealed class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2f, radius = 0.5f, slopeLimit = 45f;
		public CollisionFlags collisionFlags { get; private set; }
		const float StepOffset = 0.3f;	// the engine's default step offset
		// the transform moves by the whole motion; only the ground under it is collided (it stops on it): a loaded
		// terrain's, which the capsule stands on where its radius reaches over it, past the terrain's edge too, and the
		// top of a box collider (not a trigger) that is at most the step offset above the feet before the move; what
		// it stands on is told to the controller's object's scripts (OnControllerColliderHit)
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = transform.position, p = from + motion;
			collisionFlags = CollisionFlags.None;
			Collider under = null;
			foreach (Terrain t in Object.FindObjectsOfType(typeof(Terrain)))
			{
				Vector3 o = t.transform.position, size = t.terrainData != null ? t.terrainData.size : Vector3.zero;
				if (!t.enabled || p.x < o.x - radius || p.z < o.z - radius || p.x > o.x + size.x + radius || p.z > o.z + size.z + radius) continue;
				float ground = t.SampleHeight(p);
				if (p.y <= ground && motion.y <= 0f)
				{
					p.y = ground;
					collisionFlags = CollisionFlags.CollidedBelow;
					under = t.GroundCollider();
				}
			}
			foreach (BoxCollider b in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				Vector3 l = b.transform.InverseTransformPoint(p) - b.center;
				float top = b.transform.TransformPoint(b.center + Vector3.up * (b.size.y / 2)).y;
				if (!b.enabled || b.isTrigger || motion.y > 0f || p.y > top || from.y + StepOffset < top
					|| Mathf.Abs(l.x) > b.size.x / 2 + radius || Mathf.Abs(l.z) > b.size.z / 2 + radius) continue;
				p.y = top;
				collisionFlags = CollisionFlags.CollidedBelow;
				under = b;
			}
			transform.position = p;
			if (under != null)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = under, point = p, normal = Vector3.up },
					SendMessageOptions.DontRequireReceiver);
			return collisionFlags;
		}
	}
	public sealed class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
	public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }
	public sealed class Rigidbody : Component
	{
		public bool freezeRotation;
		/// <summary>
		/// Moves the transform at once in this stub, unlike Unity, which moves the body during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
	}

	public static class Physics
	{
		// the only thing to hit is a loaded terrain's ground (its flat placeholder, as CharacterController stops on), the nearest
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, float.PositiveInfinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(origin, direction, out h, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, -1); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d.y >= 0f) return false;
			foreach (Terrain t in Object.FindObjectsOfType(typeof(Terrain)))
			{
				if (!t.enabled || t.terrainData == null || (layerMask & (1 << t.gameObject.layer)) == 0) continue;
				Vector3 o = t.transform.position, size = t.terrainData.size;
				float along = (t.SampleHeight(origin) - origin.y) / d.y;
				Vector3 p = origin + d * along;
				if (along < 0f || along > distance || p.x < o.x || p.z < o.z || p.x > o.x + size.x || p.z > o.z + size.z) continue;
				if (hitInfo.collider != null && hitInfo.distance <= along) continue;
				hitInfo.point = p;
				hitInfo.normal = Vector3.up;
				hitInfo.distance = along;
				hitInfo.collider = t.GroundCollider();
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports whether a collider lies between
		/// start and end.
		/// </summary>
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
	}

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData;
		public float basemapDistance, detailObjectDistance, heightmapPixelError;
		/// <summary>
		/// Gives the terrain's own world y for any position in this stub, so all ground is flat,
		/// unlike Unity, which samples the heightmap and returns the height relative to the
		/// terrain's position.
		/// </summary>
		public float SampleHeight(Vector3 worldPosition) { return transform.position.y; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which links the terrains' edges.
		/// </summary>
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) { }
		// the collider of its ground (what a ray or a character controller hits on it), its data the terrain's
		internal TerrainCollider GroundCollider()
		{
			TerrainCollider ground = (TerrainCollider)(GetComponent(typeof(TerrainCollider)) ?? gameObject.AddComponent(typeof(TerrainCollider)));
			ground.terrainData = terrainData;
			return ground;
		}
	}
	public sealed class TerrainData : Object
	{
		public int heightmapWidth, heightmapHeight;
		public Vector3 size;
		public Texture2D lightmap;
		// a flat grid of w by h heightmap points from (x, z), in the terrain's own space
		public void GetSubMesh(int x, int z, int w, int h, Mesh mesh)
		{
			float dx = heightmapWidth > 1 ? size.x / (heightmapWidth - 1) : 0, dz = heightmapHeight > 1 ? size.z / (heightmapHeight - 1) : 0;
			Vector3[] v = new Vector3[Math.Max(0, w * h)];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) v[j * w + i] = new Vector3((x + i) * dx, 0, (z + j) * dz);
			List<int> t = new List<int>();
			for (int j = 0; j + 1 < h; j++)
				for (int i = 0; i + 1 < w; i++)
				{
					int a = j * w + i;
					t.AddRange(new int[] { a, a + w, a + 1, a + 1, a + w, a + w + 1 });
				}
			mesh.Clear();
			mesh.vertices = v;
			mesh.triangles = t.ToArray();
		}
	}
}
