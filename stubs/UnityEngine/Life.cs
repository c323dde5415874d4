// Stand-in for the engine (UnityEngine): the life-cycle and message calls, made by reflection on the project's
// (often private) methods as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Life
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The methods named so, most derived first (a base's private method is not visible through the derived type).
		static MethodInfo[] Find(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(All))
						if (m.Name == name && !m.IsGenericMethod && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition() && o.GetParameters().Length == m.GetParameters().Length))
							list.Add(m);
				return cache[(type, name)] = list.ToArray();
			}
		}

		// Calls `name` on c with args when a method takes that many, else with none when one takes none.
		internal static bool Call(Component c, string name, object[] args = null)
		{
			args = args ?? Array.Empty<object>();
			MethodInfo[] methods = Find(c.GetType(), name);
			MethodInfo m = Array.Find(methods, x => x.GetParameters().Length == args.Length)
				?? Array.Find(methods, x => x.GetParameters().Length == 0);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.Exception(e.InnerException); }
			catch (ArgumentException e) { Debug.Exception(e); }
			return true;
		}

		internal static bool Alive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
			Host.behaviours.Add(mb);
			if (!c.gameObject.activeInHierarchy) return;
			Awake(mb);
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		// Sends Awake/OnEnable or OnDisable through go's subtree when its activity in the hierarchy changed.
		internal static void HierarchyChanged(GameObject go, bool before)
		{
			if (go.isAsset || go.activeInHierarchy == before) return;
			Walk(go, !before);
		}
		static void Walk(GameObject go, bool activate)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (activate)
				{
					if (!mb.awoken) Awake(mb);
					if (mb.enabled && !mb.destroyed && go.activeInHierarchy) Call(mb, "OnEnable");
				}
				else
				{
					if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
					Coroutine.StopAll(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Walk(child.gameObject, activate);
		}

		// Destroys now: OnDisable and OnDestroy as the engine sends them, then the object equals null.
		internal static void Destroy(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray()) if (!(c is Transform)) Destroy(c);
				go.transform.parent?.children.Remove(go.transform);
				go.transform.destroyed = true;
				Host.sceneObjects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour mb && !c.gameObject.isAsset)
				{
					if (mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
					Coroutine.StopAll(mb);
					Invoker.Cancel(mb);
					Host.behaviours.Remove(mb);
				}
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}
	}
}
