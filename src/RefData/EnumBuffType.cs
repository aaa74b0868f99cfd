/*
 * Lists 64 buff kinds as sbyte values, None at zero, covering stat changes, element damage,
 * control effects and damage over time. Values 1 to 54 run in alphabetical order of name and 55 to
 * 64 do not, so a name's place in the alphabet does not predict its number.
 */
namespace RefData
{
	public enum EnumBuffType:sbyte
	{
		None = 0,
		/// <summary>
		/// Entries with an All prefix sit beside per-element Dmg, Penetration and Resistance
		/// triples for Cold, Fire, Lightning, Physical and Poison.
		/// </summary>
		AllElementDmg = 1,
		AllPenetration = 2,
		AllResistance = 3,
		/// <summary>
		/// Some flat and Per entries form pairs far apart in number, such as AtkSpeed 5 with
		/// AtkSpeedPer 55 and CritValue 14 with CritValuePer 56.
		/// </summary>
		ArmorPer = 4,
		AtkSpeed = 5,
		AttackPer = 6,
		BreakArmorPer = 7,
		BulletDmgReduction = 8,
		/// <summary>造成冰冻元素伤害值(元素伤害)</summary>
		ColdDmg = 9,
		/// <summary>冰冻元素穿透</summary>
		ColdPenetration = 10,
		/// <summary>冰冻元素抗性</summary>
		ColdResistance = 11,
		CoolingTimeReduce = 12,
		CritDamagePer = 13,
		CritValue = 14,
		DamageImmunity = 15,
		Disarm = 16,
		/// <summary>(乘算不受护甲防御及穿透影响,是额外伤害加成)</summary>
		DmgBouns = 17,
		/// <summary>伤害增加,(加算,受防御穿透影响)(区别于倍乘DmgBounus)</summary>
		DmgBounus = 18,
		/// <summary>最后伤害减免,(加算,受防御穿透影响)</summary>
		DmgReduction = 19,
		DodgeValue = 20,
		Dot = 21,
		EnergyPer = 22,
		/// <summary>造成火焰元素伤害值(元素伤害)</summary>
		FireDmg = 23,
		/// <summary>火焰元素穿透</summary>
		FirePenetration = 24,
		/// <summary>火焰元素抗性</summary>
		FireResistance = 25,
		/// <summary>
		/// Frozen 26, Disarm 16 and Vertigo 54 share names with EnumControlType, where they are 1,
		/// 2 and 0, so one enum cannot be cast to the other by number.
		/// </summary>
		Frozen = 26,
		Heal = 27,
		HealthPer = 28,
		HitFly = 29,
		HitRecover = 30,
		Immobilized = 31,
		Immune = 32,
		KillRecover = 33,
		LightingChain = 34,
		/// <summary>造成闪电元素伤害值(元素伤害)</summary>
		LightningDmg = 35,
		/// <summary>闪电元素穿透</summary>
		LightningPenetration = 36,
		/// <summary>闪电元素抗性</summary>
		LightningResistance = 37,
		MeleeDmgReduction = 38,
		ModelScale = 39,
		MoveSpeedPer = 40,
		/// <summary>造成物理元素伤害值(元素伤害)</summary>
		PhysicalDmg = 41,
		/// <summary>物理元素穿透</summary>
		PhysicalPenetration = 42,
		/// <summary>物理元素抗性</summary>
		PhysicalResistance = 43,
		/// <summary>造成毒元素伤害值(元素伤害)</summary>
		PoisonDmg = 44,
		/// <summary>毒元素穿透</summary>
		PoisonPenetration = 45,
		/// <summary>毒元素抗性</summary>
		PoisonResistance = 46,
		Reborn = 47,
		/// <summary>护盾:吸收伤害</summary>
		Shield = 48,
		Tenacity = 49,
		Terror = 50,
		ThroughActor = 51,
		TrapDot = 52,
		TurnAIntoB = 53,
		Vertigo = 54,
		/// <summary>
		/// Values from 55 to 64 break the alphabetical run; the next new entry would take 65.
		/// </summary>
		AtkSpeedPer = 55,
		CritValuePer = 56,
		NormalAtkRangeScale = 57,
		Blind = 58,
		/// <summary>持续掉血(不同于Dot，不受防御影响)</summary>
		RangeDot = 59,
		Invisible = 60,
		/// <summary>幽闭(被禁锢，不能移动、回退及使用技能，未本体塔)</summary>
		Confinement = 61,
		Confusion = 62,
		SkillAtkRangeScale = 63,
		/// <summary>累积伤害</summary>
		CumulativeDamage = 64,
	}
}
