// Part of the stand-in for the game engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal bool m_destroyed;
		internal string m_name = "";
		int m_id = ++s_nextId;
		public HideFlags hideFlags;

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }
		internal Object CloneShallow() { Object o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; return o; }
		// after a shallow copy: an object with state of its own copies it here
		internal virtual void Cloned() { }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { EngineCore.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineCore.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { EngineCore.DestroyNow(obj); }
		/// <summary>
		/// The allowDestroyingAssets flag is ignored in this stub, so the object always goes to
		/// EngineCore.DestroyNow; Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineCore.DestroyNow(obj); }
		/// <summary>
		/// The body is empty in this stub, so the target gets no special treatment; in Unity,
		/// DontDestroyOnLoad keeps the object alive when a new scene is loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static Object FindObjectOfType(Type type) { Object[] all = EngineCore.FindObjects(type, false); return all.Length > 0 ? all[0] : null; }
		public static Object[] FindObjectsOfType(Type type) { return EngineCore.FindObjects(type, false); }
		public static Object[] FindObjectsOfTypeAll(Type type) { return EngineCore.FindObjects(type, true); }
		public static Object Instantiate(Object original) { return EngineCore.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineCore.Instantiate(original, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_isAsset;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			m_name = name ?? "";
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineCore.s_objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}
		// an object that stands for an asset (a prefab): outside the scene, it only serves as a source to clone
		internal static GameObject CreateAsset(string name)
		{
			GameObject go = new GameObject(name);
			go.m_isAsset = true;
			EngineCore.s_objects.Remove(go);
			return go;
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool active
		{
			get { return m_active; }
			set { if (m_active == value) return; m_active = value; EngineCore.ActiveChanged(this); }
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}
		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type componentType) { return EngineCore.AddComponent(this, componentType); }
		public Component AddComponent(string className) { Type t = EngineCore.FindType(className); return t != null ? AddComponent(t) : null; }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public Component GetComponent(string type) { Type t = EngineCore.FindType(type); return t != null ? GetComponent(t) : null; }
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, false, false, l); return EngineCore.ToArray(l, type); }
		public Component GetComponentInChildren(Type type) { List<Component> l = new List<Component>(); Collect(type, true, false, l); return l.Count > 0 ? l[0] : null; }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { List<Component> l = new List<Component>(); Collect(type, true, includeInactive, l); return EngineCore.ToArray(l, type); }
		/// <summary>
		/// The object's own components are added whether or not the object is active, and only
		/// inactive children are skipped. In Unity, GetComponentInChildren and
		/// GetComponentsInChildren without includeInactive return components from active
		/// GameObjects only, and that includes the object they are called on.
		/// </summary>
		internal void Collect(Type type, bool children, bool includeInactive, List<Component> into)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) into.Add(c);
			if (!children) return;
			foreach (Transform child in m_transform.m_children)
				if (includeInactive || child.gameObject.m_active) child.gameObject.Collect(type, true, includeInactive, into);
		}

		public void SendMessage(string methodName) { EngineCore.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineCore.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineCore.SendMessage(this, methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineCore.SendMessage(this, methodName, value, options); }
		public void BroadcastMessage(string methodName) { EngineCore.BroadcastMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { EngineCore.BroadcastMessage(this, methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { EngineCore.BroadcastMessage(this, methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { EngineCore.BroadcastMessage(this, methodName, parameter, options); }

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public ParticleEmitter particleEmitter { get { return GetComponent(typeof(ParticleEmitter)) as ParticleEmitter; } }
		public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }

		public static GameObject Find(string name) { return EngineCore.FindGameObject(name); }
		public static GameObject FindWithTag(string tag) { GameObject[] all = FindGameObjectsWithTag(tag); return all.Length > 0 ? all[0] : null; }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		/// <summary>
		/// Any tag string is accepted in this stub, and a tag that no object carries just gives an
		/// empty array. Unity throws a UnityException when the tag is not defined in its tag
		/// manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in EngineCore.s_objects) if (go.m_active && !go.m_destroyed && go.tag == tag) l.Add(go);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.m_transform : null; } }
		public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string t) { return m_gameObject.tag == t; }
		// the old shorthand for gameObject.active
		public bool active { get { return m_gameObject.active; } set { m_gameObject.active = value; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return m_gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }

		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public ParticleEmitter particleEmitter { get { return m_gameObject.particleEmitter; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; if (this is MonoBehaviour) EngineCore.UpdateLive((MonoBehaviour)this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_live;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineCore.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = EngineCore.CallMethod(this, methodName, value, true);
			return r is IEnumerator ? EngineCore.StartCoroutine(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName) { EngineCore.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { EngineCore.StopCoroutines(this, null); }
		public void Invoke(string methodName, float time) { EngineCore.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineCore.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineCore.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineCore.CancelInvoke(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		protected ScriptableObject() { EngineCore.s_assets.Add(this); }
		public static ScriptableObject CreateInstance(Type type) { ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
		public static ScriptableObject CreateInstance(string className) { Type t = EngineCore.FindType(className); return t != null ? CreateInstance(t) : null; }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		// the asset file of a ScriptableObject: its public fields as JSON (the engine's own asset format is not rebuilt)
		public static void SaveAsset(ScriptableObject obj, string path) { AssetFile.Save(obj, path); }
		public static ScriptableObject LoadAsset(Type type, string path) { return AssetFile.Load(type, path); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition = Vector3.zero, m_localScale = Vector3.one;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Matrix4x4 localToWorldMatrix
		{
			get { Matrix4x4 m = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale); return m_parent == null ? m : m_parent.localToWorldMatrix * m; }
		}
		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 s = m_localScale;
				Matrix4x4 m = Matrix4x4.Scale(new Vector3(1f / s.x, 1f / s.y, 1f / s.z)) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_localRotation), Vector3.one) * Matrix4x4.TRS(-m_localPosition, Quaternion.identity, Vector3.one);
				return m_parent == null ? m : m * m_parent.worldToLocalMatrix;
			}
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent) return;
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_localScale = new Vector3(ps.x != 0 ? s.x / ps.x : s.x, ps.y != 0 ? s.y / ps.y : s.y, ps.z != 0 ? s.z / ps.z : s.z);
			}
		}
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		// a name, or a path of names separated by '/'
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_children) if (c.name == part && !c.m_destroyed) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (local - m_localPosition);
			return new Vector3(m_localScale.x != 0 ? v.x / m_localScale.x : v.x, m_localScale.y != 0 ? v.y / m_localScale.y : v.y, m_localScale.z != 0 ? v.z / m_localScale.z : v.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		// about the object's own axes
		public void Rotate(float x, float y, float z) { m_localRotation = m_localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { Vector3 d = worldPosition - position; if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only the single-type constructor exists in this stub, so m_Type0 is the only field it
		/// fills. Unity's RequireComponent also has constructors that take two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SerializePrivateVariables : Attribute { }
}
