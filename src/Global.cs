public class Global
{
	/// <summary>
	/// 碰撞物品管理器
	/// </summary>
	public static CollectedManager collectedManager;
	/// <summary>
	/// 广告管理器
	/// </summary>
	public static ADManager adManager;
	/// <summary>
	/// 游戏管理器
	/// </summary>
	public static GameManager gameManager;




	public static void InitAll()
	{
		collectedManager = new CollectedManager();
		gameManager = new GameManager();
		adManager = new ADManager();
	}

	public static void Vibrator(MoreMountains.NiceVibrations.HapticTypes hapticType)
	{
		if (PlayerDataManager.instance.PlayerData.Setting.IsShakeOn == 0)
			return;

#if UNITY_ANDROID || UNITY_IPHONE ||UNITY_IOS
		MoreMountains.NiceVibrations.MMVibrationManager.Haptic(hapticType);
#endif
	}

	/// <summary>
	/// 获取时间戳
	/// </summary>
	/// <returns></returns>
	public static int GetTimeStamp()
	{
		System.TimeSpan ts = System.DateTime.Now.ToUniversalTime() - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		return System.Convert.ToInt32(ts.TotalSeconds);
	}
}
