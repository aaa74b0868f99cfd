/*
 * Drives a pop-in and pop-out scale animation on one transform with DOTween. Show grows the
 * transform past full size and then settles it to 1. Hide runs the same chain in reverse and fires
 * a callback once the scale is back at its start. An optional pulse can also play on click. The
 * tweens are built once, paused and kept alive so they can be replayed in both directions.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class ButtonScaleAnimation
{
    private Tween m_Tw1, m_Tw2, m_Tw3;
    private Action m_CloseCallback;
    private Transform m_Tran;
    public ButtonScaleAnimation(Transform tran, bool isCreateClickAnimation = false) : this(tran, 0f, 1.1f, 1f, 0.4f, 0.15f, isCreateClickAnimation) { }
    public ButtonScaleAnimation(Transform tran, float oriScale, float middleScale, float finalScale, float tw1Time, float tw2Time, bool isCreateClickAnimation = false)
    {
        if (tran == null)
        {
            Debug.LogError("Create button scale animation tran is null");
            return;
        }

        m_Tran = tran;
        tran.localScale = Vector3.one * oriScale;

        // Tw1 and Tw2 chain through callbacks: finishing Tw1 starts Tw2 forward, and rewinding Tw2
        // to its start plays Tw1 backwards, whose own rewind runs the close callback and then
        // clears it.
        m_Tw1 = tran.DOScale(1.1f, 0.4f).OnComplete(() =>
        {
            m_Tw2.PlayForward();
        }).OnRewind(() =>
        {
            m_CloseCallback?.Invoke();
            m_CloseCallback = null;
        }).SetAutoKill(false).Pause().SetEase(Ease.OutSine).OnStart(() =>
        {
            m_Tw2.Pause();
        });
        m_Tw2 = tran.DOScale(1f, 0.15f).OnRewind(() =>
        {
            m_Tw1.PlayBackwards();
        }).SetEase(Ease.OutSine).Pause().SetAutoKill(false);
        if (isCreateClickAnimation)
        {
            m_Tw3 = tran.DOScale(1.1f, 0.2f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutSine).Pause().SetAutoKill(false);
        }
    }

    public void Show()
    {
        m_Tw2.Pause();
        m_Tw1?.PlayForward();
    }

    public void Hide(Action callback = null)
    {
        m_CloseCallback = callback;
        // A scale of 1 means the settle step has finished, so reversing starts from Tw2; otherwise
        // Tw1 is still mid-way and is reversed directly.
        if (Mathf.Approximately(m_Tran.localScale.x, 1f))
        {
            m_Tw2?.PlayBackwards();
        }
        else
        {
            m_Tw1?.Pause();
            m_Tw1?.PlayBackwards();
        }
    }

    public void OnClickAnimation()
    {
        if(m_Tw3 != null)
        {
            m_Tran.localScale = Vector3.one;
             m_Tw3.Restart();
            m_Tw3.PlayForward();
        }
    }
}
