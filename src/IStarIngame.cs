/// <summary>
/// StarInGame implements it: true once something entered its trigger since last enabled.
/// </summary>
public interface IStarIngame
{
    bool IsCollision();
}
