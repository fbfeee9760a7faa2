/*
 * Switches the customize screen between the ball and theme panels with a 0.2 second horizontal
 * slide. The incoming panel is activated, snapped to an off-screen HUD point and slid to
 * HUD.pointEnd, while the outgoing one slides to its own side and is deactivated when that tween
 * completes. Each switch resets the new panel's scroll to the top and swaps the active and
 * inactive tab sprites.
 */
using DG.Tweening;
using Script;
using UnityEngine;
using UnityEngine.UI;

public class ManageTab : MonoBehaviour
{
	public GameObject tabBall;
	public GameObject tabTheme;
	public ScrollRect scrollRectTabBall;
	public ScrollRect scrollRectTabTheme;
	public Image imageTabBall;
	public Image imageTabTheme;
	public Sprite spriteTabActive;
	public Sprite spriteTabDeActive;
	public VerticalLayoutGroup verticalLayoutGroupBall;
	public VerticalLayoutGroup verticalLayoutGroupTheme;
	/// <summary>
	/// Starts at NONE so the first selection of either tab animates.
	/// </summary>
	private TAB tab = TAB.NONE;

	private void SwitchTab(TAB tab)
	{
		// Selecting the tab already shown does nothing, not even the click sound.
		if (this.tab != tab)
		{
			SoundManager.instance.Play_Button_Click();
			// Slides still running from the last switch stop here, so a late slide-out can't hide
			// the panel that comes back.
			tabBall.transform.DOKill();
			tabTheme.transform.DOKill();
			switch (tab)
			{
			case TAB.BALL:
				imageTabBall.sprite = spriteTabActive;
				imageTabTheme.sprite = spriteTabDeActive;
				scrollRectTabBall.verticalNormalizedPosition = 1f;
				tabBall.SetActive(true);
				// The zero-duration tween snaps the panel to its start point, so it always enters
				// from the left whatever its current position.
				tabBall.transform.DOMoveX(HUD.instance.pointStartLeft.position.x, 0f);
				tabBall.transform.DOMoveX(HUD.instance.pointEnd.position.x, 0.2f);
				tabTheme.transform.DOMoveX(HUD.instance.pointEnd.position.x, 0f);
				// Deactivation waits for OnComplete so the panel stays visible while sliding out.
				tabTheme.transform.DOMoveX(HUD.instance.pointStartRight.position.x, 0.2f).OnComplete(HideTabThemeComplete);
				break;
			case TAB.THEME:
				imageTabBall.sprite = spriteTabDeActive;
				imageTabTheme.sprite = spriteTabActive;
				scrollRectTabTheme.verticalNormalizedPosition = 1f;
				tabBall.transform.DOMoveX(HUD.instance.pointEnd.position.x, 0f);
				tabBall.transform.DOMoveX(HUD.instance.pointStartLeft.position.x, 0.2f).OnComplete(HideTabBallComplete);
				tabTheme.SetActive(true);
				tabTheme.transform.DOMoveX(HUD.instance.pointStartRight.position.x, 0f);
				tabTheme.transform.DOMoveX(HUD.instance.pointEnd.position.x, 0.2f);
				break;
			case TAB.NONE:
				break;
			default:
                break;
			}
			this.tab = tab;
			DEBUG.Log("ManageTab: Tab active = " + this.tab);
		}
	}

	public void SelectTabBall()
	{
		SwitchTab(TAB.BALL);
	}

	public void SelectTabTheme()
	{
		SwitchTab(TAB.THEME);
	}

	/// <summary>
	/// Resets both lists to the top without changing which tab is shown.
	/// </summary>
	public void RefeshTop()
	{
		scrollRectTabBall.verticalNormalizedPosition = 1f;
		scrollRectTabTheme.verticalNormalizedPosition = 1f;
	}

	private void HideTabThemeComplete()
	{
		tabTheme.SetActive(false);
	}

	private void HideTabBallComplete()
	{
		tabBall.SetActive(false);
	}

	private enum TAB
	{
		BALL = 0,
		THEME = 1,
		NONE = 2
	}
}
