using UnityEngine;
using RefData;
using Utility;

public class SfxMono : MonoBehaviour
{
    /// <summary>
    /// 特效id
    /// </summary>
    public int sfxId {get;set;}


    /// <summary>
    /// 特效是否有寿命
    /// </summary>
    [SerializeField]
    [Header("是否有寿命")]
    private bool m_HaveLife= false;
    /// <summary>
    /// 有寿命的前提下,寿命时长
    /// </summary>
    [SerializeField]
    [Header("有寿命的前提下,寿命时长")]
    private float m_LifeTime = 0;
    /// <summary>
    /// 当前寿命计数
    /// </summary>
    private float m_Timer = 0;
    #region Spec Properties
    /// <summary>
    /// 是否有寿命
    /// </summary>
    public bool haveLife {
        get { return m_HaveLife; }
    }

    /// <summary>
    /// 是否可以销毁
    /// </summary>
    public bool canRecycle {
        get {
            // Strict greater-than, so an effect lives a little longer than m_LifeTime. With a life
            // time of 0 it is recycled on its first update.
            return m_HaveLife&&m_Timer > m_LifeTime;
        }
    }
    #endregion

    #region Action Function
    /// <summary>
    /// 播放特效
    /// </summary>
    public void Play()
    {
        m_Timer = 0;
    }

    /// <summary>
    /// 更新特效寿命计数器
    /// </summary>
    public void UpdateLife()
    {
        // This uses scaled delta time, so paused time (timeScale 0) does not age effects.
        m_Timer += Time.deltaTime;
    }

    public void RecycleSelf()
    {
        Singleton<SfxMgr>.instance.Recycle(this);
    }
    #endregion
}
