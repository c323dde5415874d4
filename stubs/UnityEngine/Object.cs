// Stand-in for the engine (UnityEngine): Object, the base of every engine object, with the engine's null rule
// (a destroyed object equals null), destruction and Instantiate.
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = Interlocked.Increment(ref lastId);
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y) { return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Life.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return (Object)Cloner.Clone(go, go);
			if (original is Component c) return (Object)Cloner.Clone(c.gameObject, c);
			// This is a shallow copy, so lists and arrays stay shared with the original, while
			// Unity copies serialized fields.
			Object copy = (Object)original.MemberwiseClone();
			copy.id = Interlocked.Increment(ref lastId);
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
