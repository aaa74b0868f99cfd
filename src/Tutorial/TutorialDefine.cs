namespace Tutorial
{
    /// <summary>
    /// 新手引导: the game has no steps yet; SceneItemMono imports the namespace.
    /// </summary>
    public static class TutorialDefine
    {
    }
}
