using System;
using System.Collections.Generic;

namespace Core.Memory
{
    /// <summary>
    /// A pool of reusable objects of one type: Acquire hands out a free one (or a new one), Release takes it back.
    /// Objects that are IPoolable hear OnAcquire/OnRelease.
    /// </summary>
    public class ObjectPool<T>
    {
        private readonly Stack<T> _free;
        private readonly int _growCount;

        public ObjectPool(int capacity) : this(capacity, 4)
        {
        }

        public ObjectPool(int capacity, int growCount)
        {
            _free = new Stack<T>(capacity > 0 ? capacity : 1);
            _growCount = growCount > 0 ? growCount : 1;
        }

        public T Acquire()
        {
            if (_free.Count == 0)
            {
                for (int i = 0; i < _growCount; ++i)
                    _free.Push((T)Activator.CreateInstance(typeof(T), true));
            }
            T obj = _free.Pop();
            IPoolable poolable = obj as IPoolable;
            if (poolable != null)
                poolable.OnAcquire();
            return obj;
        }

        public void Release(T obj)
        {
            if (obj == null)
                return;
            IPoolable poolable = obj as IPoolable;
            if (poolable != null)
                poolable.OnRelease();
            _free.Push(obj);
        }
    }
}
