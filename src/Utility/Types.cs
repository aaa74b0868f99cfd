using System;

namespace Utility
{
    public static class Types
    {
        /// <summary>
        /// The custom helper when set; else a new instance of the type named, looked up in every
        /// loaded assembly; else null.
        /// </summary>
        public static T CreateHelperOnlyScript<T>(string helperTypeName, T customHelper) where T : class
        {
            if (customHelper != null)
            {
                return customHelper;
            }
            if (string.IsNullOrEmpty(helperTypeName))
            {
                return null;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type helperType = assembly.GetType(helperTypeName);
                if (helperType != null && typeof(T).IsAssignableFrom(helperType) && !helperType.IsAbstract)
                {
                    return (T)Activator.CreateInstance(helperType);
                }
            }
            return null;
        }
    }
}
