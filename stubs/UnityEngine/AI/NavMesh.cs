// Stands in for UnityEngine.AI: PlayerAniEndCallback imports the namespace and uses nothing from it.
namespace UnityEngine.AI { internal static class NavMesh { } }
