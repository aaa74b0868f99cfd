/*
 * Deactivates a GameObject only when it is non-null and active itself, skipping needless SetActive
 * calls.
 */
using UnityEngine;

namespace GarvaFen
{
    public static class ALUGUICommon
    {
        public static void setGameObjDisable( GameObject _go )
        {
            if( null != _go && _go.activeSelf )
            {
                _go.SetActive( false );
            }
        }
    }
}
