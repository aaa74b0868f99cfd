/*
 * Shows a settings panel that pauses the game by setting Time.timeScale to 0 on Start and on each
 * show. Either closing button hides the panel and restores the time scale to 1. The three toggles
 * flip 0/1 flags in the player settings, then Init redraws the checkmarks and applies the music
 * and sound mute state from those flags.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using RefData;
using UnityEngine;
using UnityEngine.UI;
public class GUISet : MonoBehaviour
{
    public Button yinyue;
    public Image yinyueGou;

    public Button yinxiao;
    public Image yinxiaoGou;

    public Button zhendong;
    public Image zhendongGou;

    public Button chongxin;
    public Button jixu;
    public Button gm;

    public Button yinsiBtn;
    public RectTransform yinsiPanel;



    // Use this for initialization
    void Start()
    {
        // Start runs only once, so later openings pause the game through _onShowWnd.
        Time.timeScale = 0;
        yinyue.onClick.AddListener(yinyueClick);
        yinxiao.onClick.AddListener(yinxiaoClick);
        zhendong.onClick.AddListener(zhendongClick);
        chongxin.onClick.AddListener(chongxinClick);
        jixu.onClick.AddListener(jixuClick);

        yinsiPanel.gameObject.SetActive(false);
        yinsiBtn.onClick.AddListener(() => 
        {
            yinsiPanel.gameObject.SetActive(true);
        });
        gm.onClick.AddListener(gmClick);
        gm.gameObject.SetActive(false);

        Init();
    }

    /// <summary>
    /// A checkmark shows only when its flag is 1, and muting happens only when the flag is 0. The
    /// shake flag drives only its checkmark here.
    /// </summary>
    private void Init()
    {
        yinyueGou.enabled = Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsMusicOn == 1;
        yinxiaoGou.enabled= Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsSoundOn == 1;
        zhendongGou.enabled=Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsShakeOn == 1;
        Singleton<SoundManager>.instance.MuteMusic(Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsMusicOn == 0);
        Singleton<SoundManager>.instance.MuteSound(Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsSoundOn == 0);
    }

    void yinyueClick()
    {
        Global.Vibrator(HapticTypes.MediumImpact);
        // Abs(x - 1) flips the flag: 1 becomes 0 and 0 becomes 1.
        Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsMusicOn
            = Mathf.Abs(Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsMusicOn - 1);
        Init();
    }
    void yinxiaoClick()
    {
        Global.Vibrator(HapticTypes.MediumImpact);
        Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsSoundOn
            = Mathf.Abs(Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsSoundOn - 1);
        Init();
    }
    void zhendongClick()
    {
        Global.Vibrator(HapticTypes.MediumImpact);
        Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsShakeOn
            = Mathf.Abs(Singleton<PlayerDataManager>.instance.PlayerData.Setting.IsShakeOn - 1);
        Init();
    }

    /// <summary>
    /// Behaves exactly like jixuClick: it hides the panel and unpauses.
    /// </summary>
    void chongxinClick()
    {
        Global.Vibrator(HapticTypes.MediumImpact);
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    void jixuClick()
    {
        Global.Vibrator(HapticTypes.MediumImpact);
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    void gmClick()
    {
        Global.Vibrator(HapticTypes.MediumImpact);
        Singleton<SoundManager>.instance.PlayUISound(97);
        UIManager.Instance.ShowGMUI();
    }

    public void _onShowWnd()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        
        // Pauses the game even when the panel was already active.
        Time.timeScale = 0;
    }
}
