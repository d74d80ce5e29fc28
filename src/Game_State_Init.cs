/*
 * Runs on the first unpaused frame: shows the gate object if one is set, resets the combo count to
 * zero, starts the game, then switches to READY.
 */
using UnityEngine;

/// <summary>
/// ゲーム初期化状態クラス
/// </summary>
public class Game_State_Init : State<GameController> {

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
			return;
		}

		if(GameController.GateObject != null) {
			GameController.GateObject.SetActive(true);
		}

		Singleton<UICombo>.GetInstance().SetCount(0);

		// ゲームをスタート
		Owner.GameStart();

		// ステート遷移
		Owner.ChangeState(GameController.STATE.READY);
	}

}
