namespace RefData
{
	/// <summary>属性计算方式</summary>
	public enum EnumAttributeCalculate:sbyte
	{
		/// <summary>绝对值</summary>
		DirAttr = 0,
		/// <summary>累加 增</summary>
		SigmaAttr = 1,
		/// <summary>累加 减</summary>
		SigmaDeAttr = 2,
		/// <summary>相乘 增</summary>
		PaiAttr = 3,
		/// <summary>相乘 减</summary>
		PaiDeAttr = 4,
		/// <summary>不计算</summary>
		None = 5,
	}
}
