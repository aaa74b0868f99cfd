/*
 * Four difficulty levels as sbyte values 1 to 4, with None at zero.
 */
namespace RefData
{
	public enum EnumChapterDifficulty:sbyte
	{
		None = 0,
		/// <summary>普通</summary>
		Diff1 = 1,
		/// <summary>精英</summary>
		Difff2 = 2,
		/// <summary>噩梦</summary>
		Diff3 = 3,
		/// <summary>地狱</summary>
		Difff4 = 4,
	}
}
