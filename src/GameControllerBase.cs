/*
 * Turns button presses into scene changes, shares and ranking calls, and leaves the game's side to
 * virtual hooks that a subclass overrides. A fade request starts a coroutine that waits FadeTime,
 * runs the fade-out hook, waits FadeTime again and then runs the fade-in hook if one was given. A
 * sharing request first calls a hook that must fill the matching message field, then passes that
 * field to Native.Share or calls Facebook.Post. The base hooks do nothing, except the ranking
 * ones, which send 0 and show each score as a plain number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base of the scene controller. Its public requests are the buttons' targets; each runs its
/// fades and calls the hooks that the game fills. A fade is a wait on scaled time.
/// </summary>
public class GameControllerBase : MonoBehaviour
{
	public static GameControllerBase BaseInstance = null;

	/// <summary>
	/// Each fade request waits this long twice, so at 0.5 a game start takes 1 s before its fade-in
	/// hook; the waits are on scaled time, so they do not advance while the time scale is 0.
	/// </summary>
	public float FadeTime = 0.5f;

	/// <summary>
	/// These start empty and only the hooks set them, so a hook left as in the base passes empty
	/// text to the share.
	/// </summary>
	protected string m_TwitterMessage = "";
	protected string m_LineMessage = "";
	protected string m_GooglePlusMessage = "";

	public string RankingHighScore = "";

	/// <summary>
	/// Game start: fade out, OnCompleteGameStartFadeOut, fade in, OnCompleteGameStartFadeIn.
	/// </summary>
	public void RequestGameStart()
	{
		StartCoroutine(Fade(OnCompleteGameStartFadeOut, OnCompleteGameStartFadeIn));
	}

	public void RequestRetry()
	{
		// The retry hook runs at once, before the first wait; retry and title have no fade-in
		// step.
		OnRequestRetryFadeStart();
		StartCoroutine(Fade(OnCompleteRetryFadeOut, null));
	}

	public void RequestTitle()
	{
		OnRequestTitleFadeStart();
		StartCoroutine(Fade(OnCompleteTitleFadeOut, null));
	}

	/// <summary>
	/// onFadeOut must not be null; onFadeIn may be null, and is then skipped.
	/// </summary>
	private IEnumerator Fade(System.Action onFadeOut, System.Action onFadeIn)
	{
		yield return new WaitForSeconds(FadeTime);
		onFadeOut();
		yield return new WaitForSeconds(FadeTime);
		if(onFadeIn != null) onFadeIn();
	}

	public void RequestClosePauseMenu()
	{
		// The menu closes before the hook runs.
		App.UI.PauseMenu.Close();
		OnRequestClosePauseMenu();
	}

	#region Sharing, from the title and from the result
	public void RequestTwitter()
	{
		OnRequestCreateTwitterMessage();
		// The hook has to run first, because Share reads m_TwitterMessage at the moment of the
		// call; title and result requests fill the same field.
		Native.Share("Twitter", m_TwitterMessage);
	}

	public void RequestResultTwitter()
	{
		OnRequestCreateResultTwitterMessage();
		Native.Share("Twitter", m_TwitterMessage);
	}

	public void RequestLine()
	{
		OnRequestCreateLineMessage();
		Native.Share("LINE", m_LineMessage);
	}

	public void RequestResultLine()
	{
		OnRequestCreateResultLineMessage();
		Native.Share("LINE", m_LineMessage);
	}

	public void RequestGooglePlus()
	{
		OnRequestCreateGooglePlusMessage();
		Native.Share("Google+", m_GooglePlusMessage);
	}

	public void RequestResultGooglePlus()
	{
		OnRequestCreateResultGooglePlusMessage();
		Native.Share("Google+", m_GooglePlusMessage);
	}

	public void RequestFacebook()
	{
		OnRequestCreateFacebookInfo();
		Facebook.Post();
	}

	public void RequestResultFacebook()
	{
		OnRequestCreateResultFacebookInfo();
		Facebook.Post();
	}
	#endregion

	/// <summary>
	/// Sends my score to the leaderboard, then shows the board's scores and my high score.
	/// </summary>
	public void RequestRanking()
	{
		// The score sent is whatever the encode hook returns; the base hook sends 0.
		Native.SendScore(OnRequestEncordRankingSendData());

		List<string> lines = new List<string>();
		foreach(int score in Native.GetScores())
		{
			// Each board score goes through the decode hook; the base hook prints it as it is, so
			// 1234 becomes "1234".
			lines.Add(OnRequestDecordRankingRecieveData(score));
		}
		// The high-score hook runs after the list is built and before ShowRanking reads
		// RankingHighScore.
		OnRequestCreateMyHighScore();

		Native.ShowRanking(lines.ToArray(), RankingHighScore);
	}

	protected virtual void OnCompleteGameStartFadeOut() { }
	protected virtual void OnCompleteGameStartFadeIn() { }
	protected virtual void OnRequestRetryFadeStart() { }
	protected virtual void OnCompleteRetryFadeOut() { }
	protected virtual void OnRequestTitleFadeStart() { }
	protected virtual void OnCompleteTitleFadeOut() { }
	protected virtual void OnRequestClosePauseMenu() { }

	protected virtual void OnRequestCreateTwitterMessage() { }
	protected virtual void OnRequestCreateResultTwitterMessage() { }
	protected virtual void OnRequestCreateLineMessage() { }
	protected virtual void OnRequestCreateResultLineMessage() { }
	protected virtual void OnRequestCreateGooglePlusMessage() { }
	protected virtual void OnRequestCreateResultGooglePlusMessage() { }
	protected virtual void OnRequestCreateFacebookInfo() { }
	protected virtual void OnRequestCreateResultFacebookInfo() { }

	protected virtual int OnRequestEncordRankingSendData() { return 0; }
	protected virtual string OnRequestDecordRankingRecieveData(int data) { return data.ToString(); }
	protected virtual void OnRequestCreateMyHighScore() { }
}
