// Stand-in for the Spine runtime (spine-csharp, 3.x before 3.5): AnimationState with tracks and the Event callback.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float Time { get; internal set; }
        internal float lastTime = -1;
    }

    /// <summary>
    /// One animation per track (0 to 4 in the game: all, legs, torso, pupils, eyebrows), layered over
    /// each other. Update advances every track and raises Event for each timeline event passed.
    /// </summary>
    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public event EventDelegate Event;

        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        /// <summary>Replaces what plays on the track at once. Throws on an unknown name, like the real runtime.</summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = new TrackEntry { Animation = animation, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        /// <summary>
        /// Advances each track and fires the events whose time lies in (last time, new time]; a looping
        /// animation wraps and fires them again each loop, a non-looping one stops at its end.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                entry.Time += delta;
                float duration = entry.Animation.Duration;
                float lastTime = entry.lastTime;
                float time = entry.Time;
                if (!entry.Loop)
                {
                    time = Math.Min(time, duration);
                    lastTime = Math.Min(lastTime, duration);
                }
                else if (duration != 0)
                {
                    time %= duration;
                    if (lastTime > 0)
                    {
                        lastTime %= duration;
                    }
                }
                entry.lastTime = entry.Time;

                List<Event> fired = new List<Event>();
                foreach (Event e in entry.Animation.events)
                {
                    bool passed = lastTime > time
                        ? e.Time > lastTime || e.Time <= time
                        : e.Time > lastTime && e.Time <= time;
                    if (passed)
                    {
                        fired.Add(e);
                    }
                }
                // A delegate is immutable, so handlers added or removed during dispatch are safe.
                foreach (Event e in fired)
                {
                    EventDelegate handlers = Event;
                    if (handlers != null)
                    {
                        handlers(this, i, e);
                    }
                }
            }
        }
    }
}
