namespace RefData
{
	/// <summary>
	/// Numbers are item type ids from table data; do not reorder.
	/// </summary>
	public enum EnumItemType:sbyte
	{
		None = 0,
		/// <summary>钻石</summary>
		Diamond = 1,
		/// <summary>普通金币</summary>
		Gold = 2,
		/// <summary>换装券</summary>
		Ticket = 3,
		/// <summary>经验</summary>
		EXP = 4,
		/// <summary>装备</summary>
		Equip = 5,
		/// <summary>12小时金币</summary>
		LootGold = 6,
		/// <summary>12小时经验</summary>
		ExpImprint = 7,
		/// <summary>血量</summary>
		FHP = 8,
		/// <summary>怒气</summary>
		FEnergy = 9,
		/// <summary>宝箱</summary>
		Chest = 10,
		/// <summary>体力</summary>
		Vitality = 11,
		/// <summary>刻印卡</summary>
		ImprintCard = 12,
		/// <summary>技能卡</summary>
		SkillCard = 13,
		/// <summary>材料</summary>
		Material = 14,
		/// <summary>友情点</summary>
		FriendPoint = 15,
		/// <summary>初级强化材料</summary>
		JuniorForgeStone = 16,
		/// <summary>高级强化材料</summary>
		SeniorForgeStone = 17,
		/// <summary>普通抽卡券</summary>
		NormalDrawCard = 18,
		/// <summary>职业抽卡券</summary>
		OccupationDrawCard = 19,
		/// <summary>随机宝箱</summary>
		NormalChest = 20,
		/// <summary>卡牌碎片</summary>
		CardChip = 21,
		/// <summary>卡牌碎片宝箱</summary>
		ChipChest = 22,
		/// <summary>同盟积分(捐献获得)</summary>
		AllianceDonate = 23,
		/// <summary>VIP经验</summary>
		VipExp = 24,
		/// <summary>头像</summary>
		HeadIcon = 25,
		/// <summary>头像框</summary>
		HeadIconFrame = 26,
		/// <summary>
		/// Token id kept between head frames and season medals.
		/// </summary>
		TaskToken = 27,
		/// <summary>通行证勋章</summary>
		SeasonPassMedal = 28,
		/// <summary>同盟经验 (无法交易，消耗品)</summary>
		AllianceExperience = 29,
		/// <summary>副本额外经验 (无法交易，消耗品)</summary>
		FSecretExp = 30,
		/// <summary>赛季门票</summary>
		SeasonTicket = 31,
		/// <summary>超级钻石</summary>
		SuperDiamond = 32,
		/// <summary>装备经验</summary>
		EquipExp = 33,
		/// <summary>装备升星 用</summary>
		ItemEquipStar = 34,
		/// <summary>装备升阶 用</summary>
		ItemEquipStage = 35,
		/// <summary>机密堡垒金币</summary>
		SecretCoin = 36,
		/// <summary>仅仅用于卡牌碎片替换</summary>
		CardChipReward = 37,
		/// <summary>勇者皮肤</summary>
		CardSkin = 38,
		/// <summary>翅膀</summary>
		Wings = 39,
		/// <summary>宝石</summary>
		Gem = 40,
	}
}
