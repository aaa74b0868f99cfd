// 渐变控制的常量信息（初始速度，消耗总时长，初始加速时间）
[System.Serializable]
public class ALFloatFadeTimeInfo
{
    public float srcSpeed;
    public float totalTime;
    public float firstAccSpeedTime;

    /// <summary>
    /// Copies the three values as given, without any range checks; the class is Serializable with
    /// public fields, so Unity can serialize them.
    /// </summary>
    public ALFloatFadeTimeInfo(float _srcSpeed, float _totalTime, float _firstAccSpeedTime)
    {
        srcSpeed = _srcSpeed;
        totalTime = _totalTime;
        firstAccSpeedTime = _firstAccSpeedTime;
    }
}
