/// <summary>
/// Shot settings by streak, sorted by ascending BallCount (src/Data/BallShotParam.json). The
/// speeds are per pattern; the A, B and C weights pick LINER, FLY or SUPER_FLY.
/// </summary>
[System.Serializable]
public class BallShotParam
{
	public InnerClass[] Param;

	[System.Serializable]
	public class InnerClass
	{
		public int		BallCount;
		public float	Distance;
		public float[]	PatternSpeed;
		public int[]	APatternPer;
		public int[]	BPatternPer;
		public int[]	CPatternPer;
		public int		ContiShotCount;
		public float	ShotInterval;
		public float	ContiShotTime;
		public int		SpecialBallPer;
	}
}
