// Stand-in for the Unity engine (UnityEngine): the player loop. This is the host-facing part that
// play/ and the tests drive: register scenes, load one, step frames. It sends the messages Unity
// sends (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy, triggers,
// OnLevelWasLoaded), runs coroutines and Invoke timers, animators and 2D physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Game time of one host frame.</summary>
		public const float FrameTime = 1f / 60f;

		/// <summary>Where log lines go; the console by default.</summary>
		public static Action<string> LogSink = Console.WriteLine;

		/// <summary>Folder holding the replacement web server's files, as www/&lt;host&gt;/&lt;path&gt;.</summary>
		public static string WwwFolder;

		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }

		/// <summary>Exceptions thrown by scripts since the last Reset (each also logged).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		class SceneEntry { public string name; public int index; public Action build; }
		static readonly List<SceneEntry> scenes = new List<SceneEntry>();
		static SceneEntry pendingLoad;
		internal static string currentSceneName = "";
		internal static int currentSceneIndex = -1;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Animator> animators = new List<Animator>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static int building;
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static float fixedAccumulator;

		internal static void Log(string line) { if (LogSink != null) LogSink(line); }

		static readonly List<Action> nextFrame = new List<Action>();

		/// <summary>For the other stand-ins: runs an action at the start of the next frame (a reply
		/// that comes later, as a closed ad does).</summary>
		internal static void NextFrame(Action a) { nextFrame.Add(a); }

		// ------------------------------------------------------------------ scenes

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			scenes.RemoveAll(s => s.name == name);
			scenes.Add(new SceneEntry { name = name, index = buildIndex, build = build });
		}

		static SceneEntry FindScene(string name)
		{
			SceneEntry e = scenes.Find(s => s.name == name);
			if (e == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return e;
		}

		static SceneEntry FindScene(int index)
		{
			SceneEntry e = scenes.Find(s => s.index == index);
			if (e == null) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
			return e;
		}

		internal static void RequestLoad(string name) { pendingLoad = FindScene(name); }
		internal static void RequestLoad(int index) { pendingLoad = FindScene(index); }

		/// <summary>Loads a scene at once (the host's first load, or a test's).</summary>
		public static void LoadScene(string name) { PerformLoad(FindScene(name)); }
		public static void LoadScene(int index) { PerformLoad(FindScene(index)); }

		public static string SceneName { get { return currentSceneName; } }

		static void PerformLoad(SceneEntry e)
		{
			pendingLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transformComponent.parentTransform == null && !go.keepOnLoad) DestroyNow(go);
			destroyQueue.Clear();
			currentSceneName = e.name;
			currentSceneIndex = e.index;
			List<GameObject> survivors = new List<GameObject>(objects);
			Build(e.build);
			foreach (GameObject go in survivors)
				if (!go.destroyed && go.activeInHierarchy) SendToObject(go, "OnLevelWasLoaded", new object[] { e.index });
		}

		/// <summary>Runs a builder with Awake and OnEnable held back until every object and field is in
		/// place, as a scene load does.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) FlushAwake();
		}

		static void FlushAwake()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>(pendingAwake);
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		/// <summary>Destroys every object, scene or kept, and resets time and input: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transformComponent.parentTransform == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); animators.Clear(); bodies.Clear(); colliders.Clear(); cameras.Clear();
			destroyQueue.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); Exceptions.Clear(); nextFrame.Clear();
			Physics2D.ResetContacts();
			pendingLoad = null; currentSceneName = ""; currentSceneIndex = -1;
			building = 0; fixedAccumulator = 0; FrameCount = 0; QuitRequested = false;
			Time.ResetClock();
			Input.Reset();
			AudioListener.pause = false;
		}

		// ------------------------------------------------------------------ objects

		internal static void Register(GameObject go) { if (!go.registered) { go.registered = true; objects.Add(go); } }
		internal static void Unregister(GameObject go) { go.registered = false; objects.Remove(go); }

		internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

		/// <summary>All live objects in the scene (host-facing, for finding buttons and the like).</summary>
		public static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }

		internal static void InitSerializedDefaults(Component c)
		{
			if (c.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void OnComponentAdded(Component c)
		{
			Track(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (c.gameObject.isAsset || c.gameObject.IsInAsset()) return;
			if (building > 0) { pendingAwake.Add(mb); return; }
			if (c.gameObject.activeInHierarchy) Wake(mb);
		}

		/// <summary>Unity's Script Execution Order (a project setting): a script type's order, 0 unless set;
		/// a lower order gets its messages first, equal orders go in creation order.</summary>
		static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		public static void SetExecutionOrder(Type script, int order) { executionOrder[script] = order; }
		static int OrderOf(MonoBehaviour mb) { int o; return executionOrder.TryGetValue(mb.GetType(), out o) ? o : 0; }

		static void Track(Component c)
		{
			if (c is MonoBehaviour)
			{
				int order = OrderOf((MonoBehaviour)c);
				int i = executionOrder.Count == 0 ? -1 : behaviours.FindIndex(b => OrderOf(b) > order);
				behaviours.Insert(i < 0 ? behaviours.Count : i, (MonoBehaviour)c);
			}
			if (c is Animator) animators.Add((Animator)c);
			if (c is Rigidbody2D) bodies.Add((Rigidbody2D)c);
			if (c is Collider2D) colliders.Add((Collider2D)c);
			if (c is Camera) cameras.Add((Camera)c);
		}

		static void Untrack(Component c)
		{
			if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			if (c is Animator) animators.Remove((Animator)c);
			if (c is Rigidbody2D) bodies.Remove((Rigidbody2D)c);
			if (c is Collider2D) colliders.Remove((Collider2D)c);
			if (c is Camera) cameras.Remove((Camera)c);
		}

		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Invoke(mb, "Awake", null);
			if (!mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null);
		}

		static void ForSubtree(GameObject go, Action<GameObject> act)
		{
			act(go);
			foreach (Transform t in go.transformComponent.children.ToArray()) ForSubtree(t.gameObject, act);
		}

		internal static void OnBecameActive(GameObject root)
		{
			ForSubtree(root, go =>
			{
				if (!go.activeInHierarchy) return;
				foreach (Component c in go.components.ToArray())
				{
					if (c is Animator) ((Animator)c).Rebind();
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					if (!mb.awoken) { if (building > 0) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); } else Wake(mb); }
					else if (mb.enabledFlag) Invoke(mb, "OnEnable", null);
				}
			});
		}

		internal static void OnBecameInactive(GameObject root)
		{
			ForSubtree(root, go =>
			{
				if (!go.activeSelfFlag && go != root) return;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.enabledFlag && !mb.destroyed) Invoke(mb, "OnDisable", null);
				}
			});
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			Invoke(mb, mb.enabledFlag ? "OnEnable" : "OnDisable", null);
		}

		internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) OnBecameInactive(go);
				ForSubtree(go, g =>
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && !mb.destroyed) Invoke(mb, "OnDestroy", null);
					}
				});
				ForSubtree(go, g =>
				{
					foreach (Component c in g.components) { c.destroyed = true; Untrack(c); }
					g.destroyed = true;
					Unregister(g);
				});
				Transform p = go.transformComponent.parentTransform;
				if (p != null) p.children.Remove(go.transformComponent);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken && comp.gameObject.activeInHierarchy && mb.enabledFlag) Invoke(mb, "OnDisable", null);
				if (mb != null && mb.awoken) Invoke(mb, "OnDestroy", null);
				comp.destroyed = true;
				Untrack(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		// ------------------------------------------------------------------ instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component) srcRoot = ((Component)original).gameObject;
			// Here an Object that is neither a GameObject nor a Component comes back as the same
			// instance. Unity's Instantiate makes a new copy of such an object, for example a
			// ScriptableObject.
			if (srcRoot == null) return original;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcRoot, null, map, pairs);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			if (position.HasValue) root.transformComponent.localPos = position.Value;
			if (rotation.HasValue) root.transformComponent.localRot = rotation.Value;
			// lifecycle: Awake/OnEnable for the active part of the clone
			building++;
			foreach (KeyValuePair<Component, Component> p in pairs) OnComponentAdded(p.Value);
			building--;
			if (building == 0) FlushAwake();
			if (original is GameObject) return root;
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name, src.transformComponent is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			go.activeSelfFlag = src.activeSelfFlag;
			go.tagName = src.tagName;
			map[src] = go;
			map[src.transformComponent] = go.transformComponent;
			pairs.Add(new KeyValuePair<Component, Component>(src.transformComponent, go.transformComponent));
			if (parent != null) { go.transformComponent.parentTransform = parent; parent.children.Add(go.transformComponent); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src.transformComponent.children)
				CloneTree(child.gameObject, go.transformComponent, map, pairs);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> copyFields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> FieldsToCopy(Type type)
		{
			List<FieldInfo> list;
			if (copyFields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NoCopyAttribute), false) || f.IsInitOnly || f.IsNotSerialized) continue;
					// For game script types, only public fields are copied. A private field marked
					// [SerializeField] is left at its default in the clone, whereas Unity's
					// Instantiate copies those fields too.
					if (!stub && !f.IsPublic) continue;
					if (!stub && !Serializable(f.FieldType)) continue;
					list.Add(f);
				}
			}
			copyFields[type] = list;
			return list;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsSerializable || t.Assembly == typeof(Engine).Assembly;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Behaviour d = dst as Behaviour, s = src as Behaviour;
			if (d != null && s != null) d.enabledFlag = s.enabledFlag;
			foreach (FieldInfo f in FieldsToCopy(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		internal static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (v is ICopyable) return ((ICopyable)v).CopyWith(map);
			return v;
		}

		// ------------------------------------------------------------------ messages

		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) { byName = new Dictionary<string, MethodInfo>(); methodCache[type] = byName; }
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			m = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name) { m = mi; break; }
			}
			byName[name] = m;
			return m;
		}

		/// <summary>Calls a message method by name; arguments are adapted to its parameters.</summary>
		internal static bool Invoke(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] callArgs = new object[ps.Length];
			try
			{
				for (int i = 0; i < ps.Length; i++)
				{
					object a = args != null && i < args.Length ? args[i] : null;
					if (a != null && ps[i].ParameterType.IsEnum && !(ps[i].ParameterType.IsInstanceOfType(a)))
						a = a is string ? Enum.Parse(ps[i].ParameterType, (string)a) : Enum.ToObject(ps[i].ParameterType, a);
					callArgs[i] = a;
				}
				object r = m.Invoke(mb, callArgs);
				// Only a Start that returns an IEnumerator runs as a coroutine here. Unity also
				// runs other messages as coroutines when they return one, for example
				// OnTriggerEnter2D.
				if (r is IEnumerator && (name == "Start")) StartCoroutine(mb, (IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				// As in Unity, an exception in a script is logged and the frame goes on.
				Exception inner = e.InnerException;
				Exceptions.Add(inner);
				string at = inner.StackTrace == null ? "" : inner.StackTrace.Split('\n')[0].Trim();
				Log("Exception: " + inner.GetType().Name + ": " + inner.Message + " " + at);
			}
			catch (ArgumentException e)
			{
				// As Unity's SendMessage: an argument that doesn't fit the method is an error, the frame goes on.
				Log("Error: " + mb.GetType().Name + "." + name + " can't take that argument: " + e.Message);
			}
			return true;
		}

		internal static void SendToObject(GameObject go, string name, object[] args)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Invoke(mb, name, args);
			}
		}

		// ------------------------------------------------------------------ coroutines and invoke

		class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float waitUntil;
			public Coroutine handle;
		}

		static readonly List<Routine> coroutines = new List<Routine>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine { owner = owner, handle = new Coroutine() };
			r.stack.Push(e);
			Advance(r);
			if (!r.handle.done) coroutines.Add(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				if (!top.MoveNext()) { r.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { r.stack.Push((IEnumerator)cur); continue; }
				r.wait = cur;
				if (cur is WaitForSeconds) r.waitUntil = Time.time + ((WaitForSeconds)cur).seconds;
				return;
			}
			r.handle.done = true;
		}

		static bool Ready(Routine r)
		{
			object w = r.wait;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= r.waitUntil;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is Coroutine) return ((Coroutine)w).done;
			// Any other yielded value resumes on the next frame's coroutine pass. This includes
			// WaitForEndOfFrame and WaitForFixedUpdate, which Unity resumes at the end of the
			// frame or after a fixed step.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in coroutines.ToArray())
			{
				if (r.handle.done) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.handle.done = true; continue; }
				if (Ready(r)) Advance(r);
			}
			coroutines.RemoveAll(r => r.handle.done);
		}

		class Timer { public MonoBehaviour owner; public string method; public float next; public float rate; }
		static readonly List<Timer> invokes = new List<Timer>();

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Timer { owner = owner, method = method, next = Time.time + delay, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method));
		}

		static void RunInvokes()
		{
			foreach (Timer t in invokes.ToArray())
			{
				if (t.owner.destroyed) { invokes.Remove(t); continue; }
				if (!invokes.Contains(t) || Time.time < t.next) continue;
				if (t.rate > 0) t.next += t.rate; else invokes.Remove(t);
				if (t.owner.gameObject.activeInHierarchy) Invoke(t.owner, t.method, null);
			}
		}

		// ------------------------------------------------------------------ the frame

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started || !mb.awoken || !Live(mb)) continue;
				mb.started = true;
				Invoke(mb, "Start", null);
			}
		}

		/// <summary>Runs one frame of 1/60 s of game time.</summary>
		public static void Step()
		{
			FrameCount++;
			Time.BeginFrame(FrameTime);
			Input.BeginFrame();
			Action[] later = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in later) a();
			RunStarts();
			if (Time.timeScale > 0f)
			{
				fixedAccumulator += Time.deltaTime;
				float frameDelta = Time.deltaTime;
				while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					foreach (MonoBehaviour mb in behaviours.ToArray())
						if (mb.started && Live(mb)) Invoke(mb, "FixedUpdate", null);
					Physics2D.Simulate(Time.fixedDeltaTime);
					Time.deltaTime = frameDelta;
					if (Time.timeScale <= 0f) break;
				}
			}
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!Live(mb)) continue;
				if (!mb.started) { if (!mb.awoken) continue; mb.started = true; Invoke(mb, "Start", null); if (!Live(mb)) continue; }
				Invoke(mb, "Update", null);
			}
			RunInvokes();
			RunCoroutines();
			foreach (Animator a in animators.ToArray()) a.Tick();
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] list = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLoad != null) PerformLoad(pendingLoad);
		}

		/// <summary>Runs frames for this many seconds of host time.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}
	}

	/// <summary>Lets a serializable stand-in value (an event's listeners) be copied by Instantiate with remapped targets.</summary>
	internal interface ICopyable { object CopyWith(Dictionary<Object, Object> map); }
}
