/*
 * Plays the pre-game countdown as a small per-frame state machine. It waits for the owner's
 * GameStartFlag, then starts the countdown, and also the best-score display when a saved high
 * score is above zero. It then steps through the remaining stages, m_Timing seconds apart, playing
 * a sound at each step, and finally switches the game to START.
 */
using UnityEngine;

/// <summary>
/// ゲーム準備状態クラス
/// </summary>
public class Game_State_Ready : State<GameController> {
	#region 型定義/データ

	// 状態
	public enum STATE {
		COUNT_DOWN_START,
		COUNT_DOWN_3,
		COUNT_DOWN_2,
		COUNT_DOWN_1,
		COUNT_DOWN_GO,
		OPEN_START,
		OPEN_END,

		// 数
		NUM,
	}
	private STATE m_State;		// 状態
	private float m_Time;		// タイマー
	/// <summary>
	/// Seconds between countdown stages; the timer is reset to zero at each step, so overshoot is
	/// not carried over.
	/// </summary>
	private float m_Timing = 1.0f;

	#endregion

	// 初期化
	public override void OnEnter() {
		m_State = STATE.COUNT_DOWN_START;
		m_Time = 0.0f;

		Owner.UpdateGameCamera2(true);
	}

	// 終了
	public override void OnExit() {

	}

	// 更新
	private void Update()
	{
		switch(m_State) {
		case STATE.COUNT_DOWN_START:
			ExecCountDownStart();
			break;
		case STATE.COUNT_DOWN_3:
			ExecCountDown3();
			break;
		case STATE.COUNT_DOWN_2:
			ExecCountDown2();
			break;
		case STATE.COUNT_DOWN_1:
			ExecCountDown1();
			break;
		case STATE.COUNT_DOWN_GO:
			ExecCountDownGO();
			break;
		case STATE.OPEN_START:
			ExecOpenStart();
			break;
		}
	}

	// カウントダウン開始
	private void ExecCountDownStart()
	{
		if(Owner.GameStartFlag == false) {
			return;
		}

		Owner.PlayCountDown();
		
		if(CustomSaveData.save_field.highScore > 0) {
			Owner.PlayBestScore();
		}

		m_State = STATE.COUNT_DOWN_3;
	}

	// カウントダウン3
	private void ExecCountDown3()
	{
		// This first shot sound plays on the frame after the countdown starts, without waiting for
		// m_Timing.
		App.Sound.PlaySE("BALL_SHOT", -1.0f, 0.0f, false);
		m_State = STATE.COUNT_DOWN_2;
	}

	// カウントダウン2
	private void ExecCountDown2()
	{
		// From here each stage waits m_Timing (1 second): two more shot sounds, then the jingle,
		// then START, about four seconds after the first sound.
		m_Time += Time.deltaTime;
		if(m_Time >= m_Timing) {
			m_Time = 0.0f;
			App.Sound.PlaySE("BALL_SHOT", -1.0f, 0.0f, false);
			m_State = STATE.COUNT_DOWN_1;
		}
	}

	// カウントダウン1
	private void ExecCountDown1()
	{
		m_Time += Time.deltaTime;
		if(m_Time >= m_Timing) {
			m_Time = 0.0f;
			App.Sound.PlaySE("BALL_SHOT", -1.0f, 0.0f, false);
			m_State = STATE.COUNT_DOWN_GO;
		}
	}

	// カウントダウンGO
	private void ExecCountDownGO()
	{
		m_Time += Time.deltaTime;
		if(m_Time >= m_Timing) {
			m_Time = 0.0f;
			App.Sound.PlaySE("JNG_GAME", -1.0f, 0.0f, false);
			m_State = STATE.OPEN_START;
		}
	}

	// ステージがオープンする更新
	private void ExecOpenStart()
	{
		m_Time += Time.deltaTime;
		if(m_Time >= m_Timing) {
			m_Time = 0.0f;
			Owner.ChangeState(GameController.STATE.START);
		}
	}

	// ステージがオープン終了する更新
	private void ExecOpenEnd()
	{

	}
}
