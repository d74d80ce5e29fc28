/*
 * Drives one hit ball through a small state machine. ReqShot accepts a shot only in WAIT, builds
 * three curve points from the batter position to a landing point, and switches to FLAYING. Each
 * unpaused Update then advances m_Speed toward m_SpeedMax, and ApplyPhyics places the model and
 * its shadow along the curve. If the curve ends with the lock flag unset, the rigidbody takes over
 * under gravity, the miss is charged to GameController unless the ball is the danger type, and
 * BOUNDS fades the ball until Clear returns it, hidden, to WAIT.
 */
using UnityEngine;

/// <summary>
/// ボールベース
/// </summary>
public class BallBase : MonoBehaviour
{
	//-------------------------------
	//! ボール種類.
	public enum KIND
	{
		NONE = -1,
		LINER = 0,			//!< ライナー
		FLY ,				//!< フライ
		SUPER_FLY ,			//!< 超フライ
		/// <summary>
		/// Count sentinel, not a real kind; ReqShot has no branch for it or NONE, so those get the
		/// liner rate and height without the liner speed factor.
		/// </summary>
		NUM					//!< 数.
	}
	
	//--
	
	//-------------------------------
	//! パターン.
	public enum PATTERN
	{
		NONE = -1,
		CENTER = 0,		//!< 中央
		LEFT_RIGHT ,	//!< 左右
		UP_DOWN ,		//!< 上下
		/// <summary>
		/// Indexes shotParam.PatternSpeed in ReqShot, so that array is read by the CENTER,
		/// LEFT_RIGHT and UP_DOWN values.
		/// </summary>
		NUM				//!< 数.
	}
	
	//-------------------------------
	//! ローカルパターン.
	public enum LOCAL_TYPE
	{
		NONE = -1,
		A = 0 ,			//!< パターンA
		B ,				//!< パターンB
		NUM				//!< 数.
	}
	
	//--

	//-------------------------------
	//! ボールステート.
	public enum STATE
	{
		WAIT = 0,		//!< 待機.
		/// <summary>
		/// Only state in which CheckFlying and CheckNormalCatch return true.
		/// </summary>
		FLAYING ,		//!< 飛行.
		/// <summary>
		/// Update handles this state by releasing the ball on the next unpaused frame.
		/// </summary>
		CATCH ,			//!< キャッチ.
		BOUNDS ,		//!< 転がり.
		NUM				//!< 数.
	}

	//-------------------------------
	//! ボール種類.
	public enum TYPE
	{
		NORMAL = 0,		//!< 通常ボール.
		GOLD ,			//!< 黄金.
		DANGER,			//!< 危険物.
		NUM				//!< 数.
	}

	//--

	STATE	m_State;	//!< ステート.
	TYPE	m_Type;		//!< 種類.

	/// <summary>
	/// While true, Update skips every state handler, so flight, fade and bounce timing all freeze.
	/// </summary>
	bool	m_Pause;
	/// <summary>
	/// After Awake, this and m_BallBaseTrans both refer to the "Model" child; the ball moves that
	/// child, not this component's own transform.
	/// </summary>
	GameObject  m_BallBase;
	Transform   m_BallBaseTrans;
	/// <summary>
	/// Looked up lazily from the "BallShadow" child on the first ReqShot.
	/// </summary>
	Transform 	m_BallShadowTrans;
	GameObject	m_BallModel;

	/// <summary>
	/// While set, reaching the curve end skips the miss and bounce handling, and the ball stays in
	/// FLAYING at the end point; Clear resets it.
	/// </summary>
	bool  m_LockFlag;		//!< Lock Flag.

	/// <summary>
	/// Progress along the curve; m_Speed / m_SpeedMax is the curve parameter passed to
	/// Common.Bezier.
	/// </summary>
	float	m_Speed;		//!< 速度.
	/// <summary>
	/// Progress gained per second: the pattern speed times a factor chosen by the ball kind.
	/// </summary>
	float	m_AddSpeed;		//!< 加速.
	float	m_SpeedMax;		//!< 最大速度.
	/// <summary>
	/// Random extra height of 100 to 200 added to the middle curve point; it also scales the upward
	/// force at the bounce.
	/// </summary>
	float	m_Height;		//!< 高さ.
	float	m_HeightMax;	//!< 最大高さ.
	/// <summary>
	/// Remaining fade time in BOUNDS, counted down from m_BoundsMaxTime.
	/// </summary>
	float	m_BoundsTime = 3.0f;//!< マックス時間
	float	m_BoundsMaxTime = 3.0f;//!< マックス時間

