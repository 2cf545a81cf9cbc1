// Stand-in for Behavior Designer's task attributes (editor labels only).
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string category;

        public TaskCategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public readonly string description;

        public TaskDescriptionAttribute(string description)
        {
            this.description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskIconAttribute : Attribute
    {
        public readonly string iconPath;

        public TaskIconAttribute(string iconPath)
        {
            this.iconPath = iconPath;
        }
    }
}
