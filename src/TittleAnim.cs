/*
 * Plays a title's Spine animations on track 0. Awake builds the skeleton first, so the OnEnable
 * subscriptions find an animation state. A "next1" event inside the start animation tells Menu the
 * show is done, which can be before the start animation finishes. Completion of the start
 * animation switches to the loop, and completion of the end animation notifies Menu. Every entry
 * point returns quietly when the skeleton or its state is missing.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class TittleAnim : MonoBehaviour, IUIAnim
{
    private const string EventString = "next1";

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animStart;

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animLoop;

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animEnd;

    [SerializeField] private SkeletonGraphic anim;

    private void Awake()
    {
        // Creates the skeleton and AnimationState now, before OnEnable runs.
        anim.Initialize(false);
    }

    private void OnEnable()
    {
        // With no skeleton or state, no handlers attach, so Menu is never notified.
        if (anim == null) return;
        if (anim.AnimationState == null) return;
        anim.AnimationState.Event += OnAnimationEvent;
        anim.AnimationState.Complete += OnAnimationCompleted;
    }

    private void OnDisable()
    {
        if (anim == null) return;
        if (anim.AnimationState == null) return;
        anim.AnimationState.Event -= OnAnimationEvent;
        anim.AnimationState.Complete -= OnAnimationCompleted;
    }

    public void RunShowAnim()
    {
        if (anim == null) return;
        if (anim.AnimationState == null) return;
        anim.AnimationState.SetAnimation(0, animStart, false);
    }

    public void RunEndAnim()
    {
        if (anim == null) return;
        if (anim.AnimationState == null) return;
        anim.AnimationState.SetAnimation(0, animEnd, false);
    }

    // Function will call when specify event
    private void OnAnimationEvent(TrackEntry trackEntry, Spine.Event e)
    {
        // Any other event name is ignored.
        if (e.Data.Name.Equals(EventString))
        {
            Menu.instance.OnTittleAnimShowCompleted();
        }
    }

    // Function will call after an anim completed
    private void OnAnimationCompleted(TrackEntry entry)
    {
        // The two checks are independent, and repeated completions of the looping animation match
        // neither.
        if (entry.ToString().Equals(animEnd))
        {
            Menu.instance.OnTittleEndAnimCompleted();
        }

        if (entry.ToString().Equals(animStart))
        {
            // The loop replaces the finished start entry on track 0 and repeats until RunEndAnim
            // sets the end animation.
            anim.AnimationState.SetAnimation(0, animLoop, true);
        }
    }
}
