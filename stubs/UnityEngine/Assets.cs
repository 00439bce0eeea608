// Part of the stand-in for the game engine: the data folder, WWW, resources, asset bundles and asset files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	// Reads a url: file:// urls and plain paths from the disk (a relative path from the data folder). A web address
	// is reached only through the proxy that the http_proxy variable names (the server stand-in's web port): GET,
	// or POST for a form, an https address sent to it in plain http. Without the variable there is no network.
	public sealed class WWW : IDisposable
	{
		byte[] m_bytes;
		string m_error;
		string m_path;
		public string url { get; private set; }

		public WWW(string url) { Open(url, null); }
		// a form: the log says which fields go where (not their values), and whether it is sent
		public WWW(string url, WWWForm form)
		{
			Open(url, new FormUrlEncodedContent(form.m_fields));
			Debug.Log("WWW: a form (" + string.Join(", ", form.m_fields.Keys) + ") for " + this.url + (m_error != null ? " is not sent: " + m_error : ""));
		}
		void Open(string url, HttpContent post)
		{
			this.url = url ?? "";
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			// A web address is fetched only through the proxy that http_proxy names; without it,
			// LocalPath reports a web address as unreachable, unlike Unity, whose WWW reaches the
			// network directly.
			if (!string.IsNullOrEmpty(proxy) && (this.url.StartsWith("http://") || this.url.StartsWith("https://")))
			{
				Fetch(proxy, post);
				return;
			}
			m_path = AssetStore.LocalPath(this.url, out m_error);
			if (m_path == null) return;
			if (Directory.Exists(m_path)) { m_bytes = new byte[0]; return; }
			try { m_bytes = File.ReadAllBytes(m_path); }
			catch (Exception e) { m_error = "Couldn't open file " + m_path + ": " + e.Message; }
		}
		// the request through the proxy, waited for: isDone is true when the constructor returns
		void Fetch(string proxy, HttpContent post)
		{
			// An https address is sent to the proxy as plain http, with no TLS, unlike Unity,
			// which makes a secure request.
			string plain = this.url.StartsWith("https://") ? "http://" + this.url.Substring(8) : this.url;
			try
			{
				m_path = new Uri(plain).AbsolutePath;
				using (HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true }))
				using (HttpResponseMessage reply = client.Send(new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, plain) { Content = post }))
				{
					m_bytes = reply.Content.ReadAsByteArrayAsync().Result;
					if (!reply.IsSuccessStatusCode) m_error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = "Couldn't reach " + this.url + ": " + e.Message; }
		}
		/// <summary>
		/// The request is finished by the time the constructor returns, so isDone is always true
		/// and progress always 1, unlike Unity, where WWW downloads in the background and isDone
		/// stays false until the download ends.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
		public string text { get { return AssetStore.Decode(bytes); } }
		public string data { get { return text; } }
		public Texture2D texture { get { return m_error == null ? Texture2D.FromBytes(Path.GetFileNameWithoutExtension(m_path), bytes) : Texture2D.Placeholder(""); } }
		/// <summary>
		/// This stub gives an empty clip named after the file, with none of the fetched sound,
		/// unlike Unity, which builds the clip from the downloaded data; movie below does the same.
		/// </summary>
		public AudioClip audioClip { get { AudioClip c = new AudioClip(); c.name = m_path == null ? "" : Path.GetFileNameWithoutExtension(m_path); return c; } }
		public MovieTexture movie { get { MovieTexture m = new MovieTexture(); m.name = m_path == null ? "" : Path.GetFileNameWithoutExtension(m_path); return m; } }
		public AssetBundle assetBundle { get { return m_error == null ? AssetBundle.Open(m_path) : null; } }
		public void Dispose() { m_bytes = null; }
	}

	public sealed class WWWForm
	{
		internal Dictionary<string, string> m_fields = new Dictionary<string, string>();
		/// <summary>
		/// A field added twice keeps only its last value here, because the fields are a dictionary,
		/// unlike Unity's WWWForm, which sends both fields.
		/// </summary>
		public void AddField(string fieldName, string value) { m_fields[fieldName] = value; }
		public void AddField(string fieldName, int i) { m_fields[fieldName] = i.ToString(); }
	}

	public sealed class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text { get { return AssetStore.Decode(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
	}

	// A bundle is a folder: the path read, or the path without its extension. Its assets are the files in it.
	public sealed class AssetBundle : Object
	{
		internal string m_folder;
		internal static AssetBundle Open(string path)
		{
			AssetBundle b = new AssetBundle();
			b.name = Path.GetFileNameWithoutExtension(path);
			if (Directory.Exists(path)) b.m_folder = path;
			else if (Directory.Exists(Path.ChangeExtension(path, null))) b.m_folder = Path.ChangeExtension(path, null);
			return b;
		}
		public bool Contains(string name) { return m_folder != null && AssetStore.Find(m_folder, name) != null; }
		public Object mainAsset { get { return Load(name, typeof(Object)); } }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type) { return AssetStore.Load(m_folder == null ? null : AssetStore.Find(m_folder, name), name, type); }
		/// <summary>
		/// The asset is loaded within this call, unlike Unity, which loads it in the background.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type, int priority) { AssetBundleRequest r = new AssetBundleRequest(); r.m_asset = Load(name, type); return r; }
		/// <summary>
		/// Nothing is unloaded in this stub, unlike Unity, which releases the bundle and, when
		/// asked, destroys the objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public static class Resources
	{
		// Resources.Load reads from the Resources folder inside the data folder
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) { return AssetStore.Load(AssetStore.Find(Path.Combine(EngineHost.DataPath, "Resources"), path), Path.GetFileName(path), type); }
		// an asset path ("Assets/...") is read from the data folder
		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			string rel = assetPath.StartsWith("Assets/") ? assetPath.Substring(7) : assetPath;
			return AssetStore.Load(AssetStore.Find(EngineHost.DataPath, rel), Path.GetFileNameWithoutExtension(assetPath), type);
		}
		/// <summary>
		/// Nothing is freed in this stub, unlike Unity, which unloads assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	internal static class AssetStore
	{
		internal static string Decode(byte[] b)
		{
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
		internal static string LocalPath(string url, out string error)
		{
			error = null;
			int scheme = url.IndexOf("://");
			if (scheme > 0 && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				error = "Couldn't resolve host for " + url + " (no network in the engine stand-in)";
				return null;
			}
			string path = url;
			if (scheme > 0)
			{
				path = Uri.UnescapeDataString(url.Substring(7));
				while (path.StartsWith("//")) path = path.Substring(1);
				if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
			}
			else if (!Path.IsPathRooted(path)) path = Path.Combine(EngineHost.DataPath, path);
			if (!File.Exists(path) && !Directory.Exists(path)) { error = "Couldn't open file " + path; return null; }
			return path;
		}
		// the file in the folder with that name, or with that name and any extension
		internal static string Find(string folder, string name)
		{
			if (folder == null || name == null) return null;
			string p = Path.Combine(folder, name);
			if (File.Exists(p)) return p;
			string dir = Path.GetDirectoryName(p);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(p) + ".*")) return f;
			return null;
		}
		// data (text, a ScriptableObject) comes from its file or is not there; art that is not here is a blank placeholder
		internal static Object Load(string file, string name, Type type)
		{
			name = Path.GetFileNameWithoutExtension(name ?? "");
			if (file != null)
			{
				if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && AssetFile.IsPrefabFile(file))
				{
					GameObject go = AssetFile.LoadPrefab(file);
					return type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
				}
				if (type == typeof(TextAsset) || (type == typeof(Object) && !AssetFile.IsAssetFile(file)))
				{
					TextAsset t = new TextAsset();
					t.name = name;
					t.m_bytes = File.ReadAllBytes(file);
					return t;
				}
				if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) return AssetFile.Load(type, file);
				if (typeof(Texture).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(Texture2D))) return Texture2D.FromBytes(name, File.ReadAllBytes(file));
			}
			// A missing TextAsset, ScriptableObject or plain Object gives null, as in Unity, but
			// missing art such as a GameObject, component or texture gives a blank placeholder of
			// that name, unlike Unity's Resources.Load and AssetBundle.Load, which return null for
			// an asset they cannot find.
			if (type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object)) return null;
			return Placeholder(type, name);
		}
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject) || type == typeof(Transform))
			{
				GameObject go = GameObject.CreateAsset(name);
				return type == typeof(Transform) ? (Object)go.transform : go;
			}
			if (typeof(Component).IsAssignableFrom(type)) return GameObject.CreateAsset(name).AddComponent(type);
			if (type.IsAssignableFrom(typeof(Texture2D))) return Texture2D.Placeholder(name);
			if (type.IsAbstract) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	// The file of a ScriptableObject asset: its type and its public fields, as JSON. A prefab (a model) is
	// a file of the same kind whose type is GameObject: {"type": "GameObject", "components": [...], "children": [...]},
	// a component being its class name or {"type": name, "fields": {...}} (an Animation's: "clips": [names]), a child {"name": name, "position":
	// [x, y, z], "components": [...], "children": [...]}; its art is blank placeholders.
	internal static class AssetFile
	{
		static JsonSerializerOptions s_options;
		static JsonSerializerOptions Options
		{
			get
			{
				if (s_options != null) return s_options;
				DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
				resolver.Modifiers.Add(FieldsOnly);
				s_options = new JsonSerializerOptions
				{
					IncludeFields = true,
					WriteIndented = true,
					NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
					TypeInfoResolver = resolver,
				};
				s_options.Converters.Add(new ObjectReferences());
				s_options.Converters.Add(new Rects());
				return s_options;
			}
		}
		static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				FieldInfo f = info.Properties[i].AttributeProvider as FieldInfo;
				if (f == null || f.IsDefined(typeof(NonSerializedAttribute), false)) info.Properties.RemoveAt(i);
			}
		}
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && f.DeclaringType != typeof(Object)) yield return f;
		}
		internal static bool IsAssetFile(string path)
		{
			char[] head = new char[64];
			int n;
			using (StreamReader r = new StreamReader(path)) n = r.Read(head, 0, head.Length);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < n; i++) if (!char.IsWhiteSpace(head[i])) sb.Append(head[i]);
			return sb.ToString().StartsWith("{\"type\"");
		}
		internal static bool IsPrefabFile(string path)
		{
			if (!IsAssetFile(path)) return false;
			JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
			return root != null && root["type"] != null && (string)root["type"] == "GameObject";
		}
		// the prefab as an asset object (outside the scene, it wakes when instantiated)
		internal static GameObject LoadPrefab(string path)
		{
			GameObject go = GameObject.CreateAsset(Path.GetFileNameWithoutExtension(path));
			Build(go, (JsonObject)JsonNode.Parse(File.ReadAllText(path)));
			return go;
		}
		static void Build(GameObject go, JsonObject node)
		{
			JsonArray p = node["position"] as JsonArray;
			if (p != null) go.transform.m_localPosition = new Vector3((float)p[0], (float)p[1], (float)p[2]);
			JsonArray components = node["components"] as JsonArray;
			if (components != null)
				foreach (JsonNode c in components)
				{
					JsonObject spec = c as JsonObject;
					string name = spec != null ? (string)spec["type"] : (string)c;
					Type t = EngineCore.FindType(name);
					Component component = t == null ? null : go.GetComponent(t) ?? go.AddComponent(t);
					if (component == null) { Debug.LogError("prefab " + go.name + ": no component " + name); continue; }
					JsonObject fields = spec != null ? spec["fields"] as JsonObject : null;
					bool script = t.Assembly != typeof(Object).Assembly;
					foreach (FieldInfo f in Fields(t))
					{
						JsonNode n;
						if (fields != null && fields.TryGetPropertyValue(f.Name, out n)) f.SetValue(component, n == null ? null : n.Deserialize(f.FieldType, Options));
						if (script) f.SetValue(component, Serialized(f.GetValue(component), f.FieldType, 0));
					}
					JsonArray clips = spec != null ? spec["clips"] as JsonArray : null;
					if (clips != null && component is Animation) ((Animation)component).SetClips(clips.Select(n => (string)n).ToArray());
				}
			JsonArray children = node["children"] as JsonArray;
			if (children != null)
				foreach (JsonNode c in children)
				{
					GameObject child = GameObject.CreateAsset((string)c["name"]);
					child.transform.m_parent = go.transform;
					go.transform.m_children.Add(child.transform);
					Build(child, (JsonObject)c);
				}
		}
		internal static void Save(ScriptableObject obj, string path)
		{
			JsonObject fields = new JsonObject();
			foreach (FieldInfo f in Fields(obj.GetType()))
				fields[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType, Options);
			JsonObject root = new JsonObject();
			root["type"] = obj.GetType().FullName;
			root["fields"] = fields;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, root.ToJsonString(Options));
		}
		internal static ScriptableObject Load(Type type, string path)
		{
			JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
			if (root == null) return null;
			Type t = type;
			string stored = root["type"] != null ? (string)root["type"] : null;
			if (stored != null)
			{
				Type found = EngineCore.FindType(stored);
				if (found != null && (type == null || type.IsAssignableFrom(found))) t = found;
			}
			if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t)) return null;
			ScriptableObject obj = ScriptableObject.CreateInstance(t);
			obj.name = Path.GetFileNameWithoutExtension(path);
			JsonObject fields = root["fields"] as JsonObject;
			if (fields != null)
				foreach (FieldInfo f in Fields(t))
				{
					JsonNode n;
					if (fields.TryGetPropertyValue(f.Name, out n)) f.SetValue(obj, n == null ? null : n.Deserialize(f.FieldType, Options));
				}
			foreach (FieldInfo f in Fields(t)) f.SetValue(obj, Serialized(f.GetValue(obj), f.FieldType, 0));
			return obj;
		}
		// a value as the engine's serializer gives it back: no null string, array, list or serializable class
		// (an empty one, or one with default fields, instead), down to the serializer's depth of seven
		static object Serialized(object v, Type t, int depth)
		{
			if (depth > 7) return v;
			if (t == typeof(string)) return v ?? "";
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Type e = t.GetElementType();
				Array a = (Array)v ?? Array.CreateInstance(e, 0);
				if (e.IsPrimitive || e.IsEnum) return a;
				for (int i = 0; i < a.Length; i++) a.SetValue(Serialized(a.GetValue(i), e, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v ?? (IList)Activator.CreateInstance(t);
				Type e = t.GetGenericArguments()[0];
				for (int i = 0; i < l.Count; i++) l[i] = Serialized(l[i], e, depth + 1);
				return l;
			}
			bool serializable = t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t);
			if (!serializable || (v == null && t.IsClass && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)) return v;
			if (v == null) v = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(v, Serialized(f.GetValue(v), f.FieldType, depth + 1));
			return v;
		}
		// a Rect (its fields are the engine's own) is kept as {"x", "y", "width", "height"}
		sealed class Rects : JsonConverter<Rect>
		{
			public override Rect Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
			{
				Rect r = new Rect();
				using (JsonDocument d = JsonDocument.ParseValue(ref reader))
					foreach (JsonProperty p in d.RootElement.EnumerateObject())
					{
						if (p.Name == "x") r.x = p.Value.GetSingle();
						else if (p.Name == "y") r.y = p.Value.GetSingle();
						else if (p.Name == "width") r.width = p.Value.GetSingle();
						else if (p.Name == "height") r.height = p.Value.GetSingle();
					}
				return r;
			}
			public override void Write(Utf8JsonWriter writer, Rect r, JsonSerializerOptions o)
			{
				writer.WriteStartObject();
				writer.WriteNumber("x", r.x);
				writer.WriteNumber("y", r.y);
				writer.WriteNumber("width", r.width);
				writer.WriteNumber("height", r.height);
				writer.WriteEndObject();
			}
		}
		// a reference to another engine object is kept as its name; it comes back as a placeholder of that name
		sealed class ObjectReferences : JsonConverterFactory
		{
			public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
			public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) { return (JsonConverter)Activator.CreateInstance(typeof(Reference<>).MakeGenericType(t)); }
		}
		sealed class Reference<T> : JsonConverter<T> where T : Object
		{
			public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
			{
				if (reader.TokenType == JsonTokenType.Null) return null;
				string name = reader.GetString();
				return AssetStore.Placeholder(t, name) as T;
			}
			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o)
			{
				if (value == null) writer.WriteNullValue(); else writer.WriteStringValue(value.name);
			}
		}
	}
}
