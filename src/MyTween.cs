using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shared button press animation.
/// </summary>
public static class MyTween
{
    /// <summary>
    /// Scales the object up a little, then back to its scale at the call, then runs callBack.
    /// </summary>
    public static void AninButtonClickScaleUpToDown(GameObject obj, CallBack callBack)
    {
        Vector3 originScale = obj.transform.localScale;
        obj.transform.DOScale(originScale * 1.1f, 0.1f).OnComplete(delegate
        {
            obj.transform.DOScale(originScale, 0.1f).OnComplete(delegate
            {
                if (callBack != null)
                {
                    callBack();
                }
            });
        });
    }
}
