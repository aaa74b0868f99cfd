/*
 * World-space progress display for a resource process. Opening widens a background sprite, then
 * reveals the progress slider and count and runs a one-shot start callback. Completing shrinks the
 * background back and hides the slider and count. SetState shows only the child whose index equals
 * the given state, and SetIcons relays out State_0 after the base class fills it.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ResourceProcessWorldUI : ProgressWorldUIBase
{
    [SerializeField] private Transform[] m_State;
    [SerializeField] private TextMeshPro m_ProgressText;
    [SerializeField] private SpriteRenderer m_ProgressSlider;
    [SerializeField] private SpriteRenderer m_ProgressImage;

    private Tween m_BgTw;

    private Action OnStartComplete;

    protected void Awake()
    {
        base.Start();

        var bg = transform.Find("Tran/State_1/Bg");
        // The collapsed width of 1.5 is the tween's start; it widens to 3.3 in 0.2 s and, once
        // finished, reveals the slider and count.
        bg.localScale = new Vector3(1.5f, 3.5f, 1);
        m_BgTw = bg.DOScaleX(3.3f, 0.2f).SetAutoKill(false).Pause().SetEase(Ease.OutSine).OnComplete(() =>
        {
            m_ProgressSlider.gameObject.SetActive(true);
            m_ProgressText.gameObject.SetActive(true);
            OnStartComplete?.Invoke();
            OnStartComplete = null;
        });
    }

    public override void SetIcons(int[] needIds)
    {
        base.SetIcons(needIds);
        transform.Find("Tran/State_0").GetComponent<CostWorldUIVerticalLayout>().ReLayout();
    }

    public void SetState(int state)
    {
        for(int i = 0; i < m_State.Length; i++)
        {
            m_State[i].gameObject.SetActive(state == i);
        }
    }

    public void SetProgressIcon(int needId)
    {
        var data = RefData.ItemTable.ItemsByKey(needId);
        m_ProgressImage.SetSprite(data.Icon);
    }

    public void SetProgressInfo(float value, int num)
    {
        // Progress arriving before any start call opens the background first; as it comes every
        // frame, it keeps the opening going rather than restarting it.
        if (!m_ProgressText.gameObject.activeInHierarchy)
        {
            m_BgTw.PlayForward();
        }
        m_ProgressText.text = num.ToString();
        m_ProgressSlider.SetSlider(value);
    }

    public void OnProcessComplete()
    {
        m_BgTw.PlayBackwards();
        m_ProgressSlider.gameObject.SetActive(false);
        m_ProgressText.gameObject.SetActive(false);
    }

    public void OnProcessStart(Action callback)
    {
        // A pending callback means an opening is already running, so the new callback runs at once
        // instead of waiting, and the pending one keeps its slot.
        if (OnStartComplete != null)
        {
            callback?.Invoke();
            return;
        }

        OnStartComplete = callback;
        m_BgTw.Restart();
    }
}
