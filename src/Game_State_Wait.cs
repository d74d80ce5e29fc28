/*
 * Entering opens the title view, sets the Facebook data and plays the opening BGM on a looping
 * channel; leaving closes the view and disables ads.
 */
using UnityEngine;

/// <summary>
/// ゲーム待機状態クラス (the title)
/// </summary>
public class Game_State_Wait : State<GameController> {

	// 初期化
	public override void OnEnter()
	{
		App.UI.Title.Open();
		Owner.SetFaceBookData();
		App.Sound.PlayBGM("OPENING", 1.0f, SoundManager.SOUND_KIND.BGM_00);
	}

	// 終了
	public override void OnExit()
	{
		App.UI.Title.Close();
		Native.enableAds(false);
	}
}
