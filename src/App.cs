using UnityEngine;

/// <summary>
/// The scene's managers, registered when the App object wakes; the sound and UI managers sit on
/// the same object.
/// </summary>
public class App : MonoBehaviour
{
	public static SoundManager	Sound = null;
	public static UIManager		UI = null;

	private void Awake()
	{
		Sound	= GetComponent<SoundManager>();
		UI		= GetComponent<UIManager>();
	}
}
