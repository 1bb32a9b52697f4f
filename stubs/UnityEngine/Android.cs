// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper, jvalue), headless: there is no JVM, every call throws.
using System;

namespace UnityEngine
{
    public struct jvalue
    {
    }

    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject()
        {
        }

        internal static Exception NoJvm()
        {
            return new NotSupportedException("No Java VM in the headless stand-in");
        }

        public IntPtr GetRawObject() { throw NoJvm(); }
        public FieldType GetStatic<FieldType>(string fieldName) { throw NoJvm(); }

        /// <summary>
        /// Does nothing here; Unity releases the Java reference it holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Always throws; Unity looks the Java class up instead.
        /// </summary>
        public AndroidJavaClass(string className)
        {
            throw NoJvm();
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) { throw AndroidJavaObject.NoJvm(); }
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { throw AndroidJavaObject.NoJvm(); }
        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { throw AndroidJavaObject.NoJvm(); }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { throw AndroidJavaObject.NoJvm(); }
    }
}
