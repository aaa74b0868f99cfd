namespace FenvaDex.Union
{
    /// <summary>
    /// 为了避免其他模块也有使用time field的需要，这里命名声明为limit
    /// </summary>
    public enum LGAntiAddictionLimitType
    {
        /// <summary>
        /// None is the default state, meaning no limit applies.
        /// </summary>
        None,
        /// <summary>
        /// 只影响FreeGold的下发
        /// <remarks>1 小时 onLimit, 0.5 小时 after reject </remarks>
        /// </summary>
        TeenagerOnlineTimeLimit,
        /// <summary>
        /// 只影响FreeGold的下发
        /// <remarks>用于 23到次日8 内 onLimit,0.5小时 after reject</remarks>
        /// </summary>
        TeenagerInLimitDuration,
        /// <summary>
        /// 同游客与青少年影响
        /// </summary>
        GuestRecreate,
        /// <summary>
        /// 同游客与青少年的影响
        /// </summary>
        GuestExperienceTimeLimit,

        /// <summary>
        /// 提醒玩家游戏时间。(用于心流体验时间)
        /// <remarks>沉默 after reject. onLimit 无影响.</remarks>
        /// </summary>
        [System.Obsolete]
        PreReminder,

    }
}
