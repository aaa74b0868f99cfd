using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    /// <summary>
    /// Enum used as a parameter for the TrySelection method
    /// </summary>
    public enum HapticTypes
    {
        /// <summary>
        /// Order sets the underlying int; append new types rather than inserting.
        /// </summary>
        Selection, 
        Success, 
        Warning, 
        Failure,
        LightImpact,
        MediumImpact,
        HeavyImpact
    }
}
