using UnityEngine;

/// <summary>
/// バッター
/// </summary>
public class Batter : MonoBehaviour
{
	//-------------------------------
	//! バッターステート.
	public enum STATE
	{
		IDLE = 0	,	//!< 通常.
		BATTING ,		//!< バッティング.
		NUM				//!< 数.
	}
	
	//------------------------------------------------------
	STATE m_State;//!< ステート.
	
	//--
	
	Animation	m_Anim;
	
	//------------------------------------------------------
	/// <summary>
	/// 起動時初期化
	/// </summary>
	void Awake () 
	{
		// ReqIdle needs m_Anim, so it is fetched first.
		m_Anim = animation;
		ReqIdle();
	}
	
	//------------------------------------------------------
	/// <summary>
	///  更新
	/// </summary>
	void Update () 
	{
		switch( m_State )
		{
		case STATE.IDLE:	ExecIdle();		break;//	待機
		case STATE.BATTING:	ExecBatting();	break;//	ボタン押した時
		}
	}
	
	//------------------------------------------------------
	/// <summary>
	/// 通常
	/// </summary>
	void ExecIdle()
	{
	}
	
	//------------------------------------------------------
	/// <summary>
	/// ボタン押した時
	/// </summary>
	void ExecBatting()
	{
		//	バッティング終了で待機に戻す
		if( m_Anim[ "Batting" ].normalizedTime >= 1.0f )
		{
			ReqIdle();
		}
	}
	
	//------------------------------------------------------
	/// <summary>
	/// 通常要求
	/// </summary>
	public void ReqIdle()
	{
		m_Anim.CrossFade( "BattingIdle" );
		m_State = STATE.IDLE;
	}
	
	/// <summary>
	/// ボタン押した時要求
	/// </summary>
	public void ReqBatting()
	{
		// Stopping first restarts the swing from its start even if one is already playing.
		m_Anim.Stop();
		m_Anim.CrossFade( "Batting" );
		m_State = STATE.BATTING;
	}
}
