using UnityEngine;

public interface IBasketAnim
{
    /// <summary>
    /// Moves the basket to pos; instant puts it there at once instead of sliding.
    /// </summary>
    void RunStartAnim(Vector3 pos, bool instant);
    void KillAnim();
}
