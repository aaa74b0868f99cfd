namespace  FenvaDex.Union
{
    //与服务器同步，以RitScenes为准， scenesName以及scene_desc字段为前往的场景或其他一些描述，逻辑代码中不要写死ritScenes
    //先在这里保留一份，后续可以更新 增加场景需要三端通知
    //中文按钮:按钮打开界面后自动发起
    //英文按钮:玩家点击按钮后获得奖励
    public enum LGRitScenesType
    {
        //自定义位置
        CUSTOMIZE_SCENES = 0, //似乎是个错误废弃值
        /// <summary>
        /// Values must match the server's scene ids; add new scenes on all three ends together.
        /// </summary>
        HOME_OPEN_BONUS = 1, //闪屏开屏奖励，中文按钮
        HOME_SVIP_BONUS = 2, //主玩法红点奖励，英文按钮
        HOME_GET_PROPS = 3, //解锁普通皮肤处，目前上报的是英文按钮，后续可能中文按钮
        HOME_TRY_PROPS = 4, //试用普通按钮
        HOME_GET_BONUS = 5, //领取奖励宝箱，中文按钮
        HOME_GIFT_BONUS = 6, //礼包领取，中文按钮
        GAME_START_BONUS = 7, //开始游戏时有个看广告弹窗，中文按钮
        GAME_REDUCE_WAITING = 8, //缩短10个金币倒计时等待，英文按钮
        GAME_MORE_KLLKRTUNITIES = 9, //客户端主玩法，产品未实现
        GAME_FINISH_REWARDS = 10, //游戏胜利显示结算界面，并给出双倍金币（英文按钮）
        GAME_GIFT_BONUS = 11, //升级累计时间领取，中文按钮
    }
}
