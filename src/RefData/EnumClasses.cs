/*
 * Six sbyte class values numbered 1 to 6, None at zero, with Currency at 6.
 */
namespace RefData
{
	public enum EnumClasses:sbyte
	{
		None = 0,
		/// <summary>蛮族人</summary>
		Barbarian = 1,
		/// <summary>恶魔猎人</summary>
		DevilHunter = 2,
		/// <summary>魔法师</summary>
		Magician = 3,
		/// <summary>德鲁伊</summary>
		Druid = 4,
		/// <summary>变身体</summary>
		Henshin = 5,
		/// <summary>货币</summary>
		Currency = 6,
	}
}
