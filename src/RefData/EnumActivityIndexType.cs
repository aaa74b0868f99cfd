/*
 * Two activity kinds as sbyte values 1 and 2, None at zero.
 */
namespace RefData
{
	public enum EnumActivityIndexType:sbyte
	{
		None = 0,
		/// <summary>赛季挑战</summary>
		Season = 1,
		/// <summary>周常活动</summary>
		WeekActivity = 2,
	}
}
