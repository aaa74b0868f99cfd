using System;
using System.Collections.Generic;

/// <summary>
/// 消息收发: listeners per MsgType. A broadcast with no listener and the removal of an absent
/// listener do nothing; listeners may (un)register while a broadcast runs, which then still
/// calls the listeners it started with.
/// </summary>
public static class MsgSend
{
    private static readonly Dictionary<MsgType, Delegate> m_EventTable = new Dictionary<MsgType, Delegate>();

    public static void RegisterMsg(MsgType msgType, Callback handler) { AddListener(msgType, handler); }
    public static void RegisterMsg<T>(MsgType msgType, Callback<T> handler) { AddListener(msgType, handler); }
    public static void RegisterMsg<T, U>(MsgType msgType, Callback<T, U> handler) { AddListener(msgType, handler); }

    public static void UnregisterMsg(MsgType msgType, Callback handler) { RemoveListener(msgType, handler); }
    public static void UnregisterMsg<T>(MsgType msgType, Callback<T> handler) { RemoveListener(msgType, handler); }
    public static void UnregisterMsg<T, U>(MsgType msgType, Callback<T, U> handler) { RemoveListener(msgType, handler); }

    /// <summary>
    /// Listeners of another signature than the broadcast's make the cast throw.
    /// </summary>
    public static void Broadcast(MsgType msgType)
    {
        if (m_EventTable.TryGetValue(msgType, out var d))
            ((Callback)d)();
    }

    public static void Broadcast<T>(MsgType msgType, T arg1)
    {
        if (m_EventTable.TryGetValue(msgType, out var d))
            ((Callback<T>)d)(arg1);
    }

    public static void Broadcast<T, U>(MsgType msgType, T arg1, U arg2)
    {
        if (m_EventTable.TryGetValue(msgType, out var d))
            ((Callback<T, U>)d)(arg1, arg2);
    }

    private static void AddListener(MsgType msgType, Delegate handler)
    {
        m_EventTable.TryGetValue(msgType, out var d);
        m_EventTable[msgType] = Delegate.Combine(d, handler);
    }

    private static void RemoveListener(MsgType msgType, Delegate handler)
    {
        if (!m_EventTable.TryGetValue(msgType, out var d))
            return;
        d = Delegate.Remove(d, handler);
        if (d == null)
            m_EventTable.Remove(msgType);
        else
            m_EventTable[msgType] = d;
    }
}
