/*
 * Moves the camera from a start position to a target over a fixed real-time duration. Each axis
 * gets its own ALRealTimeFloatFadeController, built from that axis's start, target and initial
 * speed plus the shared total time and initial acceleration time. The position, speed and target
 * properties each build a Vector3 from those three controllers. checkUpdate returns null while the
 * move lasts. Once the finish time passes, it returns a static-position controller at the target
 * for the caller to switch to.
 */
using UnityEngine;

namespace GarvaFen {
    // 未提供外力的插值移动控制器
    public class ALCameraPosControllerTransMove : _IALCameraPosController {
        private int                         _m_iMovePriority        = 0;
        /// <summary>
        /// Indices 0, 1 and 2 drive x, y and z; the constructor fills all three.
        /// </summary>
        private ALRealTimeFloatFadeController[]    _m_arrPosTransController = null;                                     // 位置移动渐变控制器
        /// <summary>
        /// The finish time is computed once, so checkUpdate needs a single comparison.
        /// </summary>
        private float                       _m_fTotalMoveDoneTime = 0;                                                  // 时间优化，避免大量对比运算
        
        /***构造函数***/
        public ALCameraPosControllerTransMove(int _priority, Vector3 _startMovePos, Vector3 _targetPos, 
            Vector3 _srcMoveSpeed, float _moveTotalTime, float _firstAccSpeedTime) 
        {
            _m_iMovePriority = _priority;
            _m_arrPosTransController = new ALRealTimeFloatFadeController[3];
            _m_arrPosTransController[0] = new ALRealTimeFloatFadeController(_startMovePos.x, _targetPos.x, _srcMoveSpeed.x, _moveTotalTime, _firstAccSpeedTime);
            _m_arrPosTransController[1] = new ALRealTimeFloatFadeController(_startMovePos.y, _targetPos.y, _srcMoveSpeed.y, _moveTotalTime, _firstAccSpeedTime);
            _m_arrPosTransController[2] = new ALRealTimeFloatFadeController(_startMovePos.z, _targetPos.z, _srcMoveSpeed.z, _moveTotalTime, _firstAccSpeedTime);
            
            // For example, a move built at real time 10.0 with a total time of 2.5 finishes at
            // 12.5; realtimeSinceStartup is not affected by Time.timeScale.
            _m_fTotalMoveDoneTime = Time.realtimeSinceStartup + _moveTotalTime;
        }

        public _IALCameraPosController checkUpdate()
        {
            if( Time.realtimeSinceStartup >= _m_fTotalMoveDoneTime )  {
                // The replacement controller holds the target, not the last interpolated value, so
                // the camera ends exactly on the target.
                return new ALCameraPosControllerStaticPos(cameraTargetPos);
            }
            
            // Null means the caller keeps using this controller.
            return null;
        }

        public Vector3 cameraPos {
            get { return new Vector3(_m_arrPosTransController[0].curValue, _m_arrPosTransController[1].curValue, _m_arrPosTransController[2].curValue); }
        }
        public Vector3 cameraMoveSpeed {
            get { return new Vector3(_m_arrPosTransController[0].curFadeSpeed, _m_arrPosTransController[1].curFadeSpeed, _m_arrPosTransController[2].curFadeSpeed); }
        }
        public Vector3 cameraTargetPos {
            get { return new Vector3(_m_arrPosTransController[0].targetValue, _m_arrPosTransController[1].targetValue, _m_arrPosTransController[2].targetValue); }
        }
        public bool isMoving {
            // This stays true because the controller is replaced by a static one once the time is
            // up.
            get { return true; }
        }
        public int priority {
            get { return _m_iMovePriority; }
        }
    }
}
