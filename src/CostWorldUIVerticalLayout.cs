/*
 * Stacks the active children of this object in a vertical column and resizes the SpriteRenderer on
 * the same object to fit them. ReLayout must be called again after children are shown or hidden,
 * because it only counts children that are active at call time, and inactive ones keep their old
 * positions.
 */
using UnityEngine;

public class CostWorldUIVerticalLayout : MonoBehaviour
{
    private SpriteRenderer m_Bg;

    [SerializeField]
    private float m_TopAndBottomBorder;

    [SerializeField]
    private float m_MaxHeight = 0f;     //如果大于0，则超出此数值后 item之间会相应挤压

    [SerializeField]
    private float m_ItemHeight;

    public void ReLayout()
    {
        int activeCount = 0;
        for (int i = 0; i < transform.childCount; i++)          //遍历子物体
        {
            if (transform.GetChild(i).gameObject.activeSelf)  //统计开启的子物体个数
            {
                activeCount++;
            }
        }
        if (activeCount > 0)
        {
            // With a max height set, items are squeezed so the column never exceeds it, and the
            // column is centred on y = 0; e.g. 5 items of height 1 with max 4 give itemHeight 0.8
            // and positions 1.6, 0.8, 0, -0.8, -1.6.
            float itemHeight = m_ItemHeight;
            if (m_MaxHeight > 0)
            {
                if (activeCount * itemHeight > m_MaxHeight)
                {
                    itemHeight = m_MaxHeight / activeCount;
                }
                var startPosY = activeCount * itemHeight * 0.5f - itemHeight * 0.5f;
                int actIndex = 0;
                for (int i = 0; i < transform.childCount; i++)
                {
                    var child = transform.GetChild(i);
                    if (child.gameObject.activeSelf)
                    {
                        float posY = startPosY - itemHeight * actIndex;
                        child.localPosition = new Vector3(child.localPosition.x, posY, child.localPosition.z);
                        actIndex++;
                    }
                }
            }
            else
            {
                // Without a max height the first active item sits at y = 0 and each later one goes
                // itemHeight lower, with no squeezing.
                int actIndex = 0;
                for (int i = 0; i < transform.childCount; i++)
                {
                    var child = transform.GetChild(i);
                    if (child.gameObject.activeSelf)
                    {
                        float posY = -itemHeight * actIndex;
                        child.localPosition = new Vector3(child.localPosition.x, posY, child.localPosition.z);
                        actIndex++;
                    }
                }
            }

            // Looked up lazily; the background renderer must be on this same object.
            if (m_Bg == null)
            {
                m_Bg = this.GetComponent<SpriteRenderer>();
            }

            // Height covers all items at the possibly squeezed height plus the border; with no
            // active children nothing is moved or resized.
            m_Bg.size = new Vector2(m_Bg.size.x, activeCount * itemHeight + m_TopAndBottomBorder);
            m_Bg.transform.position = new Vector3(m_Bg.transform.position.x, m_Bg.transform.position.y, m_Bg.transform.position.z);
        }
    }
}
