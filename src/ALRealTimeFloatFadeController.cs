/*
 * Moves a float from a start value to a target value over a fixed span of real time, in two
 * phases. The first phase begins at a given speed with constant acceleration. The second phase
 * uses another constant acceleration that reaches the target with zero speed. Each constructor and
 * resetVariables stores the inputs, stamps a start time and solves both accelerations so that
 * value and speed match where the phases meet. The curValue, curFadeSpeed and isDone getters work
 * the state out from elapsed time on every read, so nothing needs updating per frame.
 */
using UnityEngine;

public class ALRealTimeFloatFadeController
{
    private float _m_fBinValue;			//缓动值
    private float _m_fTargetValue;		//目标值
    /// <summary>
    /// Seconds on the Time.realtimeSinceStartup clock, so timeScale does not slow the fade; every
    /// getter measures elapsed time from here.
    /// </summary>
    private float _m_fStartTimeTag;	  //开始时间标记

    /// <summary>
    /// In the case with no first phase, this is overwritten with 2*(target-start)/totalTime and the
    /// given speed is ignored.
    /// </summary>
    private float _m_fSrcSpeed;	      //初始速度
    private float _m_fTotalTime;		//消耗总时长
    private float _m_fFirstAccTime;	//第一段变速运动的加速时间

    private float _m_fFirstAccSpeed;	//第一段变速运动的加速度
    /// <summary>
    /// Used as target + 0.5*a*remaining^2, so a negative value means the target is approached from
    /// below.
    /// </summary>
    private float _m_fSecAccSpeed;	  //第二段变速运动的加速度

    /**
     * _startNum 表示起始值
     * _targetNum 表示目标值
     * _variableInfo 表示常量信息（初始速度，加速消耗总时长，初始加速时间）
     * */
    public ALRealTimeFloatFadeController(float _startNum, float _targetNum, ALFloatFadeTimeInfo _variableInfo)
    {
        _m_fBinValue = _startNum;
        _m_fTargetValue = _targetNum;
        _m_fStartTimeTag = Time.realtimeSinceStartup;

        _m_fSrcSpeed = _variableInfo.srcSpeed;
        _m_fTotalTime = _variableInfo.totalTime;
        _m_fFirstAccTime = _variableInfo.firstAccSpeedTime;

        // Signed distance to cover; its sign sets the direction of the fade.
        float disChange = _m_fTargetValue - _m_fBinValue;
        // Length of the second phase; below 0.0001, including a first-phase time at or past the
        // total, the fade runs as one phase.
        float secTime = _m_fTotalTime - _m_fFirstAccTime;
        if (0.0001f > secTime)       //表示变速时间为0
        {
            _m_fSecAccSpeed = 0f;
            // Solves start + v0*T + 0.5*a*T^2 = target, so the value lands on the target at T but
            // its speed there need not be zero; distance 10, speed 2 and T 4 give a = 0.25 and a
            // final speed of 3.
            _m_fFirstAccSpeed = 2 * (disChange - _m_fSrcSpeed * _m_fTotalTime) / (_m_fTotalTime * _m_fTotalTime);
            return;
        }
        // With no first phase the fade is a single deceleration to zero speed.
        if (0.0001f > _m_fFirstAccTime)      //匀减速运动
        {
            _m_fFirstAccSpeed = 0f;
            // Chosen so that target + 0.5*a*T^2 equals the start value; distance 10 with T 2 gives
            // a = -5 and, on the next line, a start speed of 10.
            _m_fSecAccSpeed = -(2 * disChange) / (_m_fTotalTime * _m_fTotalTime);
            _m_fSrcSpeed = -_m_fSecAccSpeed * _m_fTotalTime;
            return;
        }
        // Comes from matching value and speed at the phase boundary: a2 = (v0*T1 - 2D)/(T*s);
        // start 0, target 10, v0 4, T 4 and T1 2 give a2 = -1.5.
        _m_fSecAccSpeed = (_m_fSrcSpeed * _m_fFirstAccTime - 2 * disChange) / (_m_fTotalTime * secTime);
        // Speed continuity v0 + a1*T1 = -a2*s; in that example a1 = -0.5, and both phases give
        // value 7 and speed 3 at t = 2.
        _m_fFirstAccSpeed = -(_m_fSecAccSpeed * secTime + _m_fSrcSpeed) / _m_fFirstAccTime;
    }
    /**
     * _startNum 表示起始值
     * _targetNum 表示目标值
     * _srcSpeed 表示初始速度
     * _totalTime 表示总耗时
     * _firstAccSpeedTime 表示加速时间
     * */
    public ALRealTimeFloatFadeController(float _startNum, float _targetNum, float _srcSpeed, float _totalTime, float _firstAccSpeedTime)
    {
        // Same solving as the constructor above, with the three timing values passed directly.
        _m_fBinValue = _startNum;
        _m_fTargetValue = _targetNum;
        _m_fStartTimeTag = Time.realtimeSinceStartup;

        _m_fSrcSpeed = _srcSpeed;
        _m_fTotalTime = _totalTime;
        _m_fFirstAccTime = _firstAccSpeedTime;

        float disChange = _m_fTargetValue - _m_fBinValue;
        float secTime = _m_fTotalTime - _m_fFirstAccTime;
        if (0.0001f > secTime)       //表示变速时间为0
        {
            _m_fSecAccSpeed = 0f;
            _m_fFirstAccSpeed = 2 * (disChange - _m_fSrcSpeed * _m_fTotalTime) / (_m_fTotalTime * _m_fTotalTime);
            return;
        }
        if (0.0001f > _m_fFirstAccTime)      //匀减速运动
        {
            _m_fFirstAccSpeed = 0f;
            _m_fSecAccSpeed = -(2 * disChange) / (_m_fTotalTime * _m_fTotalTime);
            _m_fSrcSpeed = -_m_fSecAccSpeed * _m_fTotalTime;
            return;
        }
        _m_fSecAccSpeed = (_m_fSrcSpeed * _m_fFirstAccTime - 2 * disChange) / (_m_fTotalTime * secTime);
        _m_fFirstAccSpeed = -(_m_fSecAccSpeed * secTime + _m_fSrcSpeed) / _m_fFirstAccTime;
    }

