/// <summary>
/// Contract for a component that runs an animation for a given string.
/// </summary>
public interface ITextAnim
{
    void RunAnim(string text);
}
