/*
 * Five sbyte element kinds, 1 to 5, None at zero, matching EnumBuffType's element entries.
 */
namespace RefData
{
	public enum EnumElementType:sbyte
	{
		None = 0,
		/// <summary>物理</summary>
		Physical = 1,
		/// <summary>火焰</summary>
		Fire = 2,
		/// <summary>冰冻</summary>
		Cold = 3,
		/// <summary>闪电</summary>
		Lightning = 4,
		/// <summary>毒</summary>
		Poison = 5,
	}
}
