// Stand-in for Unity's bridge to Java on Android (AndroidJavaObject, AndroidJavaClass). There is
// no Java VM here: a static field of object type reads as an object standing for that field,
// other fields read as their default, and calls reach no code (they are logged) and answer the default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            return default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call: " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
