namespace RefData
{
	/// <summary>关卡类型</summary>
	public enum EnumLevelType:sbyte
	{
		/// <summary>
		/// TD duplicates the tower-defense system type at level granularity.
		/// </summary>
		None = 0,
		/// <summary>普通</summary>
		Normal = 1,
		/// <summary>BOSS</summary>
		Boss = 2,
		/// <summary>奖励章节</summary>
		Reward = 3,
		/// <summary>保卫地下城</summary>
		TD = 4,
	}
}
