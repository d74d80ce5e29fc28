/*
 * Adds a component to a parent object that remembers a linked object, so effect speed changes made
 * at runtime are applied to that linked object.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject = null;

	public	static void	Create( GameObject parentObj, GameObject linkObject )
	{
		// 最後にDestroyされるように
		NcDetachObject obj = parentObj.AddComponent< NcDetachObject >( );
		obj.m_LinkGameObject = linkObject;
	}

	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		if( bRuntime )
			AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
	}
}
