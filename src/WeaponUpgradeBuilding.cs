/*
 * Drives a building that must first be unlocked with delivered materials and then upgrades one
 * weapon. While it is locked, entering flies owned materials in; UpdateBuilding charges them and
 * plays the unlock once every slot reaches its need. Once unlocked, a click on the world UI
 * charges the full cost and flies blocks in; the last arrival starts a timed build (Data.state 2),
 * whose countdown in Update raises the weapon level and loads the next level's costs. Progress
 * lives in Data.param per slot and Data.paramFloat[0] as remaining build time, while m_UIState
 * picks the world UI layout.
 */
using RefData;
using UnityEngine;
using System.Collections.Generic;

public class WeaponUpgradeBuilding : ExchangeBuilding
{
	private WeaponUpgradeWorldUI m_WorldUI;
	/// <summary>
	/// Parallel with m_NeedNums: unlock materials while locked, and after InitUpgradeInfo the
	/// current level's cost.
	/// </summary>
	private int[] m_NeedIds;
	private int[] m_NeedNums;
	private int[] m_RewardIds;
	private int[] m_RewardNums;
	/// <summary>
	/// Materials that an ad can top up, parallel with m_UpgradeAddNums.
	/// </summary>
	private int[] m_UpgradeAddIds;
	private int[] m_UpgradeAddNums;
	/// <summary>
	/// The ad offer now on show; a resultId of -1 means no offer is pending.
	/// </summary>
	private ExChangeItem m_CurExchangeItem;
	/// <summary>
	/// Count of upgrade blocks still in flight; while it is above zero, clicks are ignored and
	/// leaving keeps the current layout.
	/// </summary>
	private int m_SendCount;
	private float m_DefaultProcessTimer;
	/// <summary>
	/// Build duration in seconds, which is also the period of the progress bar.
	/// </summary>
	private int defaultProcessTime = 3;

	/// <summary>
	/// World UI layout: 1 outside after unlock, 2 with the player inside, 3 while building; Init
	/// sets it from Data.state.
	/// </summary>
	private int m_UIState = -1;
	/// <summary>
	/// Base item id of the weapon; adding m_WeaponLevel gives the id shown, so base 1001 at level 2
	/// shows 1003.
	/// </summary>
	private int m_UpgradeWeaponId;
	private int m_UpgradeWeaponNum;
	private int m_WeaponLevel;
	
	public int State
	{
		get { return Data.state; }
	}
	
	public override void OnStateChange(int newState)
	{
	}

	public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
	{
		base.Init(tileId, data, childType, obj);
		
		// A fresh building gets three unlock counters and a zero build timer; saved entries are
		// kept as they are.
		if (data.param.Count == 0)
		{
			data.param = new List<int>();
			data.param.Add(0);//已解锁的升级材料1的个数
			data.param.Add(0);//已解锁的升级材料2的个数
			data.param.Add(0);//已解锁的升级材料3的个数
		}

		if (data.paramFloat.Count == 0)
		{
			data.paramFloat = new List<float>();
			data.paramFloat.Add(0);
		}

		SetUINums(0, 3);
		m_UIState = Data.state;
	}

	public override void InitWorldUI()
	{
		base.InitWorldUI();
		var obj = Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/WeaponUpgrade");
		if (obj == null)
		{
			Debug.LogError("Instant world 3dUI is null");
			return;
		}

		obj = GameObject.Instantiate(obj);
		m_WorldUI = obj.GetComponent<WeaponUpgradeWorldUI>();
		obj.transform.SetParent(Obj.transform);
		// Shrinks the Tran child to a quarter and places the UI at the building's UIPosition
		// child; both children must exist.
		obj.transform.Find("Tran").localScale = Vector3.one * 0.25f;
		obj.transform.position = Obj.transform.Find("UIPosition").position;
	}

	public override void Update(float elapsedTime, float realElapsedTime)
	{
		base.Update(elapsedTime, realElapsedTime);

		// Advances the build countdown, which does nothing unless a build is running.
		RefreshUpgradeTime(elapsedTime);
	}

