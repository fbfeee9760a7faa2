/*
 * Drives a Spine UI skeleton through start, loop and end animations on track 0. It listens for
 * completions only while enabled. When the start animation finishes, it switches to the looping
 * animation and tells Menu.instance the show is done.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class MenuBtnAnim : MonoBehaviour, IUIAnim
{
    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animStart;

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animLoop;

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animEnd;

    [SerializeField] private SkeletonGraphic anim;

    private void OnEnable()
    {
        // The handler is attached on each enable and detached on disable, so completions while
        // disabled are never seen.
        anim.AnimationState.Complete += OnAnimationComplete;
    }
    private void OnDisable()
    {
        if (anim == null || anim.AnimationState == null) return;
        anim.AnimationState.Complete -= OnAnimationComplete;
    }
    public void RunShowAnim()
    {
        anim.AnimationState.SetAnimation(0, animStart, false);
    }

    public void RunEndAnim()
    {
        anim.AnimationState.SetAnimation(0, animEnd, false);
    }

    // Function will call after start anim completed
    private void OnAnimationComplete(TrackEntry trackEntry)
    {
        // The entry's string form is its animation name, so completions of the end or looping
        // animation fall through.
        if (trackEntry.ToString() == animStart)
        {
            anim.AnimationState.SetAnimation(0, animLoop, true);
            Menu.instance.OnTittleAnimShowCompleted();
        }
    }
}
