/// <summary>
/// Contract for a drag-mode basket animation with two calls: Init and StopAnim.
/// </summary>
public interface IBasketAnimDragMode
{
    void Init();
    void StopAnim();
}
