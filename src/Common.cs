using UnityEngine;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Common
{
	/// <summary>
	/// The Bezier curve through the control points: the first at t 0, the last at t 1.
	/// </summary>
	public static Vector3 Bezier(Vector3[] points, float t)
	{
		Vector3[] p = (Vector3[])points.Clone();
		for(int n = p.Length - 1; n > 0; n--)
		{
			for(int i = 0; i < n; i++)
			{
				p[i] = p[i] + (p[i + 1] - p[i]) * t;
			}
		}
		return p[0];
	}

	/// <summary>
	/// Draws an index 0..count-1, each weighted by its percent; a weight of 0 is never drawn.
	/// </summary>
	public static int Dice(int[] percents, int count)
	{
		int total = 0;
		for(int i = 0; i < count; i++) total += percents[i];

		int r = Random.Range(0, total);
		for(int i = 0; i < count; i++)
		{
			if(r < percents[i]) return i;
			r -= percents[i];
		}
		return count - 1;
	}

	/// <summary>
	/// A touch or the mouse button is held.
	/// </summary>
	public static bool IsButtonDown()
	{
		return Input.touchCount > 0 || Input.GetMouseButton(0);
	}

	/// <summary>
	/// Casts a ray from the camera through screen point pos + offset against the mask's colliders.
	/// On a hit pos becomes the hit point; phase gets the touch's phase.
	/// </summary>
	public static bool GetRaycastPoint2(Camera camera, int layerMask, ref Vector3 pos, ref TouchPhase phase, Vector3 offset)
	{
		if(Input.touchCount > 0) phase = Input.GetTouch(0).phase;

		RaycastHit hit;
		if(Physics.Raycast(camera.ScreenPointToRay(pos + offset), out hit, float.MaxValue, layerMask))
		{
			pos = hit.point;
			return true;
		}
		return false;
	}
}
