// Puts every static field of the game's scripts and of the non-engine stand-ins back to the value it
// had before any script ran, so each test (and a second start within one) begins as a fresh process
// would; Launched.NewHost calls it before making a host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

static class GameStatics
{
	static List<KeyValuePair<FieldInfo, object>> snapshot;

	static IEnumerable<FieldInfo> Fields()
	{
		foreach (Assembly asm in new[] { typeof(GameManager).Assembly, typeof(UnityEngine.Engine).Assembly })
			foreach (Type t in asm.GetTypes())
			{
				if (t.Name.Contains("<") || t.ContainsGenericParameters) continue;
				if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.Namespace != "UnityEngine.Purchasing") continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !(f.IsInitOnly && f.FieldType.IsValueType)) yield return f;
			}
	}

	static object Copy(object v)
	{
		if (v == null) return null;
		if (v is Array) return ((Array)v).Clone();
		Type t = v.GetType();
		if (t.IsGenericType && (v is IList || v is IDictionary)) return Activator.CreateInstance(t, v);
		return v;
	}

	public static void Reset()
	{
		if (snapshot == null)
		{
			snapshot = new List<KeyValuePair<FieldInfo, object>>();
			foreach (FieldInfo f in Fields())
			{
				RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
				object v = f.GetValue(null);
				if (f.IsInitOnly && !(v is IList || v is IDictionary)) continue;
				snapshot.Add(new KeyValuePair<FieldInfo, object>(f, Copy(v)));
			}
			return;
		}
		foreach (KeyValuePair<FieldInfo, object> kv in snapshot)
		{
			if (!kv.Key.IsInitOnly) { kv.Key.SetValue(null, Copy(kv.Value)); continue; }
			// a readonly collection: refill the one instance
			object live = kv.Key.GetValue(null);
			if (live is IDictionary) { IDictionary d = (IDictionary)live; d.Clear(); foreach (DictionaryEntry e in (IDictionary)kv.Value) d[e.Key] = e.Value; }
			else { IList l = (IList)live; l.Clear(); foreach (object e in (IList)kv.Value) l.Add(e); }
		}
	}
}
