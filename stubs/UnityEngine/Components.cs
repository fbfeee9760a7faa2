// Stand-in for UnityEngine's built-in components: assets (Sprite, AudioClip) are named placeholders, Animator keeps its state and
// sends host-given clip events, AudioSource records and prints what plays, ParticleSystem keeps particles, Rigidbody2D takes impulses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // No art here: a sprite is a blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    // No sound here: a clip is a placeholder with a name.
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Animator : Behaviour
    {
        [Serializable]
        public class ClipEvent
        {
            public string state;
            public float time;
            public string method;
        }

        public float speed = 1f;
        [SerializeField] List<ClipEvent> clipEvents = new List<ClipEvent>();
        string state;
        float stateTime;
        int plays;

        // HOST read: the state last played, null after Rebind.
        public string CurrentState => state;

        // HOST: an animation event of a state's clip, as the clip would carry it.
        public void AddEvent(string state, float time, string method) => clipEvents.Add(new ClipEvent { state = state, time = time, method = method });

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            plays++;
        }
        public void SetTrigger(string name) => Play(name);
        public void Rebind()
        {
            state = null;
            stateTime = 0;
            plays++;
        }

        internal override void Tick(float deltaTime)
        {
            if (state == null || speed == 0) return;
            float from = stateTime;
            stateTime += deltaTime * speed;
            int play = plays;
            foreach (var e in clipEvents.ToArray())
            {
                if (e.state != state || e.time < from || e.time >= stateTime) continue;
                gameObject.SendMessage(e.method);
                if (play != plays) break;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        // HOST read: the name of every clip played, in order.
        public readonly List<string> played = new List<string>();

        public bool isPlaying => playing;
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            string clipName = clip ? clip.name : "(none)";
            played.Add(clipName);
            Console.WriteLine("[Sound] " + clipName + " x" + volumeScale.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
        public void Play()
        {
            playing = true;
            string clipName = clip ? clip.name : "(none)";
            played.Add(clipName);
            Console.WriteLine("[Music] play " + clipName);
        }
        public void Stop()
        {
            if (playing) Console.WriteLine("[Music] stop");
            playing = false;
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get { return system.maxParticles; } }
        }

        [SerializeField] int maxParticles = 20;
        readonly List<Particle> particles = new List<Particle>();
        bool playing;

        public MainModule main => new MainModule { system = this };
        public bool isPlaying => playing;

        // A burst of maxParticles at the system's place.
        public void Play()
        {
            playing = true;
            particles.Clear();
            for (int i = 0; i < maxParticles; i++) particles.Add(new Particle { position = transform.position });
        }
        public void Stop()
        {
            playing = false;
            particles.Clear();
        }
        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            for (int i = 0; i < size; i++) particles.Add(buffer[i]);
        }
    }

    public enum ForceMode2D { Impulse }

    // No physics simulation: forces only change the velocity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
    }
}
