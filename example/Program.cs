// The host: loads the scene, then runs frames of 1/60 s while it reads the player's commands,
// one a line, from standard input. End of input quits the app.
using System;
using System.Globalization;
using Stubs;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each frame advances 1/60 s of unscaled time.
	/// </summary>
	const float Frame = 1f / 60f;

	public static void Main()
	{
		Engine.SetScreen((int)Property.screen.x, (int)Property.screen.y);
		GameScene.Load();
		// One frame runs before any input is read, so every script's Start has run before the
		// first command.
		Engine.Frame(Frame);

		string line;
		while((line = Console.ReadLine()) != null)
		{
			// Words are split on spaces with runs of spaces ignored, and a blank line is skipped
			// silently.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0) continue;
			try
			{
				if(!Run(w)) Console.WriteLine("? cannot read: " + line);
			}
			catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? cannot read: " + line);
			}
		}
		Engine.ApplicationQuit();
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static bool Run(string[] w)
	{
		switch(w[0])
		{
		case "wait":
			// Seconds become whole frames by rounding: wait 0.5 runs 30 frames, and wait 0.005
			// (0.3 of a frame) runs none.
			for(int i = (int)Math.Round(Number(w[1]) / Frame); i > 0; i--) Engine.Frame(Frame);
			return true;
		case "touch":
			Engine.Touch(new Vector3(Number(w[1]), Number(w[2]), 0));
			return true;
		case "release":
			Engine.Release();
			return true;
		case "click":
			// The argument is a path as GameObject.Find takes it, e.g. Game/UI/Title/Start; an
			// unknown path is reported as unreadable.
			GameObject target = GameObject.Find(w[1]);
			if(target == null) return false;
			target.SendMessage("OnClick");
			return true;
		case "escape":
			Engine.PressKey(KeyCode.Escape);
			// A pressed key counts only in the next frame, so one frame runs at once to let the
			// scripts see it.
			Engine.Frame(Frame);
			return true;
		case "suspend":
		case "resume":
			Engine.ApplicationPause(w[0] == "suspend");
			return true;
		case "show":
			Show();
			return true;
		}
		return false;
	}

	/// <summary>Prints the state, the open views, the active labels and the screen positions on the field.</summary>
	static void Show()
	{
		GameController gc = GameController.Instance;
		Console.WriteLine("state " + gc.GetCurrentStateNo());
		foreach(EX2D_GUIController view in Engine.All<EX2D_GUIController>())
		{
			// GameUI is a view class too, but it is left out of the open list.
			if(!(view is GameUI)) Console.WriteLine("open " + view.name);
		}
		foreach(exSpriteFont label in Engine.All<exSpriteFont>())
		{
			// Newlines become spaces so each label prints on one line, e.g. "Star Outfielder".
			Console.WriteLine("label " + GameScene.PathOf(label.transform) + " \"" + label.text.Replace("\n", " ") + "\"");
		}
		// Positions are printed only while the player's object is active.
		if(!gc.GetPlayer.gameObject.activeInHierarchy) return;
		Console.WriteLine("fielder " + OnScreen(gc, gc.GetPlayer.GetPosition()));
		foreach(BallBase ball in Engine.All<BallBase>())
		{
			if(!ball.CheckFlying()) continue;
			Console.WriteLine("ball " + ball.name + " " + OnScreen(gc, ball.GetBallPosition()) + " shadow " + OnScreen(gc, ball.transform.FindChild("BallShadow").position));
		}
	}

	static string OnScreen(GameController gc, Vector3 world)
	{
		Vector3 p = gc.GameCamera.WorldToScreenPoint(world);
		// Screen pixels rounded to whole numbers, formatted with the invariant culture.
		return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", p.x, p.y);
	}
}
