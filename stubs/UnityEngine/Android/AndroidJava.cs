// Stands in for UnityEngine's Java bridge (AndroidJavaObject, AndroidJavaProxy, AndroidJavaRunnable): there is no Java here.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    /// <summary>A Java object that is not there: calls on it go nowhere.</summary>
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        public void Call(string methodName, params object[] args) { }
    }

    /// <summary>A C# implementation of a Java interface; no Java side ever calls it here.</summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
