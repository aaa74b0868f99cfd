namespace RefData
{
	/// <summary>
	/// Broad class grouping over the finer item types.
	/// </summary>
	public enum EnumItemClass:sbyte
	{
		None = 0,
		/// <summary>装备</summary>
		Equip = 1,
		/// <summary>资源</summary>
		Resource = 2,
		/// <summary>卡牌</summary>
		Card = 3,
		/// <summary>经验</summary>
		EXP = 4,
		/// <summary>体力</summary>
		Vitality = 5,
		/// <summary>道具</summary>
		Item = 6,
		/// <summary>VIP经验</summary>
		VipExp = 7,
	}
}
