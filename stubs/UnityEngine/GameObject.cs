// Stand-in for the engine's UnityEngine.GameObject: a named object with a transform, components and an active state.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal bool colliderRemoved;
		bool active = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			transform = t;
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) {
				Host.ActiveChanged(this, !before);
			}
		}

		// Marks a copy active before its scripts are woken, which the copy does itself.
		internal void SetActiveSilently()
		{
			active = true;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.Awaken(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		// Searches this object and its active children, depth first, as the engine does.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) {
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null) {
				return found;
			}
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Calls the method on every script of this object; a missing receiver is an error unless not required.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					received |= Host.Send((MonoBehaviour)c, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		// Finds an active object by name, or by a path of names from a root.
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Host.objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1]) {
					continue;
				}
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match) {
					return go;
				}
			}
			return null;
		}
	}
}
