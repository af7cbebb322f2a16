// Stand-in for Unity's attributes and the Android bridge (calls logged, default answers).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    // Instantiate calls these on the original and on its copy, as Unity does around serialization.
    public interface ISerializationCallbackReceiver { void OnBeforeSerialize(); void OnAfterDeserialize(); }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// Both bounds are ignored, while Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
            Debug.Log("AndroidJavaObject new " + className);
        }

        void Log(string what, string method) { Debug.Log("AndroidJava " + what + " " + m_className + "." + method + " (no device)"); }

        public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Log("CallStatic", methodName); return default(ReturnType); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
