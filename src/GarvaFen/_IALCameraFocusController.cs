/*
 * Describes a camera focus source: current point, move speed, target point, moving flag and
 * priority, plus a checkUpdate returning this interface type.
 */
using UnityEngine;

namespace GarvaFen {
    public interface _IALCameraFocusController {
        _IALCameraFocusController checkUpdate();
        
        Vector3 focusPoint { get; }
        Vector3 focusPointMoveSpeed { get; }
        
        Vector3 targetFocusPoint { get; }
        
        bool isMoving { get; }

        int priority { get; }
    }
}
