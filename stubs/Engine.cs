// Stand-in only, no engine API: the driver that a host calls to do the engine's part. It runs the
// frames (Start, Update, coroutines, animations, LateUpdate, delayed destroys), delivers the
// engine's messages, holds the input for the next frames, and clears the scene between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Stubs
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<UnityEngine.Object, float>> s_Destroys = new List<KeyValuePair<UnityEngine.Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static int s_Frame;

		/// <summary>Runs one frame of the given length in unscaled seconds.</summary>
		public static void Frame(float seconds)
		{
			s_Frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Component[] all = s_Components.ToArray();
			foreach(Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && Live(mb) && !mb.m_Started)
				{
					mb.m_Started = true;
					Invoke(mb, "Start", null);
				}
			}
			Each(all, "Update");
			foreach(Coroutine co in s_Coroutines.ToArray()) Step(co);
			foreach(Component c in all)
			{
				if(!(c is MonoBehaviour) && !c.m_Destroyed && c.gameObject.activeInHierarchy) c.Tick(Time.deltaTime);
			}
			Each(all, "LateUpdate");
			for(int i = 0; i < s_Destroys.Count; i++)
			{
				float left = s_Destroys[i].Value - Time.deltaTime;
				s_Destroys[i] = new KeyValuePair<UnityEngine.Object, float>(s_Destroys[i].Key, left);
			}
			foreach(KeyValuePair<UnityEngine.Object, float> d in s_Destroys.ToArray())
			{
				if(d.Value > 0) continue;
				s_Destroys.Remove(d);
				Destroy(d.Key);
			}
			Input.EndFrame();
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void Each(Component[] all, string message)
		{
			foreach(Component c in all)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && mb.m_Started && Live(mb)) Invoke(mb, message, null);
			}
		}

		/// <summary>The app goes to the background (true) or comes back (false).</summary>
		public static void ApplicationPause(bool pause) { Broadcast("OnApplicationPause", pause); }
		public static void ApplicationQuit() { Broadcast("OnApplicationQuit", null); }

		static void Broadcast(string message, object arg)
		{
			foreach(Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && mb.m_Awoken && !mb.m_Destroyed) Invoke(mb, message, arg);
			}
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>The finger is down at pos until Release.</summary>
		public static void Touch(Vector3 pos) { Input.SetTouch(pos, true); }
		public static void Release() { Input.SetTouch(Input.GetTouch(0).position, false); }
		/// <summary>The mouse is at pos, its button held or not.</summary>
		public static void Mouse(Vector3 pos, bool held) { Input.SetMouse(pos, held); }
		/// <summary>The key is pressed in the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.PressKey(key); }

		/// <summary>The active components of a type, in the order they were made.</summary>
		public static List<T> All<T>() where T : Component
		{
			List<T> res = new List<T>();
			foreach(Component c in s_Components)
			{
				if(c is T && !c.m_Destroyed && c.gameObject.activeInHierarchy) res.Add((T)c);
			}
			return res;
		}

		/// <summary>Empties the scene and resets time, input and the stand-ins' state.</summary>
		public static void Clear()
		{
			foreach(GameObject go in s_Roots.ToArray()) Destroy(go);
			s_Roots.Clear();
			s_Components.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Input.Reset();
			PlayerPrefs.Reset();
			Native.Reset();
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.gameObject = go;
			go.m_Components.Add(c);
			s_Components.Add(c);
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if(b == null || b.m_Awoken || c.m_Destroyed) return;
			b.m_Awoken = true;
			if(!(c is MonoBehaviour)) return;
			Invoke(c, "Awake", null);
			if(b.enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy) Invoke(c, "OnEnable", null);
		}

		/// <summary>Wakes, or enables again, everything under an object that has become active.</summary>
		internal static void Activate(GameObject go)
		{
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.m_Components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if(b == null || c.m_Destroyed) continue;
				if(!b.m_Awoken) Wake(c);
				else if(b.enabled && c is MonoBehaviour) Invoke(c, "OnEnable", null);
			}
			foreach(Transform t in go.transform.m_Children.ToArray()) Activate(t.gameObject);
		}

		/// <summary>Calls a method by name, whatever its visibility, in the class or its bases.</summary>
		internal static void Invoke(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if(m == null) return;
			m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo res;
			if(s_Methods.TryGetValue(key, out res)) return res;
			for(Type t = type; res == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(m.Name == name && m.GetParameters().Length <= 1) { res = m; break; }
				}
			}
			s_Methods[key] = res;
			return res;
		}

		/// <summary>
		/// Clones the hierarchy: scripts are new instances with their public and [SerializeField]
		/// fields copied, references inside the hierarchy pointing at the clones.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<UnityEngine.Object, UnityEngine.Object> map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
			GameObject clone = CloneTree(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach(KeyValuePair<UnityEngine.Object, UnityEngine.Object> p in map)
			{
				if(p.Key is MonoBehaviour) CopyFields(p.Key, p.Value, map);
			}
			Activate(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			map[src.transform] = go.transform;
			go.layer = src.layer;
			go.SetActive(src.activeSelf);
			if(parent != null)
			{
				s_Roots.Remove(go);
				go.transform.SetParentRaw(parent);
			}
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach(Component c in src.m_Components)
			{
				if(c is Transform) continue;
				Component n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.CloneBuiltIn();
				if(n is Behaviour)
				{
					((Behaviour)n).m_Awoken = false;
					((Behaviour)n).enabled = ((Behaviour)c).enabled;
				}
				Attach(go, n);
				n.OnCloned();
				map[c] = n;
			}
			foreach(Transform t in src.transform.m_Children) CloneTree(t.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(UnityEngine.Object src, UnityEngine.Object dst, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
		{
			for(Type t = src.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object v = f.GetValue(src);
					UnityEngine.Object o = v as UnityEngine.Object;
					if(!ReferenceEquals(o, null) && map.ContainsKey(o)) v = map[o];
					// Values are copied as they are, so an array or list held in a field is shared
					// by the original and the clone, and public fields of types Unity does not
					// serialize, such as dictionaries or [NonSerialized] fields, are copied too;
					// Unity's Instantiate gives the clone its own copies of serialized arrays and
					// lists and skips fields it does not serialize.
					f.SetValue(dst, v);
				}
			}
		}

		internal static void Destroy(UnityEngine.Object obj)
		{
			if(ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if(go == null)
			{
				Component c = (Component)obj;
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				s_Components.Remove(c);
				if(c is MonoBehaviour && ((Behaviour)c).m_Awoken) Invoke(c, "OnDestroy", null);
				return;
			}
			go.m_Destroyed = true;
			foreach(Transform t in go.transform.m_Children.ToArray()) Destroy(t.gameObject);
			foreach(Component c in go.m_Components.ToArray()) Destroy(c);
			if(go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
			s_Roots.Remove(go);
		}

		internal static void DestroyLater(UnityEngine.Object obj, float t)
		{
			// A zero or negative delay destroys the object at once, in this stub; Unity's
			// Object.Destroy always defers the actual destruction until after the current Update
			// loop.
			if(t <= 0) Destroy(obj);
			else s_Destroys.Add(new KeyValuePair<UnityEngine.Object, float>(obj, t));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			s_Coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if(co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
			{
				s_Coroutines.Remove(co);
				return;
			}
			if(co.m_Frame == s_Frame) return;
			co.m_Wait -= Time.deltaTime;
			if(co.m_Wait <= 0) Resume(co);
		}

		static void Resume(Coroutine co)
		{
			co.m_Frame = s_Frame;
			if(!co.m_Routine.MoveNext())
			{
				s_Coroutines.Remove(co);
				return;
			}
			WaitForSeconds w = co.m_Routine.Current as WaitForSeconds;
			co.m_Wait = w != null ? w.m_Seconds : 0f;
		}
	}
}
