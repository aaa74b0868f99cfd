/*
 * Runs a real-name verification flow across two panels. Down asks the player to tick agreement to
 * a protocol, which can be opened and read, before continuing. Top collects a name and ID card
 * number and posts them to a certification endpoint. Progress is kept in PlayerPrefs: SMRZ once
 * consent is confirmed, SMRZ_Pass once a check succeeds, and ShowPanel reads these keys to choose
 * a panel. Start hides both panels, so nothing shows until ShowPanel runs, and SuccessCallBack
 * fires after a passed check.
 */
using System.Collections.Generic;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using System;

public class antiaddiction : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last component to wake becomes the static instance.
    /// </summary>
    private static antiaddiction _instance;
    public InputField txtInputName;

    public InputField txtInputCode;
    public Text backCode;

    public RectTransform Top;
    public RectTransform Down;
    public RectTransform xieyi;
    public RectTransform Gou;
    public Button yiyuedu;
    /// <summary>
    /// Turns true when the protocol panel is closed through yiyuedu, which recolours the read link.
    /// </summary>
    public bool IsYueduxieyi = false;

    public static antiaddiction instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        xieyi.gameObject.SetActive(false);
        Gou.gameObject.SetActive(IsGouxuan);

        Top.Find("queding").GetComponent<Button>().onClick.AddListener(SendCode);
        Top.Find("close").GetComponent<Button>().onClick.AddListener(CloseTop);
        Down.Find("renzheng").GetComponent<Button>().onClick.AddListener(ShowTop);
        Down.Find("tongyi").GetComponent<Button>().onClick.AddListener(SetGouxuan);
        Down.Find("queding").GetComponent<Button>().onClick.AddListener(Login);
        Down.Find("yuedu").GetComponent<Button>().onClick.AddListener(ShowXIeyi);
        // The read link's text and image are kept for SetTextColor, which Start calls once before
        // hiding the panels.
        color1 = Down.Find("yuedu").Find("Text").GetComponent<Text>();
        color2 = Down.Find("yuedu").Find("Image").GetComponent<Image>();
        Down.Find("yuedu").GetComponent<Button>().onClick.AddListener(ShowXIeyi);
        yiyuedu.onClick.AddListener(HideXIeyi);

        SetTextColor();

        Down.gameObject.SetActive(false);
        Top.gameObject.SetActive(false);
    }
    private Text color1;
    private Image color2;
    /// <summary>
    /// 显示面板
    /// </summary>
    /// <returns></returns>
    public async Task ShowPanel()
    {
        // Returns at once when no component has woken yet.
        if (instance == null)
        {
            return;
        }
        // Waits one second before choosing a panel.
        await Task.Delay(1000);
        // SMRZ is set by the consent tick alone too; only a passed verification (SMRZ_Pass)
        // leaves both panels closed.
        if (PlayerPrefs.HasKey("SMRZ_Pass"))
        {
            return;
        }
        // With consent already saved the ID form opens directly; otherwise the agreement panel
        // comes first.
        if (PlayerPrefs.HasKey("SMRZ"))
        {
            Down.gameObject.SetActive(false);
            Top.gameObject.SetActive(true);
        }
        else
        {
            Down.gameObject.SetActive(true);
            Top.gameObject.SetActive(false);
        }
    }

    private void SetTextColor()
    {
        Color c = new Color(1, 1, 1, 1);
        if (IsYueduxieyi)
        {
            // Blue once the protocol has been read, white before that.
            c = new Color(0, 0.28627452f, 0.7176471f, 1);
        }
        color1.color = c;
        color2.color = c;
    }

    public bool IsGouxuan = false;
    private void SetGouxuan()
    {
        IsGouxuan = !IsGouxuan;
        Gou.gameObject.SetActive(IsGouxuan);
    }

    void ShowXIeyi()
    {
        xieyi.gameObject.SetActive(true);
    }

    void HideXIeyi()
    {
        IsYueduxieyi = true;
        xieyi.gameObject.SetActive(false);
        SetTextColor();
    }

    private void Login()
    {
        // Without the tick, only a message is shown and nothing is saved.
        if (!IsGouxuan)
        {
            SetBackCodeText("请同意勾选协议");
            return;
        }

        // Saving SMRZ lets ShowPanel skip the agreement panel next time.
        PlayerPrefs.SetInt("SMRZ", 9);
        Down.gameObject.SetActive(false);
        Top.gameObject.SetActive(true);
    }

    private void SendCode()
    {
        StartCoroutine(Check());
    }

    private void CloseTop()
    {
        Top.gameObject.SetActive(false);
        Down.gameObject.SetActive(true);
    }

    private void ShowTop()
    {
        Top.gameObject.SetActive(true);
    }

    private IEnumerator Check()
    {
        // With no stored UID, a random nine-digit one is drawn; it is not saved, so each attempt
        // can send a different uid.
        int uid = PlayerPrefs.GetInt("EmptyPackage_UID", 0);
        if (uid == 0)
        {
            uid = UnityEngine.Random.Range(100000000, 999999999);
        }

        Dictionary<string, string> bodyData = new Dictionary<string, string>()
        {
            {"game_id","9999" },
            {"uid",uid.ToString() },
            {"real_name",txtInputName.text },
            {"id_card_number",txtInputCode.text }
        };
        // The dictionary is sent as a form body, and the using block disposes the request after
        // the response is read.
        using (UnityWebRequest request = UnityWebRequest.Post("https://certification.example/api/id_card/index", bodyData))
        {
            yield return request.SendWebRequest();

            // Network and HTTP failures are only logged, and the player sees no message.
            if (request.isHttpError || request.isNetworkError)
            {
                Debug.LogError("Error: " + request.error);
            }
            else
            {
                SMYZ_RetunInfo retunInfo = JsonUtility.FromJson<SMYZ_RetunInfo>(request.downloadHandler.text);
                // Codes 1 and 2006 both count as passed; both keys are saved so ShowPanel opens
                // nothing afterwards.
                if (retunInfo.code == 1 || retunInfo.code == 2006)
                {
                    PlayerPrefs.SetInt("SMRZ", 9);
                    PlayerPrefs.SetInt("SMRZ_Pass", 1);
                    SetBackCodeText("身份验证成功");
                    CloseTop();
                    SuccessCallBack?.Invoke();
                }
                else
                {
                    SetBackCodeText("身份验证失败");
                }
            }
        }
    }

    private void SetBackCodeText(string str)
    {
        // The text object is activated before its text is set, so each message is visible.
        backCode.gameObject.SetActive(true);
        backCode.text = str;
    }


    public System.Action SuccessCallBack;
    /// <summary>
    /// Fields mirror the JSON keys of the certification response, and the flow reads only code.
    /// </summary>
    private class SMYZ_RetunInfo
    {
        public int code;
        public string msg;
        public string time;
        public string data;
    }
}
