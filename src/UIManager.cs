using UnityEngine;

/// <summary>
/// The UI controllers and the game's texts. The back key goes to the topmost open controller only.
/// </summary>
public class UIManager : MonoBehaviour
{
	public GameUI				GameUI;
	public PauseMenu			PauseMenu;
	public ResultView			Result;
	public EX2D_GUIController	Title;

	public string GetGameMessage(Message.Game_msg msg)
	{
		return Message.GameTexts[(int)msg];
	}

	public string GetCommonMessage(Message.Common_msg msg)
	{
		return Message.CommonTexts[(int)msg];
	}

	private void Update()
	{
		if(!Input.GetKeyDown(KeyCode.Escape)) return;

		// Topmost first: the pause menu, then the result or title view, then the game UI.
		EX2D_GUIController[] order = { PauseMenu, Result, Title, GameUI };
		foreach(EX2D_GUIController controller in order)
		{
			if(controller.gameObject.activeSelf)
			{
				controller.OnEscape();
				return;
			}
		}
	}
}
