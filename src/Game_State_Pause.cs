using UnityEngine;

/// <summary>
/// ゲームポーズ状態クラス
/// </summary>
public class Game_State_Pause : State<GameController> {

	// 初期化
	public override void OnEnter() {

	}

	// 終了
	public override void OnExit() {

	}

	// 更新
	private void Update()
	{
	}
}
