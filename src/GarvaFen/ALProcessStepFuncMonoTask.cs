/*
 * Runs one step of a multi-step process as a mono task. deal calls the supplied bool-returning
 * function once, reports any overrun to an optional monitor, and then picks callbacks. A true
 * result fires the done callback. A false result or an exception fires the fail callback, and also
 * the done callback only when the fail-does-done flag is set. The monitor must be given through
 * setMonoTaskMonitor before deal, and deal clears every reference at the end, so a repeated deal
 * runs no callbacks.
 */
using System;


namespace GarvaFen {
	public class ALProcessStepFuncMonoTask : _AALProcessBasicMonoTask {
		private Func<bool> _m_dAction;
		private Action _m_dDoneAction;
		private Action _m_dFailAction;
		private bool _m_bIsFailDoDone;

		private string _m_sProcessTag;
		private int _m_iProcessTaskIdx;

		private long _m_lProcessStartTimeMS;

		private _IALProcessMonitor _m_mTimeoutMonitor;

		public ALProcessStepFuncMonoTask(Func<bool> _process, 
			string _processTag, int _processTaskIdx,
			Action _doneDelegate, Action _failDelegate = null, 
			bool _isFailDoDone = false) {
            _m_dAction = _process;
            _m_dDoneAction = _doneDelegate;
            _m_dFailAction = _failDelegate;
            _m_bIsFailDoDone = _isFailDoDone;

            _m_sProcessTag = _processTag;
            _m_iProcessTaskIdx = _processTaskIdx;

            _m_lProcessStartTimeMS = 0;

            _m_mTimeoutMonitor = null;
        }

        public override void setMonoTaskMonitor(_IALProcessMonitor _monitor) {
            _m_mTimeoutMonitor = _monitor;
        }

        public override void deal() {
            _m_lProcessStartTimeMS = ALCommon.getNowTimeMill ();
			
			long nExpectTime = 0;
			if (_m_mTimeoutMonitor != null) {
                // The monitor's expected duration for this tag is capped at 100000 ms; with no
                // monitor it stays 0.
                nExpectTime = _m_mTimeoutMonitor.monitorTimeMS(_m_sProcessTag);
				if (nExpectTime > 100000) {
                    nExpectTime = 100000;
                }
			}

            try {
                bool jobResult = true;
                if (_m_dAction != null) {
                    jobResult = _m_dAction();
                }
				// This is measured after the function returns, so it reports an overrun rather
				// than interrupting one. It fires only past 500 ms beyond the expected time: with
				// 2000 expected, 2600 elapsed reports and 2400 does not. Callback time is not
				// counted.
				if (ALCommon.getNowTimeMill() - _m_lProcessStartTimeMS - nExpectTime > 500 
					&& _m_mTimeoutMonitor != null) {
                    _m_mTimeoutMonitor.onTimeout(ALCommon.getNowTimeMill() - _m_lProcessStartTimeMS, _m_sProcessTag, _m_iProcessTaskIdx.ToString());
                    _m_mTimeoutMonitor.onTimeoutDone(ALCommon.getNowTimeMill() - _m_lProcessStartTimeMS, _m_sProcessTag, _m_iProcessTaskIdx.ToString());
                }

                if(jobResult) {
                    if (_m_dDoneAction != null) {
                        _m_dDoneAction ();
                    }
                }
                else {
                    if (_m_dFailAction != null) {
                        _m_dFailAction ();
                    }
                    // With the flag set, a failed step still calls the done callback, after the
                    // fail callback.
                    if (_m_bIsFailDoDone) {
                        if (_m_dDoneAction != null) {
                            _m_dDoneAction();
                        }
                    }
                    else {
                        ALLog.Sys("One Multi Process Fail!");
                    }
                }
            }
            catch (System.Exception ex) {
                if (_m_mTimeoutMonitor != null) {
                    _m_mTimeoutMonitor.onErr(ALCommon.getNowTimeMill() - _m_lProcessStartTimeMS,
                        _m_sProcessTag, _m_iProcessTaskIdx.ToString(),
                        ex);
                }
                else {
                    ALLog.Sys(string.Format("Multi Process Func {0} Fail! Task Index: [{1}]",
                        _m_sProcessTag,
                        _m_iProcessTaskIdx));
                    UnityEngine.Debug.LogError(ex.ToString());
                }

                if (_m_dFailAction != null) {
                    _m_dFailAction();
                }

                if (_m_bIsFailDoDone) {
                    if (_m_dDoneAction != null) {
                        _m_dDoneAction();
                    }
                }
            }
            finally {
                // Runs on every exit, including when a callback in the catch throws.
                discard();
            }
        }

        public void discard() {
            _m_dAction = null;
            _m_dDoneAction = null;
            _m_dFailAction = null;
            _m_bIsFailDoDone = false;

            _m_mTimeoutMonitor = null;
        }

        /// <summary>
        /// Names the wrapped function's reflected type and method, or null once discard has run.
        /// </summary>
        public override string ToString() {
            if (_m_dAction != null) {
                return "ALProcessStepProcessMonoTask:" + _m_dAction.Method.ReflectedType.FullName + "." + _m_dAction.Method.Name;
            }
            else {
                return "ALProcessStepProcessMonoTask:null";
            }
        }
	}
}
