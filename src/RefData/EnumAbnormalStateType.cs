/*
 * Four abnormal states as sbyte values 1 to 4, with None at zero.
 */
namespace RefData
{
	public enum EnumAbnormalStateType:sbyte
	{
		None = 0,
		/// <summary>冰冻效果</summary>
		Frozen = 1,
		/// <summary>中毒效果(不同于Dot，效果由塔叠加)</summary>
		Poison = 2,
		/// <summary>移动减速</summary>
		MoveSpeedDown = 3,
		/// <summary>灼烧效果(不同于Dot，效果由塔叠加)</summary>
		Burn = 4,
	}
}
