// Stands in for UnityEngine.Application.OpenURL and Quit: no browser here, so the address is printed; Quit is logged.
namespace UnityEngine
{
    public static partial class Application
    {
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }
}
