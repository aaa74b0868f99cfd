namespace RefData
{
	/// <summary>
	/// Names mix cases as stored in data; renaming changes string parsing of table values.
	/// </summary>
	public enum EnumAttribute:sbyte
	{
		None = 0,
		/// <summary>生命</summary>
		health = 1,
		/// <summary>生命恢复</summary>
		HpRecover = 2,
		/// <summary>攻击力</summary>
		attack = 3,
		/// <summary>护甲</summary>
		armor = 4,
		/// <summary>移动速度</summary>
		moveSpeed = 5,
		/// <summary>攻击速度</summary>
		atkSpeed = 6,
		/// <summary>攻击范围</summary>
		atkRange = 7,
		/// <summary>索敌范围</summary>
		lockRange = 8,
		/// <summary>模型大小</summary>
		modelScale = 9,
	}
}
