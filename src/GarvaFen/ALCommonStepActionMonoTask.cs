/*
 * Wraps an action and its done and fail callbacks in a pooled task that ALMonoTaskMgr schedules.
 * Each static add method takes a task from the ALCommonStepActionTaskCache singleton, fills it
 * with _setAction, and passes it to the manager method of the same name, with a delay in some
 * overloads. When deal runs, it calls the action and then the done callback. If either throws,
 * deal logs the exception, calls the fail callback, and calls done afterwards only when the
 * fail-do-done flag is set. deal then clears the delegates and returns the task to the cache.
 */
namespace GarvaFen
{
	//通过CommonStepAction添加的任务，会自动缓存
	public class ALCommonStepActionMonoTask : _IALBaseMonoTask, _IALCommonTaskMonitorInterface
	{
		/// <summary>
		/// Both the reset hook and the discard hook clear an item through _reset, so a task back in
		/// the pool holds none of its delegates.
		/// </summary>
		public class ALCommonStepActionTaskCache : _AALUnsafeThreadCacheController<ALCommonStepActionMonoTask, ALCommonStepActionMonoTask>
		{
			//单例相关
			private static ALCommonStepActionTaskCache _g_instance = new ALCommonStepActionTaskCache();
			public static ALCommonStepActionTaskCache instance
			{
				get
				{
					// The static initializer already sets the field, so this only rebuilds the
					// cache if the field has been set to null.
					if (null == _g_instance)
						_g_instance = new ALCommonStepActionTaskCache();
					return _g_instance;
				}
			}
			public ALCommonStepActionTaskCache() : base(32, 128)
			{
				init(new ALCommonStepActionMonoTask());
			}

			//重写
			protected override ALCommonStepActionMonoTask _createItem(ALCommonStepActionMonoTask _template)
			{
				// The template is not copied: each new item is a blank task whose delegates come
				// later from _setAction.
				return new ALCommonStepActionMonoTask();
			}
			protected override string _warningTxt
			{
				get { return "ALCommonStepActionTaskCache"; }
			}
			protected override void _discardItem(ALCommonStepActionMonoTask _item)
			{
				_item._reset();
			}
			protected override void _onInit(ALCommonStepActionMonoTask _template)
			{
			}
			protected override void _resetItem(ALCommonStepActionMonoTask _item)
			{
				_item._reset();
			}
		}


		private System.Action _m_dAction;
		private System.Action _m_dDoneAction;
		private System.Action _m_dFailAction;
		private bool _m_bIsFailDoDone;
		/// <summary>
		/// Every add method goes through here, so a task is fully loaded before the manager
		/// receives it. A null _failDelegate means a failure is only logged.
		/// </summary>
		protected internal static ALCommonStepActionMonoTask _createTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			var task = ALCommonStepActionTaskCache.instance.popItem();
			task._setAction(_action, _doneDelegate, _failDelegate, _isFailDoDone);

			return task;
		}


