/// <summary>
/// Show and end animations; Menu runs both on its title object.
/// </summary>
public interface IUIAnim
{
    void RunShowAnim();
    void RunEndAnim();
}
