using UnityEngine;

/// <summary>
/// The saved data, kept in PlayerPrefs under keys that start with the save version.
/// </summary>
public static class CustomSaveData
{
	public class SaveField
	{
		public int highScore;
		public int localHighScore;
	}

	public static SaveField save_field = new SaveField();

	public static void Load()
	{
		save_field.highScore		= PlayerPrefs.GetInt(Property.SaveVersion() + "highScore", 0);
		save_field.localHighScore	= PlayerPrefs.GetInt(Property.SaveVersion() + "localHighScore", 0);
	}

	public static void Save()
	{
		PlayerPrefs.SetInt(Property.SaveVersion() + "highScore", save_field.highScore);
		PlayerPrefs.SetInt(Property.SaveVersion() + "localHighScore", save_field.localHighScore);
		PlayerPrefs.Save();
	}
}
