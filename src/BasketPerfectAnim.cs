using Spine.Unity;
using UnityEngine;

/// <summary>
/// The hoop's "perfect" effect: one Spine animation for a perfect shot, another for a combo.
/// </summary>
public class BasketPerfectAnim : MonoBehaviour
{
    [SpineAnimation]
    [SerializeField]
    private string animPerfect;
    [SpineAnimation]
    [SerializeField]
    private string animCombo;
    [SerializeField]
    private SkeletonGraphic anim;

    public void ClearTrack()
    {
        anim.AnimationState.ClearTrack(0);
    }

    public void PlayAnim(bool combo)
    {
        anim.AnimationState.SetAnimation(0, combo ? animCombo : animPerfect, false);
    }
}
