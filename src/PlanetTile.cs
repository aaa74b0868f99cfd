/*
 * Drives one planet tile: its rise-and-scale unlock animation, whether it is shown, and the unlock
 * boxes placed on it. Initialize must run first, because it creates the list and the two reusable
 * tweens that Refresh and DisplayUnlock depend on. Refresh reads unlock state from PlanetDataMgr,
 * spawns pooled UnlockBoxMono items for boxes whose target tiles are still locked, and then hides
 * or shows the tile.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlanetTile : MonoBehaviour
{
	public int id;
	public int groupId;
	public float unlockHeight;

	public int unlockAfxId = 141;

	Tweener m_UnlockTween;
	Tweener m_ScaleTween;

	private List<UnlockBoxMono> m_UnlockItems;

	[ContextMenu("Init")]
	public void Initialize()
	{
		m_UnlockItems = new List<UnlockBoxMono>();

		var unlockParams      = GameDisplayParams.instance.tileUnlockParams;
		var tilePosition      = transform.position;
		// Start point of the rise. For example, a tile at (0,10,0) with up (0,1,0) and
		// unlockHeight 2 animates from (0,8,0) up to (0,10,0).
		var initialPos        = tilePosition - transform.up * unlockHeight;

		// The null guards let Initialize run again without stacking duplicate tweens.
		if (m_UnlockTween == null)
		{
			m_UnlockTween = transform.DOMove(initialPos, unlockParams.unlockAnimDuration).From();
			// Paused and not auto-killed, so DisplayUnlock can rewind and replay the same tween
			// every time.
			m_UnlockTween.SetEase(unlockParams.m_MoveCurve).Pause().SetAutoKill(false);
			// From() jumps the transform to the start value at once, so the resting position is
			// put back until the tween is played.
			transform.position = tilePosition;
		}

		if (m_ScaleTween == null)
		{
			var scaleCache = transform.localScale;
			m_ScaleTween = transform.DOScale(unlockParams.startScale, unlockParams.unlockAnimDuration).From();
			m_ScaleTween.SetEase(unlockParams.m_ScaleCurve).Pause().SetAutoKill(false);
			transform.localScale = scaleCache;
		}
	}

	public void SetUnlock(bool unlock)
	{
		this.gameObject.SetActive(unlock);
	}

	[ContextMenu("PlayUnlock")]
	public void DisplayUnlock()
	{
		Singleton<SoundManager>.instance.PlaySound(unlockAfxId, this.transform.position);
		gameObject.SetActive(true);
		// Rewinding first makes a repeated unlock restart from the lowered, scaled-down pose.
		m_UnlockTween?.Rewind();
		m_UnlockTween?.PlayForward();
		m_ScaleTween?.Rewind();
		m_ScaleTween?.PlayForward();
	}

	public void Refresh()
	{
		// Items held in m_UnlockItems go back to the pool and the list is emptied before boxes are
		// rebuilt.
		for (int i = 0; i < m_UnlockItems.Count; i++)
		{
			var item = m_UnlockItems[i];
			Singleton<UnlockItemMgr>.instance.Recycle(item);
		}

		m_UnlockItems.Clear();

		var unlock = Singleton<PlanetDataMgr>.instance.IsUnlock(this.id);
		if (unlock)
		{
			var planetData  = Singleton<PlanetDataMgr>.instance.GetTileData(this.id);
			var unlockBoxes = planetData.unlocks;
			for (int i = 0; i < unlockBoxes.Count; i++)
			{
				var unlockBox    = unlockBoxes[i];
				// Starts true and is ANDed with each target tile's state, so an empty unlockTiles
				// list counts as all unlocked and creates no box.
				var allPreTileUnlock = true;

				var preTilesUnlocked = ListPool<int>.Get();
				var preTilesLocked = ListPool<int>.Get();

				// 记录解锁宝箱的两侧格子，主要用于策划检查
				// 如果两侧格子的解锁状态出现一左一右的情况
				// 那么这个宝箱位置摆放错了
				foreach (var tileId in unlockBox.unlockTiles)
				{
					var isUnlockBoxTileUnlocked = Singleton<PlanetDataMgr>.instance.IsUnlock(tileId);
					allPreTileUnlock &= isUnlockBoxTileUnlocked;

					if (isUnlockBoxTileUnlocked)
					{
						preTilesUnlocked.Add(tileId);
					}
					else
					{
						preTilesLocked.Add(tileId);
					}
				}

				if (preTilesUnlocked.Count > 0 && preTilesLocked.Count > 0)
				{
					// 策划配置是否出现格子解锁状态外炸，需要策划进行检查修改
					Debug.LogErrorFormat("id[{0}]的unlockBox的后置解锁格子，既有已解锁的,也有未解锁的，这种情况是不允许的，请策划检查配置", unlockBox.id);
				}

				ListPool<int>.Release(preTilesUnlocked);
				ListPool<int>.Release(preTilesLocked);

				// A box is spawned only while at least one of its target tiles is still locked.
				if (!allPreTileUnlock)
				{
					var item = Singleton<UnlockItemMgr>.instance.Create();
					item.gameInstanceId = unlockBox.id;
					item.preUnlockTiles = unlockBox.preUnlockTiles;
					item.unlockTiles = unlockBox.unlockTiles;
					item.unlockTileCostInfos = unlockBox.costInfos;
					item.transform.position = unlockBox.pos;
					item.transform.rotation = unlockBox.qua;
					item.transform.localScale = unlockBox.scale * Vector3.one;
					// worldPositionStays keeps the configured world pose while the box is parented
					// to this tile.
					item.transform.SetParent(transform, true);
					item.ShowCostInfo();
				}
			}
		}

		// A locked tile is deactivated, so its boxes are hidden along with it.
		SetUnlock(unlock);
	}
}
