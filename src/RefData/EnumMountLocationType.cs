namespace RefData
{
	/// <summary>挂接点类型</summary>
	public enum EnumMountLocationType:sbyte
	{
		/// <summary>
		/// Hooked points are looked up by these numbers, so existing values are fixed.
		/// </summary>
		None = 0,
		/// <summary>特效挂点组1</summary>
		SFX_Group1 = 1,
		/// <summary>特效挂点组2</summary>
		SFX_Group2 = 2,
		/// <summary>特效挂点组3</summary>
		SFX_Group3 = 3,
		/// <summary>特效挂点组4</summary>
		SFX_Group4 = 4,
		/// <summary>大招手部挂点</summary>
		SFX_Hand = 5,
		/// <summary>武器挂点1</summary>
		SFX_Weapon1 = 6,
		/// <summary>武器挂点2</summary>
		SFX_Weapon2 = 7,
		/// <summary>Buff特效挂点1</summary>
		SFX_Buff = 8,
		/// <summary>Buff挂点2</summary>
		SFX_BuffPos = 9,
		/// <summary>攻击挂接点1</summary>
		ATK_Pos1 = 10,
		/// <summary>攻击挂接点2</summary>
		ATK_Pos2 = 11,
		/// <summary>攻击挂接点3</summary>
		ATK_Pos3 = 12,
		/// <summary>大招手部挂点</summary>
		ATK_Hand = 13,
		/// <summary>攻击挂点-武器</summary>
		ATK_Weapon = 14,
		/// <summary>浪涌特效挂点</summary>
		SFX_Dot = 15,
		/// <summary>子弹挂点</summary>
		WAR_Line = 16,
		/// <summary>超级技能挂点</summary>
		ATK_SuperSkill = 17,
		/// <summary>头顶特效挂点</summary>
		SFX_Head = 18,
		/// <summary>左1 朝向默认</summary>
		ATK_Left1 = 19,
		/// <summary>左2 朝向默认</summary>
		ATK_Left2 = 20,
		/// <summary>右1 朝向默认</summary>
		ATK_Right1 = 21,
		/// <summary>右2 朝向默认</summary>
		ATK_Right2 = 22,
		/// <summary>居中 锚点与底部脚下有段距离</summary>
		ATK_Pos4 = 23,
		/// <summary>发射单元左边发射挂点</summary>
		WAR_Bullet1 = 24,
		/// <summary>发射单元中间发射挂点</summary>
		WAR_Bullet2 = 25,
		/// <summary>发射单元右边发射挂点</summary>
		WAR_Bullet3 = 26,
		/// <summary>受击挂点</summary>
		SFX_Hit = 27,
		/// <summary>默认的挂点 随便定义的</summary>
		Default = 28,
		/// <summary>
		/// Wing attach points added last to avoid shifting earlier ids.
		/// </summary>
		Wing_Pos1 = 29,
		Wing_Pos2 = 30,
		Wing_Pos3 = 31,
	}
}
