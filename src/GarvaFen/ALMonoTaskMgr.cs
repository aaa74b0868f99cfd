/*
 * Queues work for Unity's main loop in three lists, one each for Update, LateUpdate and
 * FixedUpdate. The add methods stamp each task with a wait kind and a due tick or due time under
 * one shared lock. Each deal method, called from the matching MonoBehaviour callback, moves the
 * ready tasks out under that lock and runs them after releasing it, logging any exception so the
 * others still run. Update and LateUpdate count ticks with Time.frameCount; the fixed list uses
 * its own counter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarvaFen
{
    // Mono任务管理器：由持有它的MonoBehaviour(_AALMonoMain)在Update/LateUpdate/FixedUpdate中驱动
    // 任意线程均可添加任务
    public class ALMonoTaskMgr
    {
        // 任务就绪的条件
        private enum EALMonoTaskWait
        {
            NONE,
            /// <summary>
            /// Ready once the list's current tick is greater than the tick stored when the task was
            /// added.
            /// </summary>
            NEXT_TICK,
            /// <summary>
            /// Compared with Time.realtimeSinceStartup, so Time.timeScale does not affect it.
            /// </summary>
            REAL_TIME,
            /// <summary>
            /// Compared with Time.time, so a slowed or zero timeScale delays it.
            /// </summary>
            SCALE_TIME,
        }

        /// <summary>
        /// One queued task; tick is read only for NEXT_TICK, and time only for the two delay kinds.
        /// </summary>
        private struct ALMonoTaskInfo
        {
            public _IALBaseMonoTask task;
            public EALMonoTaskWait waitType;
            public int tick;
            public float time;
        }

        private static ALMonoTaskMgr _g_instance = new ALMonoTaskMgr( );
        public static ALMonoTaskMgr instance
        {
            get
            {
                if( null == _g_instance )
                {
                    _g_instance = new ALMonoTaskMgr( );
                }
                return _g_instance;
            }
        }

        private object _m_oLock = new object( );
        /// <summary>
        /// Tasks stay in add order and ready ones are pulled out in place, so tasks that become
        /// ready together run in that order.
        /// </summary>
        private List<ALMonoTaskInfo> _m_lMonoTaskList = new List<ALMonoTaskInfo>( );
        private List<ALMonoTaskInfo> _m_lLaterMonoTaskList = new List<ALMonoTaskInfo>( );
        private List<ALMonoTaskInfo> _m_lFixedMonoTaskList = new List<ALMonoTaskInfo>( );
        // FixedUpdate的次数，作为下一次FixedUpdate任务的判断依据
        private int _m_iFixedTick = 0;

        protected ALMonoTaskMgr( )
        {
        }

        public void addMonoTask( _IALBaseMonoTask _task )
        {
            _addTask( _m_lMonoTaskList, _task, EALMonoTaskWait.NONE, 0 );
        }
        /// <summary>
        /// A delay of zero or less makes the task ready at the next deal call of its list.
        /// </summary>
        public void addMonoTask( _IALBaseMonoTask _task, float _delayTime )
        {
            _addTask( _m_lMonoTaskList, _task, EALMonoTaskWait.REAL_TIME, _delayTime );
        }
        public void addLaterMonoTask( _IALBaseMonoTask _task )
        {
            _addTask( _m_lLaterMonoTaskList, _task, EALMonoTaskWait.NONE, 0 );
        }
        public void addLaterMonoTask( _IALBaseMonoTask _task, float _delayTime )
        {
            _addTask( _m_lLaterMonoTaskList, _task, EALMonoTaskWait.REAL_TIME, _delayTime );
        }
        public void addFixedMonoTask( _IALBaseMonoTask _task )
        {
            _addTask( _m_lFixedMonoTaskList, _task, EALMonoTaskWait.NONE, 0 );
        }
        public void addFixedMonoTask( _IALBaseMonoTask _task, float _delayTime )
        {
            _addTask( _m_lFixedMonoTaskList, _task, EALMonoTaskWait.REAL_TIME, _delayTime );
        }

        /// <summary>
        /// Works like the delay overloads above, but the delay is in Time.time seconds.
        /// </summary>
        public void addScaleTimeDelayMonoTask( _IALBaseMonoTask _task, float _delayTime )
        {
            _addTask( _m_lMonoTaskList, _task, EALMonoTaskWait.SCALE_TIME, _delayTime );
        }
        public void addScaleTimeDelayLaterMonoTask( _IALBaseMonoTask _task, float _delayTime )
        {
            _addTask( _m_lLaterMonoTaskList, _task, EALMonoTaskWait.SCALE_TIME, _delayTime );
        }
        public void addScaleTimeDelayFixedMonoTask( _IALBaseMonoTask _task, float _delayTime )
        {
            _addTask( _m_lFixedMonoTaskList, _task, EALMonoTaskWait.SCALE_TIME, _delayTime );
        }

        /// <summary>
        /// Never runs in the tick it was added in; for Update, that means the following frame at
        /// the earliest.
        /// </summary>
        public void addNextFrameTask( _IALBaseMonoTask _task )
        {
            _addTask( _m_lMonoTaskList, _task, EALMonoTaskWait.NEXT_TICK, 0 );
        }
        public void addNextFrameLaterTask( _IALBaseMonoTask _task )
        {
            _addTask( _m_lLaterMonoTaskList, _task, EALMonoTaskWait.NEXT_TICK, 0 );
        }
        public void addNextFixedUpdateTask( _IALBaseMonoTask _task )
        {
            _addTask( _m_lFixedMonoTaskList, _task, EALMonoTaskWait.NEXT_TICK, 0 );
        }

        // 由Update调用
        public void dealMonoTask( )
        {
            _dealTask( _m_lMonoTaskList, Time.frameCount );
        }
        // 由LateUpdate调用
        public void dealLaterMonoTask( )
        {
            _dealTask( _m_lLaterMonoTaskList, Time.frameCount );
        }
        // 由FixedUpdate调用
        public void dealFixedMonoTask( )
        {
            int tick;
            lock( _m_oLock )
            {
                // Counted before dealing: a task added after FixedUpdate call 7 stores 7, and call
                // 8 sees 7 < 8 and runs it.
                tick = ++_m_iFixedTick;
            }
            _dealTask( _m_lFixedMonoTaskList, tick );
        }

        private void _addTask( List<ALMonoTaskInfo> _list, _IALBaseMonoTask _task, EALMonoTaskWait _waitType, float _delayTime )
        {
            if( null == _task )
            {
                return;
            }

            ALMonoTaskInfo info = new ALMonoTaskInfo( );
            info.task = _task;
            info.waitType = _waitType;
            if( EALMonoTaskWait.REAL_TIME == _waitType )
            {
                // Stored as an absolute due time: e.g. added at 10.0 with delay 2.5, it is due
                // once the clock reaches 12.5.
                info.time = Time.realtimeSinceStartup + _delayTime;
            }
            else if( EALMonoTaskWait.SCALE_TIME == _waitType )
            {
                info.time = Time.time + _delayTime;
            }

            lock( _m_oLock )
            {
                // next-frame tasks run at the first tick after the current one
                info.tick = _list == _m_lFixedMonoTaskList ? _m_iFixedTick : Time.frameCount;
                // The tick is read and the entry added under the dealing lock, so a scan never
                // sees the list change mid-pass.
                _list.Add( info );
            }
        }

        private void _dealTask( List<ALMonoTaskInfo> _list, int _curTick )
        {
            // Ready tasks are gathered first and run after the lock is released; any tasks they
            // add stay in the list until the next call.
            List<_IALBaseMonoTask> readyList = new List<_IALBaseMonoTask>( );
            // Each clock is read once, so every entry in this pass is judged against the same
            // moment.
            float realTime = Time.realtimeSinceStartup;
            float scaleTime = Time.time;
            lock( _m_oLock )
            {
                for( int i = 0; i < _list.Count; )
                {
                    ALMonoTaskInfo info = _list[i];
                    bool isReady = EALMonoTaskWait.NONE == info.waitType
                        || ( EALMonoTaskWait.NEXT_TICK == info.waitType && info.tick < _curTick )
                        || ( EALMonoTaskWait.REAL_TIME == info.waitType && info.time <= realTime )
                        || ( EALMonoTaskWait.SCALE_TIME == info.waitType && info.time <= scaleTime );
                    if( isReady )
                    {
                        readyList.Add( info.task );
                        // No increment after RemoveAt: the next entry has shifted into slot i.
                        _list.RemoveAt( i );
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            for( int i = 0; i < readyList.Count; i++ )
            {
                try
                {
                    // Each task has its own try, so a throwing task is logged and the rest of
                    // readyList still runs.
                    readyList[i].deal( );
                }
                catch( System.Exception ex )
                {
                    ALLog.Error( readyList[i] + " deal fail: " + ex );
                }
            }
        }
    }
}
