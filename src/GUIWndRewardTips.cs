/*
 * Pops up reward markers that follow a world object on screen, rise and fade, then return to a
 * pool. ShowRewardTips reuses an idle item from the queue or clones the prefab, starts the item's
 * tweens and adds it to the active list. Update then re-projects each active item onto its target
 * every frame. When an item's move tween ends, the item hides itself and calls back, which moves
 * it from the active list back into the queue.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public sealed class GUIWndRewardTips : MonoBehaviour
{
    [SerializeField]
    private Transform prefab;

    private Camera m_Camera;
    private Camera m_UICamera;

    /// <summary>
    /// Items currently animating; m_CacheTips holds finished ones ready for reuse. Both are created
    /// in Start, so ShowRewardTips needs Start to have run first.
    /// </summary>
    private List<RewardTipsItems> m_Tips;
    private Queue<RewardTipsItems> m_CacheTips;

    void Start()
    {
        m_Camera = Camera.main;
        m_UICamera = UIManager.Instance.UICamera;

        m_Tips = new List<RewardTipsItems>();
        m_CacheTips = new Queue<RewardTipsItems>();
    }

    public void ShowRewardTips(Transform target, int addMediId, int addNum, string desc = "")     // 获取奖励弹出提示
    {
        RewardTipsItems item = null;
        if (m_CacheTips.Count > 0)
        {
            item = m_CacheTips.Dequeue();
        }
        else
        {
            // A new clone goes under the prefab's own parent at zero offset and unit scale; the
            // prefab itself stays as the template.
            Transform tran = GameObject.Instantiate(prefab.gameObject).transform;
            tran.SetParent(prefab.parent);
            tran.localScale = Vector3.one;
            tran.localPosition = Vector3.zero;
            item = new RewardTipsItems(tran, OnShowRewardTipsComplete);
            tran.gameObject.SetActive(true);
        }
        // Without a description the amount is shown with a plus sign, e.g. 5 becomes "+5".
        if (string.IsNullOrEmpty(desc))
        {
            item.Show(target, addMediId, "+" + addNum, m_Camera, m_UICamera);
        }
        else
        {
            item.Show(target, addMediId, desc, m_Camera, m_UICamera);
        }
        m_Tips.Add(item);
    }

    void Update()
    {
        foreach (var item in m_Tips)
        {
            item.Update(m_Camera, m_UICamera);
        }
    }

    /// <summary>
    /// 资源奖励弹出动画结束回调
    /// </summary>
    /// <param name="item"></param>
    private void OnShowRewardTipsComplete(RewardTipsItems item)
    {
        // Remove returns false for an item that is no longer in the active list, so an item is
        // never queued twice.
        if (m_Tips.Remove(item))
        {
            m_CacheTips.Enqueue(item);
        }
    }

    //! 弹出东西
    private class RewardTipsItems
    {
        public Transform Tips { get; private set; }

        private Image m_Icon;
        private Text m_Num;
        private RectTransform m_ParentRect;
        /// <summary>
        /// The cloned root, which is moved to the target's screen point; m_ParentRect is the space
        /// that point is converted into.
        /// </summary>
        private RectTransform m_WorldFollow;
        private Transform m_Target;
        private Tween m_MoveTw;
        private Tween m_FadeTw1;
        private Tween m_FadeTw2;
        private Action<RewardTipsItems> m_Callback;
        private bool m_Updating;

        public RewardTipsItems(Transform tran, Action<RewardTipsItems> callback)
        {
            Tips = tran.Find("Tips");
            m_Icon = Tips.Find("Icon").GetComponent<Image>();
            m_Num = Tips.Find("Icon").Find("Num").GetComponent<Text>();
            m_WorldFollow = tran.GetComponent<RectTransform>();
            m_ParentRect = m_WorldFollow.parent.GetComponent<RectTransform>();
            Tips.localPosition = new Vector3(0, 400, 0);
            // The tweens are built once, paused and kept alive after completion so that each reuse
            // can restart them. The tip rises from local y 400 to 680 over one second, and only
            // this move tween calls HideRewardTips.
            m_MoveTw = Tips.DOLocalMoveY(680, 1f).OnComplete(HideRewardTips).SetAutoKill(false).Pause().SetEase(Ease.OutSine);
            m_Icon.color = new Color(m_Icon.color.r, m_Icon.color.g, m_Icon.color.b, 1);
            // Icon and number fade to transparent over one second after a half-second delay.
            m_FadeTw1 = m_Icon.DOFade(0f, 1).SetDelay(0.5f).SetAutoKill(false).Pause().SetEase(Ease.OutSine);
            m_Num.color = new Color(m_Num.color.r, m_Num.color.g, m_Num.color.b, 1);
            m_FadeTw2 = m_Num.DOFade(0f, 1).SetDelay(0.5f).SetAutoKill(false).Pause().SetEase(Ease.OutSine);
            m_Callback = callback;
            m_Updating = false;
        }

        //! 显示文字提示
        public void Show(Transform target, int addMediId, string addNum, Camera worldCamera, Camera uiCamera)
        {
            // An id of -1 shows the text without an icon.
            if (addMediId == -1)
            {
                m_Icon.enabled = false;
            }
            else
            {
                var itemConf = RefData.ItemTable.ItemsByKey(addMediId);
                m_Icon.SetSprite(itemConf.Icon);
                m_Icon.enabled = true;
            }
            Tips.parent.gameObject.SetActive(true);
            m_Target = target;
            m_Num.text = addNum;
            m_Updating = true;
            // Restart(true) rewinds each tween and replays its delay, so a reused item animates
            // the same way as a new one.
            m_MoveTw.Restart(true);
            m_FadeTw1.Restart(true);
            m_FadeTw2.Restart(true);
        }

        public void Update(Camera worldCamera, Camera uiCamera)
        {
            if (m_Updating)
            {
                Vector3 point = worldCamera.WorldToScreenPoint(m_Target.position);
                Vector2 pos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ParentRect, point, uiCamera, out pos);
                m_WorldFollow.anchoredPosition = pos;
            }
        }

        private void HideRewardTips()
        {
            Tips.parent.gameObject.SetActive(false);
            m_Updating = false;
            m_Callback?.Invoke(this);
        }
    }
}
