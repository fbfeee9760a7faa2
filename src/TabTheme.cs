/*
 * Plays the press animation on a tapped theme, nothing more.
 */
using UnityEngine;

public class TabTheme : MonoBehaviour
{
	public void ClickTheme(GameObject gameObject)
	{
		MyTween.AninButtonClickScaleUpToDown(gameObject, null);
	}
}
