/*
 * Holds every registered Pool in a dictionary keyed by the pool's GameObject name, reached through
 * a static instance set in Awake, and deactivates whole pools by name. Awake runs before any Start
 * in a loaded scene, so pools that register from their own Start find the instance already set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager instance;
    public Dictionary<string, Pool> _Pool = new Dictionary<string, Pool>();

    const string ball_pool = "Ball";
    const string star_pool = "Star";
    const string Particle_Pool = "BallParticle";
    const string Glow_Pool = "BallGlow";


    private void Awake()
    {
        instance = this;
    }

    public void AddNewPool(Pool pool)
    {
        if (!_Pool.ContainsValue(pool))
        {
            _Pool.Add(pool.name, pool);
        }
    }

    /// <summary>
    /// Returns every object in all pools to its pool, except the objects in the "BallParticle",
    /// "BallGlow" and "Star" pools.
    /// </summary>
    public void DeSpawnAllButIgnoreParticleAndStar()
    {
        foreach (string key in _Pool.Keys)
        {
            if (!key.Equals(Particle_Pool) && !key.Equals(Glow_Pool) && !key.Equals(star_pool))
            {
                _Pool[key].DeActiveAll();
            }
        }
    }

    public void DeSpawnBall()
    {
        foreach (string key in _Pool.Keys)
        {
            if (key.Equals(ball_pool))
            {
                _Pool[key].DeActiveAll();
            }

        }
    }

    public void DeSpawnStar()
    {
        foreach (string key in _Pool.Keys)
        {
            if (key.Equals(star_pool))
            {
                _Pool[key].DeActiveAll();
            }
        }
    }
}
