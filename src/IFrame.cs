/*
 * Base screen that toggles its GameObject and reports show, dismiss, pause and resume to an
 * optional Listener. Showing and resuming report after a 0.5 second coroutine wait, while
 * dismissing and pausing report immediately, with or without animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class IFrame : MonoBehaviour
{
	public virtual void Show(object data, bool animated)
	{
		gameObject.SetActive(true);

		if (animated)
		{
			// If the object is deactivated during the 0.5 second wait, Unity stops the coroutine
			// and OnShown is never sent.
			StartCoroutine(AnimateShow(0.5f, () => {
				if (Listener != null)
				{
					Listener.OnShown(this);
				}
			}));
		}
		else if (Listener != null)
		{
			Listener.OnShown(this);
		}
	}

	public virtual void Dismiss(bool animated)
	{
		if (animated)
		{
			StartCoroutine(AnimateDismiss(0f, () => {
				if (Listener != null)
				{
					Listener.OnDismissed(this);
				}
			}));
		}
		else
		{
			gameObject.SetActive(false);

			if (Listener != null)
			{
				Listener.OnDismissed(this);
			}
		}
	}

	public virtual void Pause(bool animated)
	{
		if (animated)
		{
			StartCoroutine(AnimateDismiss(0f, () => {
				if (Listener != null)
				{
					Listener.OnPaused(this);
				}
			}));
		}
		else
		{
			gameObject.SetActive(false);
			if (Listener != null)
			{
				Listener.OnPaused(this);
			}
		}
	}

	public virtual void Resume(bool animated)
	{
		// An already active frame is left alone and no OnResumed is sent.
		if (gameObject.activeSelf)
		{
			return;
		}
		gameObject.SetActive(true);

		if (animated)
		{
			StartCoroutine(AnimateShow(0.5f, () => {
				if (Listener != null)
				{
					Listener.OnResumed(this);
				}
			}));
		}
		else if (Listener != null)
		{
			Listener.OnResumed(this);
		}
	}

	public IFrameListener Listener { get; set; }

	private IEnumerator AnimateShow(float duration, UnityAction listener)
	{
		yield return new WaitForSeconds(duration);
		if (listener != null)
		{
			listener.Invoke();
		}
	}

	private IEnumerator AnimateDismiss(float duration, UnityAction listener)
	{
		// The listener runs before the object is deactivated, and both happen inside the
		// StartCoroutine call because nothing yields first.
		if (listener != null)
        {
			listener.Invoke();
		}
		gameObject.SetActive(false);
		yield return null;
	}
}
