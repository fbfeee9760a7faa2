/// <summary>
/// Told when an IFrame is shown, dismissed, paused or resumed.
/// </summary>
public interface IFrameListener
{
    void OnShown(IFrame frame);
    void OnDismissed(IFrame frame);
    void OnPaused(IFrame frame);
    void OnResumed(IFrame frame);
}
