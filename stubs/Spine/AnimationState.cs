// Stand-in for the Spine runtime (namespace Spine): tracks of named animations with host-given durations and events, no skeleton.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class EventData
    {
        internal EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString() { return Name; }
    }

    public class Event
    {
        internal readonly float time;

        internal Event(float time, EventData data)
        {
            this.time = time;
            Data = data;
        }

        public EventData Data { get; private set; }

        public override string ToString() { return Data.Name; }
    }

    public class TrackEntry
    {
        internal readonly int trackIndex;
        internal readonly string animationName;
        internal readonly bool loop;
        internal readonly float animationEnd;
        internal float trackTime;
        internal bool updated;
        internal bool completed;

        internal TrackEntry(int trackIndex, string animationName, bool loop, float duration)
        {
            this.trackIndex = trackIndex;
            this.animationName = animationName;
            this.loop = loop;
            animationEnd = duration;
        }

        public override string ToString() { return animationName; }
    }

    // What a skeleton data asset would hold: each animation's duration and its keyed events.
    internal class AnimationLibrary
    {
        public readonly Dictionary<string, float> durations = new Dictionary<string, float>();
        public readonly Dictionary<string, List<Event>> events = new Dictionary<string, List<Event>>();

        public float Duration(string name)
        {
            float d;
            return durations.TryGetValue(name, out d) ? d : 0f;
        }

        public List<Event> Events(string name)
        {
            List<Event> list;
            return events.TryGetValue(name, out list) ? list : null;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        private AnimationLibrary library;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(AnimationLibrary library)
        {
            this.library = library;
        }

        internal void Redefine(AnimationLibrary library)
        {
            this.library = library;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
            while (tracks.Count <= trackIndex) tracks.Add(null);
            // A name that was never defined gets a duration of 0 here rather than an error; the
            // real runtime throws ArgumentException for an animation the skeleton data lacks.
            TrackEntry entry = new TrackEntry(trackIndex, animationName, loop, library.Duration(animationName));
            // The old entry is replaced at once, with no mixing and no start, interrupt or end
            // events, all of which the real runtime has.
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex >= 0 && trackIndex < tracks.Count) tracks[trackIndex] = null;
        }

        /// <summary>
        /// Events and completions fire here during Update; the real runtime fires them when the
        /// state is applied to a skeleton.
        /// </summary>
        public void Update(float delta)
        {
            // Entries a handler sets during this update start at the next one.
            foreach (TrackEntry entry in tracks.ToArray())
            {
                if (entry != null && IsCurrent(entry)) UpdateEntry(entry, delta);
            }
        }

        private bool IsCurrent(TrackEntry entry)
        {
            return entry.trackIndex < tracks.Count && tracks[entry.trackIndex] == entry;
        }

        // Fires the events and completions the entry passes in (from, to]; stops as soon as a
        // handler replaces or clears the entry's track.
        private void UpdateEntry(TrackEntry entry, float delta)
        {
            float from = entry.updated ? entry.trackTime : -1f;
            float to = entry.trackTime + Math.Max(0f, delta);
            entry.updated = true;
            entry.trackTime = to;
            float d = entry.animationEnd;
            List<Event> events = library.Events(entry.animationName);

            if (!entry.loop)
            {
                if (entry.completed) return;
                if (!FireEvents(entry, events, 0f, from, Math.Min(to, d))) return;
                if (to >= d)
                {
                    entry.completed = true;
                    FireComplete(entry);
                }
                return;
            }

            if (d <= 0f)
            {
                if (!FireEvents(entry, events, 0f, from, 0f)) return;
                FireComplete(entry);
                return;
            }

            int cycle = from < 0f ? 0 : (int)Math.Floor(from / d);
            while (true)
            {
                float start = cycle * d;
                if (start > to) return;
                if (!FireEvents(entry, events, start, from, Math.Min(to, start + d))) return;
                float end = start + d;
                if (end > from && end <= to)
                {
                    FireComplete(entry);
                    if (!IsCurrent(entry)) return;
                }
                cycle++;
            }
        }

        private bool FireEvents(TrackEntry entry, List<Event> events, float offset, float from, float to)
        {
            if (events == null) return true;
            foreach (Event e in events.ToArray())
            {
                float at = offset + e.time;
                if (at > from && at <= to)
                {
                    TrackEntryEventDelegate handler = Event;
                    if (handler != null) handler(entry, e);
                    if (!IsCurrent(entry)) return false;
                }
            }
            return true;
        }

        private void FireComplete(TrackEntry entry)
        {
            TrackEntryDelegate handler = Complete;
            if (handler != null) handler(entry);
        }
    }
}
