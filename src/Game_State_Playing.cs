/*
 * Runs the in-play phase. On each unpaused frame it first checks whether a gold or normal ball is
 * in reach for a fine-play catch. It then counts down a shot timer that launches balls through the
 * owner, and finally drains the shared time limit, switching to RESULT when it reaches zero. Shot
 * state is kept in fields across frames: a new pattern is drawn only when no reserved shots
 * remain. Each reserved follow-up shot either reuses that pattern or moves the previous landing
 * point further back. A pending menu request skips both updates for that frame.
 */
using UnityEngine;

/// <summary>
/// ゲームプレイ状態クラス
/// </summary>
public class Game_State_Playing : State<GameController> {
	private int m_ShotCount;				// 現在のショット回数
	private int m_TotalShotCount;			// 合計ショット回数
	/// <summary>
	/// -1 until a gold ball has been issued in this state; after that it holds the total shot count
	/// at which the last gold ball was issued.
	/// </summary>
	private int m_PrevTotalShotCount = -1;	// 合計ショット回数
	/// <summary>
	/// Shots still owed from the current pattern's ContiShotCount; one is used per shot and the
	/// count is clamped at zero.
	/// </summary>
	private int m_ReadyShotCount;			// ショット予約回数
	private int m_PrevContiCount;			// コンティーン数
	private float m_ShotTime;				// 前回ショットからの時間
	
	private Vector3 m_PrevPosition = Vector3.zero;								// 前回座標
	private BallBase.PATTERN m_PrevPattern = BallBase.PATTERN.NONE;				// 前回のパターン
	private BallPattern.InnerClass m_PrevBallPattern = null;					// 前回のボールパターン(ボールパターンと玉速度を取得するため)
	private BallShotParam.InnerClass m_PrevShotParam = null;					// 前回の発射パターン(発射時間を取得するため)
	private BallBase.KIND m_PrevBallKind = BallBase.KIND.NONE;					// 玉種類
	private BallBase.LOCAL_TYPE m_PrevBallLocalType = BallBase.LOCAL_TYPE.NONE;	// 前回のロケーションタイプ
	private Player m_Player = null;												// プレーヤ
	private bool m_LineFallFlag = false;										// 線で戻すかのフラグ(Trueは戻す)
	private int m_LineFallDirIndex = -1;										// 線で戻す方向(0が右奥　1が左奥)

	// 初期化
	public override void OnEnter()
	{
		GameController.GoMenuFlag = false;	// スリープし復帰した時にすぐボールメニューに戻ってしまう対策
		m_PrevTotalShotCount = -1;
		m_TotalShotCount = 0;
		m_ShotCount = 0;
		m_ReadyShotCount = 0;
		m_PrevContiCount = 0;
		// The first shot comes after a random delay of 0.5 to 2.0 seconds.
		m_ShotTime = UnityEngine.Random.Range(0.5f, 2.0f);
		m_Player = GameController.Instance.GetPlayer;
		m_PrevPattern = BallBase.PATTERN.NONE;
		m_PrevBallPattern = null;
		m_PrevShotParam = null;
		m_PrevBallKind = BallBase.KIND.NONE;
		m_PrevBallLocalType = BallBase.LOCAL_TYPE.NONE;
		m_LineFallFlag = false;
		m_LineFallDirIndex = -1;

		m_Player.ReqWalk();

		App.Sound.StopBGM("OPENING",0.0f, SoundManager.SOUND_KIND.BGM_00);
	}

	// 終了
	public override void OnExit() {

	}

	// ゲーム更新
	private void GameUpdate()
	{
		if( GameController.CheckPause() == true) {
			return;
		}
		
		// プレイヤーのフルースイングチェック
		BallBase ball = null;
		// Gold balls are checked first, and normal balls only when no gold fine play was found; a
		// result of 1 starts a vertical catch, 2 a horizontal dive, and 0 does nothing.
		int fineType = 0;

		// 金玉のチェック
		if( fineType == 0) {
			fineType = Owner.CheckFinePlay(m_Player.GetPosition(), BallBase.TYPE.GOLD, ref ball);
			if(fineType == 1) {
				m_Player.ReqVertialCatch(ball);
			} else if(fineType == 2) {
				m_Player.ReqHorizonCatch(ball);
			}
		}

		// 普通の玉のチェック
		if( fineType == 0) {
			fineType = Owner.CheckFinePlay(m_Player.GetPosition(), BallBase.TYPE.NORMAL, ref ball);
			if(fineType == 1) {
				m_Player.ReqVertialCatch(ball);
			} else if(fineType == 2) {
				m_Player.ReqHorizonCatch(ball);
			}
		}
	}