	public override void Parse()
	{
		if (Data.state == BuildingState.Locked)
		{
			InitUnlockInfo();
		}
		else if (Data.state == BuildingState.Unlocked || Data.state == 2)
		{
			InitUpgradeInfo();
		}
	}

	public override void OnEnterBuilding(GameObject obj)
	{
		base.OnEnterBuilding(obj);
		// Only the player's transform triggers the building; anything else stops after the base
		// call.
		if (obj.transform != BuildingManager.instance.player)
			return;

		if (Data.state == BuildingState.Locked)
		{
			ShowObjectToBuilding();
		}
		else if (Data.state == BuildingState.Unlocked)
		{
			// Switches to the inside layout; the UI hides first and OnEnterAction rebuilds it when
			// the hide completes.
			m_UIState = 2;
			m_WorldUI.Hide(OnEnterAction);
		}		
	}

	private void OnEnterAction()
	{
		m_WorldUI.Show();
		ShowBuildingInfo();
		ShowUpgradeNeed();
		m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
	}

	public override void OnExitBuilding(GameObject obj)
	{
		base.OnExitBuilding(obj);
		if (Data.state == BuildingState.Locked)
		{
			BlockManager.instance.StopObjectToTarget();
		}
		else if (Data.state == BuildingState.Unlocked)
		{
			UIManager.Instance.HideExchangeUI();
		}

		// The outside layout returns only when no upgrade blocks are flying; otherwise
		// OnUpgradeReceive sets layout 3 when they land.
		if (m_UIState == 2 && m_SendCount == 0)
		{
			m_UIState = 1;
			m_WorldUI.Hide(OnExitAction);
		}
	}

	private void OnExitAction()
	{
		m_WorldUI.Show();
		m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
	}

	public override void OnShow()
	{
		base.OnShow();
		ShowBuildingInfo();
		m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);

		SetBuildingState(Data.state != BuildingState.Locked);

