using UnityEngine;

/// <summary>
/// ゲーム死亡状態クラス
/// </summary>
public class Game_State_Dead : State<GameController> {

	// 初期化
	public override void OnEnter()
	{

	}

	// 終了
	public override void OnExit()
	{

	}

	// 更新
	private void Update()
	{
		// ポーズチェック
		if(GameController.CheckPause() == true) {
			// Waits while paused, then moves to RESULT on the first unpaused frame.
			return;
		}

		// ステート遷移
		Owner.ChangeState(GameController.STATE.RESULT);
	}
}
