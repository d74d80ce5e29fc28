using System;
using System.IO;
using Stubs;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the program's scene on a cleared engine, with a PlayerPrefs file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected const float Frame = 1f / 60f;
	readonly string m_Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", m_Prefs);
		Engine.Clear();
		GameController.GameCount = 0;
		UnityEngine.Random.seed = 7;
		Engine.SetScreen(480, 800);
	}

	/// <summary>Loads the scene and runs its first frame, as the program does.</summary>
	protected void Load()
	{
		GameScene.Load();
		Step();
	}

	public void Dispose()
	{
		Engine.Clear();
		File.Delete(m_Prefs);
	}

	protected static GameController Gc { get { return GameController.Instance; } }
	protected static GameController.STATE State { get { return Gc.GetCurrentStateNo(); } }

	protected static void Step() { Engine.Frame(Frame); }

	protected static void Wait(float seconds)
	{
		for(int i = (int)Math.Round(seconds / Frame); i > 0; i--) Step();
	}

	protected static void WaitFor(Func<bool> condition, float seconds = 10f)
	{
		for(int i = (int)(seconds / Frame); i > 0 && !condition(); i--) Step();
		Assert.True(condition());
	}

	protected static void Click(string path) { GameObject.Find(path).SendMessage("OnClick"); }

	protected static string Label(string path) { return GameObject.Find(path).GetComponent<exSpriteFont>().text; }

	/// <summary>Starts a round from the title and waits until the balls come.</summary>
	protected void StartRound()
	{
		Load();
		Click("Game/UI/Title/Start");
		WaitFor(() => State == GameController.STATE.PLAYING);
	}

	protected static Transform Fielder { get { return Gc.GetPlayer.transform.FindChild("chr_040"); } }

	protected static AudioSource SE { get { return App.Sound.GetComponent<AudioSource>(); } }
	protected static AudioSource BGM { get { return Engine.All<AudioSource>()[1]; } }

	protected static int Played(string clip) { return SE.OneShots.FindAll(c => c.name == clip).Count; }

	/// <summary>Sets every row of the shot table, such as the kind weights or the danger rate.</summary>
	protected static void EveryShot(Action<BallShotParam.InnerClass> set)
	{
		foreach(BallShotParam.InnerClass row in Gc.BallShotParam.Param) set(row);
	}

	protected static BallBase FlyingBall()
	{
		foreach(BallBase ball in Engine.All<BallBase>()) if(ball.CheckFlying()) return ball;
		return null;
	}

	protected static BallBase WaitForBall()
	{
		WaitFor(() => FlyingBall() != null);
		return FlyingBall();
	}

	/// <summary>Drags the fielder under a ball until it is caught or lands.</summary>
	protected static int CatchByDrag(BallBase ball)
	{
		int frames = 0;
		for(; frames < 600 && ball.CheckFlying(); frames++) DragToward(ball.GetFallPosition());
		Engine.Release();
		return frames;
	}

	/// <summary>Drags the fielder toward a point on the ground, one frame.</summary>
	protected static void DragToward(Vector3 world)
	{
		Vector3 p = Gc.GameCamera.WorldToScreenPoint(world);
		Engine.Touch(new Vector3(p.x, p.y - Screen.height * 0.09f, 0));
		Step();
	}
}
