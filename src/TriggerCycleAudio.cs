/*
 * Plays the configured effect ids one per call in order, wrapping to the first after the last;
 * Play does nothing until Setup supplies ids.
 */
using UnityEngine;

public class TriggerCycleAudio
{
    private int[] m_AfxIds;
    private int m_PlayIdx;
	
    public void Setup(int[] afxIds)
    {
        m_AfxIds = afxIds;
        m_PlayIdx = 0;
    }

    public void Play(Vector3 pos)
    {
        if (m_AfxIds == null || m_AfxIds.Length == 0)
        {
            return;
        }

        ManagerExtension.PlaySound(SoundManager.instance, m_AfxIds[m_PlayIdx], pos);

        m_PlayIdx++;
        if (m_PlayIdx >= m_AfxIds.Length)
        {
            m_PlayIdx = 0;
        }
    }

}
