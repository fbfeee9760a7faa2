using UnityEngine;

/// <summary>
/// The star a hoop may carry.
/// </summary>
public class StarInGame : MonoBehaviour, IStarIngame
{
    [SerializeField]
    private bool isCollision;

    void OnEnable()
    {
        // A star taken from the pool has not been hit.
        isCollision = false;
    }

    // The ball entering the star's trigger takes it.
    void OnTriggerEnter2D(Collider2D other)
    {
        isCollision = true;
    }

    public bool IsCollision()
    {
        return isCollision;
    }
}
