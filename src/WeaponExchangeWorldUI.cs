/*
 * World-space panel for a weapon exchange that shows only the state child whose index matches
 * SetState, and relays out State_0 after the base class sets its icons.
 */
using TMPro;
using UnityEngine;

public class WeaponExchangeWorldUI : ProgressWorldUIBase
{
    [SerializeField] private Transform[] m_State;

    protected void Awake()
    {
        base.Start();
    }

    public override void SetIcons(int[] needIds)
    {
        base.SetIcons(needIds);
        transform.Find("Tran/State_0").GetComponent<CostWorldUIVerticalLayout>().ReLayout();
    }

    public void SetState(int state)
    {
        for (int i = 0; i < m_State.Length; i++)
        {
            m_State[i].gameObject.SetActive(state == i);
        }
    }
}
