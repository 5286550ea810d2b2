/*
 * Keeps one stack of free objects per runtime type, shared by every caller. Acquire<T> pops from
 * T's stack or makes a new object, and Release pushes onto the stack of the object's own type.
 * Only the dictionary work runs inside the lock; OnAcquire and OnRelease run outside it.
 */
using System;
using System.Collections.Generic;

namespace Core.Memory
{
    /// <summary>
    /// The shared pools, one per type: packets, packet data and list items are taken with Acquire&lt;T&gt;()
    /// and given back with Release(obj).
    /// </summary>
    public static class ObjectPools
    {
        private static readonly Dictionary<Type, Stack<object>> _pools = new Dictionary<Type, Stack<object>>();

        public static T Acquire<T>()
        {
            object obj = null;
            lock (_pools)
            {
                Stack<object> free;
                if (_pools.TryGetValue(typeof(T), out free) && free.Count > 0)
                    obj = free.Pop();
            }
            if (obj == null)
                obj = Activator.CreateInstance(typeof(T), true);

            IPoolable poolable = obj as IPoolable;
            if (poolable != null)
                poolable.OnAcquire();
            return (T)obj;
        }

        public static void Release<T>(T obj)
        {
            if (obj == null)
                return;
            IPoolable poolable = obj as IPoolable;
            if (poolable != null)
                poolable.OnRelease();

            // The key is the runtime type, not T: a derived object released as its base type lands
            // on the derived type's stack, and Acquire of the base type never gets it back.
            Type type = obj.GetType();
            lock (_pools)
            {
                Stack<object> free;
                if (!_pools.TryGetValue(type, out free))
                {
                    free = new Stack<object>();
                    _pools.Add(type, free);
                }
                free.Push(obj);
            }
        }
    }
}
