/*
 * Numbers game functions as sbyte values 1 to 90 with no gaps and None at zero. Entries 1 to 62
 * carry summaries; from 63 on they form four blocks of six chapter unlocks, one block per mode,
 * followed by four alliance and gem entries. Some ideas appear twice under different numbers, such
 * as NightmareChapterUnlock at 26 and NightmareChapter1Unlock at 69, or NormalChapterProcess3 at
 * 57 and NormalChapter3Unlock at 65, so each pair holds two separate values and checking one never
 * matches the other.
 */
namespace RefData
{
	/// <summary>功能类型（只需要用到的功能入此枚举）</summary>
	public enum EnumFunctionType:sbyte
	{
		/// <summary>
		/// Zero is the default of the type, so an unset field reads as None; no listed function
		/// uses it.
		/// </summary>
		None = 0,
		/// <summary>高级锻造</summary>
		SeniorEquipForge = 1,
		/// <summary>装备重置</summary>
		EquipReset = 2,
		/// <summary>职业抽卡</summary>
		OccupationDrawCard = 3,
		/// <summary>解锁第二个英雄</summary>
		SecondHeroUnlock = 4,
		/// <summary>解锁第三个英雄</summary>
		ThirdHeroUnlock = 5,
		/// <summary>主动技能卡牌栏位2</summary>
		ActiveSkillCardWearable = 6,
		/// <summary>被动技能卡牌栏位1</summary>
		PassiveSkillCardWearable1 = 7,
		/// <summary>被动技能卡牌栏位2</summary>
		PassiveSkillCardWearable2 = 8,
		/// <summary>被动技能卡牌栏位3</summary>
		PassiveSkillCardWearable3 = 9,
		/// <summary>被动技能卡牌栏位4</summary>
		PassiveSkillCardWearable4 = 10,
		/// <summary>领取胜利界面</summary>
		HeroWin = 11,
		/// <summary>玛法大陆领取界面</summary>
		IdleLoot = 12,
		/// <summary>玛法大陆领取界面</summary>
		CardWin = 13,
		/// <summary>玛法大陆领取界面</summary>
		ForgeWin = 14,
		/// <summary>玛法大陆领取界面</summary>
		TaskWin = 15,
		/// <summary>玛法大陆领取界面</summary>
		TowerWin = 16,
		/// <summary>动作教学解锁</summary>
		FirstTutorialUnlock = 17,
		/// <summary>主城界面解锁</summary>
		MainCityUnlock = 18,
		/// <summary>铁匠铺界面解锁</summary>
		BlackSmithUnlock = 19,
		/// <summary>亚雷萨解锁</summary>
		AryaUnlock = 20,
		/// <summary>墓地解锁</summary>
		GraveyardUnlock = 21,
		/// <summary>头像</summary>
		HeadIcon = 22,
		/// <summary>头像框</summary>
		HeadIconFrame = 23,
		/// <summary>赫克托的祝福</summary>
		GrowthBlessing = 24,
		/// <summary>赛季挑战</summary>
		SeasonPass = 25,
		/// <summary>解锁噩梦章节</summary>
		NightmareChapterUnlock = 26,
		/// <summary>解锁地狱章节</summary>
		HellChapterUnlock = 27,
		/// <summary>解锁活动按钮</summary>
		ActivityButtonUnlock = 28,
		/// <summary>首次充值解锁</summary>
		FirstRechargeUnlock = 29,
		/// <summary>每日商店解锁</summary>
		DailyShopUnlock = 30,
		/// <summary>聊天界面解锁</summary>
		ChatUnlock = 31,
		/// <summary>战力排名解锁</summary>
		PowerRankUnlock = 32,
		/// <summary>同盟解锁</summary>
		AllianceUnlock = 33,
		/// <summary>装备打造解锁</summary>
		EquipStarUpUnlock = 34,
		/// <summary>职业抽卡解锁</summary>
		OccupationDrawCardUnlock = 35,
		/// <summary>无尽深渊解锁</summary>
		TDUnlock = 36,
		/// <summary>复活解锁1</summary>
		BattleResurrection1Unlock = 37,
		/// <summary>装备继承解锁</summary>
		EquipInheritUnlock = 38,
		/// <summary>塔防刻印卡插槽5解锁</summary>
		TDImprintCardSlot5Unlock = 39,
		/// <summary>塔防刻印卡插槽6解锁</summary>
		TDImprintCardSlot6Unlock = 40,
		/// <summary>塔防刻印卡插槽7解锁</summary>
		TDImprintCardSlot7Unlock = 41,
		/// <summary>塔防刻印卡插槽8解锁</summary>
		TDImprintCardSlot8Unlock = 42,
		/// <summary>塔防刻印卡插槽9解锁</summary>
		TDImprintCardSlot9Unlock = 43,
		/// <summary>塔防刻印卡插槽10解锁</summary>
		TDImprintCardSlot10Unlock = 44,
		/// <summary>快速挂机领取</summary>
		FastIdleLootUnlock = 45,
		/// <summary>复活解锁2</summary>
		BattleResurrection2Unlock = 46,
		/// <summary>同盟战斗资产解锁</summary>
		AllianceAssetInBattleUnlock = 47,
		/// <summary>塔防加速x2解锁</summary>
		TDAccelerate2Unlock = 48,
		/// <summary>塔防加速x4解锁</summary>
		TDAccelerate4Unlock = 49,
		/// <summary>战斗开始选择刻印卡</summary>
		StartBattleChoiceImprintCard = 50,
		/// <summary>限时礼包-首充</summary>
		TimeLimitPack = 51,
		/// <summary>元素塔1</summary>
		ElementTower1 = 52,
		/// <summary>元素塔2</summary>
		ElementTower2 = 53,
		/// <summary>元素塔3</summary>
		ElementTower3 = 54,
		/// <summary>塔防英雄2解锁</summary>
		TDHero2Unlock = 55,
		/// <summary>塔防英雄3解锁</summary>
		TDHero3Unlock = 56,
		/// <summary>普通章节3解锁</summary>
		NormalChapterProcess3 = 57,
		/// <summary>普通章节4解锁</summary>
		NormalChapterProcess4 = 58,
		/// <summary>普通章节5解锁</summary>
		NormalChapterProcess5 = 59,
		/// <summary>普通章节6解锁</summary>
		NormalChapterProcess6 = 60,
		/// <summary>神秘商店解锁</summary>
		MysteryStoreUnlock = 61,
		/// <summary>攻击牌触发技能卡牌栏位2</summary>
		ActiveattackCardWearable = 62,
		/// <summary>
		/// Normal chapter unlocks run 63 to 68, chapter n at 62 plus n; for chapter 4 that gives
		/// 66.
		/// </summary>
		NormalChapter1Unlock = 63,
		NormalChapter2Unlock = 64,
		NormalChapter3Unlock = 65,
		NormalChapter4Unlock = 66,
		NormalChapter5Unlock = 67,
		NormalChapter6Unlock = 68,
		/// <summary>
		/// Nightmare chapter unlocks run 69 to 74, chapter n at 68 plus n, so chapter 3 is 71.
		/// </summary>
		NightmareChapter1Unlock = 69,
		NightmareChapter2Unlock = 70,
		NightmareChapter3Unlock = 71,
		NightmareChapter4Unlock = 72,
		NightmareChapter5Unlock = 73,
		NightmareChapter6Unlock = 74,
		/// <summary>
		/// Purgatory chapter unlocks run 75 to 80, chapter n at 74 plus n; chapter 6 is 80.
		/// </summary>
		PurgatoryChapter1Unlock = 75,
		PurgatoryChapter2Unlock = 76,
		PurgatoryChapter3Unlock = 77,
		PurgatoryChapter4Unlock = 78,
		PurgatoryChapter5Unlock = 79,
		PurgatoryChapter6Unlock = 80,
		/// <summary>
		/// Tutorial chapter unlocks run 81 to 86, chapter n at 80 plus n. Each block holds exactly
		/// six entries with the next block straight after, so a seventh chapter for any mode would
		/// need a number after 90 unless later values are renumbered.
		/// </summary>
		TutorialChapter1Unlock = 81,
		TutorialChapter2Unlock = 82,
		TutorialChapter3Unlock = 83,
		TutorialChapter4Unlock = 84,
		TutorialChapter5Unlock = 85,
		TutorialChapter6Unlock = 86,
		/// <summary>
		/// The last four entries, 87 to 90, cover alliance and gem functions; the sbyte base allows
		/// values up to 127, leaving 37 free numbers.
		/// </summary>
		AllianceContributeUnlock = 87,
		AllianceBossMopping = 88,
		GemDrillingUnlock = 89,
		GemFastSynthesisUnlock = 90,
	}
}
