// Stand-in for spine-unity (namespace Spine.Unity): SkeletonGraphic drives its AnimationState in the frame loop; the host gives the animations.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : Attribute
    {
    }

    // The part of a skeleton data asset the runtime needs; serialized so Instantiate copies it.
    [Serializable]
    internal class SpineAnimationDefinition
    {
        public string name;
        public float duration;
        public List<SpineEventDefinition> events = new List<SpineEventDefinition>();
    }

    [Serializable]
    internal class SpineEventDefinition
    {
        public float time;
        public string name;
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        [SerializeField] private List<SpineAnimationDefinition> animations = new List<SpineAnimationDefinition>();

        private Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (state == null) Initialize(false);
                return state;
            }
        }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new Spine.AnimationState(BuildLibrary());
        }

        // HOST: gives an animation its length in seconds (an undefined one lasts 0).
        public void DefineAnimation(string name, float duration)
        {
            Find(name).duration = duration;
            if (state != null) state.Redefine(BuildLibrary());
        }

        // HOST: keys an event named eventName at that time of the animation.
        public void DefineEvent(string animation, float time, string eventName)
        {
            Find(animation).events.Add(new SpineEventDefinition { time = time, name = eventName });
            if (state != null) state.Redefine(BuildLibrary());
        }

        private SpineAnimationDefinition Find(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            SpineAnimationDefinition def = animations.Find(a => a.name == name);
            if (def == null)
            {
                def = new SpineAnimationDefinition { name = name };
                animations.Add(def);
            }
            return def;
        }

        private AnimationLibrary BuildLibrary()
        {
            AnimationLibrary library = new AnimationLibrary();
            foreach (SpineAnimationDefinition a in animations)
            {
                library.durations[a.name] = a.duration;
                library.events[a.name] = a.events.OrderBy(e => e.time).Select(e => new Spine.Event(e.time, new EventData(e.name))).ToList();
            }
            return library;
        }

        private void Update()
        {
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
