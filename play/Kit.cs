// The small helpers the scene builders share: plain GameObjects with components, UI pieces,
// buttons wired as a scene would wire them, animator controllers from a compact spec, prefabs.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static class Kit
	{
		/// <summary>A GameObject under a parent (set before its components, so a prefab's parts never wake).</summary>
		public static GameObject Obj(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static GameObject Obj(string name, Transform parent, Vector3 localPosition, params Type[] components)
		{
			GameObject go = Obj(name, parent, components);
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>A UI object (RectTransform) under a parent.</summary>
		public static GameObject Ui(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>A prefab: lives outside the scene, only an original for Instantiate.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			GameObject go = GameObject.CreatePrefab(name, typeof(RectTransform));
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static T Get<T>(this GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			return c != null ? c : go.AddComponent<T>();
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
			t.text = text;
			return t;
		}

		public static TextMesh TextMesh(string name, Transform parent)
		{
			return Obj(name, parent, typeof(TextMesh)).GetComponent<TextMesh>();
		}

		public static Image Image(string name, Transform parent)
		{
			return Ui(name, parent, typeof(Image)).GetComponent<Image>();
		}

		/// <summary>A button whose click calls target.method (arg optional), as the scene's inspector wires it.</summary>
		public static Button Button(string name, Transform parent, UnityEngine.Object target, string method, object arg = null)
		{
			Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
			if (target != null) b.onClick.AddPersistentListener(target, method, arg);
			return b;
		}

		/// <summary>A game UIButton: a Button whose click calls UIButton.Press, with an animator.</summary>
		public static T UIButton<T>(string name, Transform parent, string controller = null) where T : UIButton
		{
			GameObject go = Ui(name, parent, typeof(Image), typeof(Button));
			T ub = go.AddComponent<T>();
			ub.button = go.GetComponent<Button>();
			ub.button.onClick.AddPersistentListener(ub, "Press");
			ub.myAnimator = Anim(go, controller ?? Controllers.Button);
			ub.keyCode = KeyCode.None;
			return ub;
		}

		public static UIButton UIButton(string name, Transform parent, string controller = null)
		{
			return UIButton<UIButton>(name, parent, controller);
		}

		public static Toggle Toggle(string name, Transform parent, UnityEngine.Object target, string method)
		{
			Toggle t = Ui(name, parent, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
			if (target != null) t.onValueChanged.AddPersistentListener(target, method);
			return t;
		}

		static readonly Dictionary<string, RuntimeAnimatorController> controllers = new Dictionary<string, RuntimeAnimatorController>();

		/// <summary>
		/// A controller from a spec: layers separated by '|', states by ';', each state
		/// "NAME,length,NEXT,#TAG,!Event:arg,?FROM:PARAM=VALUE" (all but NAME optional; a number is the
		/// length, '#' a tag, '!' an animation event sent at the state's end, '?' a transition into this
		/// state from FROM when the int parameter PARAM equals VALUE, any other word the state that follows).
		/// The first state of a layer is its default.
		/// </summary>
		public static RuntimeAnimatorController Controller(string spec)
		{
			RuntimeAnimatorController c;
			if (controllers.TryGetValue(spec, out c)) return c;
			c = new RuntimeAnimatorController();
			foreach (string layerSpec in spec.Split('|'))
			{
				AnimatorLayer layer = c.AddLayer();
				foreach (string stateSpec in layerSpec.Split(';'))
				{
					string[] parts = stateSpec.Split(',');
					string name = parts[0].Trim();
					if (name.Length == 0) continue;
					float length = 0f; string next = null, tag = null;
					List<string> events = new List<string>();
					for (int i = 1; i < parts.Length; i++)
					{
						string p = parts[i].Trim();
						float f;
						if (p.StartsWith("#")) tag = p.Substring(1);
						else if (p.StartsWith("!")) events.Add(p.Substring(1));
						else if (p.StartsWith("?")) events.Add(p);
						else if (float.TryParse(p, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) length = f;
						else if (p.Length > 0) next = p;
					}
					layer.State(name, length, next, tag, events.ToArray());
				}
			}
			controllers[spec] = c;
			return c;
		}

		/// <summary>Adds (or reuses) an Animator playing the spec's controller.</summary>
		public static Animator Anim(GameObject go, string spec, bool unscaled = false)
		{
			Animator a = go.Get<Animator>();
			a.runtimeAnimatorController = Controller(spec);
			if (unscaled) a.updateMode = AnimatorUpdateMode.UnscaledTime;
			return a;
		}

		/// <summary>The main camera: orthographic, tagged MainCamera, with the scene's music clip and an
		/// Animator for the earthquake shake.</summary>
		public static Camera MainCamera(string musicClip)
		{
			GameObject go = Obj("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(AudioSource));
			go.tag = "MainCamera";
			AudioSource a = go.GetComponent<AudioSource>();
			a.clip = new AudioClip { name = musicClip };
			a.volume = 1f;
			Anim(go, Controllers.Camera);
			return go.GetComponent<Camera>();
		}

		/// <summary>A blank placeholder sprite: no art ships.</summary>
		public static Sprite Sprite(string name) { return new Sprite { name = name }; }

		/// <summary>A trigger box on an object.</summary>
		public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true)
		{
			BoxCollider2D b = go.Get<BoxCollider2D>();
			b.size = new Vector2(w, h);
			b.isTrigger = trigger;
			return b;
		}

		public static Rigidbody2D Body(GameObject go, bool kinematic, float gravityScale = 1f)
		{
			Rigidbody2D rb = go.Get<Rigidbody2D>();
			rb.isKinematic = kinematic;
			rb.gravityScale = gravityScale;
			return rb;
		}
	}

	/// <summary>Animator controller specs shared by the scenes (see Kit.Controller).</summary>
	public static class Controllers
	{
		/// <summary>Windows and menus: INVISIBLE, APPEAR -> IDLE, DISAPPEAR -> INVISIBLE.</summary>
		public const string Window = "INVISIBLE; APPEAR,0.3,IDLE; IDLE; DISAPPEAR,0.3,INVISIBLE; BOUNCE,0.3,IDLE";
		/// <summary>Buttons: IDLE, DISABLED, BOUNCE -> IDLE, GLOW -> IDLE.</summary>
		public const string Button = "IDLE; DISABLED; BOUNCE,0.3,IDLE; GLOW,0.5,IDLE; COOLDOWN";
		public const string Camera = "IDLE; SHAKE,0.5,IDLE";
		/// <summary>The screen tint: fades in and out of black and white.</summary>
		public const string ScreenTint = "INVISIBLE; FADE IN BLACK,0.5,BLACK; BLACK; FADE OUT BLACK,0.5,INVISIBLE; FADE IN WHITE,0.5,WHITE; WHITE; FADE OUT WHITE,0.5,INVISIBLE; FLASH ONCE,0.3,INVISIBLE";
	}
}
