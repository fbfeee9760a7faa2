/*
 * Base spawner with empty virtual hooks for starting, resetting and continuing a game and for
 * spawning baskets and balls; subclasses override the hooks their mode needs and set spawnKind to
 * a side.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [HideInInspector]
    public SpawnKind spawnKind;
    
    public enum SpawnKind
    {
        Left,
        Right
    }

    public virtual void OnStartGame()
    {

    }

    public virtual void OnResetGame()
    {

    }

    public virtual void SpawnBasket()
    {

    }

    public virtual void SpawnBall()
    {

    }

    public virtual void TriggerWithBasket()
    {

    }

    public virtual void TriggerWithBasket(Vector3 spawnBallPos)
    {

    }

    public virtual void OnContinueGame()
    {

    }
    
    public virtual Transform BasketNoBall()
    {
        return null;
    }

    public virtual void DespawnBasketAndBall()
    {

    }

}
