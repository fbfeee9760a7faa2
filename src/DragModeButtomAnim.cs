/*
 * Runs a button animation that mixes a Unity Animator with a Spine SkeletonGraphic. RunShowAnim
 * shows the best-score object and plays Show. The Animator's completion event calls
 * OnAnimShowCompleted, which starts both the Animator loop and the Spine loop. RunEndAnim hides
 * the best score and plays the Spine end animation, and its completion is reported to
 * Menu.instance.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class DragModeButtomAnim : MonoBehaviour
{
    private const string AnimShow = "Show";
    private const string AnimLoop = "Loop";
    [SpineAnimation]
    [SerializeField] private string animLoop;
    [SpineAnimation]
    [SerializeField] private string animEnd;
    [SerializeField] private SkeletonGraphic animSpine;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject bestScore;

    private void Awake()
    {
        // The skeleton is initialised in Awake so that AnimationState exists by the time Start
        // subscribes to it.
        animSpine.Initialize(false);
    }

    private void Start()
    {
        animSpine.AnimationState.Complete += OnAnimationCompleted;
    }

    private void OnDestroy()
    {
        animSpine.AnimationState.Complete -= OnAnimationCompleted;
    }

    private void OnAnimationCompleted(Spine.TrackEntry entry) {
        if(entry.ToString().Equals(animEnd))
        {
            Menu.instance.OnDragModeEndAnimCompleted();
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
        anim.Rebind();
    }

    public void OnAnimShowCompleted()
    {
        anim.Play(AnimLoop);
        animSpine.AnimationState.SetAnimation(0, animLoop, true);
    }

    public void OnAnimEvent()
    {
        Menu.instance.OnDragModeBtnAnimShowEvent();
    }
}
