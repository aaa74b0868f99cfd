/*
 * Same shape as the focus controller but for camera position: current position, move speed,
 * target, moving flag and priority.
 */
using UnityEngine;

namespace GarvaFen {
    public interface _IALCameraPosController {
        _IALCameraPosController checkUpdate();
        
        Vector3 cameraPos { get; }
        Vector3 cameraMoveSpeed { get; }
        
        Vector3 cameraTargetPos { get; }
        
        bool isMoving { get; }
        
        int priority { get; }
    }
}
