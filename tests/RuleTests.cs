/*
 * Exercises the game's rules through the GameTest helpers: Load or StartRound sets the scene up,
 * Gc and Fielder are then driven directly, and the results are read back as returned values,
 * labels, state or BGM playback.
 */
using System;
using Stubs;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ClassLookupAtAndPastTheThresholds()
	{
		Load();
		// A threshold lies between 5 and 6, and 1000, far past every entry, still maps to the last
		// class.
		Assert.Equal("Bench Warmer", Gc.GetClassList(5));
		Assert.Equal("Rookie", Gc.GetClassList(6));
		Assert.Equal("Star\nOutfielder", Gc.GetClassList(40));
		Assert.Equal("Legend", Gc.GetClassList(1000));
	}

	[Fact]
	public void TableLookupBelowAtAndPastTheEntries()
	{
		Load();
		BallPattern.InnerClass[] patterns = Gc.BallPattern.Param;
		BallShotParam.InnerClass[] shots = Gc.BallShotParam.Param;
		// Each count is paired with its expected row: -1 and 2 give row 0, 3 gives row 1, 9 gives
		// row 2, and 10 or 999 give row 3, so lookups clamp at both ends.
		int[] counts = { -1, 2, 3, 9, 10, 999 };
		int[] rows = { 0, 0, 1, 2, 3, 3 };
		for(int i = 0; i < counts.Length; i++)
		{
			Assert.Same(patterns[rows[i]], Gc.GetBallPatternParam(counts[i]));
			Assert.Same(shots[rows[i]], Gc.GetBallShotParam(counts[i]));
		}
	}

	[Fact]
	public void DiceDrawsByWeightAndNeverAZeroWeight()
	{
		int[] drawn = new int[3];
		// With weights 30, 70 and 0, index 0 should come up about 300 times in 1000; the 240 to
		// 360 range allows for chance.
		for(int i = 0; i < 1000; i++) drawn[Common.Dice(new[] { 30, 70, 0 }, 3)]++;
		Assert.InRange(drawn[0], 240, 360);
		Assert.Equal(0, drawn[2]);
		// Only the last weight is non-zero, so index 2 is the only possible result.
		Assert.Equal(2, Common.Dice(new[] { 0, 0, 5 }, 3));
	}

	[Fact]
	public void AFullPoolRefusesABall()
	{
		Load();
		BallShotParam.InnerClass shot = Gc.BallShotParam.Param[0];
		// Ten gold balls fill the pool, so the eleventh request returns false.
		for(int i = 0; i < 10; i++)
		{
			Assert.True(Gc.ReqBall(Gc.BallPosition, BallBase.TYPE.GOLD, BallBase.PATTERN.CENTER, shot, BallBase.KIND.FLY, BallBase.LOCAL_TYPE.NONE));
		}
		Assert.False(Gc.ReqBall(Gc.BallPosition, BallBase.TYPE.GOLD, BallBase.PATTERN.CENTER, shot, BallBase.KIND.FLY, BallBase.LOCAL_TYPE.NONE));
	}

	[Fact]
	public void FinePlayChecksInOrderWithinTheirBounds()
	{
		Load();
		Gc.GetPlayer.ReqWalk();
		Gc.ReqBall(new Vector3(0, 0, -200), BallBase.TYPE.NORMAL, BallBase.PATTERN.CENTER, Gc.BallShotParam.Param[0], BallBase.KIND.FLY, BallBase.LOCAL_TYPE.NONE);
		BallBase ball = Gc.Ball01Buffer[0];
		Transform model = ball.transform.FindChild("Model");
		Fielder.position = new Vector3(0, 0, -100);
		Func<Vector3, int> check = (Vector3 at) =>
		{
			model.position = at;
			BallBase found = null;
			return Gc.CheckFinePlay(Fielder.position, BallBase.TYPE.NORMAL, ref found);
		};

		// At x 50 the ball is still inside the bounds, but x 50.1 or a height of 110.1 is outside
		// them.
		Assert.Equal(1, check(new Vector3(0, 100, -100)));
		Assert.Equal(1, check(new Vector3(50, 90, -100)));
		Assert.Equal(0, check(new Vector3(50.1f, 110, -100)));
		Assert.Equal(0, check(new Vector3(0, 110.1f, -100)));
		// At z -180, a height of 14.9 gives 2 but 15 gives 0, so that bound is strict.
		Assert.Equal(2, check(new Vector3(0, 14.9f, -180)));
		Assert.Equal(0, check(new Vector3(0, 15, -180)));
		Assert.Equal(0, check(new Vector3(0, 10, -150)));	// a normal catch comes first
		Assert.Equal(0, check(new Vector3(0, 10, -300.1f)));

		Fielder.position = new Vector3(0, 0, -190);			// on the landing spot
		// With the fielder on the landing spot, a ball 64.1 away no longer counts.
		Assert.Equal(0, check(new Vector3(0, 100, -190 + 64.1f)));
		Fielder.position = new Vector3(0, 0, -100);
		// After damage, a position that gave 1 above now gives 0.
		Gc.GetPlayer.ApplyDamege();
		Assert.Equal(0, check(new Vector3(0, 100, -100)));
	}

	[Fact]
	public void StreakNeverGoesBelowZero()
	{
		StartRound();
		// The fielder stands far from the ball, so it lands uncaught and the streak must stay at
		// 0.
		Fielder.position = new Vector3(500, 0, 300);
		BallBase ball = WaitForBall();
		WaitFor(() => !ball.CheckFlying());
		Assert.Equal(0, Gc.ContiScore);
	}

	[Fact]
	public void TimeShownRoundedUpAndCapped()
	{
		Load();
		// Times round up to two-digit whole seconds: 0.4 shows "01", negatives show "00", and 80
		// is capped at "60".
		float[] times = { 59.3f, 0.4f, 0f, -3f, 80f };
		string[] shown = { "60", "01", "00", "00", "60" };
		for(int i = 0; i < times.Length; i++)
		{
			Gc.SetLimitTimeText(times[i]);
			Assert.Equal(shown[i], Label("Game/UI/NowScore/Left/time/NO"));
		}
	}

	[Fact]
	public void ComboLabelShowsOneLessAndHidesAtZero()
	{
		Load();
		UICombo combo = Singleton<UICombo>.GetInstance();
		// The label shows the count minus one, and a count of 1 hides the combo object while the
		// singleton survives.
		combo.SetCount(2);
		Assert.Equal("1", Label("Game/UI/UICombo/Count"));
		combo.SetCount(5);
		Assert.Equal("4", Label("Game/UI/UICombo/Count"));
		combo.SetCount(1);
		Assert.Null(GameObject.Find("Game/UI/UICombo"));
		Assert.Same(combo, Singleton<UICombo>.GetInstance());
	}

	[Fact]
	public void StopBgmStopsOnlyTheNamedBgmOrAnyForEmpty()
	{
		Load();
		App.Sound.PlayBGM("GAME_00", 1f, SoundManager.SOUND_KIND.BGM_00);
		// A stop for a different name leaves the BGM playing.
		App.Sound.StopBGM("OPENING", 0f, SoundManager.SOUND_KIND.BGM_00);
		Assert.True(BGM.isPlaying);
		App.Sound.StopBGM("GAME_00", 1f, SoundManager.SOUND_KIND.BGM_00);
		// With a 1-second fade, the BGM is still playing at about half volume at 0.5 s and has
		// stopped by 1.1 s.
		Wait(0.5f);
		Assert.True(BGM.isPlaying);
		Assert.InRange(BGM.volume, 0.4f, 0.6f);
		Wait(0.6f);
		Assert.False(BGM.isPlaying);

		App.Sound.PlayBGM("OPENING", 1f, SoundManager.SOUND_KIND.BGM_00);
		App.Sound.StopBGM("", 0f, SoundManager.SOUND_KIND.BGM_00);
		Assert.False(BGM.isPlaying);
	}

	[Fact]
	public void AStateNeverAddedIsIgnored()
	{
		Load();
		// NUM was never added as a state, so after a step the game stays in WAIT and the title
		// remains.
		Gc.ChangeState(GameController.STATE.NUM);
		Step();
		Assert.Equal(GameController.STATE.WAIT, State);
		Assert.NotNull(GameObject.Find("Game/UI/Title"));
	}
}
