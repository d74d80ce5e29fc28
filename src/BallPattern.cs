/// <summary>
/// Pitch pattern weights (CENTER, LEFT_RIGHT, UP_DOWN) by streak, sorted by ascending BallCount
/// (src/Data/BallPattern.json).
/// </summary>
[System.Serializable]
public class BallPattern
{
	public InnerClass[] Param;

	[System.Serializable]
	public class InnerClass
	{
		public int		BallCount;
		public int[]	Pattern;
	}
}
