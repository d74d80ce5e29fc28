/*
 * Checks the game's behaviour end to end on the stub engine. Each test seeds data where it needs
 * to: saved preferences, shot-table rows or counters on Gc. It then loads the scene or starts a
 * round through the GameTest helpers and advances frames with Step, Wait and WaitFor. It asserts
 * on objects found by path, label text, sound names, the BGM source and Native.Log.
 * GameObject.Find returns only active objects, so a null from Find is how these tests check that a
 * screen or the stage is hidden.
 */
using System;
using Stubs;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job, played through the program's scene.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartShowsTheTitleWithPooledBallsAndTheSavedBest()
	{
		// Seeds the best under the versioned key, which the highScore assertion below shows the
		// loader reads. Save writes it to the preferences file before Load starts the scene.
		PlayerPrefs.SetInt(Property.SaveVersion() + "highScore", 12);
		PlayerPrefs.Save();
		Load();

		Assert.Equal(new[] { 20, 10, 10 }, new[] { Gc.Ball01Buffer.Count, Gc.Ball02Buffer.Count, Gc.Ball03Buffer.Count });
		// FindChild also finds inactive children, so balls that sit inactive in the pool still
		// show their BallShadow child.
		Assert.All(Gc.Ball03Buffer, b => Assert.NotNull(b.transform.FindChild("BallShadow")));
		Assert.Null(GameObject.Find("Game/Stage"));
		Assert.Equal(12, CustomSaveData.save_field.highScore);
		Assert.NotNull(GameObject.Find("Game/UI/Title"));
		Assert.Equal(GameController.STATE.WAIT, State);
		Assert.Equal("OPENING", BGM.clip.name);
	}

	[Fact]
	public void RoundStartsFromTheTitleAfterTheFadeAndCountdown()
	{
		Load();
		Click("Game/UI/Title/Start");
		Wait(0.4f);
		// The stage is still not found 0.4 s after the click, so it appears only with the READY
		// state checked next.
		Assert.Null(GameObject.Find("Game/Stage"));
		WaitFor(() => State == GameController.STATE.READY, 1f);
		Assert.NotNull(GameObject.Find("Game/Stage"));
		Assert.Null(GameObject.Find("Game/UI/Title"));

		WaitFor(() => State == GameController.STATE.PLAYING);
		// By the time play starts, the countdown has played BALL_SHOT three times and JNG_GAME
		// once.
		Assert.Equal(3, Played("BALL_SHOT"));
		Assert.Equal(1, Played("JNG_GAME"));
		Assert.Equal("GAME_00", BGM.clip.name);
		Assert.True(BGM.isPlaying);
	}

	[Fact]
	public void BatterPitchesBallsOnTheirCurveToTheTablesLandingSpots()
	{
		StartRound();
		BallBase ball = WaitForBall();
		// A Batting time above 0 shows that the pitch started the batter's Batting clip.
		Assert.True(Gc.GetBatter.animation["Batting"].time > 0);
		Assert.True(Vector3.Distance(ball.GetBallPosition(), Gc.BatterPosition) < 100);

		// The first row pitches to the centre within its Distance of BallPosition.
		Vector3 fall = ball.GetFallPosition();
		// The landing spot is compared with BallPosition raised by Vector3.up, one unit. The first
		// row's Distance is the allowed radius, with 0.01 added for rounding.
		Assert.True(Vector3.Distance(fall, Gc.BallPosition + Vector3.up) <= Gc.BallShotParam.Param[0].Distance + 0.01f);
		float startToFall = Vector3.Distance(Gc.BatterPosition, fall);
		// Half a second in, the ball is high (y above 100) and already nearer its landing spot
		// than the bat was, so it flies on a curve toward that spot.
		Wait(0.5f);
		Assert.True(ball.GetBallPosition().y > 100);
		Assert.True(Vector3.Distance(ball.GetBallPosition(), fall) < startToFall);
		WaitFor(() => !ball.CheckFlying());
		// Once the ball stops flying, its Model child lies within one unit of the spot that was
		// predicted at the pitch.
		Assert.True(Vector3.Distance(ball.transform.FindChild("Model").position, fall) < 1);
	}

	[Fact]
	public void FielderFollowsTheFingerOverTheGroundInsideTheStage()
	{
		StartRound();
		Vector3 target = new Vector3(100, 0, -150);
		// Thirty drag frames toward the target bring the fielder within 5 units of it.
		for(int i = 0; i < 30; i++) DragToward(target);
		Assert.True(Vector3.Distance(Fielder.position, target) < 5);

		Vector3 camera = Gc.GameCamera.transform.position;
		for(int i = 0; i < 120; i++) DragToward(new Vector3(-5000, 0, -150));
		// A drag far to the left stops the fielder at x = -600, and the game camera follows by
		// more than 100 units.
		Assert.Equal(-600f, Fielder.position.x, 2);
		Assert.True(Gc.GameCamera.transform.position.x < camera.x - 100);
	}

	[Fact]
	public void CatchUnderABallScoresAndCountsTheStreak()
	{
		StartRound();
		CatchByDrag(WaitForBall());
		// One catch sets score, streak score and streak count to 1 each. The score label is
		// zero-padded to three digits.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Gc.Score, Gc.ContiScore, Gc.ContiCount });
		Assert.Equal("001", Label("Game/UI/NowScore/Left/UI01/NO"));
		Assert.Equal(1, Played("CATCH"));

		CatchByDrag(WaitForBall());
		Assert.Equal(new[] { 2, 2, 2 }, new[] { Gc.Score, Gc.ContiScore, Gc.ContiCount });
		Assert.Equal("002", Label("Game/UI/NowScore/Left/UI01/NO"));
		// After the second catch the combo label reads 1, one less than ContiCount's 2.
		Assert.Equal("1", Label("Game/UI/UICombo/Count"));
	}

	[Fact]
	public void FinePlaysJumpForAHighBallAndDiveForALowLinerWhileRunning()
	{
		StartRound();
		// Gives every shot row the weights 100, 0, 0 in APatternPer, so only the first pattern has
		// any weight.
		EveryShot(row => row.APatternPer = new[] { 100, 0, 0 });

		// Jump: the fielder stands under the falling liner as it passes the height of a jump.
		BallBase ball = WaitForBall();
		float prevY = ball.GetBallPosition().y;
		while(ball.CheckFlying() && Gc.Score == 0)
		{
			Vector3 p = ball.GetBallPosition();
			// The fielder is put under the ball only once its y drops below the last frame's y, so
			// the catch comes on the way down.
			if(p.y < prevY) Fielder.position = new Vector3(p.x, 0, p.z);
			prevY = p.y;
			Step();
		}
		Assert.Equal(1, Gc.Score);
		Wait(0.1f);
		// A tenth of a second after the catch, the fielder is above y = 10, off the ground from
		// the jump.
		Assert.True(Fielder.position.y > 10);
		Assert.NotNull(GameObject.Find("Game/UI/UIMsg/00_FINE PLAY!"));
		Assert.Equal(1, Played("JNG_FINE"));

		// Dive: the fielder runs past the landing spot as the liner comes down.
		WaitFor(() => Gc.GetPlayer.IsWalk());
		Fielder.position = new Vector3(500, 0, 300);
		ball = WaitForBall();
		WaitFor(() => ball.GetBallPosition().y < 50 && ball.GetBallPosition().z < 0);
		Vector3 fall = ball.GetFallPosition();
		// The fielder starts 100 to the side of the landing spot, 80 short of it in z and one unit
		// below it. Each drag then aims 80 further in z, so the fielder runs past the spot as the
		// ball comes down. The loop stops as soon as the second catch scores.
		Fielder.position = fall + new Vector3(100, -1, -80);
		for(int i = 0; i < 40 && Gc.Score == 1; i++) DragToward(Fielder.position + new Vector3(0, 0, 80));
		Engine.Release();
		Assert.Equal(2, Gc.Score);
		Assert.NotNull(GameObject.Find("Game/UI/UIMsg/02_SLIDE"));
		Assert.Equal(2, Played("JNG_FINE"));
	}

	[Fact]
	public void GoldBallAddsFiveSecondsAndPlaysTheAddTimeEffect()
	{
		StartRound();
		// With ContiCount and PreShotCount at 1, the next ball is a gold one, as CheckGold
		// confirms.
		Gc.ContiCount = 1;
		Gc.PreShotCount = 1;
		BallBase ball = WaitForBall();
		Assert.True(ball.CheckGold());
		float before = Gc.GetTimeLimit();
		int frames = CatchByDrag(ball);
		// The limit gains 5 s and loses one Frame for every frame the catch took. For example, a
		// 12-frame catch leaves it 5 - 12 × Frame seconds above its value before.
		Assert.Equal(before + 5f - frames * Frame, Gc.GetTimeLimit(), 2);
		Assert.Equal(1, Gc.Score);
		Wait(0.3f);
		Assert.True(Gc.AddTimeUI.animation.isPlaying);
	}

	[Fact]
	public void DangerBallHurtsTheFielderWhoCannotCatchUntilTheDamageTimePasses()
	{
		StartRound();
		// With SpecialBallPer at 100 on every row, the next ball is a danger ball.
		EveryShot(row => row.SpecialBallPer = 100);
		BallBase ball = WaitForBall();
		Assert.True(ball.CheckDanger());
		CatchByDrag(ball);
		Assert.Equal(0, Gc.Score);
		Assert.False(Gc.GetPlayer.IsWalk());
		// While the fielder is hurt, CheckBallCatch over the third pool is false.
		Assert.False(Gc.CheckBallCatch(Gc.Ball03Buffer));
		// The extra 0.05 s makes sure the damage time has fully passed before IsWalk is checked.
		Wait(Gc.PlayerDamegeTime + 0.05f);
		Assert.True(Gc.GetPlayer.IsWalk());
	}

	[Fact]
	public void MissedBallFadesOverThreeSecondsAndReturnsToItsPool()
	{
		StartRound();
		// Sets up a streak (ContiScore 2, ContiCount 3 and a combo display of 3) so the miss can
		// be seen to cut it.
		Gc.ContiScore = 2;
		Gc.ContiCount = 3;
		Singleton<UICombo>.GetInstance().SetCount(3);
		Fielder.position = new Vector3(500, 0, 300);
		BallBase ball = WaitForBall();
		WaitFor(() => !ball.CheckFlying());
		// After the miss, ContiScore has gone from 2 to 1 and ContiCount to 0, and the combo
		// display is hidden.
		Assert.Equal(new[] { 0, 1, 0 }, new[] { Gc.Score, Gc.ContiScore, Gc.ContiCount });
		Assert.Null(GameObject.Find("Game/UI/UICombo"));

		Renderer model = ball.transform.FindChild("Model").renderer;
		Wait(1.5f);
		// Halfway through the three-second fade, alpha is near 0.5. After 3.1 s in all, the ball
		// is back in its pool, inactive, with alpha set back to 1 for reuse.
		Assert.InRange(model.material.color.a, 0.4f, 0.6f);
		Wait(1.6f);
		Assert.False(ball.CheckActive());
		Assert.Equal(1f, model.material.color.a);
	}

	[Fact]
	public void TimeUpShowsTheResultAndSavesABeatenBest()
	{
		StartRound();
		// With the score at 25, waiting up to 61 s reaches RESULT. The result screen shows the
		// time at 00, the score, the rank for 25 and the new best.
		Gc.Score = 25;
		WaitFor(() => State == GameController.STATE.RESULT, 61f);
		Assert.Equal("00", Label("Game/UI/NowScore/Left/time/NO"));
		Assert.Equal("025", Label("Game/UI/Result/Score"));
		Assert.Equal("Cleanup Fielder", Label("Game/UI/Result/Class"));
		Assert.Equal("025", Label("Game/UI/Result/Best"));
		Assert.Equal(1, GameController.GameCount);
		Assert.False(BGM.isPlaying);

		// Clearing the engine and the in-memory save data, then loading again, shows that the best
		// of 25 was written out as both highScore and localHighScore.
		Engine.Clear();
		CustomSaveData.save_field = new CustomSaveData.SaveField();
		Load();
		Assert.Equal(25, CustomSaveData.save_field.highScore);
		Assert.Equal(25, CustomSaveData.save_field.localHighScore);
	}

	[Fact]
	public void PauseByButtonOrBackKeyAndResume()
	{
		StartRound();
		Click("Game/GameUI/PauseButton");
		Step();
		Assert.Equal(GameController.STATE.PAUSE, State);
		Assert.NotNull(GameObject.Find("Game/UI/PauseMenu"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(BGM.isPlaying);
		// timeScale is 0 while paused, so a full second of Wait leaves the time limit exactly
		// unchanged.
		float time = Gc.GetTimeLimit();
		Wait(1);
		Assert.Equal(time, Gc.GetTimeLimit());

		Click("Game/UI/PauseMenu/Resume");
		Assert.Equal(GameController.STATE.PLAYING, State);
		Assert.Null(GameObject.Find("Game/UI/PauseMenu"));
		Assert.True(BGM.isPlaying);
		Assert.Equal(1f, Time.timeScale);

		// The back key pauses while playing; while paused it resumes only.
		Engine.PressKey(KeyCode.Escape);
		Step();
		Assert.Equal(GameController.STATE.PAUSE, State);
		Engine.PressKey(KeyCode.Escape);
		Step();
		Step();
		Assert.Equal(GameController.STATE.PLAYING, State);
		Assert.Null(GameObject.Find("Game/UI/PauseMenu"));
	}

	[Fact]
	public void RetryAndTitleFromThePauseMenuAndFromTheResult()
	{
		StartRound();
		foreach(string view in new[] { "PauseMenu", "Result" })
		{
			foreach(string button in new[] { "Retry", "Title" })
			{
				Gc.Score = 3;
				if(view == "PauseMenu") Click("Game/GameUI/PauseButton");
				else Gc.AddTimeLimit(-100);
				WaitFor(() => GameObject.Find("Game/UI/" + view) != null, 1f);

				Click("Game/UI/" + view + "/" + button);
				Wait(0.6f);
				Assert.Null(GameObject.Find("Game/UI/" + view));
				// Both Retry and Title reset the score of 3 that was set before. Title also goes
				// back to WAIT and the title screen, where Start begins the next round.
				Assert.Equal(0, Gc.Score);
				if(button == "Title")
				{
					Assert.Equal(GameController.STATE.WAIT, State);
					Assert.NotNull(GameObject.Find("Game/UI/Title"));
					Assert.Null(GameObject.Find("Game/Stage"));
					Click("Game/UI/Title/Start");
				}
				WaitFor(() => State == GameController.STATE.PLAYING);
				Assert.Equal(1f, Time.timeScale);
			}
		}
	}

	[Fact]
	public void SharingFromTheTitleAndFromTheResult()
	{
		string[] services = { "Twitter", "LINE", "GooglePlus", "Facebook" };
		StartRound();
		Gc.Score = 7;
		Gc.AddTimeLimit(-100);
		WaitFor(() => State == GameController.STATE.RESULT);
		foreach(string service in services) Click("Game/UI/Result/" + service);
		// Each of the four services logs one message with the score of 7 and the rank Rookie.
		Assert.Equal(4, Native.Log.FindAll(l => l.Contains("I caught 7 balls") && l.Contains("Rookie")).Count);
		Assert.Contains(Native.Log, l => l.StartsWith("Share Twitter") && l.Contains("Can you beat me?") && l.EndsWith("\n#FieldingPractice"));
		Assert.Contains(Native.Log, l => l.StartsWith("Facebook.Post Fielding Practice http://play.example/fielding"));

		Click("Game/UI/Result/Title");
		Wait(1);
		Native.Log.Clear();
		foreach(string service in services) Click("Game/UI/Title/" + service);
		// Cuts each line at the first " C" or " F" after index 5, leaving the prefix. For example,
		// "Share Twitter Catch the flies…" gives "Share Twitter", and "Facebook.Post Fielding
		// Practice …" gives "Facebook.Post".
		Assert.Equal(new[] { "Share Twitter", "Share LINE", "Share Google+", "Facebook.Post" }, Native.Log.ConvertAll(l => l.Substring(0, l.IndexOf(l.StartsWith("Share") ? " C" : " F", 5))).ToArray());
		Assert.All(Native.Log, l => Assert.Contains("Catch the flies before time runs out!", l));
	}

	[Fact]
	public void RankingSendsTheBestAndShowsTheBoardWithTheUnit()
	{
		PlayerPrefs.SetInt(Property.SaveVersion() + "highScore", 30);
		PlayerPrefs.SetInt(Property.SaveVersion() + "localHighScore", 30);
		Load();
		// The 42 sent directly through Native comes first on the board line. The click itself
		// sends the saved best of 30, and the line ends with the two saved bests.
		Native.SendScore(42);
		Click("Game/UI/Title/Ranking");
		Assert.Contains("SendScore 30", Native.Log);
		Assert.Equal("ShowRanking 42 balls | 30 balls / 30 balls", Native.Log[Native.Log.Count - 1]);
	}

	[Fact]
	public void SuspendPausesTheBgmResumeSendsPageViewsQuitCommits()
	{
		StartRound();
		// Suspending stops the BGM and logs no page view. Resuming logs page views for /G/0 and
		// /R/False, and quitting leaves ProcessKillCommit as the last log line.
		Engine.ApplicationPause(true);
		Assert.False(BGM.isPlaying);
		Assert.DoesNotContain(Native.Log, l => l.StartsWith("TrackPageView"));
		Engine.ApplicationPause(false);
		Assert.Contains("TrackPageView /G/0", Native.Log);
		Assert.Contains("TrackPageView /R/False", Native.Log);
		Engine.ApplicationQuit();
		Assert.Equal("ProcessKillCommit", Native.Log[Native.Log.Count - 1]);
	}

	[Fact]
	public void StepButtonsMoveTheFielderSideways()
	{
		StartRound();
		Engine.Touch(new Vector3(240, 160, 0));
		Step();
		float x = Fielder.position.x;
		Click("Game/GameUI/Left");
		// Each click on Left or Right moves the fielder 110/60, about 1.83, along x. One left
		// click and two right clicks end one step to the right of the start.
		Assert.Equal(x - 110f / 60f, Fielder.position.x, 3);
		Click("Game/GameUI/Right");
		Click("Game/GameUI/Right");
		Assert.Equal(x + 110f / 60f, Fielder.position.x, 3);
	}
}
