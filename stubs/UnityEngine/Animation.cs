// Stand-in for the Unity engine (UnityEngine): Animator, Animation, AnimationClip, AnimationEvent (they hold values and animate nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps its parameters.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// A trigger here stays stored as true and nothing clears it, unlike Unity, where a
        /// transition that uses the trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
    }

    public class Animation : Behaviour
    {
    }

    /// <summary>A placeholder: AnimationClip.Create("name", lengthInSeconds).</summary>
    public class AnimationClip : Object
    {
        public float length { get; private set; }

        public static AnimationClip Create(string name, float length)
        {
            return new AnimationClip { name = name, length = length };
        }
    }

    public class AnimationEvent
    {
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public float time;
    }
}
