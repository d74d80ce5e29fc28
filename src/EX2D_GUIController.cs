using UnityEngine;

/// <summary>
/// Base of the UI views: open shows the view's object and plays its open animation, close the
/// reverse.
/// </summary>
public class EX2D_GUIController : MonoBehaviour
{
	public string OpenAnimationName = "Open";
	public string CloseAnimationName = "Close";

	private void Awake()
	{
		Initialize();
	}

	public virtual void Initialize()
	{
	}

	public void Open()
	{
		Open(OpenAnimationName);
	}

	public void Close()
	{
		Close(CloseAnimationName);
	}

	public virtual void Open(string animationName)
	{
		gameObject.SetActive(true);
		PlayOpenAnimation(animationName);
		OnOpened();
	}

	public virtual void Close(string animationName)
	{
		PlayCloseAnimation(animationName);
		gameObject.SetActive(false);
		OnClosed();
	}

	protected virtual void PlayOpenAnimation(string animationName)
	{
		if(animation != null) animation.Play(animationName);
	}

	protected virtual void PlayCloseAnimation(string animationName)
	{
		if(animation != null) animation.Play(animationName);
	}

	public virtual void OnOpened()
	{
	}

	public virtual void OnClosed()
	{
	}

	/// <summary>
	/// The back key, when this is the topmost open controller.
	/// </summary>
	public virtual void OnEscape()
	{
	}
}
