/*
 * Each frame, copies the camera's rotation onto this object so it faces the same way as the
 * camera, optionally keeping its own Z roll.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	public bool IsNotZ = false;
	public Camera TargetCamera = null;

	void Update ()
	{
		var tCam = TargetCamera;
		// Without an assigned camera, the game controller's camera is cached into the field on the
		// first Update.
		if( tCam == null )
		{
			TargetCamera = GameController.Instance.GameCamera;
			tCam = TargetCamera;
		}
		
		var tRotation = tCam.transform.rotation;
		if( IsNotZ )
		{
			transform.rotation = Quaternion.Euler( tRotation.eulerAngles.x, tRotation.eulerAngles.y,
					transform.rotation.eulerAngles.z );
		}
		else
		{
			transform.rotation = tCam.transform.rotation;
		}
	}
}
