/*
 * Two card kinds as sbyte values 1 and 2, None at zero.
 */
namespace RefData
{
	public enum EnumCardType:sbyte
	{
		None = 0,
		/// <summary>刻印卡</summary>
		ImprintCard = 1,
		/// <summary>技能卡</summary>
		SkillCard = 2,
	}
}
