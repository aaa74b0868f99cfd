/*
 * Progress world UI that re-lays out the cost column under Tran/State_0 after icons are set, and
 * maps three states onto two objects: the first for states 0 and 1, the second for state 2.
 */
using RefData;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class NormalRocketWorldUI : ProgressWorldUIBase
{
    protected void Awake()
    {
    }

    [SerializeField]
    private Transform[] m_State;

    public override void SetIcons(int[] needIds)
    {
        base.SetIcons(needIds);


        transform.Find("Tran/State_0").GetComponent<CostWorldUIVerticalLayout>().ReLayout();
    }

    public void SetState(int state)// 0 1 可兑换; 2 兑换完成
    {
        m_State[0].gameObject.SetActive(state == 0 || state == 1);
        m_State[1].gameObject.SetActive(state == 2); // 请返回飞船
    }
}
