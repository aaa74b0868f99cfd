/*
 * Drives an on-screen panel with two lists: medicament counts and up to three weapon slots.
 * Medicament rows are PackageItem wrappers held in a dictionary keyed by id while shown and in a
 * queue while hidden, so removed rows are reused instead of cloned again, and every add or remove
 * resizes the backgrounds from the row count. Awake must run before Init, which builds both lists;
 * later changes arrive through messages registered while the component is enabled. Weapon state 1
 * shows only the first weapon and state 2 shows as many as fit in the slots, toggled by the expand
 * button.
 */
using DG.Tweening;
using RefData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class GUIMain : MonoBehaviour
{
    [SerializeField] private RectTransform m_PackageBg;
    [SerializeField] private Transform m_PackageItem;
    [SerializeField] private RectTransform m_PackageParent;

    [SerializeField] private RectTransform m_WeaponBg;
    [SerializeField] private RectTransform m_WeaponParent;
    [SerializeField] private Button m_WeaponExpandBtn;
    [SerializeField] private Button m_Set;
    /// <summary>
    /// 0 until InitWeapons sets it to 1; 1 shows one weapon slot, 2 shows up to three.
    /// </summary>
    private int m_WeaponState;

    private float m_WeaponItemHeight;
    private WeaponItem[] m_WeaponItems;

    /// <summary>
    /// Rows currently shown, keyed by medicament id; their count drives ResizeMedicamentList.
    /// </summary>
    private Dictionary<int, PackageItem> m_PackageItems;
    /// <summary>
    /// Hidden rows waiting to be reused by OnMedicamentChange before a new clone is made.
    /// </summary>
    private Queue<PackageItem> m_CacheItems;
    /// <summary>
    /// Height of the template row, multiplied by the row count when resizing.
    /// </summary>
    private float m_ItemHeight;
    /// <summary>
    /// Wraps one cloned medicament row. Its tweens are built once with auto-kill off and paused, so
    /// they can be restarted each time the row is reused.
    /// </summary>
    class PackageItem
    {
        private Tween m_TranShowTw;
        private Tween m_NumTw;
        private Tween m_IconTw;
        private Tween m_ChangeTw;
        /// <summary>
        /// Set by SetId so that the first positive count plays the show tweens instead of the
        /// change pulse.
        /// </summary>
        private bool m_IsFirst = false;

        public int Id { get; private set; }
        public Transform Tran { get; private set; }
        public Text Num { get; private set; }
        public Image Icon { get; private set; }

        /// <summary>
        /// Reparents the clone under the list and normalises its scale and position, then finds the
        /// Num and Icon children under "Parent" and hides the row.
        /// </summary>
        public PackageItem(Transform tran, Transform parent)
        {
            if (tran != null)
            {
                Tran = tran;
                Tran.SetParent(parent);
                Tran.localScale = Vector3.one;
                // Only z is zeroed here; x and y are overwritten by the anchored position on the
                // next line.
                Tran.localPosition = new Vector3(Tran.localPosition.x, Tran.localPosition.y, 0);
                Tran.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                Num = tran.Find("Parent/Num").GetComponent<Text>();
                Icon = tran.Find("Parent/Icon").GetComponent<Image>();

                Reset();
                CreateTw();
            }
        }

        /// <summary>
        /// Moving the row to the last sibling places the newest medicament at the end of the
        /// layout.
        /// </summary>
        public void SetId(int id)
        {
            Id = id;
            m_IsFirst = true;
            Tran.gameObject.SetActive(true);
            Tran.SetAsLastSibling();

            var item = ItemTable.ItemsByKey(id);
            Icon.SetSprite(item.Icon);
        }

        /// <summary>
        /// Returns false when the count is zero or less so the caller can remove the row. Example:
        /// after SetId, Update(5, true) plays the show tweens and clears m_IsFirst without the
        /// pulse; a later Update(4, true) plays only the pulse; Update(0, ...) returns false.
        /// </summary>
        public bool Update(int num, bool showChangeAnim)
        {
            // The text is updated even when the row is about to be removed.
            Num.text = Utility.Text.FormatNumPowThreeOrSix(num);

            if (m_IsFirst && num > 0)
            {
                m_TranShowTw.Restart(true);
                m_NumTw.Restart(true);
                m_IconTw.Restart(true);

                m_IsFirst = false;
                return true;
            }

            if (num <= 0)
                return false;

            if (showChangeAnim)
            {
                m_ChangeTw.Restart(true);
            }

            return true;
        }

        private void CreateTw()
        {
            if (m_TranShowTw == null)
            {
                // Show tweens move the inner "Parent" to y 0 (Reset puts it at 60) and fade Num
                // and Icon to full alpha over 0.5s. The change tween scales to 1.1 and back
                // through two yoyo loops of 0.2s each.
                m_TranShowTw = Num.transform.parent.DOLocalMoveY(0 ,0.5f).SetAutoKill(false).Pause().SetEase(Ease.OutQuad);
                m_NumTw = Num.DOFade(1, 0.5f).SetAutoKill(false).Pause().SetEase(Ease.OutQuad);
                m_IconTw = Icon.DOFade(1, 0.5f).SetAutoKill(false).Pause().SetEase(Ease.OutQuad);
                m_ChangeTw = Num.transform.parent.DOScale(1.1f, 0.2f).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause().SetEase(Ease.OutQuad);
            }
        }

        /// <summary>
        /// Puts the row back into the hidden starting pose the show tweens animate from, and marks
        /// it with Id -1.
        /// </summary>
        public void Reset()
        {
            Id = -1;
            m_IsFirst = false;

            m_TranShowTw.Pause();
            m_NumTw.Pause();
            m_IconTw.Pause();
            m_ChangeTw.Pause();

            Num.color = new Color(Num.color.r, Num.color.g, Num.color.b, 0);
            Icon.color = new Color(Icon.color.r, Icon.color.g, Icon.color.b, 0);
            Num.transform.parent.localPosition = new Vector3(0, 60, 0);
            Num.transform.parent.localScale = Vector3.one;

            Icon.FreeSprite();
            Tran.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// One of the three fixed weapon slots. Becoming visible plays a scale-in and fades; a level
    /// change while visible plays a pulse.
    /// </summary>
    class WeaponItem
    {
        public Transform Tran { get; private set; }
        private Text m_Level;
        private Image m_Icon;
        private Tween tw_Level, tw_Icon, tw_Parent, tw_Change;
        /// <summary>
        /// Level last shown, compared in SetInfo to decide whether to pulse.
        /// </summary>
        int curLevel;

        public WeaponItem(Transform tran)
        {
            Tran = tran;
            m_Level = tran.Find("Parent/Num").GetComponent<Text>();
            m_Icon = tran.Find("Parent/Icon").GetComponent<Image>();
            // Starting pose for the show animation: zero height scale and fully transparent level
            // and icon.
            m_Level.transform.parent.localScale = new Vector3(1, 0, 1);
            tw_Parent = m_Level.transform.parent.DOScaleY(1, 0.3f).SetAutoKill(false).Pause();
            m_Level.color = new Color(m_Level.color.r, m_Level.color.g, m_Level.color.b, 0);
            m_Icon.color = new Color(m_Icon.color.r, m_Icon.color.g, m_Icon.color.b, 0);
            tw_Level = m_Level.DOFade(1, 0.3f).SetAutoKill(false).Pause();
            tw_Icon = m_Icon.DOFade(1, 0.3f).SetAutoKill(false).Pause();
            tw_Change = m_Level.transform.parent.DOScale(1.1f, 0.2f).SetLoops(2, LoopType.Yoyo).SetAutoKill(false).Pause().SetEase(Ease.OutQuad);
        }

        public void OnShowAnim()
        {
            tw_Level.Restart(true);
            tw_Icon.Restart(true);
            tw_Parent.Restart(true);
        }

        public void OnChangeAnim()
        {
            tw_Change.Restart(true);
        }

        /// <summary>
        /// Levels are shown one-based, so level 0 reads "Lv.1". A slot that is inactive in the
        /// hierarchy is activated and plays the show animation; otherwise it pulses only when the
        /// level differs from curLevel.
        /// </summary>
        public void SetInfo(int weaponId, int weaponLevel)
        {
            var item = ItemTable.ItemsByKey(weaponId);
            m_Icon.SetSprite(item.Icon);
            m_Level.text = string.Format("Lv.{0}", weaponLevel + 1);
            if (!Tran.gameObject.activeInHierarchy)
            {
                Tran.gameObject.SetActive(true);
                OnShowAnim();
            }
            else
            {
                if (curLevel != weaponLevel)
                {
                    OnChangeAnim();
                }
            }

            curLevel = weaponLevel;
        }

        public void Hide()
        {
            Tran.gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        m_PackageItems = new Dictionary<int, PackageItem>();
        m_CacheItems = new Queue<PackageItem>();
        // The row height is read from the template, so all rows are assumed to be the same height.
        m_ItemHeight = m_PackageItem.GetComponent<RectTransform>().sizeDelta.y;

        m_WeaponExpandBtn.onClick.AddListener(OnWeaponExpandBtnClick);

        // The GM button gets its listener but is deactivated straight after, so it stays hidden
        // unless something re-enables it.
        transform.Find("GMBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Singleton<SoundManager>.instance.PlayUISound(97);
            UIManager.Instance.ShowGMUI();
        });
        transform.Find("GMBtn").gameObject.SetActive(false);

        m_Set.onClick.AddListener(() =>
        {
            UIManager.Instance.ShowSettingUI();
        });
    }

    public void _onShowWnd()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }

    public void Init()
    {
        InitMedicaments();
        InitWeapons();
    }

    /// <summary>
    /// Rows are built without the change pulse. With no ids, OnMedicamentChange never runs and so
    /// never resizes, so the list is collapsed here explicitly.
    /// </summary>
    private void InitMedicaments()
    {
        var ids = Singleton<PlayerDataManager>.instance.GetAllMedicamentIds();
        foreach (var id in ids)
        {
            OnMedicamentChange(id, false);
        }

        if (ids.Count == 0)
        {
            ResizeMedicamentList();
        }
    }

    /// <summary>
    /// A new id takes a cached row or clones the template, then joins the dictionary and triggers a
    /// resize. The current count is then read; if Update rejects it, the row is removed again.
    /// Example: a change for an unseen id whose count is 0 creates a row, then sends it straight to
    /// the cache.
    /// </summary>
    private void OnMedicamentChange(int medicamentId, bool showChangeAnim)
    {
        PackageItem item;
        if (!m_PackageItems.TryGetValue(medicamentId, out item))
        {
            if (m_CacheItems.Count > 0)
            {
                item = m_CacheItems.Dequeue();
            }
            else
            {
                item = new PackageItem(Instantiate(m_PackageItem.gameObject).transform, m_PackageParent.transform);
            }

            item.SetId(medicamentId);
            // item.Id equals medicamentId here because SetId has just run.
            m_PackageItems.Add(item.Id, item);

            ResizeMedicamentList();
        }

        var num = Singleton<PlayerDataManager>.instance.PlayerData.resData.GetResCount(medicamentId);
        if (!item.Update(num, showChangeAnim))
        {
            OnItemRemove(item);
        }
    }

    /// <summary>
    /// Remove returns false for a row that is no longer in the dictionary, so a row is never queued
    /// in the cache twice.
    /// </summary>
    private void OnItemRemove(PackageItem item)
    {
        if (m_PackageItems.Remove(item.Id))
        {
            item.Reset();
            m_CacheItems.Enqueue(item);

            ResizeMedicamentList();
        }
    }

    /// <summary>
    /// Example: 3 rows of height 80 give a background of 260 (240 plus 20) and a parent of 240 plus
    /// the layout's bottom padding. With no rows, both collapse to 0.
    /// </summary>
    private void ResizeMedicamentList()
    {
        if (m_PackageItems.Count == 0)
        {
            m_PackageBg.sizeDelta = new Vector2(m_PackageBg.sizeDelta.x, 0);
            m_PackageParent.sizeDelta = new Vector2(m_PackageParent.sizeDelta.x, 0);
            return;
        }

        float height = m_PackageItems.Count * m_ItemHeight;
        m_PackageBg.sizeDelta = new Vector2(m_PackageBg.sizeDelta.x, height + 20);
        m_PackageParent.sizeDelta = new Vector2(m_PackageParent.sizeDelta.x, height + m_PackageParent.GetComponent<VerticalLayoutGroup>().padding.bottom);
    }

    /// <summary>
    /// Slots are found by the names "Item (0)" to "Item (2)". Because m_WeaponState starts at 0,
    /// SetWeaponState(1) is not skipped.
    /// </summary>
    private void InitWeapons()
    {
        m_WeaponItems = new WeaponItem[3];

        for (int i = 0; i < m_WeaponItems.Length; ++i)
        {
            WeaponItem item = new WeaponItem(transform.Find(string.Format("BottomLeft/WeaponList/Item ({0})", i)));
            m_WeaponItems[i] = item;
        }
        m_WeaponItemHeight = m_WeaponItems[0].Tran.Find("Parent").GetComponent<RectTransform>().sizeDelta.y;

        SetWeaponState(1);
    }

    /// <summary>
    /// Skips the update when the state is unchanged unless force is set. Example: with 2 weapons in
    /// state 2, showNum is 2, slots 0 and 1 are filled, and slot 2 is hidden.
    /// </summary>
    private void SetWeaponState(int state, bool force = false)
    {
        if (m_WeaponState == state && !force)
        {
            return;
        }

        WeaponData playerWeapon = Singleton<PlayerDataManager>.instance.PlayerData.Weapon;
        m_WeaponState = state;

        List<int> weaponIds = playerWeapon.GetAllWeaponOriginalIds();
        int showNum = 1;
        if (m_WeaponState == 2)
        {
            showNum = weaponIds.Count < m_WeaponItems.Length ? weaponIds.Count : m_WeaponItems.Length;
        }

        for (int i = 0; i < m_WeaponItems.Length; ++i)
        {
            if (i < showNum)
            {
                // The weapon's level and table id are looked up by its original id, and SetInfo
                // receives the table id.
                int weaponId = weaponIds[i];
                int level = playerWeapon.GetWeaponLevel(weaponId);
                int excelId = playerWeapon.GetWeaponExcelId(weaponId);
                m_WeaponItems[i].SetInfo(excelId, level);
            }
            else
            {
                m_WeaponItems[i].Hide();
            }
        }
        ResizeWeaponeList(showNum);
    }

    /// <summary>
    /// Example: showNum 2, slot height 100 and bottom padding 10 give a background of 200, a parent
    /// of 210, and the button at y 240.
    /// </summary>
    private void ResizeWeaponeList(int showNum)
    {
        float curHeight = showNum * m_WeaponItemHeight;
        m_WeaponBg.sizeDelta = new Vector2(m_WeaponBg.sizeDelta.x, curHeight);
        curHeight += m_WeaponParent.GetComponent<VerticalLayoutGroup>().padding.bottom;
        m_WeaponParent.sizeDelta = new Vector2(m_WeaponParent.sizeDelta.x, curHeight);

        // In state 1 the button is mirrored vertically; in state 2 it is shown upright.
        m_WeaponExpandBtn.transform.localScale = new Vector3(1, m_WeaponState == 1 ? -1 : 1, 1);

        RectTransform rectTran = m_WeaponExpandBtn.GetComponent<RectTransform>();
        rectTran.anchoredPosition = new Vector2(rectTran.anchoredPosition.x, curHeight + 30);
    }

    private void OnWeaponExpandBtnClick()
    {
        int state = m_WeaponState == 1 ? 2 : 1;
        SetWeaponState(state);
    }

    /// <summary>
    /// Forces a refresh of the current state so new weapon data is shown.
    /// </summary>
    private void OnWeaponChange()
    {
        SetWeaponState(m_WeaponState, true);
    }

    /// <summary>
    /// Handlers are only registered while enabled, so messages sent while the panel is disabled are
    /// not received.
    /// </summary>
    private void OnEnable()
    {
        MsgSend.RegisterMsg<int, bool>(MsgType.UI_OnMedicamentChange, OnMedicamentChange);
        MsgSend.RegisterMsg(MsgType.UI_OnWeaponChange, OnWeaponChange);
    }

    private void OnDisable()
    {
        MsgSend.UnregisterMsg<int, bool>(MsgType.UI_OnMedicamentChange, OnMedicamentChange);
        MsgSend.UnregisterMsg(MsgType.UI_OnWeaponChange, OnWeaponChange);
    }

}
