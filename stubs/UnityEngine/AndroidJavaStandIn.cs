// Stand-in for the Java side of Unity's Android bridge: a C# class stands for a Java class of the given name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The Java class of name ClassName, done in C#. Every non-abstract subclass in the loaded assemblies (and in
    /// the Plugins assembly) is made once and answers the AndroidJavaObject/AndroidJavaClass calls for its class.
    /// </summary>
    public abstract class AndroidJavaStandIn
    {
        public abstract string ClassName { get; }

        /// <summary>A new Java object of this class (the constructor's arguments as given).</summary>
        public virtual object Construct(object[] args) { return this; }
        public virtual object Call(object javaObject, string methodName, object[] args) { return null; }
        public virtual object CallStatic(string methodName, object[] args) { return null; }
        public virtual object GetStatic(string fieldName) { return null; }

        static Dictionary<string, AndroidJavaStandIn> s_Classes;

        static AndroidJavaStandIn Find(string className)
        {
            if (s_Classes == null)
            {
                s_Classes = new Dictionary<string, AndroidJavaStandIn>();
                try { Assembly.Load("Plugins"); } catch (Exception) { }
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type type in types)
                    {
                        if (type == null || type.IsAbstract || !typeof(AndroidJavaStandIn).IsAssignableFrom(type))
                            continue;
                        AndroidJavaStandIn standIn = (AndroidJavaStandIn)Activator.CreateInstance(type, true);
                        s_Classes[standIn.ClassName] = standIn;
                    }
                }
            }
            AndroidJavaStandIn found;
            return className != null && s_Classes.TryGetValue(className, out found) ? found : null;
        }

        internal static object Construct(string className, object[] args)
        {
            AndroidJavaStandIn standIn = Find(className);
            return standIn == null ? null : standIn.Construct(args);
        }

        internal static object Call(AndroidJavaObject obj, string methodName, object[] args)
        {
            AndroidJavaStandIn standIn = Find(obj.ClassName);
            return standIn == null ? null : standIn.Call(obj.JavaObject, methodName, args);
        }

        internal static object CallStatic(string className, string methodName, object[] args)
        {
            AndroidJavaStandIn standIn = Find(className);
            return standIn == null ? null : standIn.CallStatic(methodName, args);
        }

        internal static object GetStatic(string className, string fieldName)
        {
            AndroidJavaStandIn standIn = Find(className);
            return standIn == null ? null : standIn.GetStatic(fieldName);
        }

        internal static T As<T>(object value)
        {
            return value is T ? (T)value : default(T);
        }
    }
}