	// マップ更新
	private void MapUpdate()
	{
		if(GameController.CheckPause() == true) {
			return;
		}

		Owner.CheckBallCatch();

		// 時間制限計算
		m_ShotTime -= Time.deltaTime;
		if(m_ShotTime <= 0.0f) {
			// 予約回数を実行
			BallBase.TYPE type = BallBase.TYPE.NORMAL;

			// With no reserved shots, a fresh pattern is drawn from the current continuous score
			// and its ContiShotCount shots are reserved; the shot fired this frame counts as one
			// of them, because the count is decremented below.
			if(m_ReadyShotCount <= 0) {
				// ボールを発射
				m_PrevPattern = Owner.GetBallPattern(GameController.GetContiScore(), ref m_PrevBallPattern, ref m_PrevShotParam, ref m_PrevBallKind, ref m_PrevBallLocalType);

				m_PrevPosition = BallBase.GetRandFallPosition(m_PrevPattern, m_PrevShotParam, m_PrevBallLocalType);
				m_ReadyShotCount += m_PrevShotParam.ContiShotCount;
				m_PrevContiCount = GameController.GetContiScore();
				m_LineFallDirIndex = -1;

				// 線戻しフラグ計算
				if(Random.Range(0, 100) < GameController.Instance.LinePer) {
					m_LineFallFlag = true;
					m_LineFallDirIndex = Random.Range(0, 2);	// 0なら右奥　1なら左奥
				}
				else {
					m_LineFallFlag = false;
				}
			} else if(m_LineFallFlag == false) {
				// 連続で出さない場合は同じタイプを出す
				Owner.GetBallKind(m_PrevPattern, m_PrevShotParam, ref m_PrevBallKind);
				m_PrevPosition = BallBase.GetRandFallPosition(m_PrevPattern, m_PrevShotParam, m_PrevBallLocalType);
			} else {
				// The shift adds to m_PrevPosition, so each follow-up lands further back. x moves
				// by LineFallMinX plus up to LineFallRandomX (plus for index 0, minus for index 1)
				// and z always grows; with MinZ 10 and RandomZ 5, z moves 10 to 15 per shot.
				if(m_LineFallDirIndex == 0) {
					// 右奥に戻す
					m_PrevPosition.x += GameController.Instance.LineFallMinX + UnityEngine.Random.Range(0.0f, GameController.Instance.LineFallRandomX);
					m_PrevPosition.z += GameController.Instance.LineFallMinZ + UnityEngine.Random.Range(0.0f, GameController.Instance.LineFallRandomZ);
				}
				else {
					// 左奥に戻す
					m_PrevPosition.x -= GameController.Instance.LineFallMinX + UnityEngine.Random.Range(0.0f, GameController.Instance.LineFallRandomX);
					m_PrevPosition.z += GameController.Instance.LineFallMinZ + UnityEngine.Random.Range(0.0f, GameController.Instance.LineFallRandomZ);
				}
			}

			// 一定の確率で危険球を出す
			if(type == BallBase.TYPE.NORMAL) {
				// type is still NORMAL at this point, so every shot rolls SpecialBallPer percent
				// for a danger ball.
				if(Random.Range(0, 100) < m_PrevShotParam.SpecialBallPer) {
					type = BallBase.TYPE.DANGER;
				}
			}

			m_TotalShotCount++;
			m_ShotCount++;
			m_ReadyShotCount--;

			// Once ContiCount reaches PreShotCount, the threshold moves up by GoldenBallTiming and
			// this shot becomes gold, replacing danger; with PreShotCount 10 and timing 10, gold
			// comes at ContiCount 10 and next at 20.
			if( Owner.ContiCount > 0) {
				if( m_PrevTotalShotCount == -1 || m_PrevTotalShotCount != m_TotalShotCount ) {
					if( GameController.Instance.PreShotCount <= Owner.ContiCount) {
						GameController.Instance.PreShotCount += GameController.Instance.GoldenBallTiming;
						m_PrevTotalShotCount = m_TotalShotCount;
						type = BallBase.TYPE.GOLD;
					}
				}
			}

			if(m_ReadyShotCount < 0) {
				m_ReadyShotCount = 0;
			}
			// The timer is reset only when ReqBall returns true. Otherwise m_ShotTime stays at or
			// below zero and another shot is tried next frame, with the counters above already
			// advanced.
			if(Owner.ReqBall(m_PrevPosition, type, m_PrevPattern, m_PrevShotParam, m_PrevBallKind, m_PrevBallLocalType) == true) {

				// バッターにバッティングリクエスト
				Batter batter = GameController.Instance.GetBatter;
				if(batter != null) {
					batter.ReqBatting();
				}

				// The next delay is ShotInterval after the last reserved shot and ContiShotTime
				// between shots of the same burst.
				if(m_ReadyShotCount <= 0) {
					m_ShotTime = m_PrevShotParam.ShotInterval;
				} else {
					m_ShotTime = m_PrevShotParam.ContiShotTime;
				}
			}
			
		}

		// 時間制限
		GameController.Instance.AddTimeLimit(-Time.deltaTime);
		Owner.SetLimitTimeText(GameController.Instance.GetTimeLimit());
		// The time limit drains on every unpaused frame, even when no shot is due; at zero the
		// player is frozen and the state moves to RESULT.
		if(GameController.Instance.GetTimeLimit() <= 0.0f) {
			m_Player.SetPause(true);
			Owner.ChangeState(GameController.STATE.RESULT);
		}
	}

	// 更新
	private void Update()
	{
		// ポーズボタンが押されたらポーズメニューを開く
		if(GameController.GoMenuFlag) {
			// The flag is cleared before opening the menu so the request is handled once; this
			// frame skips the game and map updates.
			GameController.GoMenuFlag = false;
			App.UI.GameUI.PressPause();
			return;
		}

		GameUpdate();
		MapUpdate();
	}

	// 描画の前に呼ばれる関数(便宜上カメラのUpdateで)
	private void LateUpdate()
	{
		// The camera updates in LateUpdate, after the frame's movement; it is called here with
		// false, while Ready's OnEnter calls it with true.
		Owner.UpdateGameCamera2(false);
	}
}
