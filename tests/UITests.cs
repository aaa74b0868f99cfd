/*
 * Drives the UI screens and the world-space building labels the way the game's start does, through
 * tap, type, drag and wait commands. Boot builds the scene and runs one frame so that UIManager is
 * ready. Label instead instantiates a building label prefab on its own after a fresh scene. Most
 * tests scope a TempSaveFolder so that the settings and resources they change stay in their own
 * save.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens and world labels of the UI, driven as the start drives them (tap, type, wait).
[Collection("Game")]
public class UITests
{
    static T Label<T>(string name) where T : Component
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0");
        // The prefab is loaded from Resources under the building label folder and instantiated
        // outside any canvas.
        return Object.Instantiate(Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/" + name)).GetComponent<T>();
    }

    // The start's scene after its first frame, where GameEntry has initialised UIManager.
    static UIManager Boot(bool showLoading = false)
    {
        GameStart.BuildScene();
        // Time.timeScale is global and the settings panel sets it to 0, so it is reset before each
        // boot.
        Time.timeScale = 1;
        if (showLoading)
            typeof(UIManager).GetField("m_ShowLoading", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(UIManager.Instance, true);
        GameStart.Run("wait 0");
        return UIManager.Instance;
    }

    /// <summary>
    /// Throws if the path does not resolve, which fails the test at the missing element.
    /// </summary>
    static string TextAt(string path) => GameObject.Find(path).GetComponent<Text>().text;

    [Fact]
    public void InitializePutsTheTipsOnTheTopCanvasAndTheStartScreenOnTheNormalOne()
    {
        using var save = new TempSaveFolder();
        Boot();
        Assert.NotNull(GameObject.Find("Canvas_Top/UITextTip(Clone)/Text"));
        Assert.NotNull(GameObject.Find("Canvas_Top/UIRewardTips(Clone)"));
        Assert.NotNull(GameObject.Find("Canvas_Normal/StartTap(Clone)/Tap"));
        // Without the loading flag, no loading bar is created.
        Assert.Null(GameObject.Find("Canvas_Top/UILoading(Clone)"));
    }

    [Fact]
    public void WithShowLoadingTheBarComesFirstAndTheStartScreenOnceItIsFull()
    {
        using var save = new TempSaveFolder();
        Boot(showLoading: true);
        GameObject loading = GameObject.Find("Canvas_Top/UILoading(Clone)");
        Slider bar = loading.transform.Find("Slider").GetComponent<Slider>();
        Assert.Null(GameObject.Find("Canvas_Normal/StartTap(Clone)"));
        GameStart.Run("wait 0.5");
        // The bar is partly filled at 0.5 s, and the start screen is still held back.
        Assert.InRange(bar.value, 0.2f, 0.8f);
        Assert.Null(GameObject.Find("Canvas_Normal/StartTap(Clone)"));
        GameStart.Run("wait 3.5");
        Assert.False(loading.activeSelf);
        // Only after the bar fills does it hide and the start screen appear.
        Assert.NotNull(GameObject.Find("Canvas_Normal/StartTap(Clone)/Tap"));
    }

    [Fact]
    public void ShowTipsSetsTheTextAndFadesItOutOverFadeTimeAndANewTipStartsAgain()
    {
        using var save = new TempSaveFolder();
        UIManager ui = Boot();
        Text text = GameObject.Find("Canvas_Top/UITextTip(Clone)/Text").GetComponent<Text>();
        ui.ShowTips("材料不足", 0.6f);
        Assert.Equal(("材料不足", 1f), (text.text, text.color.a));
        GameStart.Run("wait 0.3");
        // Halfway through the 0.6 s fade, the alpha lies between the ends.
        Assert.InRange(text.color.a, 0.05f, 0.95f);
        ui.ShowTips("等级不足", 0.6f);
        // A new tip resets the alpha to 1 and shows its own text.
        Assert.Equal(("等级不足", 1f), (text.text, text.color.a));
        GameStart.Run("wait 0.4");
        Assert.True(text.color.a > 0);
        GameStart.Run("wait 0.4");
        // 0.4 s after the second tip, which is less than 0.6 s, it is still visible; by 0.8 s it
        // has faded fully to 0.
        Assert.Equal(0f, text.color.a);
    }

    [Fact]
    public void SettingsMusicToggleFlipsTheSavedSettingAndItsCheckThePrivacyPanelClosesByItsPrefabCallAndContinueResumes()
    {
        using var save = new TempSaveFolder();
        UIManager ui = Boot();
        SettingData setting = PlayerDataManager.instance.PlayerData.Setting;
        ui.ShowSettingUI();
        GameStart.Run("wait 0");
        GUISet panel = GameObject.Find("Canvas_Top/SetPanel(Clone)").GetComponent<GUISet>();
        // Opening the settings panel pauses the game.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal((1, true), (setting.IsMusicOn, panel.yinyueGou.enabled));
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/yinyue");
        // Each tap on yinyue flips the saved value between 1 and 0, and the check mark follows it.
        Assert.Equal((0, false), (setting.IsMusicOn, panel.yinyueGou.enabled));
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/yinyue");
        Assert.Equal((1, true), (setting.IsMusicOn, panel.yinyueGou.enabled));
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/yinsiBtn");
        Assert.NotNull(GameObject.Find("Canvas_Top/SetPanel(Clone)/yinsiPanel"));
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/yinsiPanel/close");
        Assert.Null(GameObject.Find("Canvas_Top/SetPanel(Clone)/yinsiPanel"));
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/jixu");
        Assert.False(panel.gameObject.activeSelf);
        // jixu closes the panel and sets time running again.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GMPanelAddsTheTypedCountOfTheTypedItemAndDoesNothingWhileAFieldIsEmpty()
    {
        using var save = new TempSaveFolder();
        UIManager ui = Boot();
        PlayerResData res = PlayerDataManager.instance.PlayerData.resData;
        int before = res.GetResCount(101);
        ui.ShowGMUI();
        GameStart.Run("type Canvas_Normal/UIGM(Clone)/IdInput 101");
        GameStart.Run("tap Canvas_Normal/UIGM(Clone)/Add");
        // With only the id typed, Add changes nothing.
        Assert.Equal(before, res.GetResCount(101));
        GameStart.Run("type Canvas_Normal/UIGM(Clone)/NumInput 25");
        GameStart.Run("tap Canvas_Normal/UIGM(Clone)/Add");
        Assert.Equal(before + 25, res.GetResCount(101));
    }

    [Fact]
    public void ExchangePanelShowsTheOffersItIsGivenAndHidesTheRightOneBelowTheMinimum()
    {
        using var save = new TempSaveFolder();
        UIManager ui = Boot();
        var building = new CoinExchangeBuilding();
        building.Init(99, new BuildingItem { id = 40001, state = 1 }, 1, new GameObject("Building"));
        // The current building is set before the panel opens.
        BuildingManager.instance.CurBuilding = building;
        var offers = new List<ExChangeItem>
        {
            new ExChangeItem { needId = 101, needNum = 3, resultId = 1, resultNum = 6 },
            new ExChangeItem { needId = 101, needNum = 7 },
        };
        ui.ShowExchangeUI(offers, 10);
        const string panel = "Canvas_Normal/Exchange(Clone)/";
        Assert.Equal(("3", "6"), (TextAt(panel + "Left/Need"), TextAt(panel + "Left/Result")));
        // The right offer has no resultNum, yet its Result shows 14, twice its needNum of 7.
        Assert.Equal(("7", "14"), (TextAt(panel + "Right/Need"), TextAt(panel + "Right/Result")));
        Assert.Equal("Item_101", GameObject.Find(panel + "Left/NeedIcon").GetComponent<Image>().sprite.name);
        offers[1] = new ExChangeItem { needId = 101, needNum = 4 };
        ui.ShowExchangeUI(offers, 10);
        // With a needNum of 4, the right offer is hidden while the left one stays.
        Assert.Null(GameObject.Find(panel + "Right"));
        Assert.NotNull(GameObject.Find(panel + "Left"));
    }

    [Fact]
    public void DragOnTheJoystickWalksThePlayerAndTheReleaseStopsIt()
    {
        using var save = new TempSaveFolder();
        Boot();
        GameStart.Run("tap Canvas_Normal/StartTap(Clone)/Tap");
        GameStart.Run("wait 0.5");
        Transform player = Global.gameManager.MainPLayer.OwnerModel.transform;
        Vector3 start = player.position;
        // Drags the joystick up for one second.
        GameStart.Run("drag Canvas_Normal/Joystick 0 200 1");
        Vector3 end = player.position;
        Assert.True(Vector3.Distance(start, end) > 1);
        GameStart.Run("wait 0.3");
        // Once the drag is released the player stays where it was.
        Assert.Equal(end, player.position);
    }

    [Fact]
    public void BuildingLabelHideCallsBackOnceItHasShrunkAndShowGrowsItBack()
    {
        var label = Label<WeaponUpgradeWorldUI>("WeaponUpgrade");
        label.Show();
        GameStart.Run("wait 0.7");
        // Show grows the label to full scale within 0.7 s.
        Assert.Equal(1f, label.transform.localScale.x, 3);
        bool hidden = false;
        label.Hide(() => hidden = true);
        GameStart.Run("wait 0.1");
        // The callback waits for the shrink to finish, so it has not run after 0.1 s.
        Assert.False(hidden);
        GameStart.Run("wait 0.6");
        Assert.True(hidden);
        Assert.Equal(0f, label.transform.localScale.x, 3);
        label.Show();
        GameStart.Run("wait 0.7");
        Assert.Equal(1f, label.transform.localScale.x, 3);
    }

    [Fact]
    public void ProcessLabelShowsItsBarOnceTheBackgroundHasOpenedHidesItAtTheEndAndProgressReopensIt()
    {
        var label = Label<ResourceProcessWorldUI>("ResourceProcess");
        label.SetState(1);
        Transform bg = label.transform.Find("Tran/State_1/Bg");
        GameObject count = label.transform.Find("Tran/State_1/Progress/Text").gameObject;
        int started = 0;
        label.OnProcessStart(() => started++);
        label.OnProcessStart(() => started++);
        // One of the two callbacks runs during the calls, and the other runs once the background
        // has opened.
        Assert.Equal(1, started);
        Assert.False(count.activeSelf);
        GameStart.Run("wait 0.3");
        Assert.Equal(2, started);
        Assert.True(count.activeSelf);
        // When open, the background is 3.3 wide on x; after OnProcessComplete it shrinks back to
        // 1.5.
        Assert.Equal(3.3f, bg.localScale.x, 3);
        label.OnProcessComplete();
        Assert.False(count.activeSelf);
        GameStart.Run("wait 0.3");
        Assert.Equal(1.5f, bg.localScale.x, 3);
        label.SetProgressInfo(0.5f, 3);
        GameStart.Run("wait 0.3");
        Assert.True(count.activeSelf);
        // SetProgressInfo shows the bar again and its count text reads the given 3.
        Assert.Equal("3", count.GetComponent<TMPro.TextMeshPro>().text);
    }
}
