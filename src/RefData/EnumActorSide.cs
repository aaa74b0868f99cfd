/*
 * Side selectors as sbyte values 1 to 4, with None at zero.
 */
namespace RefData
{
	public enum EnumActorSide:sbyte
	{
		None = 0,
		/// <summary>我方</summary>
		White = 1,
		/// <summary>敌方</summary>
		Black = 2,
		/// <summary>团体</summary>
		All = 3,
		/// <summary>除自身以外的目标</summary>
		BesidesItself = 4,
	}
}
