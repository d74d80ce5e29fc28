/*
 * Plays popup messages by activating and animating child transforms chosen by name. Unless a list
 * was assigned, Start collects every child and hides it. FINE_PLAY also starts a coroutine that
 * shows the four WAHH messages 0.1 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class UIMsg : Singleton<UIMsg>
{
	public enum MSG_KIND
	{
		NONE = -1,
		FINE_PLAY = 0,
		PASHI,
		ZUSA,
		WAHH_00,
		WAHH_01,
		WAHH_02,
		WAHH_03,
		WAHH_RAND,
		MAX
	};

	public List<Transform> m_Msgs = null;

	void Start ()
	{
		if( m_Msgs == null || m_Msgs.Count <= 0 )
		{
			m_Msgs = new List<Transform>( );
			m_Msgs.Clear( );
			foreach( Transform trans in this.transform )
			{
				m_Msgs.Add( trans );
				trans.gameObject.SetActive( false );
			}
		}
	}
	
	void Update ()
	{
	
	}

	/// <summary>
	/// メッセージを再生
	/// </summary>
	/// <param name="iKind">I kind.</param>
	public bool PlayMsg( MSG_KIND iKind, Vector3 iPos )
	{
		if( iKind == MSG_KIND.FINE_PLAY )
		{
			StartCoroutine( PlayMsgWah( ) );
		}
		else if( iKind == MSG_KIND.PASHI || iKind == MSG_KIND.ZUSA )
		{
			iPos.z = 1.0f;
		}
			
		// The custom format pads the number to two digits and appends an underscore, so ZUSA (2)
		// gives "02_". The first child whose name contains it is used.
		string tTargetId = ((int)iKind).ToString( "00_" );
		
		var tTrans = m_Msgs.ToArray( ).Where( trans => trans.name.Contains( tTargetId ) ).FirstOrDefault( );

		tTrans.animation.Stop( );// 再生中のアニメーションを終了しておく
		tTrans.gameObject.SetActive( true );
		tTrans.animation.Play( );
		// WAHH messages keep their authored position; only the other kinds are moved to iPos.
		if( !iKind.ToString( ).Contains( "WAHH" ) ) {
			tTrans.localPosition = iPos;
		}

		return true;
		
	}

	public bool PlayMsgWorld( MSG_KIND iKind, Vector3 iPos )
	{
		return PlayMsg( iKind, GameController.Instance.GameCamera.WorldToScreenPoint( iPos ) - new Vector3(Screen.width / 2, Screen.height / 2, 0));
	}

	IEnumerator PlayMsgWah()
	{
		yield return new WaitForSeconds(0.1f);

		PlayMsg( MSG_KIND.WAHH_00, Vector3.zero );
		PlayMsg( MSG_KIND.WAHH_01, Vector3.zero );
		PlayMsg( MSG_KIND.WAHH_02, Vector3.zero );
		PlayMsg( MSG_KIND.WAHH_03, Vector3.zero );
	}

}
