/*
 * Plays the bottom banner's Show, ShowOff and End states directly on its Animator, and passes the
 * Show animation event to Menu.instance so the menu can react at that frame.
 */
using UnityEngine;

public class BottomBanner : MonoBehaviour
{
    private const string AnimShow = "Show";
    private const string AnimShowOff = "ShowOff";
    private const string AnimEnd = "End";
    [SerializeField] private Animator anim;

    #region Interface
    public void RunShowAnim()
    {
        anim.Play(AnimShow);
    }

    public void RunEndAnim()
    {
        anim.Play(AnimEnd);
    }

    public void RunShowOffAnim()
    {
        anim.Play(AnimShowOff);
    }
    #endregion

    public void ShowAnimEvent()
    {
        Menu.instance.OnBottomBannerAnimShowEvent();
    }
}
