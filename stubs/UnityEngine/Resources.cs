// Stand-in for the engine (UnityEngine): Resources. Resources/<path>.json under Host.ResourcesRoot is read into the
// ScriptableObject class its "$type" names, or, where it names a component class, is a prefab: a placeholder carrying
// that component with the fields the file sets (a name in a component or GameObject field is a blank part of the
// prefab, the same name twice the same part, an object a part described the same way, a path with a '/' another
// resource, and a null stays null; in a prefab or part, "layer" names its layer, "active" false starts it inactive,
// and a key naming a component gives its object that component with the fields set). Any other path gives a blank
// placeholder (see Placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Component prefab;

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (loaded.TryGetValue(key, out Object found) && found != null) return found;
			string file = Host.ResourcesRoot == null ? null : Path.Combine(Host.ResourcesRoot, path + ".json");
			Object asset = file != null && File.Exists(file) ? ReadAsset(file) : Placeholders.Blank(path, systemTypeInstance);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) asset = go.GetComponent(systemTypeInstance);
			if (asset != null && !systemTypeInstance.IsInstanceOfType(asset)) asset = null;
			return loaded[key] = asset;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Clear() { loaded.Clear(); }

		static Object ReadAsset(string file)
		{
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				string typeName = doc.RootElement.GetProperty("$type").GetString();
				Type type = Types.Find(typeName, typeof(ScriptableObject));
				if (type == null && Types.Find(typeName, typeof(Component)) is Type main)
				{
					JsonElement root = doc.RootElement;
					return Placeholders.Prefab(Path.GetFileNameWithoutExtension(file), main, c => FillPart(c, root));
				}
				if (type == null) throw new InvalidDataException(file + ": no ScriptableObject class " + typeName);
				var asset = (ScriptableObject)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileNameWithoutExtension(file);
				Fill(asset, doc.RootElement);
				return asset;
			}
		}

		// The fields the engine serializes: public ones and [SerializeField] private ones, base classes included.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
						yield return f;
		}

		// Sets the fields the file gives and returns them.
		static List<FieldInfo> Fill(object target, JsonElement json)
		{
			var given = new List<FieldInfo>();
			foreach (FieldInfo f in SerializedFields(target.GetType()))
				if (json.TryGetProperty(f.Name, out JsonElement value))
				{
					f.SetValue(target, Read(value, f.FieldType, f.Name));
					given.Add(f);
				}
			return given;
		}

		// A prefab's component, or a part of it, as the file describes it: its fields, and of its GameObject the
		// "layer" by name, "active" false for one that starts inactive, and the components a key names (with their
		// fields; a game script's own parts and links as a part's).
		static List<FieldInfo> FillPart(Component c, JsonElement json)
		{
			Component outer = prefab;
			prefab = c;
			try
			{
				foreach (JsonProperty p in json.EnumerateObject())
					if (p.Name == "layer") c.gameObject.layer = LayerMask.NameToLayer(p.Value.GetString());
					else if (p.Name == "active") c.gameObject.active = p.Value.GetBoolean();
					else if (Types.Find(p.Name, typeof(Component)) is Type t)
					{
						if (t.Assembly == typeof(Object).Assembly) Fill(c.gameObject.GetComponent(t) ?? c.gameObject.AddComponent(t), p.Value);
						else Placeholders.Build(c.gameObject, t, added => Fill(added, p.Value));
					}
				return Fill(c, json);
			}
			finally { prefab = outer; }
		}

		static object Read(JsonElement json, Type type, string name = null)
		{
			if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (prefab != null && (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) && json.ValueKind == JsonValueKind.Object)
				return Placeholders.Part(prefab, name, type, c => FillPart(c, json));
			if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			if (type.IsEnum) return json.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, json.GetInt64()) : Enum.Parse(type, json.GetString(), true);
			if (type.IsPrimitive)
				return json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False ? json.GetBoolean()
					: Convert.ChangeType(json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText(), type, System.Globalization.CultureInfo.InvariantCulture);
			if (prefab != null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && !json.GetString().Contains('/'))
				return Placeholders.Part(prefab, json.GetString(), type);
			if (typeof(Object).IsAssignableFrom(type)) return Load(json.GetString(), type);
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				var list = new List<object>();
				foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, e));
				Array array = Array.CreateInstance(e, list.Count);
				for (int i = 0; i < list.Count; i++) array.SetValue(list[i], i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in json.EnumerateArray()) list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			MethodInfo implicitOp = Implicit(type, json);
			if (implicitOp != null) return implicitOp.Invoke(null, new[] { Read(json, implicitOp.GetParameters()[0].ParameterType) });
			object obj = Placeholders.New(type);
			Fill(obj, json);
			return obj;
		}

		// An implicit conversion to type from the natural type of a JSON number, string or boolean.
		static MethodInfo Implicit(Type type, JsonElement json)
		{
			Type[] from = json.ValueKind == JsonValueKind.Number ? new[] { typeof(int), typeof(long), typeof(float), typeof(double) }
				: json.ValueKind == JsonValueKind.String ? new[] { typeof(string) }
				: json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False ? new[] { typeof(bool) } : new Type[0];
			if (json.ValueKind == JsonValueKind.Number && !json.TryGetInt64(out _)) from = new[] { typeof(float), typeof(double) };
			foreach (Type t in from)
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if (m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType == t) return m;
			return null;
		}
	}

	// Looks up classes by simple name among the loaded assemblies.
	static class Types
	{
		static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

		internal static Type Find(string name, Type baseType)
		{
			string key = name + "|" + baseType.FullName;
			if (cache.TryGetValue(key, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && !t.IsAbstract && baseType.IsAssignableFrom(t) && !t.IsGenericTypeDefinition) return cache[key] = t;
			}
			return cache[key] = null;
		}
	}
}
