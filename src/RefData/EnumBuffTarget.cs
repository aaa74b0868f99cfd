/*
 * Where a buff applies, as sbyte values 1 to 4, None at zero.
 */
namespace RefData
{
	public enum EnumBuffTarget:sbyte
	{
		None = 0,
		/// <summary>目标</summary>
		Enemy = 1,
		/// <summary>自己</summary>
		Self = 2,
		/// <summary>自己的位置上</summary>
		SelfPos = 3,
		/// <summary>目标的位置上</summary>
		TargetPos = 4,
	}
}
