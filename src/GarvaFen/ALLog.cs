/*
 * Thin static wrappers that pass framework log text to Unity's Debug.Log and Debug.LogError.
 */
using UnityEngine;

namespace GarvaFen
{
    public static class ALLog
    {
        public static void Sys( string _log )
        {
            Debug.Log( _log );
        }

        public static void Error( string _log )
        {
            Debug.LogError( _log );
        }
    }
}
