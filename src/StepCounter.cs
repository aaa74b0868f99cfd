using System;

/// <summary>
/// Counts done steps against a total and calls the registered delegate once, synchronously, as
/// soon as a delegate is registered and done reaches the total.
/// </summary>
public class StepCounter
{
    private int m_TotalStepCount;
    private int m_DoneStepCount;
    private Action m_AllDoneDelegate;
    private bool m_IsDone;

    public void chgTotalStepCount(int _totalStepCount)
    {
        m_TotalStepCount = _totalStepCount;
        _checkDone();
    }

    public void regAllDoneDelegate(Action _delegate)
    {
        m_AllDoneDelegate += _delegate;
        _checkDone();
    }

    public void addDoneStepCount()
    {
        m_DoneStepCount++;
        _checkDone();
    }

    private void _checkDone()
    {
        if (m_IsDone || m_AllDoneDelegate == null || m_DoneStepCount < m_TotalStepCount)
            return;
        m_IsDone = true;
        Action allDone = m_AllDoneDelegate;
        m_AllDoneDelegate = null;
        allDone();
    }
}
