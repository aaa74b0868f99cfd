/*
 * Shows up to three exchange offers that float around the current building on screen: a base offer
 * on the left, a scaled offer on the right and an ad-reward offer at the bottom. _onShowWnd fills
 * the items from an exchange list and records the building's transform. FollowWithBuilding then
 * projects that transform from the world camera into the parent rect on every frame. Each button
 * click plays its scale animation, sets a click mask and broadcasts UI_OnExchange with the offer
 * index (0 left, 1 right, 2 bottom after a watched ad). The mask stays set until a
 * UI_OnExchangeResult message arrives or the window is shown again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GUIWndExchange : MonoBehaviour
{
    public Transform item_left;
    public Transform item_right;
    public Transform item_bottom;
    /// <summary>
    /// Left item's x as placed in the prefab, read in Awake; the right item is placed at its
    /// negation so the two mirror each other around the parent's origin.
    /// </summary>
    private float m_LeftStartPosX;

    /// <summary>
    /// 界面点击之后作的一个遮罩，防止假滚动过程中多次点击
    /// </summary>
    private bool m_ClickMask;
    private ButtonScaleAnimation m_LeftScale;

    // 新手引导
    public Image Hand;
    private ButtonScaleAnimation m_RightScale;
    private ButtonScaleAnimation m_BottomScale;

    /// <summary>
    /// 世界摄像机
    /// </summary>
    private Camera m_Camera;
    /// <summary>
    /// UI摄像机
    /// </summary>
    private Camera m_UICamera;

    /// <summary>
    /// 元素RectTransform
    /// </summary>
    private RectTransform m_LeftRect;
    private RectTransform m_RightRect;
    private RectTransform m_BottomRect;
    private RectTransform m_ParentRect;

    /// <summary>
    /// Transform of the current building, taken on each show. While it is null, FollowWithBuilding
    /// returns at once, so the cameras are not touched before Init has run.
    /// </summary>
    private Transform m_WorldTarget;


    private void Awake()
    {
        m_LeftStartPosX = item_left.localPosition.x;
        item_left.GetComponent<Button>().onClick.AddListener(OnLeftTopBtnClick);
        item_right.GetComponent<Button>().onClick.AddListener(OnRightTopBtnClick);
        item_bottom.GetComponent<Button>().onClick.AddListener(OnBottomBtnClick);

        m_LeftScale = new ButtonScaleAnimation(item_left, true);
        m_RightScale = new ButtonScaleAnimation(item_right, true);
        m_BottomScale = new ButtonScaleAnimation(item_bottom, true);

        m_LeftRect = item_left.GetComponent<RectTransform>();
        m_RightRect = item_right.GetComponent<RectTransform>();
        m_BottomRect = item_bottom.GetComponent<RectTransform>();

        m_ParentRect = transform.GetComponent<RectTransform>();

        // The "Hand" key is written on the first left or right click, so once an offer has been
        // taken the guide hand stays hidden in later sessions too.
        if (PlayerPrefs.HasKey("Hand"))
        {
            Hand.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Cameras are cached on the first show rather than in Awake; Init runs again on a later show
    /// if Camera.main came back null.
    /// </summary>
    private void Init()
    {
        m_Camera = Camera.main;
        m_UICamera = UIManager.Instance.UICamera;
    }

    public void _onHideWnd()
    {
        m_LeftScale.Hide();
        m_RightScale.Hide();
        m_BottomScale.Hide();
    }

    public void _onShowWnd(List<ExChangeItem> exchanges, int topRightMinCount, int state = 1)
    {
        if (m_Camera == null)
        {
            Init();
        }
        if (PlayerPrefs.HasKey("Hand"))
        {
            Hand.gameObject.SetActive(false);
        }
        // Read on every show, so the window follows whichever building was current at the latest
        // call.
        m_WorldTarget = Singleton<BuildingManager>.instance.CurBuilding.Obj.transform;

        // Clearing the mask here re-enables clicks even if no result message arrived for the
        // previous click.
        m_ClickMask = false;
        m_LeftScale.Show();
        m_RightScale.Show();
        m_BottomScale.Show();
        // A null or empty list leaves the item contents as the last show set them; only their Show
        // calls above have run.
        if (exchanges == null || exchanges.Count == 0)
        {
            return;
        }
        bool showEmptyDesc = false;
        // With a single entry the left and right items are hidden and only the bottom item is
        // filled, from that entry's result.
        if (exchanges.Count == 1)
        {
            item_left.gameObject.SetActive(false);
            item_right.gameObject.SetActive(false);
            if (exchanges[0].needId == (int)CurrencyType.Ad)
            {
                showEmptyDesc = true;
            }
            SetBottom(exchanges[0].resultId, exchanges[0].resultNum, !showEmptyDesc);
            FollowWithBuilding();
            return;
        }

        ExChangeItem first = exchanges[0];

        // 设置左部 3T 兑换 6H
        SetLeftItem(first.needId, first.resultId, first.needNum, first.resultNum);
        // Result per unit of need, computed in float so that 3 needed for 6 gives 2.0 and ratios
        // such as 1.5 keep their fraction.
        float times = first.resultNum * 1f / first.needNum;

        // 设置右侧虚拟货币兑换 
        if (exchanges.Count >= 2)
        {
            // The right offer's result is the second entry's need scaled by the ratio and
            // truncated, e.g. 7 * 2.0 = 14. Its need is shown as result / times rounded down, the
            // amount the exchange takes, e.g. 7 * 1.5 = 10.5 -> 10, shown as needing 6.
            int result = (int)(exchanges[1].needNum * times);
            // A right offer below topRightMinCount hides the right item. For example, a result of
            // 14 against a minimum of 20 leaves only the left and bottom items.
            if (result >= topRightMinCount)
            {
                SetRightItem(first.needId, first.resultId, Mathf.FloorToInt(result / times), result);
            }
            else
            {
                item_right.gameObject.SetActive(false);
            }
            // The bottom item is refilled only when a third entry needs an ad; otherwise it keeps
            // whatever the previous show put there.
            if (exchanges.Count >= 3)
            {
                ExChangeItem last = exchanges[2];
                if (last.needId == (int)CurrencyType.Ad)
                {
                    SetBottom(last.resultId, last.resultNum, true);
                }
            }
        }

        FollowWithBuilding();
    }

    /// <summary>
    /// Shows the left item, resets its x to the prefab value and fills both amounts and icons from
    /// the item table; while a building target is set, FollowWithBuilding repositions it each
    /// frame.
    /// </summary>
    public void SetLeftItem(int needId, int resultId, int need, int result)
    {
        item_left.gameObject.SetActive(true);
        item_left.localPosition = new Vector3(m_LeftStartPosX, item_left.localPosition.y, 0);
        item_left.Find("Need").GetComponent<Text>().text = need.ToString();
        item_left.Find("Result").GetComponent<Text>().text = result.ToString();

        RefData.Item needItem = RefData.ItemTable.ItemsByKey(needId);
        item_left.Find("NeedIcon").GetComponent<Image>().SetSprite(needItem.Icon);

        RefData.Item resultItem = RefData.ItemTable.ItemsByKey(resultId);
        item_left.Find("ResultIcon").GetComponent<Image>().SetSprite(resultItem.Icon);
    }

    /// <summary>
    /// Mirror of SetLeftItem at the negated x. The amounts arrive as floats but hold whole numbers
    /// from _onShowWnd, so they print without decimals, e.g. 6 rather than 6.0.
    /// </summary>
    public void SetRightItem(int needId, int resultId, float need, float result)
    {
        item_right.gameObject.SetActive(true);
        item_right.localPosition = new Vector3(-m_LeftStartPosX, item_right.localPosition.y, 0);
        item_right.Find("Need").GetComponent<Text>().text = need.ToString();
        item_right.Find("Result").GetComponent<Text>().text = result.ToString();

        RefData.Item needItem = RefData.ItemTable.ItemsByKey(needId);
        item_right.Find("NeedIcon").GetComponent<Image>().SetSprite(needItem.Icon);

        RefData.Item resultItem = RefData.ItemTable.ItemsByKey(resultId);
        item_right.Find("ResultIcon").GetComponent<Image>().SetSprite(resultItem.Icon);
    }

    /// <summary>
    /// Fills the bottom item's amount text and icon from the item table; it does not change the
    /// item's visibility.
    /// </summary>
    public void SetBottom(int id, int num, bool setWorldPos = false)
    {
        item_bottom.Find("Result").GetComponent<Text>().text = num.ToString();
        RefData.Item item = RefData.ItemTable.ItemsByKey(id);
        item_bottom.Find("Icon").GetComponent<Image>().SetSprite(item.Icon);
    }

    private void OnLeftTopBtnClick()
    {
        // The guide flag is saved before the mask check, so even a click swallowed by the mask
        // counts as having used the guide.
        PlayerPrefs.SetString("Hand", "save");
        Singleton<SoundManager>.instance.PlayUISound(96);
        // While a previous exchange waits for its result, further clicks only play the sound.
        if (m_ClickMask)
        {
            return;
        }
        m_LeftScale.OnClickAnimation();
        m_ClickMask = true;
        MsgSend.Broadcast(MsgType.UI_OnExchange, 0);
    }

    private void OnRightTopBtnClick()
    {
        PlayerPrefs.SetString("Hand", "save");
        Singleton<SoundManager>.instance.PlayUISound(96);
        if (m_ClickMask)
        {
            return;
        }
        m_RightScale.OnClickAnimation();
        m_ClickMask = true;
        MsgSend.Broadcast(MsgType.UI_OnExchange, 1);
    }

    /// <summary>
    /// Unlike the top buttons, this one does not write the guide flag, and it sets the mask only
    /// inside the ad success callback.
    /// </summary>
    private void OnBottomBtnClick()
    {
        Singleton<SoundManager>.instance.PlayUISound(96);
        if (m_ClickMask)
        {
            return;
        }
        m_BottomScale.OnClickAnimation();
        Dictionary<string, object> param = new Dictionary<string, object>();

        //类型
        param.Add("ad_type", "Reward");
        param.Add("ad_situation", Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet);
        param.Add("ad_source", Singleton<BuildingManager>.instance.CurBuilding.Data.id);

        // Logs the ad request with the current planet as situation and the current building id as
        // source, before the video is requested.
        EReportManager.EReport("AdLog", param);
        Global.adManager.ShowRewardVideo(
            () =>
            {
                m_ClickMask = true;
                MsgSend.Broadcast(MsgType.UI_OnExchange, 2);

            },
            () =>
            {
                // On failure, an ad-type exchange building is sent index 1, the same index the
                // right button sends. Other buildings get no message, and the mask is not set.
                Debug.Log("观看失败");
                if (Singleton<BuildingManager>.instance.CurBuilding.Type == BuildingType.Exchange
                && Singleton<BuildingManager>.instance.CurBuilding.ChildType == (int)ExchangeBuildingType.Ad)
                {
                    MsgSend.Broadcast(MsgType.UI_OnExchange, 1);
                }
            }
        );
    }

    /// <summary>
    /// Repositions every frame so the items track the building as the world camera moves.
    /// </summary>
    private void Update()
    {
        FollowWithBuilding();
    }

    private void FollowWithBuilding()
    {
        if (m_WorldTarget == null)
        {
            return;
        }
        Vector3 point = m_Camera.WorldToScreenPoint(m_WorldTarget.position);
        // Offsets scale with screen width relative to 1080 pixels. At a width of 2160 the factor
        // is 2, which puts the right item 360 to the right and both top items 800 above the
        // building's projected point.
        float width = Screen.width / 1080f;
        // disX stays 0 when the right item is hidden, so a lone left item sits horizontally
        // centred over the building.
        float disX = 0;
        if (item_right.gameObject.activeInHierarchy)
        {
            disX = width * 180;
            Vector2 posR;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ParentRect, point, m_UICamera, out posR);
            m_RightRect.anchoredPosition = new Vector2(posR.x + disX, posR.y + width * 400);
        }
        if (item_left.gameObject.activeInHierarchy)
        {
            Vector2 posL;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ParentRect, point, m_UICamera, out posL);
            m_LeftRect.anchoredPosition = new Vector2(posL.x - disX, posL.y + width * 400);
        }
        if (item_bottom.gameObject.activeInHierarchy)
        {
            Vector2 posB;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ParentRect, point, m_UICamera, out posB);

            m_BottomRect.anchoredPosition = new Vector2(posB.x, posB.y - 200);
        }
    }


    /// <summary>
    /// Handler for UI_OnExchangeResult; it re-enables clicks.
    /// </summary>
    private void OnExchangeResult()
    {
        m_ClickMask = false;
    }

    /// <summary>
    /// The handler is registered only while the component is enabled. A result sent while it is
    /// disabled does not clear the mask, but the next show does.
    /// </summary>
    private void OnEnable()
    {
        MsgSend.RegisterMsg(MsgType.UI_OnExchangeResult, OnExchangeResult);
    }

    private void OnDisable()
    {
        MsgSend.UnregisterMsg(MsgType.UI_OnExchangeResult, OnExchangeResult);
    }
}
