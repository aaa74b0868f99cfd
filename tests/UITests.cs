using UnityEngine;
using Xunit;

// The screens and world labels of the UI, driven as the start drives them (tap, type, wait).
[Collection("Game")]
public class UITests
{
    static T Label<T>(string name) where T : Component
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0");
        return Object.Instantiate(Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/" + name)).GetComponent<T>();
    }

    [Fact]
    public void BuildingLabelHideCallsBackOnceItHasShrunkAndShowGrowsItBack()
    {
        var label = Label<WeaponUpgradeWorldUI>("WeaponUpgrade");
        label.Show();
        GameStart.Run("wait 0.7");
        Assert.Equal(1f, label.transform.localScale.x, 3);
        bool hidden = false;
        label.Hide(() => hidden = true);
        GameStart.Run("wait 0.1");
        Assert.False(hidden);
        GameStart.Run("wait 0.6");
        Assert.True(hidden);
        Assert.Equal(0f, label.transform.localScale.x, 3);
        label.Show();
        GameStart.Run("wait 0.7");
        Assert.Equal(1f, label.transform.localScale.x, 3);
    }

    [Fact]
    public void ProcessLabelShowsItsBarOnceTheBackgroundHasOpenedAndHidesItAtTheEnd()
    {
        var label = Label<ResourceProcessWorldUI>("ResourceProcess");
        label.SetState(1);
        Transform bg = label.transform.Find("Tran/State_1/Bg");
        GameObject count = label.transform.Find("Tran/State_1/Progress/Text").gameObject;
        int started = 0;
        label.OnProcessStart(() => started++);
        label.OnProcessStart(() => started++);
        Assert.Equal(1, started);
        Assert.False(count.activeSelf);
        GameStart.Run("wait 0.3");
        Assert.Equal(2, started);
        Assert.True(count.activeSelf);
        Assert.Equal(3.3f, bg.localScale.x, 3);
        label.OnProcessComplete();
        Assert.False(count.activeSelf);
        GameStart.Run("wait 0.3");
        Assert.Equal(1.5f, bg.localScale.x, 3);
    }
}
