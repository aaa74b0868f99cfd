namespace RefData
{
	/// <summary>
	/// Stored as sbyte in table data, so values must stay within -128..127 and keep their numbers.
	/// </summary>
	public enum EnumAITriggerType:sbyte
	{
		/// <summary>没有任何反应</summary>
		NONE = 0,
		/// <summary>触发者自己起效</summary>
		SELF_TRIGGER = 1,
		/// <summary>设置AI驱动值</summary>
		SET_AI_V = 2,
		/// <summary>改变AI驱动值</summary>
		CHG_AI_VALUE = 3,
		/// <summary>开始条件或AI驱动执行倒时</summary>
		START_TIMER = 4,
		/// <summary>开始需要操作</summary>
		START_OP = 5,
		/// <summary>特殊</summary>
		SPECIAL = 6,
		/// <summary>表现</summary>
		SELF_EFFECT = 7,
		/// <summary>仅输出,测试用</summary>
		PRINT = 8,
		/// <summary>显示提示</summary>
		SHOW_NOTICE = 9,
		/// <summary>显示单一提示</summary>
		SHOW_SINGLE_NOTICE = 10,
		/// <summary>播放音效</summary>
		SOUND_PLAY = 11,
	}
}
