// Stand-in for ParadoxNotion (NodeCanvas's base library): the event argument that graph owners pass to
// event-receiving tasks (see NodeCanvas.Framework.GraphOwner.SendEvent); plain, headless.
namespace ParadoxNotion
{
    public class EventData
    {
        public string name { get; private set; }

        public EventData(string name)
        {
            this.name = name;
        }
    }

    public class EventData<T> : EventData
    {
        public T value { get; private set; }

        public EventData(string name, T value) : base(name)
        {
            this.value = value;
        }
    }
}
