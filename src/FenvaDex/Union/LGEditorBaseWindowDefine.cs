namespace FenvaDex.Union
{
    /// <summary>
    /// Union Component Type
    /// </summary>
    public enum LGEditorComponentType
    {
        Core,
        AdParams,
        AdNet,
        Account,
        Push,
        DevKit,
        GamePlatform,
        Build,
        BuildPush
    }

    /// <summary>
    /// Platform Type
    /// </summary>
    public enum LGEditorPlatformType
    {
        Android,
        iOS,
        Editor
    }
}
