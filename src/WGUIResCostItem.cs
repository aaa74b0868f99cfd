/*
 * One cost row: shows a resource icon and a current/needed count, for example 3 of 10 as "3/10",
 * and plays a short grow-to-1.2 pulse that is built on first use and replayed from its start each
 * time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class WGUIResCostItem : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public TextMeshPro text;
    [SerializeField] private Ease m_Ease = Ease.InOutCirc;

    private Tweener m_Tweener;
    public void Refresh(int resId, int curNum, int needNum)
    {
        SpriteMgr.LoadResSprite(resId, spriteRenderer);
        UICommon.SetTextMeshPro(text, string.Format("{0}/{1}", curNum, needNum));
    }

    public void PlayAnimation()
    {
        if(m_Tweener == null)
        {
            m_Tweener = transform.DOScale(1.2f, 0.2f);
            m_Tweener.SetEase(m_Ease).Pause().SetAutoKill(false);
        }
        m_Tweener.Rewind();
        m_Tweener.Play();
    }
}
