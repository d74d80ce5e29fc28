/*
 * At start, wires the sibling EX2D_Button to call GoMenu on the object found at "Game/GameUI".
 * Clicks and application pause both pause the GAME_00 background music.
 */
using UnityEngine;

/// <summary>
/// ゲーム中ポーズボタン
/// </summary>
public class PauseButton : MonoBehaviour {
	void Start()
	{
		var gameUI = GameObject.Find( "Game/GameUI" );

		var button = this.gameObject.GetComponent<EX2D_Button>( );
		if( button != null )
		{
			// If that path does not exist, Find returns null and the callback target becomes null.
			button.CallBackClass = gameUI;
			button.MethodToInvoke = "GoMenu";
		}
	}

	public void OnPauseButton( )
	{
		// ボタンを押した時に鳴動する音があれば
		App.Sound.PauseBGM( "GAME_00", true, SoundManager.SOUND_KIND.BGM_00 );
	}
	
	void OnDestroy( )
	{
	}

		
	// ポーズ ポップアップ画面時対応
	void OnApplicationPause( )
	{
		App.Sound.PauseBGM( "GAME_00", true, SoundManager.SOUND_KIND.BGM_00 );
	}

	void OnClick( ) {
		OnPauseButton();
	}

}
