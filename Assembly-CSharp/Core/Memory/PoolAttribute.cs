using System;

namespace Core.Memory
{
    /// <summary>
    /// Marks a poolable class with the size its pool starts at and how many objects the pool makes at once
    /// when it runs dry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PoolAttribute : Attribute
    {
        public int Capacity { get; private set; }
        public int GrowCount { get; private set; }

        public PoolAttribute(int capacity, int growCount)
        {
            Capacity = capacity;
            GrowCount = growCount;
        }
    }
}
