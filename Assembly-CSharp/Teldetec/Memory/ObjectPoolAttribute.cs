using System;

namespace Teldetec.Memory
{
    /// <summary>
    /// Marks a class as pooled by ObjectPoolManager: how many objects to make at first, how many to add when the
    /// pool runs dry, and how many may live at most.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ObjectPoolAttribute : Attribute
    {
        public readonly Type type;
        public readonly int initCount;
        public readonly int growCount;
        public readonly int maxCount;

        public ObjectPoolAttribute(Type type, int initCount, int growCount, int maxCount)
        {
            this.type = type;
            this.initCount = initCount;
            this.growCount = growCount;
            this.maxCount = maxCount;
        }
    }
}
