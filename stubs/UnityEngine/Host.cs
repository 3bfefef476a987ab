// The engine stand-in's runtime, used by the host (player/ and tests/): frames, scenes, messages, copies and settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<string, object[], object>> javaClasses = new Dictionary<string, Func<string, object[], object>>();
		internal static AsyncOperation pendingLoad;
		internal static string pendingScene;

		// Settings.
		public static float FrameStep = 1f / 30f;
		public static int Seed;
		public static string ServerAddress = "127.0.0.1:8080";
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string DataPath = ".";
		public static TextWriter Out = Console.Out;

		// What the scripts asked of the device and the system.
		public static bool QuitRequested;
		static bool quitSent;
		public static readonly List<string> OpenedUrls = new List<string>();

		public static IEnumerable<GameObject> Objects {
			get { return objects.FindAll(o => !o.destroyed); }
		}

		// Destroys every object and starts over on a data folder.
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null) {
					DestroyNow(go);
				}
			}
			objects.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			javaClasses.Clear();
			pendingLoad = null;
			pendingScene = null;
			WWW.pending.Clear();
			DataPath = dataPath;
			Directory.CreateDirectory(dataPath);
			QuitRequested = false;
			quitSent = false;
			OpenedUrls.Clear();
			Application.loadedLevelName = string.Empty;
			Time.Reset();
			Input.Reset();
			Random.Seed(Seed);
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action builder)
		{
			scenes[name] = builder;
		}

		public static void RegisterJavaClass(string className, Func<string, object[], object> handler)
		{
			javaClasses[className] = handler;
		}

		internal static Func<string, object[], object> JavaClass(string className)
		{
			Func<string, object[], object> handler;
			if (Platform != RuntimePlatform.Android || !javaClasses.TryGetValue(className, out handler)) {
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			}
			return handler;
		}

		// Loads a scene at once: the objects not kept across loads go, the scene's builder runs.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keep) {
					DestroyNow(go);
				}
			}
			objects.RemoveAll(o => o.destroyed);
			Application.loadedLevelName = name;
			Action builder;
			if (scenes.TryGetValue(name, out builder)) {
				builder();
			} else {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
			}
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) {
				Frame();
			}
		}

		// One frame: Start for new scripts, Update, coroutines, LateUpdate, then loads, destructions and a requested quit.
		public static void Frame()
		{
			WWW.WaitAll();
			Time.Advance();
			Input.BeginFrame();
			// Unlike the engine's frame, there is no FixedUpdate, OnGUI or rendering step, so a
			// script method by one of those names is never called by a frame.
			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour m in scripts) {
				if (!m.started && Live(m)) {
					m.started = true;
					Send(m, "Start");
				}
			}
			foreach (MonoBehaviour m in scripts) {
				if (m.started && Live(m)) {
					Send(m, "Update");
				}
			}
			foreach (MonoBehaviour m in scripts) {
				// A disabled script's coroutines pause here and go on when it is enabled again,
				// while in Unity disabling a script leaves its coroutines running.
				if (Live(m)) {
					foreach (Coroutine c in m.coroutines.ToArray()) {
						c.Step();
						if (c.done) {
							m.coroutines.Remove(c);
						}
					}
				}
			}
			foreach (MonoBehaviour m in scripts) {
				if (m.started && Live(m)) {
					Send(m, "LateUpdate");
				}
			}
			if (pendingLoad != null && pendingLoad.allowSceneActivation) {
				AsyncOperation op = pendingLoad;
				pendingLoad = null;
				LoadScene(pendingScene);
				op.isDone = true;
			}
			foreach (Object o in destroyQueue.ToArray()) {
				DestroyNow(o);
			}
			destroyQueue.Clear();
			objects.RemoveAll(o => o.destroyed);
			if (QuitRequested) {
				Quit();
			}
		}

		// Quitting, by Application.Quit or by the host: the scripts get OnApplicationQuit once.
		public static void Quit()
		{
			QuitRequested = true;
			if (!quitSent) {
				quitSent = true;
				Broadcast("OnApplicationQuit");
			}
		}

		// Sends a message to every script, as the engine does on pause, resume and quit.
		public static void Broadcast(string methodName, object value = null)
		{
			foreach (MonoBehaviour m in Scripts()) {
				if (Live(m)) {
					Send(m, methodName, value);
				}
			}
		}

		static bool Live(MonoBehaviour m)
		{
			return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in AllComponents(false)) {
				if (c is MonoBehaviour) {
					list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		internal static IEnumerable<Component> AllComponents(bool activeOnly)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || (activeOnly && !go.activeInHierarchy)) {
					continue;
				}
				foreach (Component c in go.components.ToArray()) {
					if (!c.destroyed) {
						yield return c;
					}
				}
			}
		}

		internal static Object[] FindComponents(Type type, bool activeOnly)
		{
			List<Object> found = new List<Object>();
			foreach (Component c in AllComponents(activeOnly)) {
				if (type.IsInstanceOfType(c)) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		static MethodInfo FindMethod(Type type, string methodName)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name == methodName && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) {
						return mi;
					}
				}
			}
			return null;
		}

		// Calls a message method, private ones included, found on the script's own type first.
		internal static bool Send(MonoBehaviour m, string methodName, object value = null)
		{
			MethodInfo mi = FindMethod(m.GetType(), methodName);
			if (mi == null) {
				return false;
			}
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try {
				object result = mi.Invoke(m, args);
				if (result is IEnumerator) {
					m.StartCoroutine((IEnumerator)result);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// Awake and OnEnable for the scripts of an object that is (now) active in the hierarchy.
		internal static void Awaken(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awoken || !c.gameObject.activeInHierarchy) {
				return;
			}
			m.awoken = true;
			Send(m, "Awake");
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) {
				Send(m, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.destroyed) {
					continue;
				}
				if (nowActive) {
					if (!m.awoken) {
						Awaken(m);
					} else if (m.enabled) {
						Send(m, "OnEnable");
					}
				} else if (m.awoken && m.enabled) {
					// Only an enabled script loses its coroutines when its object goes inactive,
					// while Unity stops the coroutines of a disabled script on deactivation too.
					m.coroutines.Clear();
					Send(m, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					ActiveChanged(child.gameObject, nowActive);
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) {
				return;
			}
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray()) {
					DestroyComponent(c);
				}
				go.destroyed = true;
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				}
				return;
			}
			Component comp = o as Component;
			// Destroying a Transform is silently ignored here, while Unity refuses it with an
			// error saying to destroy the GameObject instead.
			if (comp is Transform) {
				return;
			}
			if (comp != null) {
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
				comp.gameObject.colliderRemoved |= comp is Collider;
				return;
			}
			o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.awoken) {
				if (m.enabled && m.gameObject.activeInHierarchy) {
					Send(m, "OnDisable");
				}
				Send(m, "OnDestroy");
				m.coroutines.Clear();
			}
			c.destroyed = true;
		}

		public static GameObject Blank(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			return go;
		}

		// The scene-building helper: the object with its script, setup, then its scene references still null filled
		// with blank objects named after the fields, then Awake and OnEnable, as the editor's wiring of a scene gives.
		public static T Build<T>(string name, Transform parent = null, Action<T> setup = null) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.transform.parent = parent;
			T c = go.AddComponent<T>();
			if (setup != null) {
				setup(c);
			}
			Fill(c);
			go.SetActive(true);
			return c;
		}

		// Fills each null serialized reference field (a GameObject or a component) with a blank child object, and each
		// null list or serializable class field with a new one.
		public static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(f) || f.GetValue(c) != null) {
						continue;
					}
					Type ft = f.FieldType;
					if (ft == typeof(GameObject)) {
						f.SetValue(c, Blank(f.Name, c.transform));
					} else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Transform)) {
						f.SetValue(c, Blank(f.Name, c.transform).AddComponent(ft));
					} else if (ft == typeof(Transform)) {
						f.SetValue(c, Blank(f.Name, c.transform).transform);
					} else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())) {
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					} else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) {
						f.SetValue(c, Activator.CreateInstance(ft));
					} else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) {
						// The engine's serializer makes an instance of each serializable class field, its arrays empty.
						object value = Activator.CreateInstance(ft);
						foreach (FieldInfo g in ft.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
							if (g.FieldType.IsArray && g.FieldType.GetArrayRank() == 1 && g.GetValue(value) == null) {
								g.SetValue(value, Array.CreateInstance(g.FieldType.GetElementType(), 0));
							}
						}
						f.SetValue(c, value);
					}
				}
			}
		}

		internal static bool Serialized(FieldInfo f)
		{
			// As in the engine, multi-dimensional arrays are not serialized.
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
				&& !(f.FieldType.IsArray && f.FieldType.GetArrayRank() != 1);
		}

		// Instantiate: copies the object, its children and its scripts' serialized fields; references inside the
		// copied hierarchy point at the copies.
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) {
				// An Object that is neither a GameObject nor a Component comes back as the same
				// instance, while Unity's Instantiate returns a copy of it.
				return original;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) {
					CopyFields(from, (Component)pair.Value, map);
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map) {
				GameObject go = pair.Value as GameObject;
				if (go != null && go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray()) {
						Awaken(c);
					}
				}
			}
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.SetActive(false);
			go.transform.parent = parent;
			// The top copy has no parent, so the source's local position, rotation and scale
			// become its world values, while Unity's Instantiate gives the copy the original's
			// world position and rotation.
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform) && !c.destroyed) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.gameObject = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyHierarchy(child.gameObject, go.transform, map);
			}
			if (source.activeSelf) {
				go.SetActiveSilently();
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (Serialized(f)) {
						f.SetValue(to, CopyValue(f.GetValue(from), map));
					}
				}
			}
			Behaviour b = from as Behaviour;
			if (b != null) {
				((Behaviour)to).SetEnabledSilently(b.enabled);
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) {
				return value;
			}
			Object o = value as Object;
			if (o != null) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsArray) {
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) {
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType) {
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					f.SetValue(copy, CopyValue(f.GetValue(value), map));
				}
				return copy;
			}
			return value;
		}

		// Waits for the answers of the requests sent so far, as the next frame would.
		public static void WaitForAnswers()
		{
			WWW.WaitAll();
		}

		// Input for the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		public static void MouseDown(Vector3 position)
		{
			Input.Mouse(position, true);
		}

		public static void MouseUp(Vector3 position)
		{
			Input.Mouse(position, false);
		}

		// A tap: NGUI's camera sends OnClick to the tapped object, unless its collider is off or was removed (an object
		// built with none stands for one that is on); an enabled collider lying over it (at its place, nearer the
		// camera) takes the touch instead.
		public static void Tap(GameObject go)
		{
			Collider collider = go.GetComponent<Collider>();
			if (collider != null ? !collider.enabled : go.colliderRemoved) {
				return;
			}
			Vector3 at = go.transform.position;
			foreach (Collider c in FindComponents(typeof(Collider), true)) {
				Vector3 p = c.transform.position;
				// A collider counts as lying over the object only at exactly the same x and y,
				// while NGUI's raycast goes by the collider's extent, which these colliders do not
				// have.
				if (c.enabled && p.x == at.x && p.y == at.y && p.z < go.transform.position.z) {
					go = c.gameObject;
				}
			}
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
