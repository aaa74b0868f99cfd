/*
 * Numbers each achievement kind from 1 to 43 as an sbyte, with no gaps and None at zero. Entries
 * mix counters, such as kills, draws or items spent, with progress measures, such as chapter,
 * level or layer reached, and level values such as player or VIP level. A new entry added after
 * the last would take 44.
 */
namespace RefData
{
	/// <summary>
	/// The sbyte base caps values at 127; a member set to 128 or more will not compile. Changing or
	/// reusing a number changes the meaning of any stored value that already holds it.
	/// </summary>
	public enum EnumAchievementType:sbyte
	{
		/// <summary>
		/// Zero is the default of the type, so an unset field or a cast from zero reads as None.
		/// </summary>
		None = 0,
		/// <summary>卡牌等级总和</summary>
		CardTotalLevelProcess = 1,
		/// <summary>消耗初级锻造石</summary>
		CostJuniorForgeStone = 2,
		/// <summary>消耗高级锻造石</summary>
		CostSeniorForgeStone = 3,
		/// <summary>消耗抽卡券</summary>
		CostTicket = 4,
		/// <summary>累计充值数额</summary>
		CumulativeRecharge = 5,
		/// <summary>地狱章节进度</summary>
		HellChapterProcess = 6,
		/// <summary>地狱关卡进度</summary>
		HellLevelProcess = 7,
		/// <summary>初始英雄</summary>
		InitCreatHero = 8,
		/// <summary>击杀首领数量</summary>
		KillBossTimes = 9,
		/// <summary>击杀怪物数量</summary>
		KillMonsterTimes = 10,
		/// <summary>登陆天数</summary>
		LoginCount = 11,
		/// <summary>累计获得金币数额</summary>
		LootGoldNum = 12,
		/// <summary>噩梦章节进度</summary>
		NightmareChapterProcess = 13,
		/// <summary>噩梦关卡进度</summary>
		NightmareLevelProcess = 14,
		/// <summary>普通章节进度</summary>
		NormalChapterProcess = 15,
		/// <summary>普通卡池抽卡数量</summary>
		NormalDrawTimes = 16,
		/// <summary>普通关卡进度</summary>
		NormalLevelProcess = 17,
		/// <summary>职业卡池抽卡数量</summary>
		OccupationDrawTimes = 18,
		/// <summary>玩家等级</summary>
		PlayerLevel = 19,
		/// <summary>战力排名</summary>
		PowerRank = 20,
		/// <summary>无尽深渊层数</summary>
		TowerLayerProcess = 21,
		/// <summary>试炼场层数</summary>
		TrainingLayerProcess = 22,
		/// <summary>解锁英雄</summary>
		UnlockHero = 23,
		/// <summary>当前装备等级总和</summary>
		WareEquipTotalLevelProcess = 24,
		/// <summary>装备强化等级</summary>
		EquipLevelUp = 25,
		/// <summary>卡牌等级</summary>
		CardLevelUp = 26,
		/// <summary>装备初级锻造解锁格子数</summary>
		EquipJuniorForge = 27,
		/// <summary>装备高级锻造解锁格子数</summary>
		EquipSeniorForge = 28,
		/// <summary>最大战力</summary>
		MaxPower = 29,
		/// <summary>赛季副本章节进度</summary>
		SeasonLayerProcess = 30,
		/// <summary>解锁英雄</summary>
		GainCardNum = 31,
		/// <summary>解锁英雄</summary>
		GainWeaponNum = 32,
		/// <summary>引导通过章节</summary>
		OperationGuideProcess = 33,
		/// <summary>Vip等级</summary>
		VipLevel = 34,
		/// <summary>单抽卡池抽卡数量</summary>
		SingleDrawtTimes = 35,
		/// <summary>完成目标功能分类</summary>
		FinishFunctionOpenId = 36,
		/// <summary>装备强化升星次数</summary>
		EquipStarUpTimes = 37,
		/// <summary>穿戴X个或同时穿戴X件装备</summary>
		WearEquip = 38,
		/// <summary>穿戴X阶或同时穿戴X件装备</summary>
		WearWeapon = 39,
		/// <summary>指定装备强化升级X次</summary>
		EquipCountLevelUp = 40,
		/// <summary>指定卡牌强化升级X次</summary>
		CardCountLevelUp = 41,
		/// <summary>指定装备进阶X次</summary>
		WeaponLevelUp = 42,
		/// <summary>2章节通关</summary>
		TutorialChapterEnd = 43,
	}
}
