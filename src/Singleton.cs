using UnityEngine;

/// <summary>
/// The scene's one component of type T, registered when it wakes. GetInstance still returns it
/// while its object is inactive.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_Instance = null;

	protected void Awake()
	{
		s_Instance = this as T;
	}

	public static T GetInstance()
	{
		return s_Instance;
	}
}
