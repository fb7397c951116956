// Stand-in for ParadoxNotion.Design (NodeCanvas's editor attributes). Name, Category, Description and
// SliderField only label things in the editor; EventReceiver is read by the task runtime
// (NodeCanvas.Framework.Task): the listed messages ("OnCustomEvent") reach the task while it is active.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;

        public NameAttribute(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;

        public DescriptionAttribute(string description)
        {
            this.description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SliderFieldAttribute : Attribute
    {
        public readonly float left;
        public readonly float right;

        public SliderFieldAttribute(float left, float right)
        {
            this.left = left;
            this.right = right;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class EventReceiverAttribute : Attribute
    {
        public readonly string[] eventMessages;

        public EventReceiverAttribute(params string[] eventMessages)
        {
            this.eventMessages = eventMessages;
        }
    }
}
