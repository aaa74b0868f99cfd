using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 19 and 20: the anti-addiction panel, the SDK stand-in behind ads, reporting and init.
[Collection("Game")]
public class SdkTests
{
    // Runs the action with stdout captured (Debug.Log writes there) and a fresh PlayerPrefs folder.
    static StringWriter s_Log;

    static string Logged(Action action)
    {
        TextWriter stdout = Console.Out;
        s_Log = new StringWriter();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(s_Log);
        try { action(); }
        finally { Console.SetOut(stdout); Environment.SetEnvironmentVariable("GAME_DATA_PATH", null); }
        return s_Log.ToString();
    }

    static GameObject Panel(string path) => GameObject.Find("Canvas_Top").transform.Find("antiaddiction/" + path).gameObject;

    static bool Active(string path) => Panel(path).activeInHierarchy;

    static void Tap(string path) => GameStart.Run("tap Canvas_Top/antiaddiction/" + path);

    [Fact]
    public void ConsentTickIsRequiredBeforeLoginOpensTheRealNameForm()
    {
        Logged(() =>
        {
            GameStart.BuildScene();
            _ = antiaddiction.instance.ShowPanel();
            GameStart.Run("wait 1.5");
            Assert.True(Active("Down"));
            Tap("Down/queding");
            Assert.Equal("请同意勾选协议", Panel("backCode").GetComponent<Text>().text);
            Assert.True(Active("Down"));
            Assert.False(PlayerPrefs.HasKey("SMRZ"));
            Tap("Down/tongyi");
            Assert.True(Active("Down/Gou"));
            Tap("Down/queding");
            Assert.False(Active("Down"));
            Assert.True(Active("Top"));
            Assert.Equal(9, PlayerPrefs.GetInt("SMRZ", 0));
        });
    }

    [Fact]
    public void RealNameFormWithAnEmptyFieldEndsInTheRequestErrorOfTheUnreachableServer()
    {
        string log = Logged(() =>
        {
            PlayerPrefs.SetInt("SMRZ", 9);
            GameStart.BuildScene();
            _ = antiaddiction.instance.ShowPanel();
            GameStart.Run("wait 1.5");
            Assert.True(Active("Top"));
            GameStart.Run("type Canvas_Top/antiaddiction/Top/txtInputCode 123456789012345678");
            Tap("Top/queding");
            for (int i = 0; i < 50 && !s_Log.ToString().Contains("ERROR Error: "); i++) GameStart.Run("wait 0.1");
            Assert.True(Active("Top"));
            Assert.False(Active("backCode"));
        });
        Assert.Contains("ERROR Error: ", log);
    }

    [Fact]
    public void GameReportsAreWrittenByTheAppLogWithTheirJson()
    {
        string log = Logged(() =>
        {
            PlayerDataManager.instance.Initialize();
            PlayerDataManager.instance.PlayerData.resData.AddResCount(1001, 7);
            EReportManager.EReport("level_land", new Dictionary<string, object> { { "level_id", 101 }, { "rounds", 3 } });
            Utility.Report.ShopBuy("金币兑换建筑", 1, 2, 30);
            Utility.Report.ReportMedicaments();
        });
        Assert.Contains("AppLog event level_land {\"level_id\":101,\"rounds\":3}", log);
        Assert.Contains("AppLog event shop_buy {\"shop\":", log);
        Assert.Contains("\"result_id\":1,\"need_id\":2,\"cost_num\":30}", log);
        Assert.Contains("AppLog event medicaments {\"gold\":", log);
        Assert.Contains("\"1001\":7}", log);
    }
}
