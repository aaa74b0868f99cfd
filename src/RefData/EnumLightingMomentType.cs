/*
 * Lighting moment kinds as sbyte values 1 to 33, None at zero, most of them named by mode, chapter
 * and stage. Numbers do not follow chapter order: Chapter_4_01 is 13, Chapter_7_01 is 30 and
 * Chapter_7_03 is 33.
 */
namespace RefData
{
	/// <summary>光影时刻类型</summary>
	public enum EnumLightingMomentType:sbyte
	{
		None = 0,
		Normal = 1,
		ActorShow = 2,
		MainCity = 3,
		Chapter_1_01 = 4,
		Chapter_1_03 = 5,
		Chapter_1_05 = 6,
		Chapter_2_01 = 7,
		Chapter_2_03 = 8,
		Chapter_2_05 = 9,
		Chapter_3_01 = 10,
		Chapter_3_03 = 11,
		Chapter_3_05 = 12,
		Chapter_4_01 = 13,
		Chapter_5_01 = 14,
		Chapter_6_01 = 15,
		Nightmare_1_01 = 16,
		Nightmare_2_01 = 17,
		Nightmare_3_01 = 18,
		Nightmare_4_01 = 19,
		Nightmare_5_01 = 20,
		Nightmare_6_01 = 21,
		Hell_1_01 = 22,
		Hell_2_01 = 23,
		Hell_3_01 = 24,
		Hell_4_01 = 25,
		Hell_5_01 = 26,
		Hell_6_01 = 27,
		MainCity_01 = 28,
		MainCity_02 = 29,
		Chapter_7_01 = 30,
		Nightmare_7_01 = 31,
		Hell_7_01 = 32,
		Chapter_7_03 = 33,
	}
}
