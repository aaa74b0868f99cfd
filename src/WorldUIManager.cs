/*
 * Keeps the enabled world UIs in a list for iteration and in a map keyed by GameObject instance id
 * for duplicate checks, and on each MsgType.Update message turns every one of them toward the
 * camera. Initialize must run before any UI registers.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldUIManager : Singleton<WorldUIManager>
{
    private List<WorldUIBase> m_UIList;
    private Dictionary<int, WorldUIBase> m_UIMap;

    public void Initialize()
    {
        m_UIList = new List<WorldUIBase>();
        m_UIMap = new Dictionary<int, WorldUIBase>();
        MsgSend.RegisterMsg(MsgType.Update, Update);
    }

    public void UnInitialize()
    {
        m_UIList.Clear();
        m_UIList = null;
        m_UIMap.Clear();
        m_UIMap = null;
        MsgSend.UnregisterMsg(MsgType.Update, Update);
    }

    public void RegisterWorldUI(WorldUIBase ui)
    {
        // Keyed by GameObject, so a second WorldUIBase on the same object is refused as a
        // duplicate and logs an error.
        int id = ui.gameObject.GetInstanceID();
        if (!m_UIMap.ContainsKey(id))
        {
            m_UIMap.Add(id, ui);
            m_UIList.Add(ui);
        }
        else
        {
            Debug.LogErrorFormat("请不要重复注册3DUI");
        }

    }

    public void UnRegisterWorldUI(WorldUIBase ui)
    {
        int id = ui.gameObject.GetInstanceID();
        if (m_UIMap.ContainsKey(id))
        {
            m_UIMap.Remove(id);
            m_UIList.Remove(ui);
        }
        else
        {
            Debug.LogErrorFormat("3DUI[{0}]不存在", id);
        }
    }

    private void Update()
    {
        for (int i = 0; i < m_UIList.Count; i++)
        {
            m_UIList[i].UpdateRotate();
        }
    }
}