		// Registered on show and removed in OnHide, so a hidden building ignores ad and material
		// messages.
		MsgSend.RegisterMsg<int>(MsgType.UI_OnExchange, WatchAdUpgrade);
		MsgSend.RegisterMsg<int, bool>(MsgType.UI_OnMedicamentChange, OnMedicamentChange);
	}

	public override void OnHide()
	{
		base.OnHide();
		m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
		MsgSend.UnregisterMsg<int>(MsgType.UI_OnExchange, WatchAdUpgrade);
		MsgSend.UnregisterMsg<int, bool>(MsgType.UI_OnMedicamentChange, OnMedicamentChange);
	}

	//---解锁物品飞入建筑 开始-----

	private void ShowObjectToBuilding()
	{
		for (int j = 0; j < m_NeedIds.Length; j++)
		{
			// Each unfinished slot sends the smaller of what is owned and what is missing: need
			// 10, saved 4, owned 9 sends 6.
			if (Data.param[j] < m_NeedNums[j])
			{
				var cur = PlayerDataManager.instance.GetCondition(m_NeedIds[j]);
				if(cur>0)
				{
					var need = m_NeedNums[j] - Data.param[j];
					cur = cur > need ? need : cur;
					ShowObjectToTarget(cur, m_NeedIds[j], cur, 0.1f, UpdateBuilding);
				}
			}
		}
	}

	private void ShowBuildingInfo()
	{		
		if (Data.state == BuildingState.Locked)
		{
			m_WorldUI.SetUnlockInfo(m_UINums, m_NeedNums);
		}
		else if (Data.state == BuildingState.Unlocked)
		{
			m_WorldUI.SetNeedInfo(m_NeedNums);
		}
	}

	//----解锁 开始------------------
	private void InitUnlockInfo()
	{
		// Unlock materials go into the same arrays that the upgrade cost replaces later.
		ParseUnlockParam(ref m_NeedIds, ref m_NeedNums);
		m_WorldUI.SetIcons(m_NeedIds);
		m_WorldUI.SetUnlockInfo(m_UINums, m_NeedNums);
		m_WorldUI.Show();
	}

	private void UpdateBuilding(int medicamentId, int num)
	{
		// A negative id is reported as each block launches. The amount is charged then and added to
		// the saved count for that slot.
		if (medicamentId < 0)//失败返还
		{
			medicamentId = -medicamentId;
			for (int i = 0; i < m_NeedIds.Length; i++)
			{
				if (m_NeedIds[i] == medicamentId)
				{
					PlayerDataManager.instance.CostCondition(medicamentId, num);
					MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medicamentId, false);
					Data.param[i] += num;
				}
			}
		}
		else
		{
			// A positive id is a block landing; it advances that slot's shown count, and the
			// unlock plays only when every slot shows exactly its need.
			m_WorldUI.ObjectHitAnim();

			var updateBuilding = false;
			for (int i = 0; i < m_NeedIds.Length; i++)
			{
				if (m_NeedIds[i] == medicamentId)
				{
					m_UINums[i] += num;
					m_WorldUI.SetUnlockItemInfo(i, m_UINums[i], m_NeedNums[i]);
					if (m_UINums[i] == m_NeedNums[i])
					{
						updateBuilding = true;
					}
					break;
				}
			}

			if (!updateBuilding)
				return;

			// The landing slot just completed, so every other slot must also be complete.
			for (int i = 0; i < m_NeedIds.Length; i++)
			{
				if (m_UINums[i] != m_NeedNums[i])
				{
					updateBuilding = false;
					break;
				}
			}

			if (updateBuilding == false)
				return;

			ShowUnlockAnimation();
		}
	}

	private void ShowUnlockAnimation()
	{
		// All unlock state changes wait until the world UI has finished hiding.
		m_WorldUI.Hide(() =>
		{
			SetChildState(true);
			PlayAnimation("Start", "Idle", true);
			SoundManager.instance.PlaySound(130, Obj.transform.position);
			Data.state = BuildingState.Unlocked;
			SetBuildingState(true);
			m_UIState = 2;
			InitUpgradeInfo();

			// If the player is no longer inside, the exchange panel is hidden and the outside
			// layout is shown.
			if (BuildingManager.instance.CurBuilding != this)
			{
				UIManager.Instance.HideExchangeUI();
				m_UIState = 1;
				m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
			}
			else
			{
				// InitUpgradeInfo set the outside layout; the player inside gets the inside one.
				m_UIState = 2;
				m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
				ShowBuildingInfo();
				ShowUpgradeNeed();
			}
		});
	}

	private void SetBuildingState(bool isUnlock)
	{
	}

	//---解锁 结束------------------

	//---升级 开始------------------

	private void InitUpgradeInfo()
	{			
		// The building's first reward names the weapon, and the cost row is the building id plus
		// the weapon level, so id 5000 at level 2 reads row 5002.
		var bd = RefData.BuildingTable.BuildingsByKey(Data.id);
		m_UpgradeWeaponId = bd.Rewards(0).Value.ItemId;
		m_WeaponLevel = PlayerDataManager.instance.PlayerData.Weapon.GetWeaponLevel(m_UpgradeWeaponId);
		ParseCostParam(ref m_NeedIds, ref m_NeedNums, ref m_RewardIds, ref m_RewardNums, Data.id + m_WeaponLevel);
		var bdNext = RefData.BuildingTable.BuildingsByKey(Data.id + m_WeaponLevel);
		// The upgrade amount comes from the base row, not the level row.
		m_UpgradeWeaponNum = bd.Rewards(0).Value.ItemNum;

		ParseAdAddParam(ref m_UpgradeAddIds, ref m_UpgradeAddNums);

		m_WorldUI.SetUpgradeInfo(m_NeedIds, m_NeedNums, OnUpgradeUIClick);
		m_WorldUI.SetIcons(m_NeedIds);
		m_WorldUI.SetColors(m_NeedIds, m_NeedNums);
		// A build in progress shows layout 3, otherwise layout 1.
		m_UIState = Data.state == 2 ? 3 : 1;
		m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
		m_WorldUI.Show();
	}

	private void RefreshUpgradeTime(float elapsedTime)
	{
		// A positive paramFloat[0] means a build is running; it counts down in scaled time and is
		// kept in the building data.
		if (Data.paramFloat[0] > 0)
		{
			float curTime = Data.paramFloat[0] - elapsedTime;
			Data.paramFloat[0] = curTime;

			// The non-positive value written above fails the check on later frames, so the hide
			// and the reward run only once.
			if (curTime <= 0)
			{
				m_WorldUI.Hide(()=> {
					SoundManager.instance.PlaySound(135, Obj.transform.position);
					m_WorldUI.Show();
					Data.paramFloat[0] = 0;
					Debug.Log(m_UpgradeWeaponId + "weaponid");
					PlayerDataManager.instance.PlayerData.Weapon.AddWeaponLevel(m_UpgradeWeaponId, m_UpgradeWeaponNum);
					MsgSend.Broadcast(MsgType.UI_OnWeaponChange);
					m_WeaponLevel = PlayerDataManager.instance.PlayerData.Weapon.GetWeaponLevel(m_UpgradeWeaponId);

					UIManager.Instance.ShowRewardTips(Obj.transform, m_UpgradeWeaponId + m_WeaponLevel, m_UpgradeWeaponNum);
					RefreshWeaponUpgrade();

					Data.state = BuildingState.Unlocked;
					// The new level reads its own cost row, as a reload would.
					InitUpgradeInfo();
					// InitUpgradeInfo left layout 1; this replaces it with the inside layout 2.
					m_UIState = 2;
					m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
					ShowBuildingInfo();
				});
				
			}
			else
			{
				RefreshUpgradeUI(curTime);
			}			
		}
	}

	private void RefreshUpgradeUI(float time)
	{
		// Shows the remaining fraction of the build time: 2.25 s left of 3 gives (2.25 % 3) / 3 =
		// 0.75.
		if(time>0)
			m_WorldUI.SetProgressInfo((time% defaultProcessTime)/defaultProcessTime);
	}

	private void ShowUpgradeNeed()
	{
		// The offer is cleared first, so when no ad-refillable material is needed the panel is
		// hidden and WatchAdUpgrade ignores clicks.
		m_CurExchangeItem.resultId = -1;
		if (m_UpgradeAddIds != null && m_UpgradeAddIds.Length > 0)
		{
			for (int i = 0; i < m_NeedIds.Length; i++)
			{
				for (int j = 0; j < m_UpgradeAddIds.Length; j++)
				{
					if (m_UpgradeAddIds[j] == m_NeedIds[i])
					{
						// Offers a single ad view for the first need, in need order, that has an
						// ad refill.
						m_CurExchangeItem = new ExChangeItem()
						{
							needId = (int)CurrencyType.Ad,
							needNum = 1,
							resultId = m_UpgradeAddIds[j],
							resultNum = m_UpgradeAddNums[j]
						};
						UIManager.Instance.ShowExchangeUI(new List<ExChangeItem>() { m_CurExchangeItem }, 0, 2);
						return;
					}
				}
			}
		}

		UIManager.Instance.HideExchangeUI();
	}

	private void WatchAdUpgrade(int index)
	{
		if (BuildingManager.instance.CurBuilding != this)
			return;
		
		// Acts only on exchange index 2 and only while an offer is pending.
		if (index != 2 || m_CurExchangeItem.resultId == -1)
			return;

		Utility.Report.ResourceChange(m_CurExchangeItem.resultId, m_CurExchangeItem.resultNum, "武器升级建筑观看广告补充资源");
		// A negative cost adds the refill amount to the player's stock.
		PlayerDataManager.instance.CostCondition(m_CurExchangeItem.resultId, -m_CurExchangeItem.resultNum, false);
		MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, m_CurExchangeItem.resultId, false);
		UIManager.Instance.ShowRewardTips(BuildingManager.instance.player, m_CurExchangeItem.resultId, m_CurExchangeItem.resultNum);

		MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, m_CurExchangeItem.resultId, true);
		// The offer is spent, and the next one, if any, is looked up.
		m_CurExchangeItem.resultId = -1;
		ShowUpgradeNeed();
	}

	private void OnUpgradeUIClick()
	{
		if (BuildingManager.instance.CurBuilding != this)
			return;
		
		// Blocks a second purchase while blocks from the last one are still flying.
		if (m_SendCount > 0)
			return;

		if (m_NeedIds != null && m_NeedIds.Length > 0 && m_NeedNums != null && m_NeedNums.Length > 0)
		{
			// Every material is checked before any is charged, so a shortfall charges nothing.
			for (int i = 0; i < m_NeedIds.Length; i++)
			{
				if (PlayerDataManager.instance.GetCondition(m_NeedIds[i]) < m_NeedNums[i])
				{
					UIManager.Instance.ShowTips("材料不足");
					return;
				}
			}
		}

		m_SendCount = 0;
		for (int i = 0; i < m_NeedIds.Length; i++)
		{
			Utility.Report.ShopBuy("武器升级建筑", m_UpgradeWeaponId, m_NeedIds[i], m_NeedNums[i]);
			PlayerDataManager.instance.CostCondition(m_NeedIds[i], m_NeedNums[i]);
			MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, m_NeedIds[i], false);
				
			// The values returned per material are summed into m_SendCount, which OnUpgradeReceive
			// counts down by one per landing.
			m_SendCount += ShowObjectToTarget(10, m_NeedIds[i], m_NeedNums[i], 0.05f, OnUpgradeReceive);
		}
	}

	private void OnUpgradeReceive(int medicamentId, int num)
	{
		// Launch reports (negative ids) are ignored here and do not count down m_SendCount.
		if (medicamentId > 0)
		{
			m_WorldUI.ObjectHitAnim();
			m_SendCount--;
			// The last landing starts the build: state 2 and a timer of defaultProcessTime seconds
			// for Update to count down.
			if (m_SendCount <= 0)
			{
				m_WorldUI.Hide(() =>
				{
					m_WorldUI.Show();
					Data.state = 2;
					Data.paramFloat[0] = defaultProcessTime;
					m_UIState = 3;
					m_WorldUI.SetState(m_UIState, m_UpgradeWeaponId + m_WeaponLevel);
					m_SendCount = 0;

					// Weapons other than the three ids below keep soundId 0.
					int soundId = 0;
					if (m_UpgradeWeaponId == 1001)
					{
						soundId = 142;
					}
					else if (m_UpgradeWeaponId == 2001)
					{
						soundId = 14;
					}
					else if (m_UpgradeWeaponId == 3001)
					{
						soundId = 84;
					}

					SoundManager.instance.PlaySound(soundId, Obj.transform.position);
					PlayAnimation("Make", "Idle", true);
				});
			}
		}
	}
	//---升级 结束------------------

	public void RefreshWeaponUpgrade()
	{
		Debug.Log("RefreshWeaponUpgrade");
		Player player = Global.gameManager.MainPLayer;
		// Each of the three weapon base ids maps to a tool whose model the player refreshes; other
		// ids change nothing.
		if (m_UpgradeWeaponId == 1001)
		{
			player.RefreshWeaponModel(EnumtoolClass.sword);
		}
		else if (m_UpgradeWeaponId == 2001)
		{
			player.RefreshWeaponModel(EnumtoolClass.aex);
		}
		else if (m_UpgradeWeaponId == 3001)
		{
			player.RefreshWeaponModel(EnumtoolClass.hoe);
		}
	}

	private void OnMedicamentChange(int medicamentId, bool showChangeAnim)
	{
		if (m_NeedIds != null && m_NeedNums != null)
		{
			foreach (var mId in m_NeedIds)
			{
				if (mId == medicamentId)
				{
					// Only a change to a needed material recolors the cost display; the null check
					// covers a world UI that failed to load.
					m_WorldUI?.SetColors(m_NeedIds, m_NeedNums);
				}
			}
		}
	}
}
