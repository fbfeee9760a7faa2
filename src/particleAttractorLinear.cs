using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class particleAttractorLinear : MonoBehaviour
{

    ParticleSystem ps;
    ParticleSystem.Particle[] m_Particles;

    public Transform target;
    public float speed = 5f;
    int numParticlesAlive;
    // Use this for initialization
    void Start()
    {
        if(Main.instance.GameState == GameState.GAMEPLAY)
        target = GetComponentInParent<BallUIAnim>().transform;
        if (target == null)
            target = GetComponentInParent<Ball>().transform;
        ps = GetComponent<ParticleSystem>();
        if (!GetComponent<Transform>())
            GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            // The buffer is sized to maxParticles each frame so GetParticles can return every live
            // particle.
            m_Particles = new ParticleSystem.Particle[ps.main.maxParticles];
            numParticlesAlive = ps.GetParticles(m_Particles);

            // calculate distance to move; at most 1, so a long frame stops on the target instead of
            // overshooting it (speed 5 at deltaTime 0.25)
            float step = Mathf.Min(speed * Time.deltaTime, 1f);
            for (int i = 0; i < numParticlesAlive; i++)
            {
                m_Particles[i].position = Vector3.LerpUnclamped(m_Particles[i].position, target.position, step);
            }
            ps.SetParticles(m_Particles, numParticlesAlive);
        }
    }
}
