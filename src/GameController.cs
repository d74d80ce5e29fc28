/*
 * Runs one round of a ball-catching game in Unity. Awake finds the stage, cameras and player
 * objects and fills three pools of pre-made balls. Start registers each game state with a state
 * manager and enters WAIT. During play, callers pick a pitch from tables keyed by ball count,
 * launch a pooled ball with ReqBall, and test catches each frame; these steps update score, combo,
 * time limit and the follow camera. GameClear resets all of this and is reused by the retry and
 * title fades. Static members reach the live instance and the shared pause flag, returning
 * defaults when none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : GameControllerBase
{
	/// <summary>
	/// Set in Awake to the most recently awakened controller; the static getters below read through
	/// it and return defaults while it is null.
	/// </summary>
	public static GameController Instance = null;
	/// <summary>
	/// Shared pause flag, written only by SetPause, which skips the write when no instance exists;
	/// read by CheckPause and SetBallPause.
	/// </summary>
	public static bool Pause = false;	
	public static Camera GameUICamera = null;
	public static Camera ClearCamera = null;
	
	private void Awake()
	{
		// Both the static Instance and the base-class BaseInstance point at this object, so code
		// using either route reaches the same controller.
		Instance = this;
		
		GameControllerBase.BaseInstance = this;
		
		// Objects are found by hierarchy path, so moving or renaming any of them leaves the field
		// null, and the stage root is used right below without a check.
		m_StageRoot		= GameObject.Find("Game/Stage");
		m_EffectRoot	= GameObject.Find("Game/UI");
		m_GameCamera	= GameObject.Find("Game/GameCamera");
		m_GameUICamera	= GameObject.Find("Game/GameUICamera");
		m_BallFallPoint	= GameObject.Find("Game/Stage/BallFallTest");
		
		// Player and Batter must be direct children of the stage root, since a plain name is
		// looked up only among immediate children.
		m_Player		= m_StageRoot.transform.FindChild("Player").GetComponent<Player>();
		m_Batter		= m_StageRoot.transform.FindChild("Batter").GetComponent<Batter>();
		
		// Pool sizes are fixed here: 20 normal, 10 gold and 10 danger balls. ReqBall can never
		// have more of one type in flight than its pool holds.
		InitBall(BallBase.TYPE.NORMAL,	20,	Ball01Buffer,	Ball01Prefab);
		InitBall(BallBase.TYPE.GOLD,	10,	Ball02Buffer,	Ball02Prefab);
		InitBall(BallBase.TYPE.DANGER,	10,	Ball03Buffer,	Ball03Prefab);
		
		// Stage, UI camera and player start hidden; GameStart turns them on.
		SetGameActive(false);
	}
	
	private void Start()
	{
		// Creates one copy of the effect at startup, unparented and not kept in
		// m_EffectConcentrated.
		GameObject.Instantiate(EffectConcentrated);
		
		// Save data must be loaded before the ranking and best-score handlers read
		// CustomSaveData.save_field.
		CustomSaveData.Load();
		
		// Resets score, timer, camera values and ball pools before the states below are
		// registered.
		GameClear ();
		
		// StateManager の初期化
		m_StateManager.AddState(STATE.WAIT,				typeof(Game_State_Wait),			this);		// 待機状態
		// Each STATE value is bound to its state class with this controller as owner; ChangeState
		// and the fade handlers then switch by enum value.
		m_StateManager.AddState(STATE.INIT,				typeof(Game_State_Init),			this);
		m_StateManager.AddState(STATE.READY,			typeof(Game_State_Ready),			this);		// ゲーム開始フェードインが終わっていてゲーム開始して気休め状態
		m_StateManager.AddState(STATE.START,			typeof(Game_State_Start),			this);		// プレイヤードロップ状態
		m_StateManager.AddState(STATE.PLAYING,			typeof(Game_State_Playing),			this);		// プレイ中状態
		m_StateManager.AddState(STATE.PAUSE,			typeof(Game_State_Pause),			this);		// ポーズ中
		m_StateManager.AddState(STATE.DEAD,				typeof(Game_State_Dead),			this);		// プレイヤー死亡時
		m_StateManager.AddState(STATE.RESULT,			typeof(Game_State_Result),			this);		// リザルト演出中
		
		m_StateManager.Change(STATE.WAIT);
	}
	
	private void OnApplicationPause(bool pause)
	{
		// Runs only when the app resumes, reporting the game count and ranking flag as page views.
		if(!pause)
		{
			Native.TrackPageView("/G/" + GameCount);
			Native.TrackPageView("/R/" + RankingFlag);
		}
	}
	private void OnApplicationQuit()
	{
		Native.ProcessKillCommit();
	}
	
	public void SetFaceBookData()
	{
		// Fills the share link name and URL from the localized title and store URL messages.
		Facebook.LinkName = App.UI.GetGameMessage(Message.Game_msg.GAME_TITLE);
		Facebook.LinkURL  = App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
	}
	
    /// <summary>
    /// Request handler for TwitterMessage
    /// </summary>
    protected override void OnRequestCreateTwitterMessage()
    {
		// Share text without a score: common message, a space, the store URL, a line feed and the
		// hash tag, stored for the base class to send.
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " + 
						   App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL) + 
						   App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED) + 
						   App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
    }
	
    /// <summary>
    /// Request handler for ResultTwitterMessage
    /// </summary>
    protected override void OnRequestCreateResultTwitterMessage()
    {
		// The score sentence is message 00, the number, message 01, the class name from
		// GetClassList, then the _TW tail; only this variant adds the hash tag on a new line.
		m_TwitterMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) +
						   Score +
						   App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) +
						   GetClassList(Score) +
						   App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG_TW) +
						   " " + 
						   App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL) +
						   App.UI.GetCommonMessage(Message.Common_msg.LINE_FEED) +
						   App.UI.GetGameMessage(Message.Game_msg.SNS_HASH_TAG);
    }

    /// <summary>
    /// Request handler for LineMessage
    /// </summary>
    protected override void OnRequestCreateLineMessage()
    {
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " +
						App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }
	
    /// <summary>
    /// Request handler for ResultLineMessage
    /// </summary>
    protected override void OnRequestCreateResultLineMessage()
    {
		// Same score sentence as the Twitter version but with the plain 02 tail and no line feed
		// or hash tag.
		m_LineMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + 
						Score +
						App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) +
						GetClassList(Score) +
						App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG) +
						" " + 
						App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    /// <summary>
    /// Request handler for GooglePlusMessage
    /// </summary>
    protected override void OnRequestCreateGooglePlusMessage()
    {
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG) + " " +
							  App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }
	
    /// <summary>
    /// Request handler for ResultGooglePlusMessage
    /// </summary>
    protected override void OnRequestCreateResultGooglePlusMessage()
    {
		m_GooglePlusMessage = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) + 
							  Score +
							  App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) +
							  GetClassList(Score) +
							  App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG) +
							  " " + 
							  App.UI.GetGameMessage(Message.Game_msg.ANDROID_URL);
    }

    /// <summary>
    /// Request handler for FacebookInfo
    /// </summary>
    protected override void OnRequestCreateFacebookInfo()
    {
		Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.COMMON_SNS_MSG);
    }
	
    /// <summary>
    /// Request handler for ResultFacebookInfo
    /// </summary>
    protected override void OnRequestCreateResultFacebookInfo()
    {
		// Only the class name has line breaks swapped for spaces; the other messages are used
		// unchanged.
		Facebook.Description = App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_00_MSG) +
							   Score +
							   App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_01_MSG) +
							   GetClassList(Score).Replace("\r"," ").Replace("\n"," ") +		// Facebookではreturnは送れないので、ほかの文字で補完
							   App.UI.GetGameMessage(Message.Game_msg.RESULT_SNS_02_MSG);
    }

	/// <summary>
	/// Values double as state manager keys; NUM counts the states and has no state class
	/// registered.
	/// </summary>
	public enum STATE
	{
		WAIT = 0,
		INIT,
		READY,
		START,
		PLAYING,
		PAUSE,
		DEAD,
		RESULT,
		
		NUM
	};
	public void ChangeState(STATE state)
	{
		m_StateManager.Change(state);		
	}
	public STATE GetCurrentStateNo()
	{
		return m_StateManager.CurrentStateNo;
	}
	
    /// <summary>
    /// ゲーム開始フェードが完了
    /// </summary>
    protected override void OnCompleteGameStartFadeOut()
    {
		// Completing the start fade moves the game from WAIT to INIT.
		m_StateManager.Change(STATE.INIT);		
    }

    /// <summary>
    /// ゲーム開始フェードインが完了
    /// </summary>
    protected override void OnCompleteGameStartFadeIn()
    {
		// Sets the flag exposed by GameStartFlag; apart from that property's setter, nothing in
		// this class resets it, including GameClear.
		m_GameStartFlag = true;
    }
	
    /// <summary>
    /// リトライ開始
    /// </summary>
    protected override void OnRequestRetryFadeStart()
    {
		// Restores normal time scale and stops the BGM channel at once (fade time zero) before the
		// retry fade plays.
		Time.timeScale = 1.0f;
		
		App.Sound.StopBGM("", 0.0f, SoundManager.SOUND_KIND.BGM_00);
    }
    
	/// <summary>
    /// リトライフェードアウト完了
    /// </summary>
    protected override void OnCompleteRetryFadeOut()
    {
		Time.timeScale = 1.0f;
		
		// Order matters here. Pause is released before GameClear resets the round, and GameClear
		// ends by changing to WAIT. ChangeState(INIT) therefore has to come last for the round to
		// restart at INIT.
		SetPause(false);
		GameClear();
		ChangeState(STATE.INIT);
    }
	
    /// <summary>
    /// タイトルに戻る開始
    /// </summary>
    protected override void OnRequestTitleFadeStart()
    {
		Time.timeScale = 1.0f;

		App.Sound.StopBGM("", 0.0f, SoundManager.SOUND_KIND.BGM_00);
    }
    
	/// <summary>
    /// タイトルに戻るフェードアウト完了
    /// </summary>
    protected override void OnCompleteTitleFadeOut()
    {
		// Ads are re-enabled, then GameClear leaves the state at WAIT, which the explicit change
		// repeats.
		Native.enableAds(true);
		GameClear();
		ChangeState(GameController.STATE.WAIT);
    }
	
    /// <summary>
    /// ポーズメニューを閉じる
    /// </summary>
    protected override void OnRequestClosePauseMenu()
    {
		// Resumes at PLAYING with normal time scale; the static Pause flag is not touched here.
		Time.timeScale = 1.0f;
		ChangeState(STATE.PLAYING);
    }

    /// <summary>
    /// ランキングサーバーに自分のスコアを送信
    /// </summary>
    protected override int OnRequestEncordRankingSendData()
    {
		// Sends the local high score from save data, not the current round's Score.
		return CustomSaveData.save_field.localHighScore;
    }
	
    /// <summary>
    /// ランキングサーバーから取得したスコアを表示
    /// </summary>
    protected override string OnRequestDecordRankingRecieveData(int data)
    {
		// A received score is shown as the number followed by the localized unit, so 42 becomes
		// "42" plus the unit text.
		return data + App.UI.GetGameMessage(Message.Game_msg.UNIT);
    }
	
    /// <summary>
    /// ランキング情報データを作成
    /// </summary>
    protected override void OnRequestCreateMyHighScore()
    {
		// Uses highScore, a different save field from the localHighScore that is sent to the
		// server.
		RankingHighScore = CustomSaveData.save_field.highScore + App.UI.GetGameMessage(Message.Game_msg.UNIT);
    }
	
	public Player	GetPlayer
	{
		get{ return m_Player; }
	}
	
	public Batter	GetBatter
	{
		get{ return m_Batter; }
	}

	/// <summary>
	/// Score, ContiScore and ContiCount rise together on each caught non-danger ball in
	/// ReqBallCatch and are zeroed by GameClear.
	/// </summary>
	public int Score
	{
		get{ return m_Score; }
		set{ m_Score = value; }
	}
	
	public int ContiScore
	{
		get{ return m_ContiScore; }
		set{ m_ContiScore = value; }
	}
	
	public int ContiCount
	{
		get{ return m_ContiCount; }
		set{ m_ContiCount = value; }
	}
	
	public ClassList	ClassList
	{
		get{ return m_ClassList; }
	}

	public BallPattern	BallPattern
	{
		get{ return m_BallPatern; }
	}
	
	public BallShotParam	BallShotParam
	{
		get{ return m_BallShotParam; }
	}
	
	public bool GameStartFlag
	{
		get{ return m_GameStartFlag; }
		set{ m_GameStartFlag = value; }
	}
	
	/// <summary>
	/// Starting value copied into m_TimeLimit by GameClear, and the upper cap applied by
	/// SetLimitTimeText.
	/// </summary>
	public float TimeLimitMax = 60.0f;
	
	/// <summary>
	/// Both camera methods aim the camera at this point and place the camera on the line from it
	/// through the player.
	/// </summary>
	public Vector3		BatterPosition = new Vector3(0, 0, 1500);			// バッターの立ち始めPosition				
	public Vector3		BallPosition =   new Vector3(0, 0, -200);			// ボールの発射Position	

	/// <summary>
	/// Pools filled in Awake: 01 holds NORMAL, 02 GOLD and 03 DANGER balls. The type checks in
	/// ReqBall, CheckFinePlay and GetNearBall depend on this mapping.
	/// </summary>
	public List<BallBase>	Ball01Buffer = new List<BallBase>();
	public List<BallBase>	Ball02Buffer = new List<BallBase>();
	public List<BallBase>	Ball03Buffer = new List<BallBase>();
	
	public float	CameraXAngle		= 20.0f;
	public float	PlayerDamegeTime	= 1.0f;
	/// <summary>
	/// Full radius for CheckNormalCatch. CheckFinePlay uses half of it, so with 64 any fall point
	/// within 32 of the player is skipped.
	/// </summary>
	public float	BallCatchDistance	= 64.0f;
	/// <summary>
	/// The camera sits this far behind the player, on the side away from the batter, and
	/// CameraHeight above.
	/// </summary>
	public float	CameraDistance      = 400;
	public float	CameraHeight		= 250;
	public float	LinerSpeed          = 1.4f;
	public float	SuperFlySpeed		= 0.4f;
	
	public Vector3	PlayerPosition		= new Vector3(0.0f, 0, 0.0f);		// PlayerのStart位置

	public int		LinePer				= 50;								// ボールパターンの直線を出す確率
	public float	LineFallMinX		= 10.0f;							// 直線のとき超遅いのが左か右に飛ぶ最低量
	public float	LineFallRandomX		= 20.0f;							// 上の乱数で決める
	public float	LineFallMinZ		= 5.0f;								// 直線のとき超遅いのが前か後ろに飛ぶ最低量
	public float	LineFallRandomZ		= 5.0f;								// 上の乱数で決める

	/// <summary>
	/// Copied into PreShotCount on each GameClear.
	/// </summary>
	public int		GoldenBallTiming	= 10;								// ゴールデンボールを出す位置

	public float	GetTimeLimit()
	{
		return m_TimeLimit;
	}

	// ここからはゲームロジック本体
	private StateManager<STATE, GameController> m_StateManager = new StateManager<STATE, GameController>();

	public void GameStart()
	{
		// Only shows the stage, UI camera and player; the state is not changed.
		SetGameActive(true);
	}
	
	public void GameClear()
	{
		// Zeroes score and combo, refills the timer from TimeLimitMax and resets the camera-follow
		// values. It then clears every pooled ball, hides the stage, removes the tracked effect
		// and ends in WAIT.
		m_Score				= 0;
		m_ContiScore		= 0;
		m_ContiCount		= 0;
		PreShotCount		= GoldenBallTiming;
		m_TimeLimit			= TimeLimitMax;

		m_PrevCameraPos		= Vector3.zero;
		m_CameraPower		= 0.0f;
		m_CameraDirIndex	= CAMERA_DIR.NONE;
		m_CameraVelocity	= Vector3.zero;

		if(m_BallFallPoint != null)
		{
			m_BallFallPoint.SetActive(false);
		}
		
		if(m_Player != null)
		{
			m_Player.Clear();
		}

		if(m_Batter != null)
		{
			m_Batter.ReqIdle();
		}

		// Labels are refreshed from the reset values: a TimeLimitMax of 60 shows as 60 and score 0
		// as 000.
		SetLimitTimeText(m_TimeLimit);
		SetBallCountText(Score);
		
		ClearBall();		
		
		SetGameActive(false);
		
		ReleaseConcentrated();
		
		ChangeState(STATE.WAIT);		
	}

	public void SetGameActive(bool act)
	{
		// SetActive is called only when activeInHierarchy differs from the wanted value; the
		// player is set every time.
		if(m_StageRoot.activeInHierarchy != act)
		{
			m_StageRoot.SetActive(act);
		}

		if(m_GameUICamera.activeInHierarchy != act)
		{
			m_GameUICamera.SetActive(act);
		}

		m_Player.SetActive(act);
	}
	
	static public bool CheckPause()
	{
		return Pause;
	}

	static public int GetScore()
	{
		if(Instance != null){ return Instance.Score; }
		return 0;
	}
	
	static public int GetContiScore()
	{
		if(Instance != null){ return Instance.ContiScore; }
		return 0;
	}
	static public Camera GetGameCamera()
	{
		// With an instance this returns the inspector-assigned GameCamera, not the object found in
		// Awake; without one it falls back to Camera.mainCamera.
		if(Instance != null){ return Instance.GameCamera; }
		return Camera.mainCamera;
	}

	static public Vector3 GetBatterPosition()
	{
		if(Instance != null){ return Instance.BatterPosition; }
		return Vector3.zero;
	}

	static public Vector3 GetBallPosition()
	{
		if(Instance != null){ return Instance.BallPosition; }
		return Vector3.zero;
	}

	static public GameObject GetBallFallPoint1()
	{
		if(Instance != null){ return Instance.GetBallFallPoint(); }
		return null;
	}
	
	static public float GetTimeLimitMax()
	{
		if(Instance != null){ return Instance.TimeLimitMax; }
		return 0;
	}
	
	static public float GetPlayerDamegeTime()
	{
		if(Instance != null){ return Instance.PlayerDamegeTime; }
		// Unlike the zero defaults above, the fallback is 1 second, matching the field's initial
		// value.
		return 1.0f;
	}

	/// <summary>
	/// Returns the message for the first row whose Score is at or above the given score. Each
	/// ClassName must be CLASS_ plus a number, added to GAME_CLASS_00. Example: rows 10/CLASS_0 and
	/// 30/CLASS_1 with score 25 give GAME_CLASS_00 + 1. A score above every row uses GAME_CLASS_00
	/// plus the last index.
	/// </summary>
	public string	GetClassList(int score)
	{
		for(int i = 0; i < m_ClassList.Param.Length; i++)
		{
			if(ClassList.Param[i].Score >= score)
			{
				return App.UI.GetGameMessage(Message.Game_msg.GAME_CLASS_00 + int.Parse(ClassList.Param[i].ClassName.Replace("CLASS_","")));
			}
		}
		
		return App.UI.GetGameMessage(Message.Game_msg.GAME_CLASS_00 + (m_ClassList.Param.Length - 1));
	}
	
	public	void		GetBallKind(BallBase.PATTERN pattern, BallShotParam.InnerClass ballShot, ref BallBase.KIND kind)
	{
		// The shot row holds one weight table per pattern: A for CENTER, B for LEFT_RIGHT and C
		// for every other pattern. Common.Dice rolls a KIND over KIND.NUM entries, and each branch
		// overwrites the FLY default.
		kind = BallBase.KIND.FLY;
		if(pattern == BallBase.PATTERN.CENTER)
		{
			kind = (BallBase.KIND)Common.Dice(ballShot.APatternPer, (int)BallBase.KIND.NUM);
		}
		else if(pattern == BallBase.PATTERN.LEFT_RIGHT)
		{
			kind = (BallBase.KIND)Common.Dice(ballShot.BPatternPer, (int)BallBase.KIND.NUM);
		}
		else
		{
			kind = (BallBase.KIND)Common.Dice(ballShot.CPatternPer, (int)BallBase.KIND.NUM);
		}
	}

	public	BallBase.PATTERN	GetBallPattern(int ballCount, ref BallPattern.InnerClass ballPattern, ref BallShotParam.InnerClass ballShot, ref BallBase.KIND kind, ref BallBase.LOCAL_TYPE localType)
	{
		// Picks a pitch for the ball count: both tables are looked up by count, the pattern is
		// rolled from the pattern row, then the kind from the shot row. An empty pattern table
		// returns CENTER at once and leaves every ref argument unchanged.
		const int dicePattern = (int)BallBase.PATTERN.NUM;
		
		BallBase.PATTERN res = BallBase.PATTERN.NONE;
		
		if(m_BallPatern.Param.Length <= 0) return BallBase.PATTERN.CENTER;
		
		ballPattern = GetBallPatternParam(ballCount);
		ballShot = GetBallShotParam(ballCount);
		
		res = (BallBase.PATTERN)Common.Dice(ballPattern.Pattern, dicePattern);
		GetBallKind(res, ballShot, ref kind);
		
		// 左右ピッチャーはランダムで左右指定
		if(res == BallBase.PATTERN.LEFT_RIGHT)
		{
			// The integer Random.Range excludes its max, so (0, 2) yields 0 or 1, an even split
			// between A and B.
			if(UnityEngine.Random.Range(0,1+1) == 0){ localType = BallBase.LOCAL_TYPE.A; }
			else									{ localType = BallBase.LOCAL_TYPE.B; }
		}
		// 上下ピッチャーはランダムで上下指定
		if(res == BallBase.PATTERN.UP_DOWN)
		{
			if(UnityEngine.Random.Range(0,1+1) == 0){ localType = BallBase.LOCAL_TYPE.A; }
			else									{ localType = BallBase.LOCAL_TYPE.B; }
		}
		// 真っ直ぐならnone
		if(res == BallBase.PATTERN.CENTER) localType = BallBase.LOCAL_TYPE.NONE;

		return res;
	}
	/// <summary>
	/// ゲームのBGMを再生
	/// </summary>
	public void	PlayGameBGM()
	{
		App.Sound.PlayBGM("GAME_00", 1.0f, SoundManager.SOUND_KIND.BGM_00);
	}
	/// <summary>
	/// ゲームのBGMを停止
	/// </summary>
	public void	StopGameBGM(float time = 0)
	{
		App.Sound.StopBGM("GAME_00", time, SoundManager.SOUND_KIND.BGM_00);
	}

	/// <summary>
	/// Each ball gets a shadow child 0.01 above its origin and is initialized with its type. It is
	/// then parented under the stage root and named with the prefab name plus a two-digit index
	/// such as _07. Finally it is hidden and added to the list.
	/// </summary>
	private void InitBall(BallBase.TYPE type, int createCount, List<BallBase> list, GameObject ballPrefab)
	{
		GameObject ballObj = null;
		GameObject shadowObj = null;

		BallBase	ball = null;
		
		for(int i = 0; i < createCount; i++)
		{
			ballObj = GameObject.Instantiate(ballPrefab) as GameObject;
			shadowObj = GameObject.Instantiate(BallProjectionShadowPrefab) as GameObject;
			
			if(ballObj != null)
			{
				shadowObj.name					= "BallShadow";
				shadowObj.transform.parent		= ballObj.transform;
				shadowObj.transform.localPosition = new Vector3(0.0f, 0.01f, 0.0f);
				
				ball							= ballObj.GetComponent<BallBase>();
				ball.Init(type);
				ball.transform.parent			= m_StageRoot.transform;
				ball.name						= ballPrefab.name + "_" + i.ToString("D2");
				ball.SetActive(false);
				list.Add(ball);
			}
		}
	}

	public void	ClearBall()
	{
		for(int i = 0; i < Ball01Buffer.Count; i++)
		{
			Ball01Buffer[i].Clear();
		}
		for(int i = 0; i < Ball02Buffer.Count; i++)
		{
			Ball02Buffer[i].Clear();
		}
		for(int i = 0; i < Ball03Buffer.Count; i++)
		{
			Ball03Buffer[i].Clear();
		}
	}
	
	public void	SetBallPause(bool pause)
	{
		for(int i = 0; i < Ball01Buffer.Count; i++)
		{
			// Each ball receives the static Pause value, which SetPause assigns before reaching
			// here, so the two agree on that path.
			Ball01Buffer[i].SetPause(Pause);
		}
		for(int i = 0; i < Ball02Buffer.Count; i++)
		{
			Ball02Buffer[i].SetPause(Pause);
		}
		for(int i = 0; i < Ball03Buffer.Count; i++)
		{
			Ball03Buffer[i].SetPause(Pause);
		}
	}
	
	/// <summary>
	/// Looks for a special catch among flying balls, only while the player walks. It skips balls
	/// that already count as a normal catch or fall within half the catch radius of the player. Per
	/// ball, the horizontal test is checked first and returns 2, then the vertical test returns 1.
	/// The matched ball goes into the ref; 0 leaves it unchanged.
	/// </summary>
	public	int		CheckFinePlay(Vector3 pos, BallBase.TYPE ballKind, ref BallBase ball)
	{
		int					res		= 0;
		BallBase			testBall = null;
		List<BallBase>		list = null;
		
		if(ballKind == BallBase.TYPE.NORMAL) list = Ball01Buffer;
		if(ballKind == BallBase.TYPE.GOLD) list = Ball02Buffer;

		if(m_Player.IsWalk() == false) return res;

		for(int i = 0; i < list.Count; i++)
		{
			testBall = list[i];
			
			if(testBall.CheckFlying() == false)
			{
				continue;
			}

			if(testBall.CheckNormalCatch(pos, BallCatchDistance) == true)
			{
				continue;
			}

			if(Vector3.Distance(testBall.GetFallPosition(), m_Player.GetPosition()) <= (BallCatchDistance / 2))
			{
				continue;
			}

			// 直線が近くて、高さが低いジャストミートのＰＥＲ
			if(testBall.CheckHorizonCatch(pos, 200.0f, 15.0f) == true)
			{
				ball = testBall;
				res = 2;
				break;
			}
			
			// 上でジャストミートを打つためのＰＥＲ
			if(testBall.CheckVerticalCatch(pos, 50.0f, 90.0f, 110.0f) == true)
			{
				ball = testBall;
				res = 1;
				break;
			}
		}	
		
		return res;
	}

	/// <summary>
	/// Returns the flying ball whose fall point is nearest pos, or null if none fly. On equal
	/// distance the earlier ball stays, since only a strictly greater current distance replaces it.
	/// </summary>
	public	BallBase	GetNearBall(Vector3 pos, BallBase.TYPE ballType)
	{
		BallBase			res = null;
		BallBase			testBall = null;
		List<BallBase>		list = null;
		
		if(ballType == BallBase.TYPE.NORMAL) list = Ball01Buffer;
		if(ballType == BallBase.TYPE.GOLD) list = Ball02Buffer;

		for(int i = 0; i < list.Count; i++)
		{
			testBall = list[i];
			
			if(testBall.CheckFlying() == false)
			{
				continue;
			}

			if(res == null)
			{
				res = testBall;
			}
			else
			{
				if(Vector3.Distance(res.GetFallPosition(), pos) > Vector3.Distance(testBall.GetFallPosition(), pos))
				{
					res = testBall;
				}
			}
		}	
		
		return res;
	}

	/// <summary>
	/// Fires the first inactive ball in the matching pool that accepts the shot. A refused shot
	/// moves on to the next ball, and false means every ball was active or refused.
	/// </summary>
	public bool		ReqBall(Vector3 pos, BallBase.TYPE type, BallBase.PATTERN pattern, BallShotParam.InnerClass shotParam, BallBase.KIND kind, BallBase.LOCAL_TYPE localType)
	{
		BallBase			ball = null;
		bool				res = false;
		List<BallBase>		list = null;

		if(type == BallBase.TYPE.DANGER) list = Ball03Buffer;
		if(type == BallBase.TYPE.NORMAL) list = Ball01Buffer;
		if(type == BallBase.TYPE.GOLD) list = Ball02Buffer;
		
		for(int i = 0; i < list.Count; i++)
		{
			ball = list[i];
			
			if(ball.CheckActive() == false)
			{
				if(ball.ReqShot(pos, pattern, shotParam, kind, localType) == true)
				{
					res = true;
					break;
				}
			}
		}	

		return res;
	}

	public void		CheckBallCatch()
	{
		// All three pools are checked, so danger balls also reach ReqBallCatch.
		CheckBallCatch(Ball01Buffer);
		CheckBallCatch(Ball02Buffer);
		CheckBallCatch(Ball03Buffer);
	}

	/// <summary>
	/// Handles every ball within BallCatchDistance of the player, not just the first, but requests
	/// the catch animation once. Nothing happens while the player is not walking.
	/// </summary>
	public bool		CheckBallCatch(List<BallBase> list)
	{
		Vector3		playerPos = m_Player.GetPosition();
		BallBase	ball = null;
		bool		res = false;
		
		if(m_Player.IsWalk() == false) return false;
		
		for(int i = 0; i < list.Count; i++)
		{
			ball = list[i];
			
			if(ball.CheckNormalCatch(playerPos, BallCatchDistance) == true)
			{
				res = true;
				ReqBallCatch(ball);
			}
		}	
		
		if(res == true)
		{
			m_Player.ReqCatchAnim();
		}
		
		return res;
	}
	
	/// <summary>
	/// Gold adds 5 seconds plus the normal scoring and a trail effect. Danger only damages the
	/// player and leaves score and combo alone. Any other ball adds 1 to score, ContiScore and
	/// ContiCount. Every case plays the catch sound, releases the ball and returns true.
	/// </summary>
	public bool		ReqBallCatch(BallBase ball)
	{	
		if(ball.CheckGold() == true)
		{
			// Example: 12.5 seconds left becomes 17.5. AddTimeLimit clamps only at zero, so the
			// timer can exceed TimeLimitMax while the label caps at it.
			AddTimeLimit(5.0f);
			Score++;
			ContiScore++;
			ContiCount++;
			SetBallCountText(Score);
			Singleton<UICombo>.GetInstance().SetCount(ContiCount);
			
			Singleton<UIGoldenEff>.GetInstance().SetGoldenBallTrail(Vector3.zero);
			
			PlayConcentrated();

			App.Sound.PlaySE("CANCEL", 1f, 0f, false);
		}
		else if(ball.CheckDanger() == true)
		{
			m_Player.ApplyDamege();
			
			App.Sound.PlaySE("CANCEL", 1f, 0f, false);
		}
		else
		{
			Score++;
			ContiScore++;
			ContiCount++;
			SetBallCountText(Score);
			Singleton<UICombo>.GetInstance().SetCount(ContiCount);
						
			PlayConcentrated();

			App.Sound.PlaySE("CANCEL", 1f, 0f, false);
		}
		
		App.Sound.PlaySE("CATCH", -1f, 0f, false);
		
		ball.ReqRelease();
		
		return true;
	}
	
	public void		UpdateGameCamera(bool apply = false)																																							// 追従カメラに変更 2012/10/23
	{
		// Places the camera without smoothing. With the player at the origin and the batter at z
		// 1500, the direction is +z and the camera lands at (0, 250, -400).
		float pPosX = m_Player.GetPosition().x;

		float rotY = 0.0f;
		if(pPosX >= 0.0f) {
			rotY = Mathf.Abs(pPosX) / 3000.0f;
			
			if(rotY <= 0.0f) rotY = 0.0f;
			if(rotY >= 1.0f) rotY = 1.0f;
		}
		else if(pPosX <= -0.0f) {
			rotY = -Mathf.Abs(pPosX) / 3000.0f;
			
			if(rotY >= 0.0f) rotY = 0.0f;
			if(rotY <= -1.0f) rotY = -1.0f;
		}
		
		Vector3  basePos = BatterPosition - m_Player.GetPosition();
		Vector3 dirVec   = Vector3.Normalize(basePos);

		m_GameCamera.transform.position = m_Player.GetPosition() - dirVec * CameraDistance + Vector3.up * CameraHeight;
		m_GameCamera.transform.rotation = Quaternion.LookRotation(BatterPosition - m_GameCamera.transform.position, Vector3.up);

		// 2012/10/09 見た目追加
		Vector3 	rot = m_GameCamera.transform.rotation.eulerAngles;
		// Only the pitch is replaced, so the yaw toward the batter from LookRotation is kept.
		rot.x = CameraXAngle;
		m_GameCamera.transform.rotation = Quaternion.Euler(rot);
	}
	
	/// <summary>
	/// Smoothed version: it computes the same target as UpdateGameCamera, then sets the pull
	/// strength from the player's screen position. Zones are tried right edge, left edge, top,
	/// bottom, so one applies per call. Entering a different zone restarts the stored power at
	/// zero. With apply true the camera snaps to the target.
	/// </summary>
	public void		UpdateGameCamera2(bool apply = false)
	{
		Vector3 playerPos = m_Player.GetPosition();

		// スクリーン座標に変換
		Vector3				playerScreenPosition = GameCamera.WorldToScreenPoint(playerPos);
		
		// プレイヤー位置の確認
		Vector3  basePos = BatterPosition - m_Player.GetPosition();
		Vector3 dirVec   = Vector3.Normalize(basePos);
		
		m_PrevCameraPos = m_GameCamera.transform.position;
		
		Vector3				gotoPos = m_Player.GetPosition() - dirVec * CameraDistance + Vector3.up * CameraHeight;
			
		float				power = 0.0f;
		
		float		dead = Screen.width * 0.1f;
		float		par = 0.0f;
		
		// Right zone starts at 70% of the width, and par ramps over the next 10%. Example: width
		// 1000 and x 750 give par 50/100 = 0.5 and power 2.
		if(Screen.width * 0.7f <= playerScreenPosition.x)
		{
			if(m_CameraDirIndex != CAMERA_DIR.LEFT) m_CameraPower = 0.0f;
			
			par = (playerScreenPosition.x - (Screen.width * 0.7f)) / dead;
			
			if(par > 1.0f) par = 1.0f;
			
			power = par * 4.0f;			
			
			m_CameraDirIndex = CAMERA_DIR.LEFT;
		}		
		else if(Screen.width * 0.3f >= playerScreenPosition.x)
		{
			if(m_CameraDirIndex != CAMERA_DIR.RIGHT) m_CameraPower = 0.0f;
			
			par = ((Screen.width * 0.3f) - playerScreenPosition.x) / dead;
			
			if(par > 1.0f) par = 1.0f;
			
			power = par * 4.0f;			
			
			m_CameraDirIndex = CAMERA_DIR.RIGHT;
		}		
		else if(Screen.height * 0.35f <= playerScreenPosition.y)
		{
			// Vertical zones apply only when x lies between 30% and 70% of the width. The top zone
			// starts at 35% of the height with a 10% ramp.
			if(m_CameraDirIndex != CAMERA_DIR.UP) m_CameraPower = 0.0f;
			
			par = (playerScreenPosition.y - (Screen.height * 0.35f)) / (Screen.height * 0.1f);
			
			if(par > 1.0f) par = 1.0f;
			
			power = par * 4.0f;			
			
			m_CameraDirIndex = CAMERA_DIR.UP;
		} 
		else if(Screen.height * 0.25f >= playerScreenPosition.y)
		{
			if(m_CameraDirIndex != CAMERA_DIR.DOWN) m_CameraPower = 0.0f;
			
			// The bottom ramp spans only 1% of the height and scales to 14. With height 1000, y
			// 245 gives par 0.5 and power 7, while y 240 already reaches 14.
			par = ((Screen.height * 0.25f) - playerScreenPosition.y) / (Screen.height * 0.01f);
						
			if(par > 1.0f) par = 1.0f;
			
			power = par * 14.0f;			
			
			m_CameraDirIndex = CAMERA_DIR.DOWN;
		}
		else
		{
			// In the middle band power and direction reset, so no pull builds up.
			m_CameraPower = 0.0f;			
			m_CameraDirIndex = CAMERA_DIR.NONE;
		}
		
		if(apply == false)
		{
			// With a button down, the stored power eases toward the target by a deltaTime
			// fraction, and the camera lerps by deltaTime times that power. Example: target 4 at
			// deltaTime 0.02 gives 0.08 after one frame.
			if(Common.IsButtonDown())
			{
				m_CameraPower = ((power - m_CameraPower) * Time.deltaTime) + m_CameraPower;
				if(m_CameraPower > 0.0f)
				{
					m_GameCamera.transform.position = Vector3.Lerp(m_PrevCameraPos, gotoPos, Time.deltaTime * m_CameraPower );
				}
			}
			else
			{
				// With no button down, the camera moves only when the player is within 10% of a
				// side edge; otherwise the stored power decays toward zero.
				if(playerScreenPosition.x < (Screen.width * 0.1f) || 
					playerScreenPosition.x > (Screen.width - (Screen.width * 0.1f)))
				{
					m_GameCamera.transform.position = Vector3.Lerp(m_PrevCameraPos, gotoPos, Time.deltaTime );
				}
				else
				{
					m_CameraPower = ((0.0f - m_CameraPower) * Time.deltaTime) + m_CameraPower;			
				}
			}
		}
		else
		{
			m_GameCamera.transform.position = gotoPos;			
			m_CameraPower = 0.0f;			
		}
		
		// Rotation is rebuilt from the final position on every branch, with pitch fixed as in
		// UpdateGameCamera.
		m_GameCamera.transform.rotation = Quaternion.LookRotation(BatterPosition - m_GameCamera.transform.position, Vector3.up);
		
		Vector3	rot = m_GameCamera.transform.rotation.eulerAngles;
		rot.x = CameraXAngle;
		m_GameCamera.transform.rotation = Quaternion.Euler(rot);
	}

	/// <summary>
	/// Rows must be in ascending BallCount order; the backward scan returns the last row at or
	/// below ballCount. Example: rows 0, 10 and 30 with count 15 return the 10 row. The table needs
	/// at least one row for the fallback.
	/// </summary>
	public BallPattern.InnerClass GetBallPatternParam(int ballCount)
	{
		for(int i = m_BallPatern.Param.Length - 1; i >= 0; i--)
		{
			if(m_BallPatern.Param[i].BallCount <= ballCount)
			{
				return m_BallPatern.Param[i];
			}
		}
		
		return	m_BallPatern.Param[0];
	}
	
	/// <summary>
	/// Same last-row-at-or-below lookup as GetBallPatternParam, over the shot table.
	/// </summary>
	public BallShotParam.InnerClass GetBallShotParam(int ballCount)
	{
		for(int i = m_BallShotParam.Param.Length - 1; i >= 0; i--)
		{
			if(m_BallShotParam.Param[i].BallCount <= ballCount)
			{
				return m_BallShotParam.Param[i];
			}
		}
		
		return	m_BallShotParam.Param[0];
	}

	public GameObject GetBallFallPoint()
	{
		return m_BallFallPoint;
	}
	
	public	void		PlayConcentrated()
	{
		// Keeps one tracked effect at a time: the previous copy is destroyed before a new one is
		// placed at the UI root's origin.
		ReleaseConcentrated();
		m_EffectConcentrated = GameObject.Instantiate(EffectConcentrated) as GameObject;
		m_EffectConcentrated.transform.parent = m_EffectRoot.transform;
		m_EffectConcentrated.transform.localPosition = Vector3.zero;
	}
	
	private	void		ReleaseConcentrated()
	{
		if(m_EffectConcentrated != null)
		{
			Destroy(m_EffectConcentrated);
			m_EffectConcentrated = null;
		}
	}
	
	public	void		PressPlayerLeft()
	{
		// Left passes true and right passes false to the player's touch control.
		m_Player.ControlTouchScreen3(true);
	}
	public	void		PressPlayerRight()
	{
		m_Player.ControlTouchScreen3(false);
	}
	public	void		PressPause()
	{
		Debug.Log("PressPause");
	}

	#region 2012/09/27 時間管理コード追加
	public	void		AddTimeLimit(float time)
	{
		// A negative time subtracts; the result is clamped at zero but has no upper bound.
		m_TimeLimit += time;
		if(m_TimeLimit <= 0.0f) m_TimeLimit = 0.0f;
	}
	#endregion
	
	public void	SetPausePrivate(bool pause)
	{
		// Pauses or resumes the player and every pooled ball; the static flag is set by SetPause,
		// not here.
		if(m_Player != null)
		{
			m_Player.SetPause(pause);
		}
		
		SetBallPause(pause);
	}
	
	#region 2012/09/27 減らしカウントダウン演出追加
	public void	PlayCountDown()
	{
		if(UICountDown != null)
		{
			// Stopping before Play restarts the animation from its beginning even while it runs.
			UICountDown.animation.Stop();
			UICountDown.animation.Play();
		}
	}
	public void	StopCountDown()
	{
		if(UICountDown != null)
		{
			UICountDown.animation.Stop();
		}		
	}
	
	public bool	CountDownIsCompe()
	{
		// Reports true once the count-down animation stops playing; UICountDown must be assigned.
		Animation anim = UICountDown.animation;
		if (anim.isPlaying) return false;

		return true;
	}
	
	#endregion

	#region 2012/09/27 ベストスコア演出追加
	public void	PlayBestScore()
	{
		// Shows the saved highScore, then restarts the best-score animation from the start.
		SetBestScoreText(CustomSaveData.save_field.highScore);
		UIBestScore.animation.Stop();
		UIBestScore.animation.Play();
	}
	public void	SetLimitTimeText(float time)
	{
		exSpriteFont i = UINowScore.transform.FindChild("Left/time/NO").GetComponent<exSpriteFont>();
		
		// One is added, the value is clamped to 0..TimeLimitMax and truncated to two digits.
		// Example: 12.3 shows 13 and 0.4 shows 01. The label reads 00 once the remaining time is
		// zero or below.
		time += 1;
		if(time < 0.0f) time = 0.0f;
		if(time >= TimeLimitMax) time = TimeLimitMax;
		
		if(i != null)
		{
			if(time <= 1.0f)
			{
				i.text = "00";
			}
			else
			{
				i.text = ((int)time).ToString("D2");
			}
		}
	}
	public void	SetBallCountText(int count)
	{
		exSpriteFont i = UINowScore.transform.FindChild("Left/UI01/NO").GetComponent<exSpriteFont>();
		if(i != null)
		{
			// Zero-padded to three digits, so 7 shows 007; larger counts print all their digits.
			i.text = count.ToString("D3");
		}
	}
	public void	SetBestScoreText(int score)
	{
		exSpriteFont i = UIBestScore.transform.FindChild("line02/NO").GetComponent<exSpriteFont>();
		if(i != null)
		{
			i.text = score.ToString("D3");
		}
	}
	#endregion
	
	static public void SetPause(bool pause)
	{
		// While no instance exists, even the flag is left unchanged.
		if(Instance != null)
		{
			Pause = pause;
			Instance.SetPausePrivate(pause);
		}
	}

	static public void GlobalPressPlayerLeft()
	{
		if(Instance != null)
		{
			Instance.PressPlayerLeft();
		}
	}
	static public void GlobalPressPlayerRight()
	{
		if(Instance != null)
		{
			Instance.PressPlayerRight();
		}
	}
	
	private bool	m_GameStartFlag;
	private Vector3			m_PrevCameraPos = Vector3.zero;
	public static bool	GoMenuFlag = false;

    [System.Serializable]
    public class PatternParam
    {
		public string	PatternName;
		public int		AltitudePer;
		public int		SpeedPer;
	}

	public PatternParam[]	m_PatternParam;
	
	[System.Serializable]
	public class ShotParam
	{
		public string	ShotName;
		public float	LimitTime;
		public float	ShotTiming;
	}

	public ShotParam[]	m_ShotParam;

	public	enum CAMERA_DIR
	{
		/// <summary>
		/// NONE is -1 so the real directions keep indexes 0 to 3, with NUM at 4.
		/// </summary>
		NONE = -1,
		UP,
		DOWN,
		LEFT,
		RIGHT,
		NUM
	};
	
	/// <summary>
	/// Zone from the last UpdateGameCamera2 call; a zone change restarts m_CameraPower at zero.
	/// </summary>
	private	CAMERA_DIR	m_CameraDirIndex = CAMERA_DIR.NONE;
	private	Vector3		m_CameraVelocity = Vector3.zero;
	
	public	static GameObject	GateObject = null;
	
	/// <summary>
	/// GetClassList and the two param lookups index these inspector tables directly, so they must
	/// be assigned and filled.
	/// </summary>
	[SerializeField]
	private	ClassList		m_ClassList;
	[SerializeField]
	private	BallPattern		m_BallPatern;
	[SerializeField]
	private	BallShotParam	m_BallShotParam;
	
	public Camera	GameCamera  = null;
	
	public GameObject Ball01Prefab;
	public GameObject Ball02Prefab;
	public GameObject Ball03Prefab;
	
	public GameObject BallProjectionShadowPrefab;
	public GameObject PlayerProjectionShadowPrefab;
	public GameObject EffectConcentrated;
	
	public GameObject UICountDown;
	public GameObject UIBestScore;
	public GameObject UINowScore;
	
    private	GameObject  m_GameCamera = null;
    private	GameObject  m_GameUICamera = null;
	
	private	GameObject		m_StageRoot;
	private	GameObject		m_EffectRoot;

	private	GameObject		m_BallFallPoint = null;
	
	private	GameObject		m_EffectConcentrated;

	private	Player			m_Player = null;
	private	Batter			m_Batter = null;
	
	private	int				m_Score;
	private	int				m_ContiScore = 0;
	private	int				m_ContiCount = 0;

	/// <summary>
	/// Overwritten from TimeLimitMax by GameClear, which Start calls.
	/// </summary>
	private	float			m_TimeLimit = 60.0f;
	/// <summary>
	/// Eased pull strength that UpdateGameCamera2 carries between frames.
	/// </summary>
	private	float			m_CameraPower = 0.0f;

	public	static	bool	RankingFlag = false;

	public static int GameCount = 0;

	/// <summary>
	/// Set to GoldenBallTiming by GameClear.
	/// </summary>
	public int PreShotCount = 0;

	#region 2012/09/27 時間増減演出用追加
	public GameObject AddTimeUI;
	
	public	void		PlayAddTime()
	{
		// The clip named UIAddTimeAppear must exist on the AddTimeUI animation; ReqBallCatch adds
		// time without calling this.
		AddTimeUI.animation.Play("UIAddTimeAppear");
	}
	#endregion
}
