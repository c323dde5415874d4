// Stand-in for the engine (UnityEngine): blank placeholders for the art and prefabs that are not here, and the deep
// copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Placeholders
	{
		static readonly List<Component> path = new List<Component>();

		internal static object New(Type type)
		{
			return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
		}

		// A blank asset for a missing path: a GameObject carrying the component the path's last segment names
		// (without "_Prefab"), or a blank object of the asked engine type.
		internal static Object Blank(string assetPath, Type type)
		{
			string last = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(last, true) { isPlaceholder = true };
				Type main = Types.Find(last.EndsWith("_Prefab") ? last.Substring(0, last.Length - 7) : last, typeof(Component));
				if (main != null && !typeof(Transform).IsAssignableFrom(main)) go.AddComponent(main);
				return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			var blank = (Object)New(type);
			blank.name = last;
			return blank;
		}

		// A prefab that a Resources file describes: a placeholder carrying main, set as the file says, the rest blank.
		internal static GameObject Prefab(string name, Type main, Func<Component, ICollection<FieldInfo>> set)
		{
			var go = new GameObject(name, true);
			Build(go, main, set);
			return go;
		}

		// A named part of a prefab: a blank child of owner, carrying type; with set, a part that the file describes. A
		// name that the file gives twice is one part.
		internal static Object Part(Component owner, string name, Type type, Func<Component, ICollection<FieldInfo>> set = null)
		{
			GameObject go = owner.transform.children.Find(t => t.name == name)?.gameObject;
			if (set != null)
			{
				if (go == null)
				{
					go = new GameObject(name, owner.gameObject.isAsset);
					go.transform.Link(owner.transform);
				}
				Component part = Build(go, type, set);
				return type == typeof(GameObject) ? go : part;
			}
			go = go ?? Child(owner, name);
			return type == typeof(GameObject) ? go : go.GetComponent(type);
		}

		// Adds type to go (a GameObject or Transform part: none), sets it as set does (its own parts within this path),
		// then blanks the rest.
		internal static Component Build(GameObject go, Type type, Func<Component, ICollection<FieldInfo>> set)
		{
			Component c = type == typeof(GameObject) || type == typeof(Transform) ? go.transform : go.AddComponent(type);
			ICollection<FieldInfo> given;
			path.Add(c);
			try { given = set(c); }
			finally { path.RemoveAt(path.Count - 1); }
			go.isPlaceholder = true;
			Fill(c, given);
			return c;
		}

		// Gives a component added to a placeholder blank children for its null GameObject, Transform and component
		// fields, new curves and gradients (which the engine keeps by value), and empty arrays and lists. A field of a
		// component type that the object itself carries gets that one, and a field of a component type already on this
		// path gets that component (as a prefab links back to its owner), instead of a new child. A [HideInInspector]
		// field is set only at run time.
		internal static void Fill(Component c, ICollection<FieldInfo> given = null)
		{
			path.Add(c);
			try
			{
				foreach (FieldInfo f in Resources.SerializedFields(c.GetType()))
				{
					if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector)) || given != null && given.Contains(f)) continue;
					Type t = f.FieldType;
					if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
					else if (t == typeof(GameObject)) f.SetValue(c, Child(c, f.Name));
					else if (t == typeof(Transform)) f.SetValue(c, Child(c, f.Name).transform);
					else if (t == typeof(AnimationCurve) || t == typeof(Gradient)) f.SetValue(c, New(t));
					else if (!typeof(Component).IsAssignableFrom(t) || typeof(Transform).IsAssignableFrom(t)) continue;
					else if (c.gameObject.components.Find(o => o != c && t.IsInstanceOfType(o)) is Component own) f.SetValue(c, own);
					else if (path.FindLast(t.IsInstanceOfType) is Component owner) f.SetValue(c, owner);
					else if (!t.IsAbstract && !Holds(t, c.GetType())) f.SetValue(c, Child(c, f.Name).GetComponent(t));
				}
			}
			finally { path.RemoveAt(path.Count - 1); }
		}

		// Whether type's components hold one of the owner's type only deeper down, not in a field of their own: then
		// type is the owner's owner, and the field is a link set at run time.
		static bool Holds(Type type, Type owner)
		{
			var seen = new HashSet<Type> { type };
			var level = new List<Type> { type };
			for (int depth = 1; level.Count > 0; depth++)
			{
				var next = new List<Type>();
				foreach (Type t in level)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					{
						Type ft = f.FieldType;
						if (!typeof(Component).IsAssignableFrom(ft)) continue;
						if (ft.IsAssignableFrom(owner)) return depth > 1;
						if (seen.Add(ft)) next.Add(ft);
					}
				level = next;
			}
			return false;
		}

		static GameObject Child(Component owner, string name)
		{
			var go = new GameObject(name, owner.gameObject.isAsset) { isPlaceholder = true };
			go.transform.Link(owner.transform);
			return go;
		}
	}

	static class Cloner
	{
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Copies original's hierarchy into the scene, remaps references inside it to the copies, wakes the copies
		// and returns the copy of wanted.
		internal static object Clone(GameObject original, Object wanted)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(original, original.name + "(Clone)", map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					foreach (FieldInfo f in CopiedFields(c.GetType()))
						f.SetValue(pair.Value, Value(f.GetValue(c), map, 0));
			Wake(copy);
			return map[wanted];
		}

		// The serialized fields of a script; every field of an engine (stand-in) component.
		static IEnumerable<FieldInfo> CopiedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized)
						yield return f;
		}

		static GameObject Copy(GameObject original, string name, Dictionary<Object, Object> map)
		{
			var go = new GameObject(name, false) { isPlaceholder = original.isPlaceholder, layer = original.layer, active = original.active };
			map[original] = go;
			Transform from = original.transform, to = go.transform;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = go.Attach((Component)Placeholders.New(c.GetType()));
				if (c is Behaviour b) ((Behaviour)nc).isEnabled = b.isEnabled;
				map[c] = nc;
			}
			foreach (Transform child in from.children)
				Copy(child.gameObject, child.name, map).transform.Link(to);
			return go;
		}

		static void Wake(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (!(c is Transform)) Life.Added(c);
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		static object Value(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || depth > 8) return v;
			if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(Value(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(Value(item, map, depth + 1));
				return list;
			}
			if (!t.IsSerializable || v is Delegate) return v;
			object nv = memberwiseClone.Invoke(v, null);
			foreach (FieldInfo f in Resources.SerializedFields(t)) f.SetValue(nv, Value(f.GetValue(v), map, depth + 1));
			return nv;
		}
	}
}
