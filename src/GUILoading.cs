/*
 * Loading screen with two modes: in auto mode Update fills the slider itself and can close the
 * screen near the end, otherwise UI_OnLoadingUpdate messages set the slider value, and these are
 * listened to only between Show and Close. Close runs the completion callback, then resets state
 * and hides the screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUILoading : MonoBehaviour
{
    [SerializeField] private Slider m_Slider;
    [SerializeField] private Text m_ProgressText;

    private bool m_Auto = false;
    private float m_Speed = 0;
    private bool m_AutoHide = false;
    private Action m_Callback = null;

    /// <summary>
    /// 展示Loading
    /// </summary>
    public void Show(bool auto, float speed, bool autoHide, bool showSlider, Action completeCallback)
    {
        m_Auto = auto;
        // A speed of 0 would freeze the auto fill, so it becomes 1.
        m_Speed = speed == 0 ? 1 : speed;
        m_AutoHide = autoHide;
        m_Slider.value = 0;
        SetSliderState(showSlider);
        m_Callback = completeCallback;
        SetState(true);
        MsgSend.RegisterMsg<string, float>(MsgType.UI_OnLoadingUpdate, OnUpdateLoading);
    }

    private void Update()
    {
        if(m_Auto)
        {
            // Fills linearly at speed per second up to 0.9, then eases toward 1 without ever quite
            // reaching it, which is why auto hide triggers at 0.99; for example, speed 1 reaches
            // 0.9 in about 0.9 s.
            if(m_Slider.value <= 0.9f)
            {
                m_Slider.value += Time.deltaTime * m_Speed;
            } else
            {
                m_Slider.value = Mathf.Lerp(m_Slider.value, 1 , Time.deltaTime * m_Speed);
            }
            m_ProgressText.text = string.Format("{0}%", Mathf.FloorToInt(m_Slider.value * 100));
            if (m_Slider.value >= 0.99f && m_AutoHide)
            {
                Close();
            }
        }

    }
    public void Close()
    {
        // Invoked before Reset, which nulls it.
        m_Callback?.Invoke();
        Reset();
        MsgSend.UnregisterMsg<string, float>(MsgType.UI_OnLoadingUpdate, OnUpdateLoading);
        SetState(false);
    }

    private void OnUpdateLoading(string tips, float value)
    {
        if (!gameObject.activeInHierarchy) {
            return;
        }
        m_Slider.value = value;
    }

    private void Reset()
    {
        m_Auto = false;
        m_AutoHide = false;
        m_Speed = 1;
        m_Callback = null;
        if (m_Slider != null) {
            m_Slider.value = 0;

            m_Slider.gameObject.SetActive(false);
        }

        if (m_ProgressText != null) {
            m_ProgressText.text = string.Empty;
        }
    }

    private void SetSliderState(bool state)
    {
        m_Slider.gameObject.SetActive(state);
    }

    private void SetState(bool isShow)
    {
        gameObject.SetActive(isShow);
    }
}
