using UnityEngine;

/// <summary>
/// Shows and hides a scene's windows. The Animate versions end in the same state as the plain
/// ones; this build has no tween for them.
/// </summary>
public class BaseSceneController : MonoBehaviour
{
	protected void ShowWindow(Transform window)
	{
		window.gameObject.SetActive(true);
	}

	protected void HideWindow(Transform window)
	{
		window.gameObject.SetActive(false);
	}

	protected void AnimateShowWindow(Transform window)
	{
		ShowWindow(window);
	}

	protected void AnimateHideWindow(Transform window)
	{
		HideWindow(window);
	}
}
