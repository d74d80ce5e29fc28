using UnityEngine;

/// <summary>
/// ゲーム開始状態クラス: the game BGM plays, and play starts once the countdown is over.
/// </summary>
public class Game_State_Start : State<GameController> {

	// 初期化
	public override void OnEnter()
	{
		Owner.PlayGameBGM();
	}

	// 更新
	private void Update()
	{
		if(Owner.CountDownIsCompe())
		{
			Owner.ChangeState(GameController.STATE.PLAYING);
		}
	}
}
