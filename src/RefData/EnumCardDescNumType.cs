namespace RefData
{
	/// <summary>描述替换数值的类型（按索引顺序，对应服务器描述替换值）</summary>
	public enum EnumCardDescNumType:sbyte
	{
		/// <summary>
		/// Order follows the server's description replacement values, so indexes must not shift.
		/// </summary>
		None = 0,
		/// <summary>生命</summary>
		Health = 1,
		/// <summary>当前生命转换为护甲倍率</summary>
		Heal = 2,
		/// <summary>能量</summary>
		Energy = 3,
		/// <summary>伤害加成</summary>
		FinalDmgBounus = 4,
		/// <summary>攻击速度</summary>
		AtkSpeed = 5,
		/// <summary>闪避</summary>
		DodgeValue = 6,
		/// <summary>暴击</summary>
		CritValue = 7,
		/// <summary>普通攻击</summary>
		NormalAttack = 8,
		/// <summary>武器攻击</summary>
		WeaponAttack = 9,
		/// <summary>次数</summary>
		Times = 10,
		/// <summary>层</summary>
		Layer = 11,
		/// <summary>移动速度</summary>
		MoveSpeed = 12,
		/// <summary>时间</summary>
		Time = 13,
		/// <summary>距离</summary>
		Distance = 14,
		/// <summary>你当前的生命</summary>
		NowHp = 15,
		/// <summary>伤害削减</summary>
		FinalDmgReduction = 16,
		/// <summary>概率</summary>
		Rate = 17,
		/// <summary>个数</summary>
		Num = 18,
		/// <summary>子弹次数</summary>
		BulletNum = 19,
	}
}
