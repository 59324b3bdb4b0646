// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: calls go to AndroidJavaBridge.Handler
// (the device stand-in plugs in there); with no handler they are logged and return default.
using System;

namespace UnityEngine
{
    public static class AndroidJavaBridge
    {
        /// <summary>(className, method or static field name, args, return type or null) -> result.</summary>
        public static Func<string, string, object[], Type, object> Handler;

        internal static object Call(string className, string method, object[] args, Type returnType)
        {
            if (Handler == null)
            {
                Debug.Log("AndroidJava " + className + "." + method + " (no handler)");
                return null;
            }
            return Handler(className, method, args ?? new object[0], returnType);
        }

        internal static R Convert<R>(object value)
        {
            if (value == null)
            {
                return default(R);
            }
            return value is R r ? r : (R)System.Convert.ChangeType(value, typeof(R));
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        /// <summary>
        /// The constructor arguments are ignored and nothing is built, whereas Unity passes them to
        /// the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidJavaBridge.Call(className, methodName, args, null);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return AndroidJavaBridge.Convert<ReturnType>(AndroidJavaBridge.Call(className, methodName, args, typeof(ReturnType)));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return AndroidJavaBridge.Convert<FieldType>(AndroidJavaBridge.Call(className, fieldName, new object[0], typeof(FieldType)));
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose releases the held Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
