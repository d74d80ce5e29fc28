using UnityEngine;

/// <summary>
/// ゲームリザルト状態クラス: saves a beaten best score and shows the result until it is left.
/// </summary>
public class Game_State_Result : State<GameController> {

	// 初期化
	public override void OnEnter()
	{
		Owner.StopGameBGM();
		Owner.StopCountDown();

		if(Owner.Score > CustomSaveData.save_field.highScore)
		{
			CustomSaveData.save_field.highScore = Owner.Score;
			CustomSaveData.save_field.localHighScore = Owner.Score;
			CustomSaveData.Save();
		}

		GameController.GameCount++;

		App.UI.Result.Open();
	}

	// 終了
	public override void OnExit()
	{
		App.UI.Result.Close();
	}
}
