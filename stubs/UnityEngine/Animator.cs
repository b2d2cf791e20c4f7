// Stand-in for the Unity engine (UnityEngine): the Animator. It plays a controller that the host
// gives it: per layer a default state and, per state, its tag, its length, the state it moves to
// when that length has run, and animation events sent to the object's scripts at the state's end.
// SetTrigger(t) moves to the state named t when there is one (as an any-state transition).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	/// <summary>Host-built: the states of each layer.</summary>
	public class RuntimeAnimatorController : Object
	{
		public readonly List<AnimatorLayer> layers = new List<AnimatorLayer>();

		/// <summary>Adds a layer whose default state is the first one added.</summary>
		public AnimatorLayer AddLayer()
		{
			AnimatorLayer l = new AnimatorLayer();
			layers.Add(l);
			return l;
		}
	}

	public class AnimatorLayer
	{
		public string defaultState;
		public readonly Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();

		/// <summary>Adds a state; length 0 means it stays until a trigger moves it.</summary>
		public AnimatorLayer State(string name, float length = 0f, string next = null, string tag = null, params string[] events)
		{
			AnimatorState s = new AnimatorState { name = name, tag = tag ?? name, length = length, next = next };
			foreach (string e in events)
			{
				if (e.StartsWith("?"))
				{
					// "?FROM:PARAM=VALUE": a transition from state FROM when the int parameter equals VALUE
					string[] c = e.Substring(1).Split(':', '=');
					s.conditions.Add(new AnimatorCondition { from = c[0], parameter = c[1], value = int.Parse(c[2]) });
					continue;
				}
				int colon = e.IndexOf(':');
				s.events.Add(colon < 0 ? new KeyValuePair<string, string>(e, null) : new KeyValuePair<string, string>(e.Substring(0, colon), e.Substring(colon + 1)));
			}
			states[name] = s;
			if (defaultState == null) defaultState = name;
			return this;
		}
	}

	public class AnimatorCondition { public string from, parameter; public int value; }

	public class AnimatorState
	{
		public string name, tag, next;
		public float length;
		/// <summary>Transitions into this state: from a state when an int parameter has a value.</summary>
		public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();
		/// <summary>Method name and optional argument, sent at the state's end.</summary>
		public readonly List<KeyValuePair<string, string>> events = new List<KeyValuePair<string, string>>();
	}

	public struct AnimatorStateInfo
	{
		internal string tag, name;
		public bool IsTag(string t) { return tag == t; }
		public bool IsName(string n) { return name == n; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
		public float speed = 1f;

		[NoCopy] AnimatorState[] current;
		[NoCopy] float[] times;
		[NoCopy] bool[] ended;
		[NoCopy] readonly List<string> triggers = new List<string>();
		[NoCopy] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		internal void Rebind() { current = null; triggers.Clear(); }

		void Ensure()
		{
			if (current != null || runtimeAnimatorController == null) return;
			int n = runtimeAnimatorController.layers.Count;
			current = new AnimatorState[n];
			times = new float[n];
			ended = new bool[n];
			for (int i = 0; i < n; i++)
			{
				AnimatorLayer l = runtimeAnimatorController.layers[i];
				current[i] = l.defaultState != null ? l.states[l.defaultState] : null;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Ensure();
			if (current == null || layerIndex >= current.Length || current[layerIndex] == null) return new AnimatorStateInfo { tag = "", name = "" };
			AnimatorState s = current[layerIndex];
			return new AnimatorStateInfo { tag = s.tag, name = s.name };
		}

		public void SetTrigger(string name) { if (name != null && !triggers.Contains(name)) triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		void Enter(int layer, AnimatorState s)
		{
			current[layer] = s;
			times[layer] = 0f;
			ended[layer] = false;
		}

		internal void Tick()
		{
			if (destroyed || !enabledFlag || !gameObject.activeInHierarchy || runtimeAnimatorController == null) return;
			Ensure();
			for (int i = 0; i < current.Length; i++)
			{
				AnimatorLayer l = runtimeAnimatorController.layers[i];
				foreach (string t in triggers)
				{
					AnimatorState s;
					if (l.states.TryGetValue(t, out s) && s != current[i]) Enter(i, s);
				}
			}
			triggers.Clear();
			for (int i = 0; i < current.Length; i++)
				foreach (AnimatorState s in runtimeAnimatorController.layers[i].states.Values)
					foreach (AnimatorCondition c in s.conditions)
						if (current[i] != null && current[i].name == c.from && GetInteger(c.parameter) == c.value) Enter(i, s);
			float dt = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			for (int i = 0; i < current.Length; i++)
			{
				if (current[i] == null) continue;
				times[i] += dt;
				int guard = 0;
				while (current[i].length > 0f && !ended[i] && times[i] >= current[i].length && guard++ < 16)
				{
					AnimatorState s = current[i];
					foreach (KeyValuePair<string, string> e in s.events)
					{
						if (destroyed) return;
						gameObject.SendMessage(e.Key, e.Value);
					}
					if (current[i] != s) break;
					if (s.next != null)
					{
						float rest = times[i] - s.length;
						Enter(i, runtimeAnimatorController.layers[i].states[s.next]);
						times[i] = rest;
					}
					else ended[i] = true;
				}
			}
		}
	}
}