	/// <summary>
	/// Unit direction from start to end; it sets the horizontal push at the bounce.
	/// </summary>
	Vector3	m_PrevVelocity = Vector3.zero;//!< 直前の速度.
	Vector3 m_StartPosition = Vector3.zero;//!< 射出開始座標.
	Vector3 m_EndPosition	= Vector3.zero;//!< 射出終了座標.

	/// <summary>
	/// Curve points: start, raised middle point, end.
	/// </summary>
	Vector3[] m_Position = new Vector3[3];

	/// <summary>
	/// Base height of the middle point; FLY and SUPER_FLY use 2.6 times it, 520.
	/// </summary>
	float 	m_DisHeight = 200.0f;


	// Function
	// -----------------------------------------------------
	/// <summary>
	/// タイプ初期化
	/// </summary>
	public void Init( TYPE type )
	{
		m_Type = type;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Clear()
	{
		//	ステート遷移.
		m_State				= STATE.WAIT;

		m_Speed				= 0.0f;
		m_SpeedMax			= 0.0f;
		m_Height			= 0.0f;
		m_HeightMax			= 0.0f;

		m_LockFlag			= false;

		m_StartPosition		= Vector3.zero;//!< 射出開始座標.
		m_EndPosition		= Vector3.zero;//!< 射出終了座標.

		//	速度初期化.
		m_PrevVelocity		= Vector3.zero;

		m_BoundsMaxTime		= 3.0f;
		m_BoundsTime		= m_BoundsMaxTime;

		// Puts the root back just above its parent's origin.
		transform.localPosition = new Vector3( 0.0f , 0.01f , 0.0f );


		// Restores full opacity, since a bounce leaves the ball faded.
		SetMaterial( 1.0f );

		//	一時停止解除.
		SetPause( false );
		
		//	ゲームオブジェクト表示停止.
		SetActive( false );

		if( m_BallBase != null )
		{
			// Frozen position keeps physics from moving the model while the script places it;
			// ExecFlying lifts this at the bounce.
			m_BallBase.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
			m_BallBase.rigidbody.velocity	= Vector3.zero;
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 起動時初期化
	/// </summary>
	void Awake()
	{
		//	ボール情報構築.
		m_BallModel	= transform.FindChild( "Model" ).gameObject;

		if( m_BallModel != null )
		{
			m_BallBase = m_BallModel;
			m_BallBaseTrans = m_BallModel.transform;
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	void Start () 
	{
	}
	//------------------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	void Update () 
	{
		//	停止中は更新しない.
		if( m_Pause == true )return;

		//	ステート遷移.
		switch( m_State )
		{
		case STATE.FLAYING:	ExecFlying();	break;//	飛行中
		case STATE.CATCH:	ExecCatch();	break;//	キャッチ
		case STATE.BOUNDS:	ExecBounds();	break;//	転がり
		}
	}
	
	//------------------------------------------------------
	/// <summary>
	/// 切り替え
	/// </summary>
	public void SetActive( bool act )
	{
	    gameObject.SetActive( act );
		
		if( m_BallShadowTrans != null )
		{
	    	m_BallShadowTrans.gameObject.SetActive( act );
		}
	}
	
	/// <summary>
	/// 有効取得
	/// </summary>
	public bool CheckActive()
	{
		return gameObject.activeSelf;
	}

	//------------------------------------------------------
	/// <summary>
	/// 飛行中取得
	/// </summary>
	public bool CheckFlying()
	{
		if( m_State == STATE.FLAYING ) 
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ボール位置
	/// </summary>
	public bool CheckVerticalCatch( Vector3 pos , float distance , float minHeight , float maxHeight )
	{
		//	高さ.
		
		Vector3 srcPos  = m_BallBase.transform.position;
		Vector3 destPos = pos;
		
		// Only the horizontal distance is compared; height is tested on its own against the
		// inclusive band [minHeight, maxHeight]. Example: ball at (3,150,4), pos at origin,
		// distance 5 gives a horizontal gap of 5, so it passes if 150 is in the band.
		srcPos.y = 0.0f;
		destPos.y = 0.0f;
		
		if( m_BallBase.transform.position.y < minHeight || m_BallBase.transform.position.y > maxHeight )
		{
			return false;
		}
		
		//	距離で判定.
		if( Vector3.Distance( srcPos  , destPos ) > distance )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// ボール位置
	/// </summary>
	public bool CheckHorizonCatch( Vector3 pos , float distance , float maxHeight )
	{
		//	高さ.
		if( m_BallBase.transform.position.y >= maxHeight )
		{
			return false;
		}
		
		//	距離で判定.
		if( Vector3.Distance( m_BallBase.transform.position , pos ) > distance )
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// The distance test is inclusive and applies only while FLAYING.
	/// </summary>
	public bool CheckNormalCatch( Vector3 pos , float distance )
	{
		//	飛行中のみ判定
		if( CheckFlying() == false )return false;

		//	距離で判定.
		if( Vector3.Distance( m_BallBaseTrans.position , pos ) <= distance )
		{
			return true;
		}

		return false;
	}
	
	//------------------------------------------------------
	/// <summary>
	/// 一時停止
	/// </summary>
	public void SetPause( bool pause )
	{
		m_Pause = pause;

		// Sleeping the rigidbody also halts bounce physics during the pause.
		if( m_Pause ) 	m_BallModel.rigidbody.Sleep();
		else			m_BallModel.rigidbody.WakeUp();
	}
	
	//------------------------------------------------------
	/// <summary>
	/// ボール落下位置
	/// </summary>
	public Vector3 GetFallPosition()
	{
		return m_EndPosition;
	}
	
	/// <summary>
	/// ボール位置
	/// </summary>
	public Vector3 GetBallPosition()
	{
		return m_BallBase.transform.position;
	}


	/// <summary>
	/// ランダムボール落下位置
	/// </summary>
	static public Vector3 GetRandFallPosition( PATTERN pattern , BallShotParam.InnerClass shotParam , LOCAL_TYPE localType )
	{
		// Starts from GameController's ball position. LEFT_RIGHT shifts it along X and UP_DOWN
		// along Z by shotParam.Distance, with A taking the positive side; CENTER adds no shift. Y
		// is never changed.
		Vector3 resultPos = GameController.GetBallPosition();

		float randAngle = Random.Range( 0.0f , 360.0f );
		Vector3 pat1Vec = new Vector3(1.0f,0.0f,0.0f);
		Vector3 pat2Vec = new Vector3(0.0f,0.0f,1.0f);
		float distance = 0.0f;

		//	ガイド方向.
		if( pattern == PATTERN.LEFT_RIGHT )
		{
			if( localType == LOCAL_TYPE.A )
			{
				resultPos +=  pat1Vec * shotParam.Distance;
			}
			else
			{
				resultPos -=  pat1Vec * shotParam.Distance;
			}
		}
		if( pattern == PATTERN.UP_DOWN )
		{
			if( localType == LOCAL_TYPE.A )
			{
				resultPos += pat2Vec * shotParam.Distance;
			}
			else
			{
				resultPos -= pat2Vec * shotParam.Distance;
			}
		}
		if( pattern == PATTERN.CENTER )
		{
			//	zero.
		}

		//	ランダム方向.
		distance = Random.Range( 0.0f , shotParam.Distance );
		// Adds an offset of uniform random length 0..Distance in a random horizontal direction.
		// Example: Distance 10, LEFT_RIGHT, B gives x shifted by -10, then up to 10 more in any
		// direction.
		resultPos += Quaternion.AngleAxis( randAngle , Vector3.up ) * ( Vector3.forward * distance );

		return resultPos;
	}
	//------------------------------------------------------
	/// <summary>
	/// 射出要求
	/// </summary>
	public bool ReqShot( Vector3 pos , PATTERN pattern , BallShotParam.InnerClass shotParam , KIND kind , LOCAL_TYPE localType )
	{
		//	非待機状態の時は射出拒否.
		if( m_State != STATE.WAIT )return false;

		//	初期化して射出.
		Clear();

		//	影のトランスフォームが未設定の場合はここで設定
		if( m_BallShadowTrans == null )
		{
			Transform ballShadow = transform.FindChild( "BallShadow" ).transform;
			if( ballShadow != null )
			{
				m_BallShadowTrans = ballShadow;
			}
		}


		//	加速境界線設定.
		m_AddSpeed = shotParam.PatternSpeed[(int)pattern];
		// Where the middle point sits along the start-to-end line; LINER keeps 0.5 and the 200
		// base height.
		float rate = 0.5f;
		float baseHeight = m_DisHeight;

		//	ボールの種類によって加速度や回転の違いを生成.
		if( kind == KIND.LINER )
		{
			//	ライナー.
			m_AddSpeed = m_AddSpeed * GameController.Instance.LinerSpeed;
		}

		if( kind == KIND.FLY )
		{
			//	フライ.
			rate = 0.85f;
			baseHeight = m_DisHeight * 2.6f;
			m_AddSpeed = m_AddSpeed * 1.0f;
		}

		if( kind == KIND.SUPER_FLY )
		{
			//	超フライ.
			rate = 0.85f;
			baseHeight = m_DisHeight * 2.6f;
			m_AddSpeed = m_AddSpeed * GameController.Instance.SuperFlySpeed;
		}

		//	高さを設定.
		m_HeightMax		= baseHeight;
		m_Height		= Random.Range(100.0f,200.0f);

		m_StartPosition	= GameController.Instance.BatterPosition; 
		m_EndPosition	= pos;
		// Landing height is fixed at 1 whatever pos.y was.
		m_EndPosition.y = 1.0f;

		m_Speed			= 0.0f;
		// Since m_Speed gains m_AddSpeed per second, flight time is about distance / m_AddSpeed.
		// Example: 300 units at 100 per second takes 3 seconds.
		m_SpeedMax		= Vector3.Distance( m_StartPosition , m_EndPosition );

		m_PrevVelocity = Vector3.Normalize( m_EndPosition - m_StartPosition );
		// Placed at the start before ApplyPhyics so the first frame is not drawn at the old
		// position.
		m_BallBaseTrans.position = m_StartPosition;

		//	逆回転.
		m_BallBaseTrans.rigidbody.angularVelocity = new Vector3( -100.0f , 0.0f , 0.0f );


		//	スプライン計算.
		m_Position[0] = m_StartPosition;
		m_Position[1] = Vector3.Lerp(m_StartPosition,m_EndPosition, rate );
		// The middle point's height ignores the start and end heights. Example: a fly with random
		// height 150 puts it at 520 + 150 = 670.
		m_Position[1].y = ( m_HeightMax + m_Height );
		m_Position[2] = m_EndPosition;

		//	有効化.
		SetActive( true );

		//	物理演算有効化.
		ApplyPhyics();

		//	射撃音再生.
		App.Sound.PlaySE( "HIT" );

		//	ステート遷移.
		m_State = STATE.FLAYING;

		return true;
	}

	/// <summary>
	/// 解放要求
	/// </summary>
	public void ReqRelease()
	{
		//	初期化.
		Clear();
	}

	/// <summary>
	/// スプラインを使った物理演算
	/// </summary>
	void ApplyPhyics()
	{
		float h = 0.0f;
		float scale = 0.0f;
		Vector3 origVec  = new Vector3(3.0f,1.0f,3.0f);
		Vector3 updateVec= new Vector3(3.0f,0.0f,3.0f);

		m_BallBase.transform.position = Common.Bezier( m_Position , m_Speed / m_SpeedMax );

		//	0 - 200 - 400.
		//	0 - 100 - 200.
		//	影高さ計算.
		h = ( m_BallBase.transform.position.y - 200.0f );
		// Shadow factor: ball height above 200, clamped to 0..100, then divided by 100. Example: y
		// 250 gives h 50, scale 0.5, shadow scale (4.5,1,4.5) and alpha 0.5*0.7+0.3 = 0.65.
		if( h < 0.0f )
		{
			h = 0.0f;
		}
		if( h >= 100.0f )
		{
			h = 100.0f;
		}

		//	0.0f 〜1.0f
		//	0(100) 〜1
		scale = h / 100.0f;

		//	影.
		if( m_BallShadowTrans != null )
		{
			//	ball 座標反映.
			Vector3 pos = Common.Bezier( m_Position , m_Speed / m_SpeedMax );
			// The shadow sits on the ground directly under the ball.
			pos.y = 1.0f;
			m_BallShadowTrans.position = pos;

			
			m_BallShadowTrans.localScale = origVec + ( updateVec * scale );

			m_BallShadowTrans.renderer.material.color = new Color( 1.0f , 1.0f , 1.0f , (1.0f - scale) * 0.7f + 0.3f );
		
		}
	}

	//------------------------------------------------------
	/// <summary>
	/// 飛行
	/// </summary>
	void ExecFlying()
	{
		//	加速.
		m_Speed += ( m_AddSpeed * Time.deltaTime );
		// The clamp keeps the curve parameter at most 1.
		if( m_Speed >= m_SpeedMax )
		{
			m_Speed = m_SpeedMax;
		}
		
		//	物理演算.
		ApplyPhyics();

		// Runs once per shot, because the state switches to BOUNDS at the end of this block.
		if( m_LockFlag == false && m_Speed >= m_SpeedMax )
		{
			//	取れなかった実績を作成（危険物タイプの時はカウントされない.
			if( CheckDanger() == false )
			{
				GameController.Instance.ContiScore--;
				
				//	コンボ数を０
				GameController.Instance.ContiCount = 0;
				
				//	前回ショット数リセット.
				GameController.Instance.PreShotCount = GameController.Instance.GoldenBallTiming + 1;
				
				//	コンボ表示を０.
				Singleton<UICombo>.GetInstance().SetCount( 0 );

				if( GameController.Instance.ContiScore < 0 )
				{
					// Floors the score at zero after the decrement.
					GameController.Instance.ContiScore = 0;
				}
				
			}
			
			m_BoundsTime = m_BoundsMaxTime;
			
			//	物理演算をトランスフォームを完全に乗っ取る.
			m_BallBase.rigidbody.constraints = RigidbodyConstraints.None;
			
			//	ボールに速度をつける.
			m_BallBase.rigidbody.useGravity = true;
			m_BallBase.rigidbody.velocity = Vector3.zero;
			m_BallBase.rigidbody.angularVelocity = Vector3.zero;

			// Upward push is 20 times the random height; the next line pushes along the flight
			// direction with 10 times the speed gain.
			m_BallBase.rigidbody.AddForce( Vector3.up * m_Height * 20.0f );
			
			m_BallBase.rigidbody.AddForce( m_PrevVelocity * m_AddSpeed * 10.0f );
			
			//	ステート遷移.
			m_State = STATE.BOUNDS;
		}
	}
	
	//------------------------------------------------------
	/// <summary>
	/// キャッチ
	/// </summary>
	void ExecCatch()
	{
		//	ボール初期化.
		ReqRelease();
	}
	
	//------------------------------------------------------
	/// <summary>
	/// 転がり
	/// </summary>
	void ExecBounds()
	{
		//	通常の更新と転がり中の更新が異なるためここで処理.
		m_BoundsTime -= Time.deltaTime;
		if( m_BallModel != null )
		{
			// Alpha is the remaining fraction; 1.5 seconds left of 3 gives 0.5.
			SetMaterial( m_BoundsTime / m_BoundsMaxTime );
		}
		
		//	影の位置をボールに補正.
		Vector3 posi = m_BallBaseTrans.position;
		// The shadow follows the rolling ball just above the ground.
		posi.y = 0.1f;
		m_BallShadowTrans.position = posi;
		
		if( m_BoundsTime <= 0.0f )
		{
			m_BoundsTime = 0.0f;
			// Clear returns the ball to WAIT, hides it and freezes its rigidbody again.
			ReqRelease();
		}
	}

	/// <summary>
	/// TYPE取得
	/// </summary>
	public bool CheckGold()
	{
		if( m_Type == TYPE.GOLD )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 危険ボール取得
	/// </summary>
	public bool CheckDanger()
	{
		if( m_Type == TYPE.DANGER )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// マテリアルの操作
	/// </summary>
	public void SetMaterial( float alpha )
	{
		if( m_BallModel != null )
		{
			// Danger balls tint their "polySurface1" child red instead of turning the whole model
			// white.
			if( m_Type != TYPE.DANGER )
			{
				m_BallModel.renderer.material.color = new Color( 1.0f , 1.0f , 1.0f , alpha );
			}
			else
			{
		    	Transform anim = m_BallModel.transform.FindChild( "polySurface1" );
			
				if( anim != null )
				{
					anim.renderer.material.color = new Color( 1.0f , 0.0f , 0.0f , alpha );
				}
			}
		}
	}

	/// <summary>
	/// ロックフラグ設定
	/// </summary>
	public void SetLockFlag( bool flag )
	{
		// While set, reaching the landing point is not counted as a miss.
		m_LockFlag = flag;
	}
	
	/// <summary>
	/// ロックフラグ取得
	/// </summary>
	public bool CheckLockFlag()
	{
		return m_LockFlag;
	}
}
