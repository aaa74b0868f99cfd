/// <summary>
/// Holds shared lookup data in two nested static classes: Text carries suffix format strings and
/// fixed integer arrays, and Value carries audio defaults as compile-time constants.
/// </summary>
public static class Constant
{
    #region Text

    public static class Text
    {
        /// <summary>
        /// Composite format strings with one placeholder, so string.Format(Utility_Ten_PowThree,
        /// 2.5) yields "2.5K". The string only adds the suffix, so any division of the number is up
        /// to the caller.
        /// </summary>
        public const string Utility_Ten_PowThree = "{0}K";
        public const string Utility_Ten_PowSix = "{0}M";


        /// <summary>
        /// static readonly fixes only the array reference, not its elements. Every reader shares
        /// this one instance, so the elements must be left unchanged or all users see the change.
        /// </summary>
        public static readonly int[] Audio_AltChopWoodArray =
        {
            1,
            2,
            3,
            4,
            5,
            6,
        };

        /// <summary>
        /// The arrays here differ in length (six, seven, seven, six, four), so any indexing into
        /// them must be bounded by each array's own Length.
        /// </summary>
        public static readonly int[] Audio_AltMineRockArray =
        {
            7,
            8,
            9,
            10,
            11,
            12,
            13,
        };

        public static readonly int[] Audio_MineAmethystArray =
        {
            66,
            67,
            68,
            69,
            70,
            71,
            72,
        };

        public static readonly int[] Audio_PlantBreakArray =
        {
            85,
            86,
            87,
            88,
            89,
            90,
        };

        public static readonly int[] Audio_ThrowGibsArray =
        {
            131,
            132,
            133,
            134,
        };
    }

    #endregion

    #region Value

    /// <summary>
    /// const values are copied into callers at compile time, so a change here takes effect only in
    /// assemblies rebuilt against it.
    /// </summary>
    public static class Value
    {
        /// <param name="Audio_DefaultTime">公共(PlayHandle、AudioDefinition)默认时间</param>
        public const float Audio_DefaultTime = 0.0f;

        /// <param name="Audio_DefaultPriority">公共(PlayHandle、AudioDefinition)默认优先级</param>
        public const int Audio_DefaultPriority = 0;

        /// <param name="Audio_DefaultVolume">公共(PlayHandle、AudioDefinition)默认音量</param>
        public const float Audio_DefaultVolume = 1.0f;

        /// <param name="Audio_DefaultFadeInSeconds">公共(PlayHandle、AudioDefinition)默认音频淡入时间</param>
        public const float Audio_DefaultFadeInSeconds = 0.0f;

        /// <param name="Audio_DefaultFadeOutSeconds">公共(PlayHandle、AudioDefinition)默认音频淡出时间</param>
        public const float Audio_DefaultFadeOutSeconds = 0.0f;

        /// <param name="Audio_DefaultPitch">公共(PlayHandle、AudioDefinition)默认音调</param>
        public const float Audio_DefaultPitch = 1.0f;

        /// <param name="Audio_DefaultPanStereo">公共(PlayHandle、AudioDefinition)默认左右声道平衡</param>
        public const float Audio_DefaultPanStereo = 0.0f;

        /// <param name="Audio_DefaultSpatialBlend">公共(PlayHandle、AudioDefinition)默认2D/3D混合</param>
        public const float Audio_DefaultSpatialBlend = 1.0f;

        /// <param name="Audio_DefaultMaxDistance">公共(PlayHandle、AudioDefinition)默认最大音频衰减距离</param>
        public const float Audio_DefaultMaxDistance = 7f;

        /// <param name="Audio_DefaultDopplerLevel">公共(PlayHandle、AudioDefinition)默认多普勒效果系数</param>
        public const float Audio_DefaultDopplerLevel = 1.0f;
    }

    #endregion
}
