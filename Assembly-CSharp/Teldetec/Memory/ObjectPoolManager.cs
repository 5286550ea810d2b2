/*
 * Keeps one pool per requested type. The pool is made on the first Acquire or Release of that type
 * and sized from the type's ObjectPoolAttribute, or from defaults when the type has none: 0
 * objects at first, 1 added at a time, no cap. Acquire pops a free object, growing the pool first
 * when none is free, and calls OnCreate on IPoolObject ones. Release calls OnDelete and pushes the
 * object back. New objects come from the type's static CreateInstanceStaicPrivate when it has one,
 * and otherwise from Activator.CreateInstance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Teldetec.Memory
{
    /// <summary>
    /// Pools of the classes marked [ObjectPool]: each class makes its objects through its private static
    /// CreateInstanceStaicPrivate(); a pool that has handed out maxCount objects gives null.
    /// </summary>
    public static class ObjectPoolManager
    {
        private static readonly Dictionary<Type, IObjectPoolContainer> _containers = new Dictionary<Type, IObjectPoolContainer>();

        public static T Acquire<T>() where T : class
        {
            // The result is null when the pool is at its cap, or when the object is not a T.
            return GetContainer(typeof(T)).Acquire() as T;
        }

        public static void Release<T>(T obj) where T : class
        {
            if (obj == null)
                return;
            GetContainer(typeof(T)).Release(obj);
        }

        private static IObjectPoolContainer GetContainer(Type type)
        {
            // The lock covers only the lookup and creation of containers; Acquire, Release and
            // Grow on a container run outside it.
            lock (_containers)
            {
                IObjectPoolContainer container;
                if (!_containers.TryGetValue(type, out container))
                {
                    ObjectPoolAttribute attr = (ObjectPoolAttribute)Attribute.GetCustomAttribute(type, typeof(ObjectPoolAttribute), false);
                    if (attr == null)
                        attr = new ObjectPoolAttribute(type, 0, 1, int.MaxValue);
                    container = new Container(attr);
                    _containers.Add(type, container);
                }
                return container;
            }
        }

        private class Container : IObjectPoolContainer
        {
            private readonly ObjectPoolAttribute _attr;
            private readonly Stack<object> _free = new Stack<object>();
            private readonly MethodInfo _create;
            /// <summary>
            /// Counts the objects ever made, not those handed out, so it stays at maxCount even
            /// after objects come back. Example: init 2, grow 5, max 3. The constructor makes 2,
            /// and the third Acquire makes only 1. A fourth Acquire with nothing released gets
            /// null.
            /// </summary>
            private int _created;

            public Container(ObjectPoolAttribute attr)
            {
                _attr = attr;
                // The lookup allows public and non-public static methods. When there is no such
                // method, _create stays null and Grow uses Activator.CreateInstance with nonPublic
                // true, which needs a parameterless constructor.
                _create = attr.type.GetMethod("CreateInstanceStaicPrivate", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                Grow(attr.initCount);
            }

            public ObjectPoolAttribute objectPoolAttr { get { return _attr; } }

            public object Acquire()
            {
                // Math.Max makes a growCount of 0 or less still try to make one object.
                if (_free.Count == 0)
                    Grow(Math.Max(1, _attr.growCount));
                // The pool is still empty only because _created has reached maxCount.
                if (_free.Count == 0)
                    return null;
                object obj = _free.Pop();
                IPoolObject poolObject = obj as IPoolObject;
                if (poolObject != null)
                    poolObject.OnCreate(null);
                return obj;
            }

            public void Release(object obj)
            {
                IPoolObject poolObject = obj as IPoolObject;
                if (poolObject != null)
                    poolObject.OnDelete();
                _free.Push(obj);
            }

            public void Clear()
            {
                _free.Clear();
                // Resetting the count lets the pool make up to maxCount new objects again, while
                // objects already out can still be released into it.
                _created = 0;
            }

            private void Grow(int count)
            {
                for (int i = 0; i < count && _created < _attr.maxCount; ++i)
                {
                    object obj = _create != null ? _create.Invoke(null, null) : Activator.CreateInstance(_attr.type, true);
                    _free.Push(obj);
                    ++_created;
                }
            }
        }
    }
}
