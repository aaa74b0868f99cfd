using System;

namespace GarvaFen
{
    // 步骤计数器：完成数达到总数时同步调用一次完成回调
    public class ALStepCounter
    {
        private int _m_iTotalStepCount;
        private int _m_iDoneStepCount;
        private bool _m_bIsDone;
        private Action _m_dAllDoneDelegate;

        public void chgTotalStepCount( int _totalStepCount )
        {
            _m_iTotalStepCount = _totalStepCount;
            _checkDone( );
        }

        public void regAllDoneDelegate( Action _delegate )
        {
            _m_dAllDoneDelegate += _delegate;
            _checkDone( );
        }

        public void addDoneStepCount( )
        {
            _m_iDoneStepCount++;
            _checkDone( );
        }

        private void _checkDone( )
        {
            if( _m_bIsDone || null == _m_dAllDoneDelegate || _m_iDoneStepCount < _m_iTotalStepCount )
            {
                return;
            }
            _m_bIsDone = true;

            Action doneDelegate = _m_dAllDoneDelegate;
            _m_dAllDoneDelegate = null;
            doneDelegate( );
        }
    }
}
