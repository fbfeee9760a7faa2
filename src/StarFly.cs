/*
 * A pooled star first pops up in scale, then shrinks back while flying to the in-game star
 * position. It then runs the callback and returns itself to the "StarFly" pool.
 */
using DG.Tweening;
using UnityEngine;

public class StarFly : MonoBehaviour
{
    private const string StarFlyPool = "StarFly";
    
    private void OnEnable()
    {
        // Each reuse from the pool starts at unit scale, whatever scale an earlier tween left
        // behind.
        transform.localScale = Vector3.one;
    }

    public void Fly(CallBack callback)
    {
        // The target is read once, so later moves of the target are not followed.
        var endPos = Main.instance.starInGamePos.position;
        transform.DOScale(new Vector3(1.4f, 1.4f, 0.0f), 0.15f).SetEase(Ease.OutQuad).OnComplete(delegate
        {
            transform.DOScale(1, 0.5f);
            transform.DOMove(endPos, 0.5f).SetEase(Ease.OutQuad).OnComplete(delegate
            {
                if (callback != null)
                {
                    callback();
                }
                // Skipped when the object is no longer active in the hierarchy.
                if(gameObject.activeInHierarchy)  ObjectPoolManager.instance._Pool[StarFlyPool].DeSpawn(gameObject);
            });
        });
    }
}
