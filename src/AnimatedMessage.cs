/*
 * Forwards a call through Unity's SendMessage to a named method on a target GameObject. It does
 * nothing while disabled or when no method name is set.
 */
using UnityEngine;

/// <summary>
/// アニメイベントで指定したメソッドにSendMethodする
/// </summary>
public class AnimatedMessage : MonoBehaviour {

	public GameObject m_TargetObject = null;			/// <send>		送るオブジェクト
	public string m_TargetMethod = null;				/// </send>		送るメソッド
	public bool m_IsEnable = true;						/// <isEnable>	許可フラグ

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// アニメイベントで指定したメソッドにSendMethodする
	/// </summary>
	private void CallSendMessage( )
	{
		if( !m_IsEnable )return;
		
		if( m_TargetObject == null )
		{
			// The fallback is stored in the field, so later calls reuse this object as the target.
			m_TargetObject = this.gameObject;
		}
		
		if( m_TargetObject != null && !string.IsNullOrEmpty( m_TargetMethod ) )
		{
			m_TargetObject.SendMessage( m_TargetMethod );
		}
	}
}
