// Stand-in for the engine's parts. Real where the game's results depend on them: time, screen,
// input, camera projection, ray casts against box colliders, animation timing and events, saved
// preferences. Plain where only a physics solver, a renderer or a sound device would act:
// Rigidbody, Renderer and AudioSource keep their values and do nothing else.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Stubs;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The last frame's length, scaled by timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 480 by 800 pixels here, whatever the display; Unity reports the real screen
		/// size.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }
	public enum SystemLanguage { English, Japanese }
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

	public struct Touch
	{
		public Vector3 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool s_Touch, s_Mouse, s_MouseDown, s_MouseUp;
		static Touch s_TouchState;
		static Vector3 s_MousePosition;
		static readonly List<KeyCode> s_Keys = new List<KeyCode>();

		public static int touchCount { get { return s_Touch ? 1 : 0; } }
		/// <summary>
		/// The index is ignored and the one touch is returned even when touchCount is 0; Unity
		/// throws for an index out of range.
		/// </summary>
		public static Touch GetTouch(int index) { return s_TouchState; }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		/// <summary>
		/// Only button 0 is tracked here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

		internal static void SetTouch(Vector3 pos, bool held)
		{
			s_TouchState.phase = s_Touch ? TouchPhase.Moved : TouchPhase.Began;
			s_TouchState.position = pos;
			// A release sets touchCount to 0 at once, so no touch in the Ended phase is ever seen
			// here, unlike Unity, which reports the lifted touch as Ended for a frame.
			s_Touch = held;
		}

		internal static void SetMouse(Vector3 pos, bool held)
		{
			s_MouseDown = held && !s_Mouse;
			s_MouseUp = !held && s_Mouse;
			s_Mouse = held;
			s_MousePosition = pos;
		}

		internal static void PressKey(KeyCode key) { s_Keys.Add(key); }

		internal static void EndFrame()
		{
			s_Keys.Clear();
			s_MouseDown = s_MouseUp = false;
			s_TouchState.phase = TouchPhase.Stationary;
		}

		internal static void Reset()
		{
			s_Touch = s_Mouse = false;
			EndFrame();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal float m_Wait;
		internal int m_Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }
	}

	/// <summary>Makes a coroutine wait that many seconds of scaled time.</summary>
	public class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = Vector3.Normalize(direction); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	/// <summary>A perspective camera over Screen.width x Screen.height.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera mainCamera
		{
			get
			{
				List<Camera> all = Engine.All<Camera>();
				return all.Count > 0 ? all[0] : null;
			}
		}

		float Focal { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }

		/// <summary>x and y in pixels from the bottom left, z the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(Screen.width / 2f + c.x / c.z * Focal, Screen.height / 2f + c.y / c.z * Focal, c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 dir = new Vector3((p.x - Screen.width / 2f) / Focal, (p.y - Screen.height / 2f) / Focal, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>The project's layer table: a name asked for the first time gets the next user layer.</summary>
		public static int NameToLayer(string name)
		{
			int layer;
			if(!s_Layers.TryGetValue(name, out layer))
			{
				// An unknown name gets a new layer here (the first such name gets 7 + 1 = 8),
				// unlike Unity, which returns -1 for a name not in its table.
				layer = 7 + s_Layers.Count;
				s_Layers[name] = layer;
			}
			return layer;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest hit on the box colliders of active objects on the mask's layers.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			hit.distance = distance;
			bool res = false;
			// Only box colliders are tested here; Unity's ray casts also hit other collider
			// shapes.
			foreach(BoxCollider box in Engine.All<BoxCollider>())
			{
				if((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Transform t = box.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
				Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
				float near = 0f, far = hit.distance;
				if(!Slab(o.x, d.x, box.size.x, ref near, ref far) || !Slab(o.y, d.y, box.size.y, ref near, ref far) || !Slab(o.z, d.z, box.size.z, ref near, ref far)) continue;
				hit.distance = near;
				hit.point = ray.origin + ray.direction * near;
				res = true;
			}
			return res;
		}

		static bool Slab(float o, float d, float size, ref float near, ref float far)
		{
			float h = size / 2f;
			if(Math.Abs(d) < 1e-9f) return o >= -h && o <= h;
			float a = (-h - o) / d, b = (h - o) / d;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public Vector3 velocity, angularVelocity;
		public bool useGravity;
		bool m_Sleeping;
		Vector3 m_Force;

		public void AddForce(Vector3 force) { m_Force += force; }
		public void Sleep() { m_Sleeping = true; }
		public void WakeUp() { m_Sleeping = false; }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material m_Material;

		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}

		internal override void OnCloned()
		{
			if(m_Material != null) m_Material = new Material { color = m_Material.color };
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public class AnimationState
	{
		internal AnimationClip m_Clip;
		internal bool m_Playing;
		public float time;
		public float speed = 1f;

		public float length { get { return m_Clip != null ? m_Clip.length : 1f; } }
		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}
	}

	/// <summary>Plays clips on scaled time, once each; a finished clip stays at its end.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		string m_Default = "";

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// An unknown name creates an empty state here, whereas Unity's indexer returns
				// null.
				if(!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState();
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if(m_States.Count == 0) m_Default = newName;
			this[newName].m_Clip = clip;
		}

		public bool isPlaying
		{
			get
			{
				foreach(AnimationState s in m_States.Values) if(s.m_Playing) return true;
				return false;
			}
		}

		public bool Play() { return Play(m_Default); }
		public bool Play(string name)
		{
			Stop();
			this[name].m_Playing = true;
			// Always true here, even with no clip of that name; Unity returns false when it cannot
			// play.
			return true;
		}
		/// <summary>
		/// There is no blend: the clip switches at once, exactly as with Play.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		public void Stop()
		{
			foreach(AnimationState s in m_States.Values)
			{
				s.m_Playing = false;
				s.time = 0f;
			}
		}

		internal override void Tick(float deltaTime)
		{
			if(deltaTime <= 0 || !enabled) return;
			foreach(AnimationState s in new List<AnimationState>(m_States.Values))
			{
				if(!s.m_Playing) continue;
				float prev = s.time;
				s.time = Math.Min(s.time + deltaTime * s.speed, s.length);
				if(s.time >= s.length) s.m_Playing = false;
				if(s.m_Clip == null) continue;
				foreach(AnimationEvent e in s.m_Clip.m_Events)
				{
					if((e.time > prev || prev == 0) && e.time <= s.time) gameObject.SendMessage(e.functionName);
				}
			}
		}

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> states = m_States;
			m_States = new Dictionary<string, AnimationState>();
			foreach(KeyValuePair<string, AnimationState> p in states) this[p.Key].m_Clip = p.Value.m_Clip;
		}
	}

	public class AudioClip : Object { }

	/// <summary>Keeps its state; no sound. OneShots lists what PlayOneShot was handed (stand-in only).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public readonly List<AudioClip> OneShots = new List<AudioClip>();
		bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
	}

	/// <summary>Saved ints, kept in the file that PLAYERPREFS_FILE names (by default under the user's local data).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_Values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if(!string.IsNullOrEmpty(path)) return path;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "stubs-playerprefs.txt");
			}
		}

		static Dictionary<string, int> Values
		{
			get
			{
				if(s_Values != null) return s_Values;
				s_Values = new Dictionary<string, int>();
				if(File.Exists(FilePath))
				{
					foreach(string line in File.ReadAllLines(FilePath))
					{
						int eq = line.LastIndexOf('=');
						if(eq > 0) s_Values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
					}
				}
				return s_Values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, int> p in Values) lines.Add(p.Key + "=" + p.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Reset() { s_Values = null; }
	}
}
