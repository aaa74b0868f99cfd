/*
 * Flies the portal upward with a kept-alive tween, plays a wake-flame effect, and hides and
 * freezes the player. It then hands off to SceneController once the flight time has passed.
 * TestFly is an editor menu entry that only replays the flight.
 */
using UnityEngine;
using DG.Tweening;

public class PortalMono : MonoBehaviour
{
    public int nextPlanetId;
    Tweener   m_FlyTweener;

    [SerializeField] int   m_WakeFlameSfxId = 15;
    [SerializeField] float m_FlyHeight;
    [SerializeField] float m_FlyDuration;
    [SerializeField] AnimationCurve m_FlyCurve;
    [SerializeField] private Transform m_WakeFlameSfxRoot;

    public void GotoNextPlanet()
    {
        // The first call builds a tween that starts at once. Later calls rewind and replay it,
        // which works because auto-kill is off.
        if (m_FlyTweener == null)
        {
            m_FlyTweener = transform.DOLocalMoveY(m_FlyHeight, m_FlyDuration, false);
            m_FlyTweener.SetAutoKill(false);
            m_FlyTweener.SetEase(m_FlyCurve);
        }
        else
        {
            m_FlyTweener.Rewind();
            m_FlyTweener.Play();
        }

        // Falls back to the portal's own transform when no root is assigned or it has been
        // destroyed.
        var sfxRoot = m_WakeFlameSfxRoot ? m_WakeFlameSfxRoot : transform;
        Singleton<SfxMgr>.instance.CreateSfx(m_WakeFlameSfxId, sfxRoot);

        // Movement stays off until SceneController turns it back on after the next planet loads.
        Global.gameManager.MainPLayer.MoveEnable = false;
        Global.gameManager.MainPLayer.OwnerModel.transform.position = Vector3.one * 99999;

        // The delay equals m_FlyDuration, so the scene switch starts as the flight ends.
        Singleton<TaskMgr>.instance.ExcuteDelayTask(() =>
        {
            Singleton<SceneController>.instance.GotoTargetPlanet(nextPlanetId);
        }, m_FlyDuration);
    }

    [ContextMenu("TestFly")]
    void TestFly()
    {
        if (m_FlyTweener == null)
        {
            m_FlyTweener = transform.DOLocalMoveY(m_FlyHeight, m_FlyDuration, false);
            m_FlyTweener.SetAutoKill(false);
            m_FlyTweener.SetEase(m_FlyCurve);
        }
        else
        {
            m_FlyTweener.Rewind();
            // The kept-alive tween is killed before a new one replaces it.
            transform.DOKill();
            m_FlyTweener = transform.DOLocalMoveY(m_FlyHeight, m_FlyDuration, false);
            m_FlyTweener.SetEase(m_FlyCurve);
            m_FlyTweener.Play();
        }
    }
}