    /**
     * 自定义计时起始时间
     * _startNum 表示起始值
     * _targetNum 表示目标值
     * _variableInfo 表示常量信息（初始速度，加速消耗总时长，初始加速时间）
     * _startTime 表示开始计时起始时间
     * */
    public ALRealTimeFloatFadeController(float _startNum, float _targetNum, ALFloatFadeTimeInfo _variableInfo, float _startTime)
    {
        _m_fBinValue = _startNum;
        _m_fTargetValue = _targetNum;
        // The supplied start time must be on the realtimeSinceStartup clock for the getters'
        // elapsed time to make sense.
        _m_fStartTimeTag = _startTime;

        _m_fSrcSpeed = _variableInfo.srcSpeed;
        _m_fTotalTime = _variableInfo.totalTime;
        _m_fFirstAccTime = _variableInfo.firstAccSpeedTime;

        float disChange = _m_fTargetValue - _m_fBinValue;
        float secTime = _m_fTotalTime - _m_fFirstAccTime;
        if (0.0001f > secTime)       //表示变速时间为0
        {
            _m_fSecAccSpeed = 0f;
            _m_fFirstAccSpeed = 2 * (disChange - _m_fSrcSpeed * _m_fTotalTime) / (_m_fTotalTime * _m_fTotalTime);
            return;
        }
        if (0.0001f > _m_fFirstAccTime)      //匀减速运动
        {
            _m_fFirstAccSpeed = 0f;
            _m_fSecAccSpeed = -(2 * disChange) / (_m_fTotalTime * _m_fTotalTime);
            _m_fSrcSpeed = -_m_fSecAccSpeed * _m_fTotalTime;
            return;
        }
        _m_fSecAccSpeed = (_m_fSrcSpeed * _m_fFirstAccTime - 2 * disChange) / (_m_fTotalTime * secTime);
        _m_fFirstAccSpeed = -(_m_fSecAccSpeed * secTime + _m_fSrcSpeed) / _m_fFirstAccTime;
    }

    /**
     * 自定义计时起始时间
     * _startNum 表示起始值
     * _targetNum 表示目标值
     * _srcSpeed 表示初始速度
     * _totalTime 表示总耗时
     * _firstAccSpeedTime 表示加速时间
     * _startTime 表示开始计时起始时间
     * */
    public ALRealTimeFloatFadeController(float _startNum, float _targetNum, float _srcSpeed, float _totalTime, float _firstAccSpeedTime, float _startTime)
    {
        _m_fBinValue = _startNum;
        _m_fTargetValue = _targetNum;
        // Same as the constructor above it, but takes the timing values directly.
        _m_fStartTimeTag = _startTime;

        _m_fSrcSpeed = _srcSpeed;
        _m_fTotalTime = _totalTime;
        _m_fFirstAccTime = _firstAccSpeedTime;

        float disChange = _m_fTargetValue - _m_fBinValue;
        float secTime = _m_fTotalTime - _m_fFirstAccTime;
        if (0.0001f > secTime)       //表示变速时间为0
        {
            _m_fSecAccSpeed = 0f;
            _m_fFirstAccSpeed = 2 * (disChange - _m_fSrcSpeed * _m_fTotalTime) / (_m_fTotalTime * _m_fTotalTime);
            return;
        }
        if (0.0001f > _m_fFirstAccTime)      //匀减速运动
        {
            _m_fFirstAccSpeed = 0f;
            _m_fSecAccSpeed = -(2 * disChange) / (_m_fTotalTime * _m_fTotalTime);
            _m_fSrcSpeed = -_m_fSecAccSpeed * _m_fTotalTime;
            return;
        }
        _m_fSecAccSpeed = (_m_fSrcSpeed * _m_fFirstAccTime - 2 * disChange) / (_m_fTotalTime * secTime);
        _m_fFirstAccSpeed = -(_m_fSecAccSpeed * secTime + _m_fSrcSpeed) / _m_fFirstAccTime;
    }

