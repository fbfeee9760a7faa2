/*
 * Popup that fades its image in, plays a one-shot Spine animation, then runs the caller's callback
 * and dismisses itself. ShowSecondChance subscribes the completion handler and Dismiss
 * unsubscribes it, so each show needs a matching dismiss.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Spine;

public class SecondChangePopUp : IFrame
{
    private const string LoopAnimId = "LoopAnim";
    [SerializeField] private SkeletonGraphic anim;
    [SerializeField][SpineAnimation] private string startAnim;
    [SerializeField] private Image image;

    private CallBack callback;
    public void ShowSecondChance(object data, bool animated, CallBack callback)
    {
        Show(data, animated);
        this.callback = callback;
        anim.AnimationState.Complete += OnCompletedAnim;
        RunAnimShow();
    }

    public override void Dismiss(bool animated)
    {
        anim.AnimationState.Complete -= OnCompletedAnim;
        base.Dismiss(animated);
    }

    private void RunAnimShow()
    {
        var color = image.color;
        color.a = 0;
        image.color = color;
        color.a = 1;
        image.DOColor(color, 0.5f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // Starts startAnim only when track 0 is empty; ClearTrack in OnCompletedAnim empties
            // it, so the next show plays it again.
            if (anim.AnimationState.GetCurrent(0) == null)
            {
                anim.AnimationState.SetAnimation(0, startAnim, false);
            }
        });
    }

    private void OnCompletedAnim(TrackEntry entry)
    {
        // Compares the finished entry's string form with startAnim, so other completions are
        // ignored.
        if (entry.ToString().Equals(startAnim))
        {
            if (callback != null)
            {
                callback();
            }
            anim.AnimationState.ClearTrack(0);
            Dismiss(true);
        }
    }
}
