/*
 * Scene entry point that boots the game and drives its managers each frame. Start creates the
 * Global managers, loads reference data and initializes each singleton manager in a fixed order.
 * It then asks PlanetMgr to load the planet, passing StartLoadPlayer as the callback, which spawns
 * or repositions the player. Update and FixedUpdate forward frame times to the managers, and
 * player data is saved on destroy, on pause and on quit.
 */
using UnityEngine;
using RefData;

public class GameEntry : MonoBehaviour
{
    public Joystick joystick;
    public static GameEntry instance { get; set; }

    void Start()
    {
        // Assigned first, so GameEntry.instance is already set for everything the following calls
        // run.
        instance = this;
        // Creates Global.gameManager, which StartLoadPlayer reads, so it must run before
        // LoadPlanet.
        Global.InitAll();
        CLRefDataModule.Init();
        PlayerDataManager.instance.Initialize();
        AnimationPlayableManager.instance.Initialize();
        SoundManager.instance.Initialize();
        BlockManager.instance.Initialize();
        BuildingManager.instance.Initialize();
        UnlockItemMgr.instance.Initialize();
        ResEffectMonoMgr.instance.Initialize();
        WorldUIManager.instance.Initialize();
        WGUIResCostInfoMgr.instance.Initialize();
        PlanetMgr.instance.LoadPlanet(StartLoadPlayer);
        
        // Reads saved settings, which needs PlayerDataManager initialized above; a stored 0 means
        // off and mutes that channel.
        SoundManager.instance.MuteMusic(PlayerDataManager.instance.PlayerData.Setting.IsMusicOn == 0);
        SoundManager.instance.MuteSound(PlayerDataManager.instance.PlayerData.Setting.IsSoundOn == 0);

        UIManager.Instance.Initialize();

        Utility.Report.ReportMedicaments();
    }   

    public void StartLoadPlayer(GameObject sphere, Vector3 playerBornPos, Vector3 camPos, Quaternion camRot)
    {
        Global.gameManager.spherePos = sphere.transform.position;

        GameObject obj;
        // On a second planet load the existing player is reused instead of spawning a new one, and
        // the sharks and the looping background sound are created only once.
        if (Global.gameManager.MainPLayer == null)
        {
            var player = Resources.Load<GameObject>("Build_Res/Actors/player");
            obj = GameObject.Instantiate<GameObject>(player);

            Global.gameManager.MainPLayer = new Player(obj);
            MoveControll mc = obj.GetComponent<MoveControll>();
            Global.gameManager.MainPLayer.mc = mc;
            // Hands the scene joystick to the new player's movement component.
            mc.InitData(this.joystick);
            Global.gameManager.InitShark();

            // A looping, quiet background sound with a long audible range, started only together
            // with the first player.
            var param = SoundManager.instance.AllocateParams();
            param.Loop = true;
            param.Volume = 0.2f;
            param.MaxDistance = 1000.0f;
            SoundManager.instance.PlaySound(61, param);
        }
        else
        {
            obj = Global.gameManager.MainPLayer.OwnerModel;
        }
        // Runs on both paths: it moves the camera and player to the positions the planet supplied
        // and re-enables movement.
        Global.gameManager.MainPLayer.SetCamOrPlayerPos(camPos, playerBornPos, camRot);
        Global.gameManager.MainPLayer.MoveEnable = true;

        // Buildings compare entering objects with this transform to tell the player apart.
        BuildingManager.instance.player = obj.transform;
    }

    // Update is called once per frame
    void Update()
    {
        PlayerDataManager.instance.Update(Time.deltaTime, Time.unscaledDeltaTime);
        AnimationPlayableManager.instance.Update(Time.deltaTime, Time.unscaledDeltaTime);
        SoundManager.instance.Update(Time.deltaTime, Time.unscaledDeltaTime);
        BuildingManager.instance.Update(Time.deltaTime, Time.unscaledDeltaTime);
        SfxMgr.instance.Update();
        BlockManager.instance.Update(Time.deltaTime, Time.unscaledDeltaTime);
    }

    private void FixedUpdate()
    {
        BlockManager.instance.FixedUpdate(Time.fixedDeltaTime);
    }

    public void RegisterDontDestroyGameobject(GameObject obj)
    {
        if (obj != null)
        {
            DontDestroyOnLoad(obj);
        }
    }

    private void OnDestroy()
    {
        // Data is saved here, on quit and when the app goes to the background (pause true), so
        // progress is written on whichever of these exits happens.
        PlayerDataManager.instance.SavePlayerData();
    }

    private void OnApplicationPause(bool pause)
    {
        if(pause)
            PlayerDataManager.instance.SavePlayerData();
    }

    private void OnApplicationQuit()
    {
        PlayerDataManager.instance.SavePlayerData();

    }
}
