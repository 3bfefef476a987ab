// Stand-in for the engine's UnityEngine.Object: names, destruction, copies and searches over the live objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : (o == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object o)
		{
			if (!IsNull(o)) {
				Host.destroyQueue.Add(o);
			}
		}

		public static void DestroyImmediate(Object o)
		{
			Host.DestroyNow(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) {
				go.transform.root.gameObject.keep = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Host.Clone(original);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Host.AllComponents(true)) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.FindComponents(type, true);
		}

		// Assets (prefabs) are objects of the host's scenes here, so inactive objects are included.
		public static Object[] FindObjectsOfTypeIncludingAssets(Type type)
		{
			return Host.FindComponents(type, false);
		}
	}
}
