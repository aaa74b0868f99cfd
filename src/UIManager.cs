/*
 * Persistent singleton that loads UI prefabs from Resources, parents them under the scene's
 * Canvas_Normal or Canvas_Top objects and keeps one reference per window. Each Show method creates
 * its window on first use through LoadAndSet and then calls that window's own show method, so
 * later calls reuse the same instance. Initialize must run before ShowTips, because it creates the
 * text tip and the reward tip layer. Initialize then opens the start screen, after a loading
 * screen when m_ShowLoading is set.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    private static UIManager _instance;
    public static UIManager Instance => _instance;

    [SerializeField]
    private bool m_ShowLoading;

    public Camera UICamera;

    private GUIWndExchange m_TempExchangeUI;

    private Text m_TextTips;    // 弹出文字提示
    private GUIWndRewardTips m_RewardTips;  // 奖励提示

    private GUIMain m_Main;     // 主界面UI

    private GUISet m_Setting;   // 设置UI
    private GUIStartTap m_startTap; // 开始UI
    private GUIGM m_GM;     // GM面板
    private GUILoading m_Loading; // Loading界面

    private void Awake()
    {
        // Only the first instance becomes the singleton and survives scene loads; a later instance
        // leaves Instance unchanged.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void Initialize()
    {
        InitTextTipsAndRewardTips();

        if (m_ShowLoading)
        {
            // The loading screen runs automatically at speed 1, hides itself and shows its slider;
            // the start screen opens from its completion callback.
            ShowLoadingUI(true, 1, true, true, () => {
                ShowstartTap();
             });
        }
        else
        {
            ShowstartTap();
        }
    }

    // 加载弹出提示文字与弹出奖励
    private void InitTextTipsAndRewardTips()
    {
        // Relies on a GameObject named Canvas_Top existing in the active scene.
        var parent = GameObject.Find("Canvas_Top").transform;

        GameObject tips = LoadAndSet("Build_Res/UI/2DUI/UITextTip", parent);
        m_TextTips = tips.transform.Find("Text").GetComponent<Text>();

        GameObject rewards = LoadAndSet("Build_Res/UI/2DUI/UIRewardTips", parent);
        m_RewardTips = rewards.GetComponent<GUIWndRewardTips>();

        rewards.gameObject.SetActive(true);
    }

    public GameObject LoadAndSet(string path, Transform parent)
    {
        // Logs an error and returns null when no prefab exists at the path.
        GameObject pfb = Resources.Load<GameObject>(path);
        if (null == pfb)
        {
            Debug.LogErrorFormat("Load Resource {0} is null", path);
            return null;
        }
        GameObject ui = GameObject.Instantiate(pfb);
        ui.transform.SetParent(parent);
        ui.transform.localPosition = Vector3.zero;
        ui.transform.localScale = Vector3.one;

        RectTransform rectT = ui.GetComponent<RectTransform>();
        // Anchors at 0 and 1 with a zero sizeDelta stretch the window to fill its parent exactly.
        rectT.anchorMin = Vector2.zero;
        rectT.anchorMax = Vector2.one;
        rectT.anchoredPosition = Vector2.zero;
        rectT.sizeDelta = Vector2.zero;
        return ui;
    }

    public void ShowExchangeUI(List<ExChangeItem> exchanges, int topRightMinCount, int state = 1)
    {
        if (m_TempExchangeUI == null)
        {
            GameObject obj = LoadAndSet("Build_Res/UI/2DUI/Exchange", GameObject.Find("Canvas_Normal").transform);
            m_TempExchangeUI = obj.GetComponent<GUIWndExchange>();
        }
        // Reactivates the window if it was deactivated, before filling it again.
        if (!m_TempExchangeUI.gameObject.activeSelf)
        {
            m_TempExchangeUI.gameObject.SetActive(true);
        }
        m_TempExchangeUI._onShowWnd(exchanges, topRightMinCount, state);
    }

    public void HideExchangeUI()
    {
        // Runs only the window's hide animations; the GameObject stays active, so its per-frame
        // building follow keeps running.
        if (m_TempExchangeUI != null)
        {
            m_TempExchangeUI._onHideWnd();
        }
    }

    /// <summary>
    /// 显示提示文字
    /// </summary>
    /// <param name="text">提示的内容</param>
    /// <param name="fadeTime">文字消失的时间（渐隐效果、相当于经过fadeTime的时间后文字全部消失）</param>
    public void ShowTips(string text, float fadeTime = 1)
    {
        m_TextTips.text = text;
        // Killing the running fade first lets a new tip start again at full opacity instead of
        // continuing the old fade. With fadeTime 2, the alpha goes from 1 to 0 over two seconds.
        m_TextTips.DOKill();
        m_TextTips.color = new Color(m_TextTips.color.r, m_TextTips.color.g, m_TextTips.color.b, 1);
        m_TextTips.DOFade(0, fadeTime);
    }
    /// <summary>
    /// 获得资源奖励时增加的UI表示
    /// </summary>
    /// <param name="target"></param>
    /// <param name="addMediId"></param>
    /// <param name="addNum"></param>
    public void ShowRewardTips(Transform target, int addMediId, int addNum, string desc = "")
    {
        // Does nothing until Initialize has loaded the reward tip layer.
        if (m_RewardTips != null)
        {
            m_RewardTips.ShowRewardTips(target, addMediId, addNum, desc);
        }
    }
    /// <summary>
    /// 显示主UI
    /// </summary>
    public void ShowMainUI()
    {
        if (m_Main == null)
        {
            GameObject obj = LoadAndSet("Build_Res/UI/2DUI/UIMain", GameObject.Find("Canvas_Normal").transform);
            m_Main = obj.GetComponent<GUIMain>();
            // Init runs once, right after creation; later calls only show the window again.
            m_Main.Init();
        }
        m_Main._onShowWnd();
    }
    /// <summary>
    /// 显示设置UI
    /// </summary>
    public void ShowSettingUI()
    {
        if (m_Setting == null)
        {
            GameObject obj = LoadAndSet("Build_Res/UI/2DUI/SetPanel", GameObject.Find("Canvas_Top").transform);
            m_Setting = obj.GetComponent<GUISet>();
        }
        m_Setting._onShowWnd();
    }


    /// <summary>
    /// 显示可以开始游戏的界面
    /// </summary>
    public void ShowstartTap()
    {
        // The anti-addiction panel is shown on every call, before the start screen.
        if (antiaddiction.instance!=null)
        {
            antiaddiction.instance.ShowPanel();
        }

        if (m_startTap == null)
        {
            GameObject obj = LoadAndSet("Build_Res/UI/2DUI/StartTap", GameObject.Find("Canvas_Normal").transform);
            m_startTap = obj.GetComponent<GUIStartTap>();
           
        }
        m_startTap._onShowWnd();
    }

    /// <summary>
    /// 显示GM面板
    /// </summary>
    public void ShowGMUI()
    {
        if (m_GM == null)
        {
            GameObject obj = LoadAndSet("Build_Res/UI/2DUI/UIGM", GameObject.Find("Canvas_Normal").transform);
            m_GM = obj.GetComponent<GUIGM>();
        }

        m_GM.ShowGM();
    }

    /// <summary>
    /// 展示Loadinf界面
    /// </summary>
    /// <param name="auto">是否自动滚动（开启此效果的时候）</param>
    /// <param name="speed">滚动速度</param>
    /// <param name="autoHide">自动滚动到指定位置的时候是否自动隐藏（当auto=true的时候会用到）</param>
    /// <param name="showSlider">是否显示滚动条（auto=false的时候，一般手动加载场景可以使用）</param>
    /// <param name="completeCallback">读条条的完成回调事件</param>
    public void ShowLoadingUI(bool auto, float speed, bool autoHide, bool showSlider, System.Action completeCallback)
    {
        if (m_Loading == null)
        {
            GameObject obj = LoadAndSet("Build_Res/UI/2DUI/UILoading", GameObject.Find("Canvas_Top").transform);
            m_Loading = obj.GetComponent<GUILoading>();
        }
        m_Loading.Show(auto, speed, autoHide, showSlider, completeCallback);
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.U))
        {
            var player = Singleton<PlayerDataManager>.instance.PlayerData;
            var weapon = player.Weapon;
        }
    }
}
