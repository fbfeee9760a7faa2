using UnityEngine;

public class DefaultBall : Ball
{
    /// <summary>
    /// Puts the ball back to its start: at rest and counting as perfect.
    /// </summary>
    public override void OnStartGame()
    {
        thisRigidbody.velocity = Vector2.zero;
        thisRigidbody.angularVelocity = 0f;
        isPerfect = true;
    }
}
