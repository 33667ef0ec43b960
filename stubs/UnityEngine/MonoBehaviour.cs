// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, Invoke and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started, startQueued;

        public MonoBehaviour()
        {
            Serializer.FillDefaults(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs synchronously to the first yield.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return World.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = World.CallByName(this, methodName, value, value != null) as IEnumerator;
            return routine == null ? null : World.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            World.StopCoroutines(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            World.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            World.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopAllCoroutines()
        {
            World.StopCoroutines(this, c => true);
        }

        /// <summary>Calls the method by name after a delay in scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new World.InvokeCall { owner = this, methodName = methodName, time = Time.time + time, frame = Time.frameCount });
        }

        public void CancelInvoke(string methodName)
        {
            World.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName);
        }

        public void CancelInvoke()
        {
            World.invokes.RemoveAll(i => i.owner == (object)this);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A started coroutine; `yield return` it to wait until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int mode;          // 0 next frame, 1 seconds, 2 end of frame, 3 nested, 4 poll
        internal int frame;
        internal float until;
        internal object waitOn;
        internal List<Coroutine> waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
            Serializer.FillDefaults(this);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Creates the instance and runs its Awake and OnEnable.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            World.CallMessage(so, "Awake");
            World.CallMessage(so, "OnEnable");
            return so;
        }
    }
}
