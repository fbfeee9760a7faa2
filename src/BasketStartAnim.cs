using DG.Tweening;
using UnityEngine;

/// <summary>
/// Crazy-hoop basket: slides in from where it was spawned to its place.
/// </summary>
public class BasketStartAnim : MonoBehaviour, IBasketAnim
{
    [SerializeField]
    private float duration = 0.3f;
    private Tween tween;

    public void RunStartAnim(Vector3 pos, bool instant)
    {
        tween = transform.DOMove(pos, instant ? 0f : duration);
    }

    public void KillAnim()
    {
        tween.Kill();
    }
}
