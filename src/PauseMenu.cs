using UnityEngine;

/// <summary>
/// The pause menu: resume, retry or back to the title. The back key resumes.
/// </summary>
public class PauseMenu : EX2D_GUIController
{
	public void OnResume()
	{
		App.Sound.PauseBGM("GAME_00", false, SoundManager.SOUND_KIND.BGM_00);
		GameControllerBase.BaseInstance.RequestClosePauseMenu();
	}

	public void OnRetry()
	{
		Close();
		GameControllerBase.BaseInstance.RequestRetry();
	}

	public void OnTitle()
	{
		Close();
		GameControllerBase.BaseInstance.RequestTitle();
	}

	public override void OnEscape()
	{
		OnResume();
	}
}
