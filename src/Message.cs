/// <summary>
/// The game's texts, in English.
/// </summary>
public static class Message
{
	/// <summary>
	/// The values index GameTexts, so both must keep the same order: GAME_CLASS_05 is 14 and picks
	/// "Star\nOutfielder".
	/// </summary>
	public enum Game_msg
	{
		GAME_TITLE = 0,
		ANDROID_URL,
		COMMON_SNS_MSG,
		SNS_HASH_TAG,
		RESULT_SNS_00_MSG,
		RESULT_SNS_01_MSG,
		RESULT_SNS_02_MSG,
		RESULT_SNS_02_MSG_TW,
		UNIT,
		GAME_CLASS_00,
		GAME_CLASS_01,
		GAME_CLASS_02,
		GAME_CLASS_03,
		GAME_CLASS_04,
		GAME_CLASS_05,
		GAME_CLASS_06,
		GAME_CLASS_07,
	}

	/// <summary>
	/// LINE_FEED is index 0 of CommonTexts, a single newline.
	/// </summary>
	public enum Common_msg
	{
		LINE_FEED = 0,
	}

	public static readonly string[] GameTexts =
	{
		"Fielding Practice",
		"http://play.example/fielding",
		"Catch the flies before time runs out!",
		"#FieldingPractice",
		"I caught ",
		" balls and earned the class ",
		"!",
		"! Can you beat me?",
		" balls",
		"Bench Warmer",
		"Rookie",
		"Utility Fielder",
		"Regular",
		"Cleanup Fielder",
		"Star\nOutfielder",
		"Gold Glove",
		"Legend",
	};

	public static readonly string[] CommonTexts =
	{
		"\n",
	};
}
