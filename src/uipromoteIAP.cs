/*
 * Fades a popup's CanvasGroup in on start and out on close. After a fade-out it clears the popup
 * as the active one, removes the overlay and destroys the popup. Both directions share one
 * coroutine, and the sign of its time picks the direction.
 */
using UnityEngine;
using System.Collections;

public class uipromoteIAP : MonoBehaviour
{
	public float fadeDelay = 0;
	public float fadeTime = 0.5f;

	void Start()
	{
		GetComponent<CanvasGroup>().alpha = 0;
		FadeIn();
	}

	public void close()
	{
		FadeOut();
	}

	public void FadeIn()
	{
		FadeIn(fadeTime);
	}

	public void FadeOut()
	{
		FadeOut(fadeTime);
	}

	public void FadeIn(float newFadeTime)
	{
		// Stopping first keeps an opposite fade from fighting over alpha.
		StopAllCoroutines();
		StartCoroutine("FadeSequence", newFadeTime);
	}

	public void FadeOut(float newFadeTime)
	{
		StopAllCoroutines();
		StartCoroutine("FadeSequence", -newFadeTime);
	}

	IEnumerator FadeSequence(float signedFadeTime)
	{
		bool fadingOut = signedFadeTime < 0f;
		// A negative time gives a negative speed; 0.5 s gives ±2 alpha per second.
		float fadeSpeed = 1f / signedFadeTime;
		while ((GetComponent<CanvasGroup>().alpha > 0f && fadingOut) || (GetComponent<CanvasGroup>().alpha < 1f && !fadingOut))
		{
			GetComponent<CanvasGroup>().alpha += Time.deltaTime * fadeSpeed;
			yield return null;
		}
		if (fadingOut)
		{
			// set back cur popup
			if (gameObject == GameUI.uiPopupActive)
			{
				GameUI.uiPopupActive = null;
			}
			GameUI.removeOverlay();
			Destroy(gameObject);
			
			if(GameUI.state == GameUI.ST_SELECT)
				GameUI.setState(GameUI.ST_SELECT);
		}
	}
}
