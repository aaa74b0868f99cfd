/*
 * Stacks active children downward at itemHeight spacing and skips inactive ones; for example, with
 * itemHeight 1 and children A, hidden B and C, A goes to y 0 and C to y -1.
 */
using UnityEngine;

public class VerticalLayout3D : MonoBehaviour
{
    public float itemHeight = 1f;

    [ContextMenu("ReLayout")]
    public void ReLayout()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                float y = -itemHeight * index;
                child.localPosition = new Vector3(0f, y, 0f);
                index++;
            }
        }
    }
}
