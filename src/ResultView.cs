using UnityEngine;

/// <summary>
/// The result: score, class and best score in its labels.
/// </summary>
public class ResultView : EX2D_GUIController
{
	public exSpriteFont	ScoreLabel;
	public exSpriteFont	ClassLabel;
	public exSpriteFont	BestLabel;

	public override void OnOpened()
	{
		int score = GameController.GetScore();
		ScoreLabel.text	= score.ToString("D3");
		ClassLabel.text	= GameController.Instance.GetClassList(score);
		BestLabel.text	= CustomSaveData.save_field.highScore.ToString("D3");
	}
}
