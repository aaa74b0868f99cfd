namespace Utility
{
    public static class Path
    {
        /// <summary>
        /// The path with '/' for every '\' (Resources paths), or null for null.
        /// </summary>
        public static string GetRegularPath(string path)
        {
            return path?.Replace('\\', '/');
        }
    }
}
