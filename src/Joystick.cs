/*
 * Turns one pointer's drag into a joystick: the first drag claims the pointer, its moves publish
 * the unit direction from the press point, and only its end releases the stick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class Joystick : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
  
    private Vector2 m_StartPoint;
    public Vector2 offest { get; private set; }
    private Vector2 m_OffestV2;

    public bool isNeedMove { get; private set; }  
    private int m_TouchId=-1;
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // A second drag that starts while one is held is ignored.
        if (isNeedMove)
        {
            return;
        }  
        m_TouchId = eventData.pointerId;
        m_StartPoint = new Vector2(eventData.position.x, eventData.position.y);
        isNeedMove = true;

    }
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (m_TouchId != eventData.pointerId)
        {
            return;
        }
        m_OffestV2 = eventData.position - m_StartPoint;
        // Only direction survives: a drag of (30,40) from the press point gives (0.6,0.8).
        offest = m_OffestV2.normalized;
    }
    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (m_TouchId != eventData.pointerId)
        {
            return;
        }
        isNeedMove = false;
       
    }
}
