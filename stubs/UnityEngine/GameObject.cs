// Stand-in for the engine (UnityEngine): GameObject, a named holder of components in the scene hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, isPlaceholder, keepOnLoad;
		internal bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			Attach(new Transform());
			if (!asset) Host.sceneObjects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Any int is taken here, while Unity rejects layers outside 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool before = activeInHierarchy;
			active = value;
			Life.HierarchyChanged(this, before);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && GetComponent(r.type) == null) AddComponent(r.type);
			Component c = Attach((Component)Activator.CreateInstance(componentType, true));
			if (isPlaceholder) Placeholders.Fill(c);
			Life.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			if (isPlaceholder && typeof(Transform).IsAssignableFrom(type)) return components[0] = transform.Become(type);
			// A blank takes the engine or plug-in component asked for, and a game script unless it carries one already.
			if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& (type.Assembly == typeof(Object).Assembly || components.TrueForAll(c => c.GetType().Assembly == typeof(Object).Assembly)))
				return AddComponent(type);
			return null;
		}
		internal Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		// A blank with none takes the engine or plug-in component asked for, as GetComponent does.
		public T GetComponentInChildren<T>()
		{
			return (T)(object)(FindInChildren(typeof(T)) ?? (isPlaceholder && typeof(T).Assembly == typeof(Object).Assembly ? GetComponent(typeof(T)) : null));
		}
		Component FindInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			foreach (Transform child in transform.children)
			{
				Component found = child.gameObject.FindInChildren(type);
				if (found != null) return found;
			}
			return null;
		}

		// Calls methodName on the active object's MonoBehaviours and its active children's.
		internal void Broadcast(string methodName)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Life.Call(c, methodName);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Broadcast(methodName);
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }
}
