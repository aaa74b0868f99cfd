/*
 * Switches planets by returning every pooled unlock box, effect and cost GUI, showing the loading
 * UI, then loading the planet.
 */
using UnityEngine;

public class SceneController : Singleton<SceneController>
{
    public void GotoTargetPlanet(int planetId)
    {
        Singleton<UnlockItemMgr>.instance.RecycleAll();
        Singleton<ResEffectMonoMgr>.instance.RecycleAll();
        Singleton<WGUIResCostInfoMgr>.instance.RecycleAll();

        UIManager.Instance.ShowLoadingUI(true, 1, true, true, null);
            
        // The callback places the sphere, camera and player, and re-enables the movement that
        // PortalMono disabled.
        Singleton<PlanetMgr>.instance.LoadPlanet(planetId, (sphere, playerBornPos, camPos, camRot) =>
        {
            Global.gameManager.spherePos = sphere.transform.position;
            Global.gameManager.MainPLayer.SetCamOrPlayerPos(camPos, playerBornPos, camRot);
            Global.gameManager.MainPLayer.MoveEnable = true;
        });
    }
}
