/*
 * Three level system kinds as sbyte values 1 to 3, None at zero.
 */
namespace RefData
{
	/// <summary>关卡类型</summary>
	public enum EnumLevelSystemType:sbyte
	{
		None = 0,
		/// <summary>章节</summary>
		Chapter = 1,
		/// <summary>保卫地下城</summary>
		TowerDefense = 2,
		/// <summary>无尽之塔</summary>
		Tower = 3,
	}
}
