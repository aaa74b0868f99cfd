/*
 * Runs the game's SDK layer under a captured console to check the anti-addiction panel's consent
 * and real-name flows, the app log's report lines, reward video loading and showing, and the label
 * ellipsis. Logged swaps Console.Out and GAME_DATA_PATH for one action and restores both. The
 * helpers that poll the log or find and tap nodes under Canvas_Top/antiaddiction rely on that
 * capture, so they run inside a Logged action. The Game collection keeps these tests from running
 * in parallel with the others, since the console and environment variables belong to the whole
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using FenvaDex.Union;
using LGSDKAd;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 19 and 20: the anti-addiction panel, the SDK stand-in behind ads, reporting and init.
[Collection("Game")]
public class SdkTests
{
    // Runs the action with stdout captured (Debug.Log writes there) and a fresh PlayerPrefs folder.
    static StringWriter s_Log;

    /// <summary>
    /// s_Log is static so that Logs can read it while the action is still running. If the action
    /// throws, the finally still restores the console, puts back the previous variable (possibly
    /// null) and deletes the folder, and the exception propagates without returning the log.
    /// </summary>
    static string Logged(Action action)
    {
        TextWriter stdout = Console.Out;
        s_Log = new StringWriter();
        string dir = Directory.CreateTempSubdirectory().FullName, old = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        Console.SetOut(s_Log);
        try { action(); }
        finally
        {
            Console.SetOut(stdout);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", old);
            Directory.Delete(dir, true);
        }
        return s_Log.ToString();
    }

    // Runs frames until the condition holds, for at most 5 s.
    static void WaitFor(Func<bool> done)
    {
        // Each try is one 0.1 s wait command, and WaitFor returns silently when the tries run out,
        // so callers assert the condition again afterwards.
        for (int i = 0; i < 50 && !done(); i++) GameStart.Run("wait 0.1");
    }

    static bool Logs(string text) => s_Log.ToString().Contains(text);

    /// <summary>
    /// Transform.Find is used under Canvas_Top because it also reaches inactive children, which
    /// GameObject.Find does not. Active can therefore report false instead of failing to find the
    /// node.
    /// </summary>
    static GameObject Panel(string path) => GameObject.Find("Canvas_Top").transform.Find("antiaddiction/" + path).gameObject;

    static bool Active(string path) => Panel(path).activeInHierarchy;

    static void Tap(string path) => GameStart.Run("tap Canvas_Top/antiaddiction/" + path);

    [Fact]
    public void ConsentTickIsRequiredBeforeLoginOpensTheRealNameForm()
    {
        Logged(() =>
        {
            GameStart.BuildScene();
            WaitFor(() => Active("Down"));
            Assert.True(Active("Down"));
            // Pressing queding before ticking puts the message in backCode, leaves Down open and
            // writes no SMRZ key.
            Tap("Down/queding");
            Assert.Equal("请同意勾选协议", Panel("backCode").GetComponent<Text>().text);
            Assert.True(Active("Down"));
            Assert.False(PlayerPrefs.HasKey("SMRZ"));
            Tap("Down/tongyi");
            Assert.True(Active("Down/Gou"));
            // Once the tick shows Gou, the same button closes Down, opens Top and stores 9 under
            // SMRZ.
            Tap("Down/queding");
            Assert.False(Active("Down"));
            Assert.True(Active("Top"));
            Assert.Equal(9, PlayerPrefs.GetInt("SMRZ", 0));
            GameStart.Run("quit");
        });
    }

    [Fact]
    public void Job19TheRealNameFormIsRefusedByTheCertificationServerAndStaysOpen()
    {
        // The probed port is used both by the listener and by the WEB_HOSTS mapping, so the
        // certification requests reach this local server.
        int port = FreePort();
        using HttpListener server = CertificationServer.Start($"http://localhost:{port}/");
        Environment.SetEnvironmentVariable("WEB_HOSTS", $"certification.example=http://localhost:{port}");
        // WEB_HOSTS is cleared in the finally, so later tests do not resolve to a server that is
        // already disposed.
        try
        {
            Logged(() =>
            {
                // With SMRZ already 9 when the scene is built, the panel starts at Top and skips
                // the consent step walked through above.
                PlayerPrefs.SetInt("SMRZ", 9);
                GameStart.BuildScene();
                WaitFor(() => Active("Top"));
                GameStart.Run("type Canvas_Top/antiaddiction/Top/txtInputName 张三");
                GameStart.Run("type Canvas_Top/antiaddiction/Top/txtInputCode 110101199003070000");
                Tap("Top/queding");
                // The refusal appears in backCode while Top stays open for another try.
                WaitFor(() => Active("backCode"));
                Assert.Equal("身份验证失败", Panel("backCode").GetComponent<Text>().text);
                Assert.True(Active("Top"));
                GameStart.Run("quit");
            });
        }
        finally { Environment.SetEnvironmentVariable("WEB_HOSTS", null); }
    }

    static int FreePort()
    {
        // Binding to port 0 lets the system choose a free loopback port, which is read and then
        // released for the HttpListener.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void GameReportsAreWrittenByTheAppLogWithTheirJson()
    {
        string log = Logged(() =>
        {
            // Player data is initialised before anything is added to it; the 7 of resource 1001
            // then appears as "1001":7 at the end of the medicaments JSON.
            PlayerDataManager.instance.Initialize();
            PlayerDataManager.instance.PlayerData.resData.AddResCount(1001, 7);
            EReportManager.EReport("level_land", new Dictionary<string, object> { { "level_id", 101 }, { "rounds", 3 } });
            Utility.Report.ShopBuy("金币兑换建筑", 1, 2, 30);
            Utility.Report.ReportMedicaments();
        });
        // The expected strings are fragments that leave out the shop and gold values, which the
        // assertions do not fix.
        Assert.Contains("AppLog event level_land {\"level_id\":101,\"rounds\":3}", log);
        Assert.Contains("AppLog event shop_buy {\"shop\":", log);
        Assert.Contains("\"result_id\":1,\"need_id\":2,\"cost_num\":30}", log);
        Assert.Contains("AppLog event medicaments {\"gold\":", log);
        Assert.Contains("\"1001\":7}", log);
    }

    [Fact]
    public void StartInitsTheSdkWhoseFirstRewardLoadHasNoFillSoTheAdButtonGivesNothingButCanBeTriedAgain()
    {
        int rewards = 0, skips = 0;
        string log = Logged(() =>
        {
            GameStart.BuildScene();
            // Waiting for "no fill" makes sure the first load has already failed before the first
            // press.
            WaitFor(() => Logs("no fill"));
            Global.adManager.ShowRewardVideo(() => rewards++, () => skips++);
            GameStart.Run("wait 0.2");
            Global.adManager.ShowRewardVideo(() => rewards++, () => skips++);
            GameStart.Run("quit");
        });
        Assert.Contains("CurrentSdkVersion : 0.0.0-standin", log);
        Assert.Contains("InitSuccess", log);
        Assert.Contains("OnRewardVideoAdError-- code : -1--message : no fill", log);
        // Neither press ran a callback. Splitting the log on the error text gives 3 parts because
        // the text occurs twice, once per press.
        Assert.Equal(0, rewards + skips);
        // Each press found no ad and asked for one again; none was stuck loading.
        Assert.Equal(3, log.Split("ERROR 请先加载广告").Length);
        Assert.DoesNotContain("广告正在加载中", log);
    }

    [Fact]
    public void WithAFillSetByTheTestOnlyTheVerifiedRewardReachesTheCallerOnceAndTheShownAdIsSpent()
    {
        int rewards = 0, skips = 0;
        // Fill is static and set before the scene is built, so the first load succeeds. The
        // finally resets it so that later tests get no fill again.
        MediationAdService.Fill = true;
        try
        {
            Logged(() =>
            {
                GameStart.BuildScene();
                WaitFor(() => Logs("OnRewardVideoAdLoad"));
                Global.adManager.ShowRewardVideo(() => rewards++, () => skips++);
                // The SDK's answer that the view was not verified gives nothing.
                var ad = (LGAbsRewardVideoAd)typeof(RewardVideoAd).GetField("_lgAbsRewardVideoAd", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Singeton<RewardVideoAd>.Instance);
                ad.OnRewardAdVerify_Interaction(false, 0, "金币");
                Assert.Equal(0, rewards);
                GameStart.Run("wait 0.2");
                // After 0.2 s of frames the ad's own flow has delivered exactly one reward.
                Assert.Equal(1, rewards);
                // The second press finds the shown ad already spent, so rewards stays 1 and no
                // skip is counted.
                Global.adManager.ShowRewardVideo(() => rewards++, () => skips++);
                GameStart.Run("wait 0.2");
                GameStart.Run("quit");
            });
        }
        finally { MediationAdService.Fill = false; }
        Assert.Equal(1, rewards);
        Assert.Equal(0, skips);
    }

    [Fact]
    public void ALabelTooNarrowForThreeCharactersStillTakesTheEllipsis()
    {
        var label = new GameObject("Label", typeof(RectTransform)).AddComponent<Text>();
        label.fontSize = 20;
        // A 40 by 20 rect at font size 20 is too narrow for three characters, and the assertion
        // expects the ellipsis alone as the text.
        label.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 20);
        label.SetTextWithEllipsis("金币不足");
        Assert.Equal("…", label.text);
    }

    [Fact]
    public void DispatchedAdsAnswerNoFillAndTheRealNameCheckFails()
    {
        string log = Logged(() =>
        {
            GameStart.BuildScene();
            WaitFor(() => Logs("InitSuccess"));
            // Each dispatched load answers no fill, which produces the banner, splash and
            // full-screen error lines checked below.
            foreach (string id in new[] { "load_banner_ad", "load_splash_ad", "load_full_screen_ad_v" })
                Singeton<AdFunctionScript>.Instance.FunctionDispatch(id);
            Singeton<RealNameSystemFunctionScript>.Instance.FunctionDispatch("real_name_authentication");
            Singeton<RealNameSystemFunctionScript>.Instance.FunctionDispatch("check_if_the_real_name_authentication");
            // Waiting for the device check's failure ensures both real-name dispatches have
            // answered before show_banner_ad is tried on a banner that never loaded.
            WaitFor(() => Logs("get device Verified info OnFail"));
            Singeton<AdFunctionScript>.Instance.FunctionDispatch("show_banner_ad");
            GameStart.Run("quit");
        });
        Assert.Contains("OnBannerError-- code : -1--message : no fill", log);
        Assert.Contains("OnSplashError-- code : -1--message : no fill", log);
        Assert.Contains("OnLoadError-- code : -1--message : no fill", log);
        Assert.Contains("RealNameVerified OnFail:-1", log);
        Assert.Contains("get device Verified info OnFail:-1", log);
        Assert.Contains("请先加载广告", log);
    }
}
