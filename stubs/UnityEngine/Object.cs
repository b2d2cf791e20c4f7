// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with Unity's fake null, deferred Destroy, Instantiate with reference remapping and
// messages found by name on the most-derived type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Marks a stand-in field that Instantiate does not copy (runtime state).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class NoCopyAttribute : Attribute { }

	public class Object
	{
		static int nextId = 1;
		[NoCopy] internal int instanceId = nextId++;
		[NoCopy] internal bool destroyed;
		[NoCopy] string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) go = ((Component)obj).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeSelfFlag = true;
		internal string tagName = "Untagged";
		internal bool isAsset;
		internal bool keepOnLoad;
		internal bool registered;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			bool rect = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
			transformComponent = rect ? new RectTransform() : new Transform();
			transformComponent.gameObject = this;
			components.Add(transformComponent);
			Engine.Register(this);
			foreach (Type t in componentTypes)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		/// <summary>Host-facing: makes a prefab, a GameObject that lives outside the scene (never active,
		/// never sent messages) and serves only as an original for Instantiate.</summary>
		public static GameObject CreatePrefab(string name, params Type[] componentTypes)
		{
			GameObject go = new GameObject(name, typeof(Transform));
			go.isAsset = true;
			Engine.Unregister(go);
			foreach (Type t in componentTypes)
				if (t != typeof(RectTransform) && t != typeof(Transform)) go.AddComponent(t);
			if (Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0) go.MakeRect();
			return go;
		}

		internal void MakeRect()
		{
			if (transformComponent is RectTransform) return;
			RectTransform rt = new RectTransform();
			rt.gameObject = this;
			rt.CopyPlacement(transformComponent);
			components[components.IndexOf(transformComponent)] = rt;
			transformComponent = rt;
		}

		public Transform transform { get { return transformComponent; } }

		public string tag
		{
			get { return tagName; }
			// Any string is accepted here, unlike Unity, which throws when the tag is not defined
			// in the project's tag list.
			set { tagName = value; }
		}

		public bool CompareTag(string t) { return tagName == t; }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				Transform t = transformComponent;
				while (t != null)
				{
					GameObject g = t.gameObject;
					if (!g.activeSelfFlag || g.isAsset) return false;
					t = t.parentTransform;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			bool nowActive = activeInHierarchy;
			if (!wasActive && nowActive) Engine.OnBecameActive(this);
			else if (wasActive && !nowActive) Engine.OnBecameInactive(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) { MakeRect(); return transformComponent; }
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.InitSerializedDefaults(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go.destroyed) return;
			if (!includeInactive && !go.activeInHierarchy && !go.IsInAsset()) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform child in go.transformComponent.children)
				Collect(child.gameObject, includeInactive, list);
		}

		internal bool IsInAsset()
		{
			Transform t = transformComponent;
			while (t != null) { if (t.gameObject.isAsset) return t.gameObject.activeSelfFlag; t = t.parentTransform; }
			return false;
		}

		public T GetComponentInParent<T>()
		{
			// The walk checks every object up the parent chain, whether active or not, whereas
			// Unity's GetComponentInParent without arguments searches only active GameObjects.
			Transform t = transformComponent;
			while (t != null)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object && !(Object)(object)c)) return c;
				t = t.parentTransform;
			}
			return default(T);
		}

		/// <summary>Finds an active GameObject by name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>Host-facing: sends a message to every script on this object, as an animation event or a
		/// scene's wiring would.</summary>
		public void SendMessage(string methodName, object arg = null)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Engine.Invoke(mb, methodName, arg == null ? null : new object[] { arg });
			}
		}
	}

	public class Component : Object
	{
		[NoCopy] internal GameObject gameObjectRef;

		public GameObject gameObject
		{
			get { return gameObjectRef; }
			internal set { gameObjectRef = value; }
		}

		public Transform transform { get { return gameObjectRef.transformComponent; } }

		public override string name
		{
			get { return gameObjectRef != null ? gameObjectRef.name : base.name; }
			set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return gameObjectRef.tag; }
			set { gameObjectRef.tag = value; }
		}

		public bool CompareTag(string t) { return gameObjectRef.tag == t; }
		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object arg = null) { gameObjectRef.SendMessage(methodName, arg); }
	}

	public class Transform : Component, IEnumerable
	{
		[NoCopy] internal Transform parentTransform;
		[NoCopy] internal List<Transform> children = new List<Transform>();
		internal Vector3 localPos = Vector3.zero;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;

		internal void CopyPlacement(Transform o)
		{
			localPos = o.localPos; localRot = o.localRot; localScl = o.localScl;
			parentTransform = o.parentTransform;
			children = o.children;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(o)] = this;
			foreach (Transform c in children) c.parentTransform = this;
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = rotation.inverse * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 v, Transform relativeTo)
		{
			position = position + (relativeTo != null ? relativeTo.TransformDirection(v) : v);
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTransform)) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 wp = position;
			Quaternion wr = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) Engine.OnBecameActive(gameObject);
			else if (wasActive && !nowActive) Engine.OnBecameInactive(gameObject);
		}

		public Transform root
		{
			get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>Finds a direct child by name (active or not).</summary>
		public Transform Find(string n)
		{
			// Only direct children are compared by their whole name, whereas Unity's
			// Transform.Find also follows a path such as "a/b" down the hierarchy.
			foreach (Transform c in children) if (c.name == n) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		[NoCopy] internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.OnEnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NoCopy] internal bool awoken;
		[NoCopy] internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
	}
}
