/*
 * In-game UI controller that hands open, close and animation calls straight to its
 * EX2D_GUIController base and turns button presses into GameController calls. Pausing freezes
 * time, opens the pause menu and moves the game into the PAUSE state; the escape handler reuses
 * that path.
 */
using UnityEngine;

/// <summary>
/// ゲーム中のUI
/// </summary>
public class GameUI : EX2D_GUIController
{
	public override void Initialize( )
	{
	}

	public override void Open( string animationName )
	{
		base.Open( animationName );
	}

	public override void Close( string animationName )
	{
		base.Close( animationName );
	}

	protected override void PlayOpenAnimation( string animationName )
	{
		base.PlayOpenAnimation( animationName );
	}

	protected override void PlayCloseAnimation( string animationName )
	{
		base.PlayCloseAnimation( animationName );
	}

	public override void OnOpened( )
	{
		base.OnOpened( );
	}

	public override void OnClosed( )
	{
		base.OnClosed( );
	}

	public void GoMenu( )
	{
		GameController.GoMenuFlag = true;
	}

	public void PressPlayercLeft( )
	{
		GameController.GlobalPressPlayerLeft( );
	}

	public void PressPlayerRight( )
	{
		GameController.GlobalPressPlayerRight( );
	}

	public void PressPause( )
	{
		// Acts only while playing, so pressing pause again while already paused does nothing.
		if ( GameController.Instance.GetCurrentStateNo( ) == GameController.STATE.PLAYING )
		{
			Time.timeScale = 0.0f;
			
			App.UI.PauseMenu.Open( );
			GameController.Instance.ChangeState( GameController.STATE.PAUSE );
		}
	}
	
	public override void OnEscape()
	{
		PressPause();	
	}
}
