// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events): texts, images (fillAmount
// clamped to 0..1), buttons and toggles whose clicks do nothing unless interactable and not blocked
// by a CanvasGroup, scroll views.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>An event with persistent listeners (a target object and a method name, as a scene wires
	/// them; Instantiate remaps their targets into the clone).</summary>
	public class UnityEventBase : ICopyable
	{
		internal struct Persistent { public Object target; public string method; public object arg; }
		internal List<Persistent> persistent = new List<Persistent>();

		/// <summary>Host-facing: wire a method by name, as a scene's inspector does.</summary>
		public void AddPersistentListener(Object target, string method, object arg = null)
		{
			persistent.Add(new Persistent { target = target, method = method, arg = arg });
		}

		internal void InvokePersistent(object dynamicArg)
		{
			foreach (Persistent p in persistent.ToArray())
			{
				if (!p.target) continue;
				MethodInfo m = null;
				for (Type t = p.target.GetType(); t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == p.method) { m = mi; break; }
				if (m == null) throw new MissingMethodException(p.target.GetType().Name, p.method);
				object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { p.arg ?? dynamicArg };
				try { m.Invoke(p.target, args); }
				catch (TargetInvocationException e)
				{
					Exception inner = e.InnerException;
					Engine.Exceptions.Add(inner);
					string at = inner.StackTrace == null ? "" : inner.StackTrace.Split('\n')[0].Trim();
					Engine.Log("Exception: " + inner.GetType().Name + ": " + inner.Message + " " + at);
				}
			}
		}

		object ICopyable.CopyWith(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.persistent = new List<Persistent>();
			foreach (Persistent p in persistent)
			{
				Object t; 
				copy.persistent.Add(new Persistent { target = map.TryGetValue(p.target, out t) ? t : p.target, method = p.method, arg = p.arg });
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void Invoke() { InvokePersistent(null); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg) { InvokePersistent(arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		/// <summary>Whether a click reaches it: active, interactable, and no CanvasGroup above blocks it.</summary>
		public bool Clickable()
		{
			if (destroyed || !enabledFlag || !gameObject.activeInHierarchy || !interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && !g.blocksRaycasts) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>Host-facing: a click, as a touch on the button gives; false when it does nothing.</summary>
		public bool Click()
		{
			if (!Clickable()) return false;
			onClick.Invoke();
			return true;
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}

		/// <summary>Host-facing: a click flips the toggle.</summary>
		public bool Click()
		{
			if (!Clickable()) return false;
			isOn = !isOn;
			return true;
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
	}
}
