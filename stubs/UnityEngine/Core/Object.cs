// Stand-in for Unity's engine (UnityEngine): Object (lifetime, Instantiate/Destroy/Find), the small shared types
// (attributes, enums, TrackedReference, ScriptableObject).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = --s_nextId;
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public int GetInstanceID() { return m_id; }
		internal Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.m_id = --s_nextId; o.m_destroyed = false; return o; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return (o == null && m_destroyed) || ReferenceEquals(this, o); }
		public override int GetHashCode() { return m_id; }

		public static Object Instantiate(Object original) { return EngineHost.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.Clone(original, position, rotation); }

		/// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t) { if ((object)obj != null) EngineHost.QueueDestroy(obj, t); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) EngineHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Active, live objects of the type (GameObjects or components); prefab templates are not in the scene.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add(c);
			}
			// Typed like Unity's result, so `as T[]` works.
			Object[] result = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(result);
			return result;
		}
	}

	/// <summary>Base of engine-owned handles such as AnimationState; `if (state)` tests that it exists.</summary>
	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) { return (object)r != null; }
	}

	public class ScriptableObject : Object { }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	// No AttributeUsage restriction, as in Unity (one project file puts it on a field).
	public sealed class ExecuteInEditMode : Attribute { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}
}