    public float targetValue
    {
        get { return _m_fTargetValue; }
    }

    public bool isDone
    {
        get
        {
            // Same end test as curValue, so once this is true curValue returns the exact target
            // and curFadeSpeed returns 0.
            if (Time.realtimeSinceStartup - _m_fStartTimeTag >= _m_fTotalTime)       //结束状态
            {
                return true;
            }

            return false;
        }
    }

    public void resetVariables(float _startNum, float _targetNum, float _srcSpeed, float _totalTime, float _firstAccSpeedTime)
    {
        // Restarts the fade in place with a fresh time stamp, recomputing the accelerations
        // exactly as the constructors do.
        _m_fBinValue = _startNum;
        _m_fTargetValue = _targetNum;
        _m_fStartTimeTag = Time.realtimeSinceStartup;

        _m_fSrcSpeed = _srcSpeed;
        _m_fTotalTime = _totalTime;
        _m_fFirstAccTime = _firstAccSpeedTime;

        float disChange = _m_fTargetValue - _m_fBinValue;
        float secTime = _m_fTotalTime - _m_fFirstAccTime;
        if (0.0001f > secTime)       //表示变速时间为0
        {
            _m_fSecAccSpeed = 0f;
            _m_fFirstAccSpeed = 2 * (disChange - _m_fSrcSpeed * _m_fTotalTime) / (_m_fTotalTime * _m_fTotalTime);
            return;
        }
        if (0.0001f > _m_fFirstAccTime)      //匀减速运动
        {
            _m_fFirstAccSpeed = 0f;
            _m_fSecAccSpeed = -(2 * disChange) / (_m_fTotalTime * _m_fTotalTime);
            _m_fSrcSpeed = -_m_fSecAccSpeed * _m_fTotalTime;
            return;
        }
        _m_fSecAccSpeed = (_m_fSrcSpeed * _m_fFirstAccTime - 2 * disChange) / (_m_fTotalTime * secTime);
        _m_fFirstAccSpeed = -(_m_fSecAccSpeed * secTime + _m_fSrcSpeed) / _m_fFirstAccTime;
    }

    public float curValue
    {
        get
        {
            float curTime = Time.realtimeSinceStartup - _m_fStartTimeTag;
            // Past the end the exact target is returned, which avoids float drift from the
            // formulas.
            if (curTime >= _m_fTotalTime)       //结束状态
            {
                return _m_fTargetValue;
            }

            if (curTime < _m_fFirstAccTime)     //加速过程
            {
                // Offset from the start value; v0*t + 0.5*a1*t^2 written in factored form.
                float addDis = (_m_fSrcSpeed + 0.5f * _m_fFirstAccSpeed * curTime) * curTime;
                return (_m_fBinValue + addDis);
            }

            // Uses remaining time rather than elapsed time, so the offset from the target shrinks
            // to zero at the end.
            float secTime = _m_fTotalTime - curTime;
            float subDis = 0.5f * _m_fSecAccSpeed * secTime * secTime;
            return (_m_fTargetValue + subDis);
        }
    }

    public float curFadeSpeed
    {
        get
        {
            float curTime = Time.realtimeSinceStartup - _m_fStartTimeTag;
            if (curTime >= _m_fTotalTime)       //结束状态
            {
                // Returns 0 after the end even in the single-phase case, where the formula's end
                // speed would not be zero.
                return 0;
            }

            if (curTime < _m_fFirstAccTime)     //加速过程
            {
                float accSpeed = _m_fFirstAccSpeed * curTime;
                return (_m_fSrcSpeed + accSpeed);
            }

            float secTime = _m_fTotalTime - curTime;
            // Derivative of the second-phase value with respect to elapsed time; it falls linearly
            // to 0 as the remaining time runs out.
            return -(_m_fSecAccSpeed * secTime);
        }
    }
}
