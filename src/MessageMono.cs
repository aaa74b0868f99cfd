/*
 * Persists across scene loads and broadcasts Update and LateUpdate messages through MsgSend each
 * frame.
 */
using UnityEngine;


public class MessageMono : MonoBehaviour
{
    void Awake()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
    void Update()
    {
        MsgSend.Broadcast(MsgType.Update);
    }
    void LateUpdate()
    {
        MsgSend.Broadcast(MsgType.LateUpdate);
    }
}
