// Stand-in for the Spine runtime (spine-csharp): SkeletonData and Animation, placeholder data made in code (skin names, animations with a duration and timed events).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; private set; }
        /// <summary>The event timeline, sorted by time.</summary>
        public List<Event> events = new List<Event>();

        /// <example>new Animation("walk", 1f, ("footstep", 0.25f), ("footstep", 0.75f))</example>
        public Animation(string name, float duration, params (string eventName, float time)[] events)
        {
            Name = name;
            Duration = duration;
            foreach (var e in events)
            {
                this.events.Add(new Event(e.time, new EventData(e.eventName)));
            }
            this.events.Sort((a, b) => a.Time.CompareTo(b.Time));
        }
    }

    public class SkeletonData
    {
        public string name;
        public List<Skin> skins = new List<Skin>();
        public List<Animation> animations = new List<Animation>();

        /// <example>new SkeletonData("Bertram", new[] { "default", "coat" }, new Animation("idle", 2f))</example>
        public SkeletonData(string name, string[] skinNames, params Animation[] animations)
        {
            this.name = name;
            foreach (string skinName in skinNames)
            {
                skins.Add(new Skin(skinName));
            }
            this.animations.AddRange(animations);
        }

        public Skin FindSkin(string skinName)
        {
            if (skinName == null)
            {
                throw new ArgumentNullException("skinName", "skinName cannot be null.");
            }
            return skins.Find(s => s.Name == skinName);
        }

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException("animationName", "animationName cannot be null.");
            }
            return animations.Find(a => a.Name == animationName);
        }
    }
}
