/*
 * Pairs an Animator with a Spine skeleton for a button. Showing turns on the best score and plays
 * the Animator "Show" state. OnAnimShowCompleted starts both loops. Ending hides the best score,
 * plays the Spine end animation and resets the Animator. The Menu is notified when that Spine end
 * animation completes.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class TapModeButtomAnim : MonoBehaviour
{
    private const string AnimShow = "Show";
    private const string AnimLoop = "Loop";

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animLoop;

    [Spine.Unity.SpineAnimation] [SerializeField]
    private string animEnd;

    [SerializeField] private SkeletonGraphic animSpine;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject bestScore;

    private void Start()
    {
        // Subscribed from Start until OnDestroy, so it also listens while the object is disabled.
        animSpine.AnimationState.Complete += OnAnimationCompleted;
    }

    private void OnDestroy()
    {
        animSpine.AnimationState.Complete -= OnAnimationCompleted;
    }

    private void OnAnimationCompleted(TrackEntry entry)
    {
        // Only the end animation is reported, and looping completions compare unequal.
        if (entry.ToString().Equals(animEnd))
        {
            Menu.instance.OnTapModeEndAnimCompleted();
        }
    }

    public void RunShowAnim()
    {
        bestScore.SetActive(true);
        anim.Play(AnimShow);
    }

    public void RunLoopAnim()
    {
        anim.Play(AnimLoop);
    }

    public void RunEndAnim()
    {
        bestScore.SetActive(false);
        animSpine.AnimationState.SetAnimation(0, animEnd, false);
        // Rebind returns the Animator to its default state, so the next Show starts from the
        // beginning.
        anim.Rebind();
    }

    public void OnAnimShowCompleted()
    {
        anim.Play(AnimLoop);
        // The Animator and Spine loops start in the same call, so they stay paired.
        animSpine.AnimationState.SetAnimation(0, animLoop, true);
    }
}
