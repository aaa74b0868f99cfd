/*
 * Progress world UI that re-lays out the cost column under Tran/State_0 after icons are set, and
 * shows only the state object whose index equals the given state.
 */
using RefData;
using UnityEngine;

public class MaterialExchangeWorldUI : ProgressWorldUIBase
{
    protected void Awake()
    {
        base.Start();
    }

    [SerializeField]
    private Transform[] m_State;

    public override void SetIcons(int[] needIds)
    {
        base.SetIcons(needIds);


        transform.Find("Tran/State_0").GetComponent<CostWorldUIVerticalLayout>().ReLayout();
    }

    public void SetState(int state)// 0 不可兑换; 1 可兑换; 2 兑换完成
    {
        for (int i = 0; i < m_State.Length; i++)
        {
            m_State[i].gameObject.SetActive(state == i);
        }
    }
}
