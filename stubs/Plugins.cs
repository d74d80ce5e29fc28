// Stand-ins for the plug-ins that the scripts call, in the global namespace as they do:
// ex2D's sprite components, iTween's ValueTo, FXMaker's NcEffectBehaviour, and the bridges to the
// phone (Native: analytics, ads, sharing, the leaderboard; Facebook: the post). The bridges print
// each call on standard output and keep it in Native.Log.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ex2D sprite: only its color.</summary>
public class exSprite : MonoBehaviour
{
	public Color color = Color.white;
}

/// <summary>ex2D bordered sprite: only its color.</summary>
public class exSpriteBorder : MonoBehaviour
{
	public Color color = Color.white;
}

/// <summary>ex2D font label: only its text.</summary>
public class exSpriteFont : MonoBehaviour
{
	public string text = "";
}

/// <summary>iTween: a value tween on scaled time, run by the component it adds to the target.</summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable m_Args;
	float m_Time;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable res = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) res[args[i]] = args[i + 1];
		return res;
	}

	/// <summary>Calls onupdate each frame with a value going linearly from "from" to "to" over "time" seconds, then oncomplete.</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().m_Args = args;
	}

	void Update()
	{
		m_Time += Time.deltaTime;
		float length = Convert.ToSingle(m_Args["time"]);
		float from = Convert.ToSingle(m_Args["from"]), to = Convert.ToSingle(m_Args["to"]);
		float p = length <= 0 ? 1f : Math.Min(1f, m_Time / length);
		Action<float> update = m_Args["onupdate"] as Action<float>;
		if(update != null) update(from + (to - from) * p);
		if(p < 1f) return;
		Destroy(this);
		Action complete = m_Args["oncomplete"] as Action;
		if(complete != null) complete();
	}
}

/// <summary>FXMaker's effect base: speed changes go to every effect on an object and below it.</summary>
public class NcEffectBehaviour : MonoBehaviour
{
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		if(target == null) return;
		foreach(Component c in target.m_Components.ToArray())
		{
			NcEffectBehaviour e = c as NcEffectBehaviour;
			if(e != null) e.OnUpdateEffectSpeed(fSpeedRate, true);
		}
		foreach(Transform t in target.transform) AdjustSpeedRuntime(t.gameObject, fSpeedRate);
	}

	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }
}

/// <summary>The bridge to the phone: each call printed and logged; the leaderboard holds this run's scores.</summary>
public static class Native
{
	public static readonly List<string> Log = new List<string>();
	static readonly List<int> s_Board = new List<int>();

	internal static void Print(string call)
	{
		Console.WriteLine("[native] " + call);
		Log.Add(call);
	}

	public static void TrackPageView(string page) { Print("TrackPageView " + page); }
	public static void ProcessKillCommit() { Print("ProcessKillCommit"); }
	public static void enableAds(bool enable) { Print("enableAds " + enable); }

	/// <summary>Shares a text to a service (Twitter, LINE, Google+).</summary>
	public static void Share(string service, string text) { Print("Share " + service + " " + text); }

	public static void SendScore(int score)
	{
		Print("SendScore " + score);
		s_Board.Add(score);
	}

	/// <summary>The board's scores, highest first.</summary>
	public static int[] GetScores()
	{
		List<int> res = new List<int>(s_Board);
		res.Sort((a, b) => b.CompareTo(a));
		return res.ToArray();
	}

	public static void ShowRanking(string[] lines, string myHighScore)
	{
		Print("ShowRanking " + string.Join(" | ", lines) + " / " + myHighScore);
	}

	internal static void Reset()
	{
		Log.Clear();
		s_Board.Clear();
	}
}

/// <summary>The Facebook bridge: the link and description of a post.</summary>
public static class Facebook
{
	public static string LinkName, LinkURL, Description;

	public static void Post() { Native.Print("Facebook.Post " + LinkName + " " + LinkURL + " " + Description); }
}
