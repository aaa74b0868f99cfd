/*
 * Implemented by a caller to give the expected time of each tagged task and to receive timeout,
 * timeout-done and error reports with elapsed milliseconds.
 */
using System;

namespace GarvaFen
{
    // 进程任务的监控者，由调用方提供
    public interface _IALProcessMonitor
    {
        // 该标记的任务预计耗时（毫秒）
        long monitorTimeMS( string _processTag );

        void onTimeout( long _costTimeMS, string _processTag, string _taskIdx );
        void onTimeoutDone( long _costTimeMS, string _processTag, string _taskIdx );
        void onErr( long _costTimeMS, string _processTag, string _taskIdx, Exception _ex );
    }
}
