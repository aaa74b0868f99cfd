// Stands in for UnityEngine.Application.OpenURL: no browser here, so the address is printed.
namespace UnityEngine
{
    public static partial class Application
    {
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
