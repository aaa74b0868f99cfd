/*
 * Three rarity tiers as sbyte values 1 to 3, None at zero.
 */
namespace RefData
{
	public enum EnumEquipRareType:sbyte
	{
		None = 0,
		/// <summary>传说</summary>
		Normal = 1,
		/// <summary>远古</summary>
		Ancient = 2,
		/// <summary>太古</summary>
		PrimalAncient = 3,
	}
}
