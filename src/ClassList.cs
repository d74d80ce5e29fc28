/// <summary>
/// Class titles by score, sorted by ascending Score (src/Data/ClassList.json).
/// </summary>
[System.Serializable]
public class ClassList
{
	public InnerClass[] Param;

	[System.Serializable]
	public class InnerClass
	{
		public int		Score;
		public string	ClassName;
	}
}