		//接口， start
		public static void addMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			ALMonoTaskMgr.instance.addMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone));
		}
		/// <summary>
		/// Same as the overload above, but _delayTime is forwarded to the manager, which decides
		/// what the delay means.
		/// </summary>
		public static void addMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false, float _delayTime = 0f)
		{
			ALMonoTaskMgr.instance.addMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone), _delayTime);
		}

		public static void addLaterMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			ALMonoTaskMgr.instance.addLaterMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone));
		}
		public static void addLaterMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false, float _delayTime = 0f)
		{
			ALMonoTaskMgr.instance.addLaterMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone), _delayTime);
		}

		public static void addFixedMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			ALMonoTaskMgr.instance.addFixedMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone));
		}
		public static void addFixedMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false, float _delayTime = 0f)
		{
			ALMonoTaskMgr.instance.addFixedMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone), _delayTime);
		}
		
		public static void addScaleTimeDelayMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false, float _delayTime = 0f)
		{
			ALMonoTaskMgr.instance.addScaleTimeDelayMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone), _delayTime);
		}
		public static void addScaleTimeDelayLaterMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false, float _delayTime = 0f)
		{
			ALMonoTaskMgr.instance.addScaleTimeDelayLaterMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone), _delayTime);
		}
		public static void addScaleTimeDelayFixedMonoTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false, float _delayTime = 0f)
		{
			ALMonoTaskMgr.instance.addScaleTimeDelayFixedMonoTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone), _delayTime);
		}

		/// <summary>
		/// The next-frame and next-fixed-update variants take no delay argument.
		/// </summary>
		public static void addNextFrameTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			ALMonoTaskMgr.instance.addNextFrameTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone));
		}
		public static void addNextFrameLaterTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			ALMonoTaskMgr.instance.addNextFrameLaterTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone));
		}
		public static void addNextFixedUpdateTask(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			ALMonoTaskMgr.instance.addNextFixedUpdateTask(_createTask(_action, _doneDelegate, _failDelegate, _isFailDoDone));
		}
		//接口， end

		protected ALCommonStepActionMonoTask()
		{
			// The constructor is protected, so instances come from the cache's _createItem.
			_m_dAction = null;
			_m_dDoneAction = null;
			_m_dFailAction = null;
			_m_bIsFailDoDone = false;
		}

		/// <summary>
		/// All four fields are overwritten, so a reused task carries only the delegates of its
		/// current request.
		/// </summary>
		protected void _setAction(System.Action _action, System.Action _doneDelegate, System.Action _failDelegate = null, bool _isFailDoDone = false)
		{
			_m_dAction = _action;
			_m_dDoneAction = _doneDelegate;
			_m_dFailAction = _failDelegate;
			_m_bIsFailDoDone = _isFailDoDone;
		}

		public void deal()
		{
			try
			{
				// A null action is skipped, and done still runs.
				if (null != _m_dAction)
				{
					_m_dAction();
				}
				if (null != _m_dDoneAction)
				{
					// Cleared before it runs, so a done callback that throws is not run again below.
					System.Action doneAction = _m_dDoneAction;
					_m_dDoneAction = null;
					doneAction();
				}
			}
			catch (System.Exception e)
			{
				// This is reached when either the action or the done callback throws. If the
				// action threw, the done delegate is still stored and can run below.
				UnityEngine.Debug.LogError(e.ToString());
				if (null != _m_dFailAction)
				{
					_m_dFailAction();
				}
				// With _m_bIsFailDoDone set, done still runs after a failure of the action. If the
				// done callback was what threw, it is not called again.
				if (_m_bIsFailDoDone)
				{
					if (null != _m_dDoneAction)
						_m_dDoneAction();
				}
				else
					ALLog.Sys("One Process Fail!");
			}
			finally
			{
				// The delegates are cleared whether the run succeeded or failed, so a pooled task
				// keeps no references to its callers' delegates.
				_m_dAction = null;
				_m_dDoneAction = null;
				_m_dFailAction = null;
				_m_bIsFailDoDone = false;
			}

			// After this the instance belongs to the cache again and can be handed to another
			// request, so callers must not keep using it.
			ALCommonStepActionTaskCache.instance.pushBackCacheItem(this);
		}

		protected void _reset()
		{
			_m_dAction = null;
			_m_dDoneAction = null;
			_m_dFailAction = null;
			_m_bIsFailDoDone = false;
		}

		/// <summary>
		/// Like _reset, this clears the delegates, but unlike deal it does not return the task to
		/// the cache.
		/// </summary>
		public void discard()
		{
			_m_dAction = null;
			_m_dDoneAction = null;
			_m_dFailAction = null;
			_m_bIsFailDoDone = false;
		}

		public override string ToString()
		{
			// Once deal or a reset has cleared the action, the fixed null text is returned.
			if (null != _m_dAction)
				return "ALCommonStepActionMonoTask:" + ALCommon.ToReadableString(_m_dAction);
			return "ALCommonStepActionMonoTask:null";
		}
	}
}//namespace GarvaFen
