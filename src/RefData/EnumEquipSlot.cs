/*
 * Six equipment slots as sbyte values 1 to 6, None at zero.
 */
namespace RefData
{
	/// <summary>装备槽位类型</summary>
	public enum EnumEquipSlot:sbyte
	{
		None = 0,
		Head = 1,
		Body = 2,
		Leg = 3,
		Weapon = 4,
		/// <summary>戒指</summary>
		Ring = 5,
		/// <summary>护符</summary>
		Amulet = 6,
	}
}
