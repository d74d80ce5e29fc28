/*
 * Controls the fielder character. On each unpaused frame it runs the behaviour for its current
 * state and keeps a projected shadow under it. The states are idle facing the batter, touch-driven
 * walking, damage blinking, and a vertical or horizontal catch jump. Movement, rotation and
 * blinking act on a child transform found in Awake, not on the root. Outside code changes state
 * through ReqWalk and through ApplyDamege, ReqVertialCatch, ReqHorizonCatch and ReqCatchAnim; the
 * last four act only while walking. A rolling record of per-frame walk distance decides whether a
 * dive catch is allowed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
	// プレイヤーの状態
	public enum STATE{
		INIT,
		READY,
		WALK,
		CATCH_V_JUMP,
		CATCH_V_FALL,
		CATCH_H_JUMP,
		DAMEGE,

		// 数
		NUM,
	}

	// ポーズフラグ
	private bool m_Pause = false;

	// プレイヤーのタッチスクリーンフラグ
	private bool m_PushFlag;

	private Animation		m_Anim;
	private Transform		m_PlayerTrans;
	
	/// <summary>
	/// Starts as WALK, but Clear, called from Start, sets READY, so the player idles until ReqWalk.
	/// </summary>
	private STATE			m_State = STATE.WALK;			// 状態
	/// <summary>
	/// ControlTouchScreen4 stores the player's world position here before moving, and ExecWalk uses
	/// it to measure per-frame distance; the other control methods store screen touch positions in
	/// it.
	/// </summary>
	private Vector3			m_PrevPosition = Vector3.zero;	// 前フレームのタッチ座標
	private float			m_DamegeTime;					// ダメージタイマー
	private BallBase		m_TargetBall = null;			// 目標としてるボール
	private Vector3			m_TargetPos = Vector3.zero;		// 目標座標
	private float			m_JumpTime;						// ジャンプタイマー
	/// <summary>
	/// Jump length in seconds; the catch requests set it to 0.3.
	/// </summary>
	private float			m_JumpTimeMax = 0f;				// ジャンプタイマー最大値
	private string			m_AnimName = string.Empty;		// アニメ名
	private Vector3			m_DamgeAngle = Vector3.zero;	// ダメージ座標保存

	/// <summary>
	/// Rolling list of up to 10 per-frame walk distances. Damage and catches clear it, so a dive
	/// needs fresh movement.
	/// </summary>
	private List<float>		m_MoveSpeed = new List<float>();		// プレイヤーの速度配列

	/// <summary>
	/// Lerp rate toward the touch point, multiplied by deltaTime; for example, 15 at 60 fps closes
	/// a quarter of the remaining gap each frame.
	/// </summary>
	public float CursolPointSpeed =15.0f;

	/// <summary>
	/// Walkable area on the ground plane; the rect's x is world x and its y is world z, enforced by
	/// UpdatePosition.
	/// </summary>
	public Rect StageRect = new Rect(0,0,100,100);

	private GameObject		m_ShadowObj;	// プレイヤー影オブジェクト

	// クリア関数
	public void Clear(){
		// Returns to idle at the configured start position. The later DamegeClear zeroes the
		// damage timer, and unpausing last lets Update run again.
		m_State = STATE.READY;
		m_PushFlag = false;
		m_PrevPosition = Vector3.zero;
		m_TargetBall = null;
		m_TargetPos = Vector3.zero;
		m_JumpTime = 0.0f;
		m_JumpTimeMax = 0.0f;
		m_DamgeAngle = Vector3.zero;
		m_MoveSpeed.Clear();
		
		if( m_PlayerTrans != null) {
			m_PlayerTrans.position = GameController.Instance.PlayerPosition;
		}
		
		PlayAnim("idle", false);
		
		DamegeClear();

		SetPause(false);
	}

	// 初期化
	private void Awake()
	{
		m_Anim = animation;
		// Every position, rotation and blink change in this class uses this child transform.
		m_PlayerTrans = transform.FindChild("chr_040");

	}

	// スタート関数
	private void Start()
	{
		// 選手の影を作成
		m_ShadowObj = Instantiate(GameController.Instance.PlayerProjectionShadowPrefab) as GameObject;
		// The shadow is parented to the root, but UpdateShadow sets its world position every frame
		// so it sits at y = 1 under the child.
		if( m_ShadowObj != null) {
			m_ShadowObj.transform.parent = transform;
			m_ShadowObj.transform.localPosition = new Vector3(0.0f, 1.0f, 0.0f);
			m_ShadowObj.transform.localScale = new Vector3(5.0f, 1.0f, 5.0f);

			// A copy of the object from GetBallFallPoint1, tinted a translucent cyan, is attached
			// under the shadow and moves with it.
			GameObject obj = Instantiate(GameController.GetBallFallPoint1()) as GameObject;
			obj.SetActive(true);
			obj.transform.parent		= m_ShadowObj.transform;
			obj.transform.localPosition	= new Vector3(0.0f, -12.0f, 3.0f);
			obj.transform.localRotation	= Quaternion.identity;
			obj.transform.localScale	= new Vector3(20.0f, 10.0f, 20.0f);
			obj.renderer.material.color	= new Color(0.0f, 0.7f, 0.9f, 0.6f);
		}
		
		// Runs after the shadow is built, so the first state and position are set before the first
		// Update.
		Clear();
	}

	// 更新
	private void Update()
	{
		if( m_Pause == true) {
			return;
		}

		// Only WALK and DAMEGE call UpdatedAnim, so a jump or dive animation keeps playing through
		// the catch states and turns to idle once back in WALK; READY forces PlayAnim on every
		// frame.
		switch(m_State) {
		case STATE.READY:
			PlayAnim("idle", true);
			UpdateLook();
			UpdateShadow();
			break;
		case STATE.WALK:
			ExecWalk();
			UpdateShadow();
			UpdatedAnim();
			break;
		case STATE.DAMEGE:
			ExecDamege();
			UpdateShadow();
			UpdatedAnim();
			break;
		case STATE.CATCH_V_JUMP:
			ExecCatchVJump();
			UpdateShadow();
			break;
		case STATE.CATCH_V_FALL:
			ExecCatchVFall();
			UpdateShadow();
			break;
		case STATE.CATCH_H_JUMP:
			ExecCatchHJump();
			UpdateShadow();
			break;
		}
	}

	// アニメーション更新関数
	private void UpdatedAnim()
	{
		// Returns one-shot clips to idle once they have played through (normalizedTime 1).
		if(m_AnimName == "catch" && m_Anim["catch"].normalizedTime >= 1.0f) {
			PlayAnim("idle", false);
		} else if(m_AnimName == "dive" && m_Anim["dive"].normalizedTime >= 1.0f) {
			PlayAnim("idle", false);
		} else if(m_AnimName == "jump" && m_Anim["jump"].normalizedTime >= 1.0f) {
			PlayAnim("idle", false);
		}
	}

	// ポーズ(TRUEでプレイヤを止める)
	public void SetPause(bool pause)
	{
		m_Pause = pause;
	}

	// アクティブ切り替え関数
	public void SetActive(bool act)
	{
		// Calls SetActive only when the hierarchy state actually differs.
		if(gameObject.activeInHierarchy != act) {
			gameObject.SetActive(act);
		}
	}

	// コントローラ更新関数(ジャイロ)
	private void ControlGyro()
	{
	}

	//新：左右のみ移動方式
	private void ControlTouchScreen1()
	{
		//初期化
		Vector3 sc_PlayerPosition = new Vector3(0,0,0);
		Vector3 sc_FrameTouchPosition = new Vector3(0,0,0);
		Vector3 sc_TouchPosition = new Vector3(0,0,0);
		Vector3 sc_TouchScreenPos = new Vector3(0,0,0);
		TouchPhase sc_TouchPhase = TouchPhase.Began;

		//1:修正ポイント無し
		if(GetPlayerPos(ref sc_PlayerPosition) == false){
			m_PushFlag = false;
			return ;
		}

		//2:タッチ座標
		if(GetInputPos(ref sc_TouchScreenPos) == false){
			m_PushFlag = false;
			return ;
		}

		//3:押し始めは前フレームのタッチ座標を初期化
		if(!m_PushFlag){
			m_PrevPosition = sc_TouchScreenPos;
		}

		//4:新しい選手位置 = 選手位置たす(タッチ座標 - 前フレームのタッチ座標)x 2
		sc_FrameTouchPosition = sc_PlayerPosition+((sc_TouchScreenPos - m_PrevPosition)*2) ;

		//5:同じフレームタッチ座標 = タッチ座標
		m_PrevPosition = sc_TouchScreenPos;

		// The touch movement in screen pixels is doubled and added to the player's screen
		// position, then passed by ref to GetRaycastPoint2 with the GroundHit mask. The player
		// moves to the result only when it returns true; a 10 px drag right aims 20 px right of
		// the player.
		if(Common.GetRaycastPoint2(GameController.GetGameCamera(),1<<LayerMask.NameToLayer("GroundHit"),ref sc_FrameTouchPosition,ref sc_TouchPhase,sc_TouchPosition) == true)
		{
			m_PushFlag = true;
			m_PlayerTrans.position = sc_FrameTouchPosition;
		}else{
			m_PushFlag = false;
		}
	}

	// カメラの見ている方向で左右の移動を変える
	private void ControlTouchScreen2()
	{
		Camera camera = GameController.GetGameCamera();
		Vector3 dir = Vector3.forward;
		Vector3 sideDir = Vector3.zero;
		Vector3 pos = Vector3.zero;

		if(camera != null) {
			// Forward is the flattened direction from player to camera, and side is its cross
			// product with up; with no camera, side stays zero.
			dir = camera.transform.position - m_PlayerTrans.position;
			dir.y = 0.0f;
			dir = Vector3.Normalize(dir);
			sideDir = Vector3.Cross(dir, Vector3.up);
			dir.y = 0.0f;
			sideDir.y = 0.0f;
		}

		if(GetInputPos(ref pos) == false) {
			m_PushFlag = false;

			if(m_AnimName == "catch") {
				if(m_Anim["catch"].normalizedTime >= 1.0f) {
					PlayAnim("idle", false);
				}
			} else {
				PlayAnim("idle", false);
			}

			return;
		}

		if(!m_PushFlag) {
			m_PrevPosition = pos;
		}

		PlayAnim("walk", false);

		m_PushFlag = true;

		// Drag deltas are fractions of the screen scaled by 1000, so a drag across the full width
		// moves 1000 units sideways.
		float x = pos.x / Screen.width - m_PrevPosition.x / Screen.width;
		float z = (1.0f - pos.y / Screen.height) - (1.0f - m_PrevPosition.y / Screen.height);

		m_PrevPosition = pos;

		m_PlayerTrans.position += sideDir * x * 1000.0f;
		m_PlayerTrans.position += dir * z * 1000.0f;
	}

	// コントローラ更新関数(カメラと同じ視点)
	public void ControlTouchScreen3( bool leftFlag ) {
		Camera camera = GameController.GetGameCamera();
		Vector3 dir = Vector3.forward;
		Vector3 sideDir = Vector3.zero;
		Vector3 pos = Vector3.zero;

		if(IsWalk() == false) {
			return;
		}

		if(camera != null) {
			// -Cross(forward, up) is world +x, so the side axis is fixed and does not follow the
			// camera; the camera check only gates it, and with no camera nothing moves.
			sideDir = -Vector3.Cross(Vector3.forward, Vector3.up);
			dir.y = 0.0f;
			sideDir.y = 0.0f;
		}

		if(GetInputPos(ref pos) == false) {
			return;
		}

		float val = 0.0f;
		if( leftFlag == true) {
			// Fixed speed of 110 units per second; left is negative x. Requires WALK and active
			// input, and this path does not clamp to StageRect.
			val = -110.0f * Time.deltaTime;
		}
		else {
			val = 110.0f * Time.deltaTime;
		}

		m_PlayerTrans.position += sideDir * val;
		UpdateLook();
	}

	//new
	private void ControlTouchScreen4()
	{
		//初期化
		Vector3 sc_PlayerPosition = new Vector3(0,Screen.height*0.09f,0);
		Vector3 sc_TouchScreenPos = new Vector3(0,0,0);
		// sc_TouchScreenPos goes into GetRaycastPoint2 as the touch point and, when the call
		// returns true, is used as the world-space Lerp target; sc_PlayerPosition adds a vertical
		// offset of 9% of screen height.
		TouchPhase sc_TouchPhase = TouchPhase.Began;

		//1:タッチ座標
		if(GetInputPos(ref sc_TouchScreenPos) == false){

			//プレイヤーのアニメ設定
			if(m_AnimName == "catch") {
				if(m_Anim["catch"].normalizedTime >= 1.0f) {
					PlayAnim("idle", false);
				}
			}else{
				PlayAnim("idle", false);
			}
			
			//位置修正が必要なときだけ設定
			m_PushFlag = false;
			// With no input, the previous and current positions are equal, so ExecWalk records a
			// zero distance, which lowers the dive-speed average.
			m_PrevPosition = GetPosition();
			return ;
		}
		// Recorded before moving so ExecWalk can measure this frame's movement.
		m_PrevPosition = GetPosition();

		//処理開始

		m_PushFlag = true;

		//プレイヤーのアニメ設定
		if(m_AnimName == "catch") {
			// A catch clip is allowed to finish before walk replaces it.
			if(m_Anim["catch"].normalizedTime >= 1.0f) {
				PlayAnim("walk", false);
			}
		}else{
			PlayAnim("walk", false);
		}

		//3:目的座標　求める
		if(Common.GetRaycastPoint2(GameController.GetGameCamera(), 1<<LayerMask.NameToLayer("GroundHit"), ref sc_TouchScreenPos, ref sc_TouchPhase, sc_PlayerPosition) == true)
		{
			//新座標を算出
			m_PlayerTrans.position = Vector3.Lerp(m_PlayerTrans.position,sc_TouchScreenPos,Time.deltaTime * CursolPointSpeed);
		}
	}

	// 歩き更新
	private void ExecWalk()
	{
		//4版
		ControlTouchScreen4();

		// The clamp runs before speed sampling, so the recorded distance uses the clamped
		// position.
		UpdatePosition();		// 座標系制限

		UpdateLook();

		// プレイヤ速度格納（移動速度）
		float dist = Vector3.Distance(m_PrevPosition, GetPosition());
		m_MoveSpeed.Add(dist);
		// Keeps only the last 10 samples for GetPerSpeed.
		if(m_MoveSpeed.Count > 10) {
			m_MoveSpeed.RemoveAt(0);
		}
	}

	// ダメージ更新
	private void ExecDamege()
	{
		m_DamegeTime -= Time.deltaTime;

		// Blinks the model. As the timer counts down, each 0.2 s period is hidden while the
		// remainder is at most 0.1 and shown otherwise; at 1.35 s the remainder is 0.15, so the
		// model is visible.
		if((m_DamegeTime % 0.2f) <= 0.1f) {
			m_PlayerTrans.gameObject.SetActive(false);
		}
		else {
			m_PlayerTrans.gameObject.SetActive(true);
		}

		if(m_DamegeTime <= 0.0f) {
			// Makes sure the model is visible again when the blinking ends.
			m_PlayerTrans.gameObject.SetActive(true);
			DamegeClear();
			PlayAnim("idle", false);
			m_State = STATE.WALK;
		}
	}

	// 垂直補食更新
	private void ExecCatchVJump()
	{
		m_JumpTime += UnityEngine.Time.deltaTime;

		// per is the fraction of the jump done. Because Lerp starts from the current position with
		// a growing t, the approach eases in, and at per >= 1 the player snaps to the target.
		float per = m_JumpTime / m_JumpTimeMax;

		// ReqVertialCatch leaves m_TargetBall null, so on that path the target stays the ball
		// position captured at request time.
		if(m_TargetBall != null) {
			m_TargetPos = m_TargetBall.GetBallPosition();
		}
		m_PlayerTrans.position = Vector3.Lerp(m_PlayerTrans.position, m_TargetPos, per);

		if(per >= 0.5f && m_TargetBall != null) {
			m_TargetBall = null;
		}

		if(m_JumpTime >= m_JumpTimeMax) {
			m_TargetBall = null;
			m_JumpTime = 0.0f;
			m_JumpTimeMax = 0.3f;
			// Dropping y makes the fall state land on the ground under the catch point.
			m_TargetPos.y = 0.0f;
			m_State = STATE.CATCH_V_FALL;
		}
	}

	// 垂直落下更新
	private void ExecCatchVFall()
	{
		// Finishes in a single frame and does not read the jump timer set just before.
		m_PlayerTrans.position = m_TargetPos;
		m_TargetPos = Vector3.zero;
		m_State = STATE.WALK;
	}

	// 水平補食更新
	private void ExecCatchHJump()
	{
		m_JumpTime += UnityEngine.Time.deltaTime;
		float per = m_JumpTime / m_JumpTimeMax;

		if(m_TargetBall != null) {
			m_TargetPos = m_TargetBall.GetBallPosition();
			// While the ball is still tracked, the target follows it on the ground plane.
			m_TargetPos.y = 0.0f;
		}
		m_PlayerTrans.position = Vector3.Lerp(m_PlayerTrans.position, m_TargetPos, per);

		// At the dive's halfway point the catch is registered once, and tracking stops, so the
		// rest of the dive eases to the last ball position.
		if(per >= 0.5f && m_TargetBall != null) {
			GameController.Instance.ReqBallCatch(m_TargetBall);
			Singleton<UIMsg>.GetInstance().PlayMsgWorld(UIMsg.MSG_KIND.ZUSA, m_TargetBall.GetBallPosition());
			Singleton<UIMsg>.GetInstance().PlayMsg(UIMsg.MSG_KIND.FINE_PLAY, Vector3.zero);
			m_TargetBall = null;
		}

		if(m_JumpTime >= m_JumpTimeMax) {
			PlayAnim("idle", false);
			m_JumpTime = 0.0f;
			m_JumpTimeMax = 0.0f;
			m_State = STATE.WALK;
		}
	}

	// プレイヤーの絶対座標を取得
	private bool GetPlayerPos(ref Vector3 plPos)
	{
		Camera gameCamera = GameController.GetGameCamera();
		// Always succeeds; returns the player's screen-space position.
		plPos = gameCamera.WorldToScreenPoint(m_PlayerTrans.position);
		return true;
	}

	// プレイヤーの入力座標を取得
	private bool GetInputPos(ref Vector3 pos)
	{
		// Touch takes priority over the mouse. The mouse counts on the press frame, the release
		// frame and while held.
		if(Input.touchCount > 0) {
			pos = Input.GetTouch(0).position;
			return true;
		} else if(Input.GetMouseButtonDown(0)) {
			pos = Input.mousePosition;
			return true;
		} else if(Input.GetMouseButtonUp(0)) {
			pos = Input.mousePosition;
			return true;
		} else if(Input.GetMouseButton(0)) {
			pos = Input.mousePosition;
			return true;
		}

		return false;
	}

	// 歩きチェック関数
	public bool IsWalk()
	{
		if(m_State == STATE.WALK) {
			return true;
		}
		return false;
	}

	// 打撃の衝突をプレイヤーに設定する関数
	public void ApplyDamege()
	{
		// Works only from WALK, so a hit during a jump or ongoing damage does not restart the
		// damage timer.
		if(IsWalk() == false) {
			return;
		}
		m_DamgeAngle = m_PlayerTrans.rotation.eulerAngles;
		m_MoveSpeed.Clear();
		m_DamegeTime = GameController.GetPlayerDamegeTime();
		PlayAnim("idle", false);
		m_State = STATE.DAMEGE;
	}

	// ジャンプ初期化関数
	public void JumpClear()
	{
		m_PushFlag = false;
		m_PrevPosition = Vector3.zero;
	}

	// ダメージ初期化関数
	public void DamegeClear()
	{
		m_PushFlag = false;
		m_PrevPosition = Vector3.zero;
		m_DamegeTime = 0.0f;
	}

	// ルック更新処理
	private void UpdateLook()
	{
		Vector3 pos = GameController.GetBatterPosition();
		m_PlayerTrans.rotation = Quaternion.LookRotation(pos - m_PlayerTrans.position, Vector3.up);
	}

	// 近いボールの落下地点へ奥行き方向に追従
	private void UpdateBallTrace()
	{
		BallBase ball = GameController.Instance.GetNearBall(m_PlayerTrans.position, BallBase.TYPE.NORMAL);
		if(ball == null) {
			return;
		}

		Vector3 fallPos = ball.GetFallPosition();
		Vector3 pos = Vector3.zero;
		pos = m_PlayerTrans.position;
		// Steps along z toward the nearest normal ball's fall point at 100 units per second,
		// whatever the distance.
		if(fallPos.z < pos.z) {
			pos.z -= 100.0f * Time.deltaTime;
		}
		if(fallPos.z > pos.z) {
			pos.z += 100.0f * Time.deltaTime;
		}
		m_PlayerTrans.position = pos;
	}

	// ボールを垂直ジャンプで捕るリクエスト関数
	public bool ReqVertialCatch(BallBase ball)
	{
		if((IsWalk() && ball != null) == false) {
			return false;
		}

		PlayAnim("jump", false);
		m_MoveSpeed.Clear();
		JumpClear();

		// SE_fine音鳴らす
		App.Sound.PlaySE("JNG_FINE", -1.0f, 0.0f, false);

		// 垂直ジャンプの情報を設定
		m_TargetPos = ball.GetBallPosition();
		// The target is fixed at request time, and the catch is registered with the controller
		// right away, before the jump plays.
		m_TargetBall = null;
		m_JumpTime = 0.0f;
		m_JumpTimeMax = 0.3f;

		ball.SetLockFlag(true);
		GameController.Instance.ReqBallCatch(ball);

		// メッセージ表示
		Singleton<UIMsg>.GetInstance().PlayMsgWorld(UIMsg.MSG_KIND.PASHI, ball.GetBallPosition());
		Singleton<UIMsg>.GetInstance().PlayMsg(UIMsg.MSG_KIND.FINE_PLAY, Vector3.zero);

		m_State = STATE.CATCH_V_JUMP;

		return true;
	}

	// ボールを水平ジャンプで捕るリクエスト関数
	public bool ReqHorizonCatch(BallBase ball)
	{
		Vector3 targetPos = Vector3.zero;
		Vector3 playerPos = Vector3.zero;

		if((IsWalk() && ball != null) == false) {
			return false;
		}

		// A dive needs the recorded distances to average at least 4.5 units per frame; for
		// example, 50 over 10 frames gives 5.0, which is enough.
		if(GetPerSpeed() < 4.5f) {
			return false;
		}


		PlayAnim("dive", false);

		// SE_fine音鳴らす
		App.Sound.PlaySE("JNG_FINE", -1.0f, 0.0f, false);

		m_MoveSpeed.Clear();
		JumpClear();
		m_TargetBall = ball;
		m_JumpTime = 0.0f;
		m_JumpTimeMax = 0.3f;

		// キャッチ方向に向く
		targetPos = ball.GetBallPosition();
		playerPos = m_PlayerTrans.position;
		m_PlayerTrans.rotation = Quaternion.LookRotation(targetPos - playerPos, Vector3.up);

		// ボールロック
		m_TargetBall.SetLockFlag(true);

		m_State = STATE.CATCH_H_JUMP;

		return true;
	}

	// ボールを捕るアニメリクエスト関数
	public bool ReqCatchAnim()
	{
		if(IsWalk() == false) {
			return false;
		}
		// Plays only the clip and message, with no state change; the message is placed at the root
		// position plus (10, 20, 0).
		PlayAnim("catch", false);

		// メッセージ表示
		Singleton<UIMsg>.GetInstance().PlayMsgWorld(UIMsg.MSG_KIND.PASHI, transform.position + new Vector3(10.0f, 20.0f, 0.0f));

		return true;
	}

	// アニメ再生関数
	private void PlayAnim(string anim, bool flag = false)
	{
		// A clip that is already current is not restarted unless flag forces it; playback speed is
		// reset to 1 each time a clip starts.
		if(m_AnimName != anim || flag == true) {
			m_AnimName = anim;
			m_Anim[m_AnimName].speed = 1.0f;
			m_Anim.Play(m_AnimName);
		}
	}

	// 影更新
	private void UpdateShadow()
	{
		if(m_ShadowObj != null) {
			Vector3 pos = m_PlayerTrans.position;
			// Keeps the shadow at y = 1 under the player's horizontal position.
			pos.y = 1.0f;
			m_ShadowObj.transform.position = pos;
		}
	}

	public Vector3 GetPosition()
	{
		return m_PlayerTrans.position;
	}

	private float GetPerSpeed()
	{
		float totalSpeed = 0.0f;
		for(int i = 0; i < m_MoveSpeed.Count; i++) {
			totalSpeed += m_MoveSpeed[i];
		}

		// Mean of the recorded distances, or 0 when the list is empty.
		if(m_MoveSpeed.Count > 0 && totalSpeed > 0.0f) {
			return totalSpeed / m_MoveSpeed.Count;
		}

		return 0.0f;
	}

	// ウォークリクエスト
	public void ReqWalk()
	{
		m_State = STATE.WALK;
	}

	// プレイヤー座標系制限
	private void UpdatePosition()
	{
		Vector3 pos = GetPosition();
		// The rect's y bounds limit world z; height is left unchanged.
		if(StageRect.xMin > pos.x) {
			pos.x = StageRect.xMin;
		}
		if(StageRect.xMax < pos.x) {
			pos.x = StageRect.xMax;
		}
		if(StageRect.yMin > pos.z) {
			pos.z = StageRect.yMin;
		}
		if(StageRect.yMax < pos.z) {
			pos.z = StageRect.yMax;
		}
		m_PlayerTrans.position = pos;
	}


}
