/*
 * World-space panel for weapon upgrades. SetState picks the visible state child and can show an
 * item icon on states 1 to 3. SetUpgradeInfo fills the state 2 cost rows and stores a click
 * callback. Update runs that callback whenever the inherited CheckInput reports true for the
 * background. Progress calls drive a sprite slider.
 */
using System;
using TMPro;
using UnityEngine;

public class WeaponUpgradeWorldUI : ProgressWorldUIBase
{
    [SerializeField] private Transform[] m_State;
    [SerializeField] private GameObject m_Bg;
    [SerializeField] private SpriteRenderer m_ProgressSlider;
    [SerializeField] private SpriteRenderer m_ProgressImage;

    private Action OnUpgradeClick;
    private int m_CheckLayer;

    protected override void Start()
    {
        base.Start();
        // Bit mask holding only the BuildingUI layer; for example, layer 8 gives 256.
        m_CheckLayer = 1 << LayerMask.NameToLayer("BuildingUI");
    }

    public override void SetIcons(int[] needIds)
    {
        base.SetIcons(needIds);
        transform.Find("Tran/State_0").GetComponent<CostWorldUIVerticalLayout>().ReLayout();
    }

    public void SetState(int state, int upgradeWeaponId = 0)
    {
        for (int i = 0; i < m_State.Length; i++)
        {
            m_State[i].gameObject.SetActive(state == i);
        }

        if(upgradeWeaponId == 0)
        {
            return;
        }

        if(state == 1 || state == 2 || state == 3)
        {
            // Shows the icon of the next id in the item table; for example, 2001 uses the icon of
            // 2002.
            var data = RefData.ItemTable.ItemsByKey(upgradeWeaponId + 1);
            m_State[state].Find("Icon").GetComponent<SpriteRenderer>().SetSprite(data.Icon);
        }
    }

    public void SetUpgradeInfo(int[] needIds, int[] needNums, Action onUpgradeClick)
    {
        var tran = m_State[2];
        // Rebinds the inherited text and sprite slots to the three Item_i rows of state 2 before
        // SetIcons and SetNeedInfo run, however many ids are passed.
        for (int i = 0; i < 3; i++)
        {
            m_Texts[i] = tran.Find($"Upgrade/Item_{i}/Num").GetComponent<TextMeshPro>();
            m_Sprites[i] = tran.Find($"Upgrade/Item_{i}/Icon").GetComponent<SpriteRenderer>();
        }
        m_CheckInput = true;
        SetIcons(needIds);
        SetNeedInfo(needNums);
        transform.Find("Tran/State_2/Upgrade").GetComponent<CostWorldUIVerticalLayout>().ReLayout();
        OnUpgradeClick = onUpgradeClick;

        var icon = tran.Find("IconBg");
        // Background height follows the number of needs; for example, 3 needs give a y scale of 6.
        icon.localScale = new Vector3(icon.localScale.x, needIds.Length * 2, icon.localScale.z);
    }

    public void SetColors(int[] needIds, int[] needNums)
    {
        var tran = m_State[2];
        for (int i = 0; i < needIds.Length; i++)
        {
            m_Texts[i] = tran.Find($"Upgrade/Item_{i}/Num").GetComponent<TextMeshPro>();
            var condition = PlayerDataManager.instance.GetCondition(needIds[i]);
            // Yellow when the player holds at least the needed amount; for example, holding 4 when
            // 5 are needed shows red.
            m_Texts[i].color = condition >= needNums[i] ? Color.yellow : Color.red;
        }
    }

    private void Update()
    {
        if (CheckInput(m_Bg, m_CheckLayer))
        {
            OnUpgradeClick?.Invoke();
        }
    }

    public void SetProgressIcon(int needId)
    {
        var data = RefData.ItemTable.ItemsByKey(needId);
        m_ProgressImage.SetSprite(data.Icon);
    }

    public void SetProgressInfo(float value)
    {
        if(!m_ProgressSlider.gameObject.activeInHierarchy)
        {
            OnProcessStart(null);
        }
        m_ProgressSlider.SetSlider(value);
    }

    public void OnProcessComplete()
    {
        m_ProgressSlider.gameObject.SetActive(false);
    }

    public void OnProcessStart(Action callback)
    {

    }
}
