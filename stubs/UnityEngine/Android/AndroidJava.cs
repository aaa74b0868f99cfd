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

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;

        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }
}
