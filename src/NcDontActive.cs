using UnityEngine;

/// <summary>
/// Nc dont active.
/// </summary>
public class NcDontActive : NcEffectBehaviour
{
	public NcDontActive( )
	{
	}

	void Awake()
	{
		// Any object carrying this component is destroyed as soon as it wakes.
		Destroy( this.gameObject );
	}

	void OnEnable()
	{
	}
}
