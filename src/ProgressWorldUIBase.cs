/*
 * Base for progress world UIs: it fills cost icon slots from the item table, writes count texts as
 * plain numbers or current/needed pairs, and detects a tap on a given object. Texts are filled by
 * index up to the length of the numbers passed, so those arrays must not be longer than m_Texts.
 */
using RefData;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using TMPro;

public class ProgressWorldUIBase : BuildingWorldUIBase
{
    [SerializeField]
    protected TextMeshPro[] m_Texts;
    [SerializeField]
    protected SpriteRenderer[] m_Sprites;

    /// <summary>
    /// CheckInput stays inert until a subclass sets this to true.
    /// </summary>
    protected bool m_CheckInput = false;
    protected bool m_IsTouch = false;
    protected Vector3 m_Pos = Vector3.zero * -9999f;
    private PhysicsRaycaster physics;

    private void Awake()
    {
        physics = Camera.main.gameObject.GetComponent<PhysicsRaycaster>();
    }

    public virtual void SetIcons(int[] needIds)
    {
        // A slot is the sprite's parent object, so slots beyond needIds are hidden by deactivating
        // that parent; ids beyond the number of slots are ignored.
        for (int i = 0; i < m_Sprites.Length; i++)
        {
            var sp = m_Sprites[i];
            if (i < needIds.Length)
            {
                Item item = ItemTable.ItemsByKey(needIds[i]);
                sp.SetSprite(item.Icon);
                sp.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                sp.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void SetUnlockInfo(int[] curNums, int[] needNums)
    {
        for (int i = 0; i < needNums.Length; i++)
        {
            m_Texts[i].text = string.Format("{0}/{1}", curNums[i], needNums[i]);
        }
    }

    public void SetUnlockItemInfo(int index, int curNum, int needNum)
    {
        m_Texts[index].text = string.Format("{0}/{1}", curNum, needNum);
    }

    public void SetNeedInfo(int[] needNums)
    {
        for (int i = 0; i < needNums.Length; i++)
        {
            m_Texts[i].text = needNums[i].ToString();
        }
    }

    protected bool CheckInput(GameObject checkObj, int layer)// 检查是否是点触
    {
        if (!m_CheckInput)
        {
            return false;
        }
        // A tap is a press and release at the same screen position; m_IsTouch remembers that a
        // press has started.
        if (!m_IsTouch && Input.GetKeyDown(KeyCode.Mouse0))
        {
            m_IsTouch = true;
            m_Pos = Input.mousePosition;
        }

        if (m_IsTouch && Input.GetKeyUp(KeyCode.Mouse0))
        {
            m_IsTouch = false;

            // Any movement between press and release, even a small drag, cancels the tap.
            if (Mathf.Approximately(m_Pos.x, Input.mousePosition.x) &&
                Mathf.Approximately(m_Pos.y, Input.mousePosition.y))
            {
                // layer is a layer mask: only colliders on its layers are hit, at any distance.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit3D, float.PositiveInfinity, layer))
                {
                    // Only the nearest hit counts, so another collider on a masked layer in front
                    // of checkObj blocks the tap.
                    if (hit3D.transform.gameObject == checkObj)
                    {
                        return true;
                    }
                }
            }
            m_Pos = Vector3.zero * -9999f;
        }
        return false;
    }
}
