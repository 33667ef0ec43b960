// Stand-in for the Spine runtime (spine-csharp): Event and EventData, a named event on an animation's timeline.
namespace Spine
{
    public class EventData
    {
        /// <summary>Public here; spine-csharp keeps it internal behind Name, but the game reads it.</summary>
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        /// <summary>Time of the event on its animation, in seconds.</summary>
        public float Time { get; private set; }

        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }
    }
}
