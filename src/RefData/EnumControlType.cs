namespace RefData
{
	/// <summary>定身类型，用于控制免疫</summary>
	public enum EnumControlType:sbyte
	{
		/// <summary>眩晕</summary>
		Vertigo = 0,
		/// <summary>冰冻</summary>
		Frozen = 1,
		/// <summary>缴械</summary>
		Disarm = 2,
	}
}
