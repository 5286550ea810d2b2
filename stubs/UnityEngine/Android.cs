// Stand-in for Unity's Android bridge: there is no Java VM here; calls go to a Java class stand-in when one is
// registered for the class name (AndroidJavaStandIn), else do nothing and return default values.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; JavaObject = AndroidJavaStandIn.Construct(className, args); }
        public object JavaObject { get; private set; }
        public string ClassName { get; private set; }
        public void Call(string methodName, params object[] args) { AndroidJavaStandIn.Call(this, methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return AndroidJavaStandIn.As<ReturnType>(AndroidJavaStandIn.Call(this, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { AndroidJavaStandIn.CallStatic(ClassName, methodName, args); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return AndroidJavaStandIn.As<ReturnType>(AndroidJavaStandIn.CallStatic(ClassName, methodName, args)); }
        /// <summary>
        /// Instance fields are not kept: Get gives the type's default and Set drops the value,
        /// while Unity reads and writes the Java object's field.
        /// </summary>
        public FieldType Get<FieldType>(string fieldName) { return default(FieldType); }
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return AndroidJavaStandIn.As<FieldType>(AndroidJavaStandIn.GetStatic(ClassName, fieldName)); }
        public void SetStatic<FieldType>(string fieldName, FieldType val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public partial class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }
        public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            // as Unity does: the Java side calls the proxy's C# method of that name
            System.Reflection.MethodInfo method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            // The C# method's return value is dropped, so Java always gets null back, while Unity
            // passes the result on.
            if (method != null) method.Invoke(this, args);
            return null;
        }
        public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs) { return null; }
    }
}
