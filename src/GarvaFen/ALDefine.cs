/*
 * Declares shared framework definitions with no behavior of their own. It holds a frame-count
 * constant, a params-array message delegate, and enums for UI layers, message kinds, log levels,
 * queue-manager, disconnect and client states, list layout, op buttons and camera move stages. It
 * also holds interfaces that other code implements for reference ids, asset bundle paths and
 * versions, async tasks, camera extras and UI windows.
 */
using UnityEngine;
using System.Collections.Generic;


namespace GarvaFen
{
    #region const

    public static class ALConst
    {
        public const int CLICK_INTERVAL_FRAME = 3;
    }


    #endregion

    #region action
    /// <summary>
    /// params lets senders pass any number of arguments, so a handler can receive an empty array
    /// and must check Length before indexing.
    /// </summary>
    public delegate void MsgRecAction(params object[] _objs);

	#endregion

	#region enum
	/// <summary>
	/// 游戏框架各层
	/// </summary>
	public enum EALUIWndLayer
	{
		/// <summary>
		/// Members take implicit values by position, NONE 0 through TOP 11, so inserting or
		/// reordering one shifts every later value.
		/// </summary>
		NONE,
		GAME_WORLD_UI_NOOP,
		GAME_WORLD_UI,
		BACKGROUND,
		NORMAL_NOOP,
		NORMAL,
		ADDITION_NOOP,
		ADDITION,
		NOTICE_NOOP,
		NOTICE,
		TOP_NOOP,
		TOP,
	}

	public enum ALMsgType
	{
		NONE,
		UI_CLICK,
	}

	/// <summary>
	/// 日志类型
	/// </summary>	
	public enum ALLogLevel
	{
		/// <summary>
		/// Values step by 10 in rising severity, so levels compare numerically: WARNING (40) &gt;=
		/// DEBUG (20) holds, and new levels can sit between existing ones.
		/// </summary>
		VERBOSE = 10,
		DEBUG = 20,
		SYS_OUT = 30, 
		WARNING = 40,
		ERROR = 50,
		CRUSH	= 60
	}

	/// <summary>
	/// 队列管理器状态
	/// </summary>
	public enum EALQueueMgrState
	{
		NONE,
		IDLE,
		DEALING,
		DEALING_CACHE,
	}

#endregion

#region enum Net

	/// <summary>
	/// The disconnect reason.
	/// 断开连接的原因
	/// </summary>
	public enum DisconnectReason
	{
		NONE,
		DATA_EMPTY,
		READING_ERROR,
		READING_VERIFY_ERROR,
		DISCONNECTED, //客户端或服务器主动断开
		INIT_FAIL,
	}

	/// <summary>
	/// 本地客户端状态
	/// </summary>
	public enum ClientStat
	{
		NONE,
		INIT,//初始化
		CONNECTED,
		LOGIN,
		DISCONNECTED,//客户端或服务器主动断开
	}
#endregion

	public enum ALGUIListLayoutStyle
	{
		HORIZONTAL,
		VERTICAL,
	}

	public enum EALGUIOpButtonType
	{
		NONE,
		OP_BTN,
		ASSIST_BTN,
	}

	public enum EALCameraTimingTransMoveState
	{
		DEFAULT,
		FIRST_MOVE,
		STAY,
		RESET,
		DONE,
	}

#region interface

	/// <summary>
	/// 通知调用此接口的对象在_refObjRemoveTimes次queue强制排出（而不是调用处理）时需要调用dealQueueRemove接口.
	/// 通知调用此接口的对象在_refObjRemoveTimes次IALQueueMgr析构时需要调用dealQueueRemove接口.
	/// </summary>	
	public interface _IALBasicRefObj
	{
		long _refId { get; }
	}

	/// <summary>
	/// ALFramework的asset bundle包路径定制器的接口.
	/// </summary>
	public interface _IALAssetBundleLoadPathProvider
	{

		string roolURL { get; }
		/// <summary>根据具体的assetPath获取包路径, 调用此方法会区分Android和非Android平台的路径改造.</summary>	
		string getAssetPath(string _assetPath);

		/// <summary>根据具体的assetPath获取AndroidAsset包路径， 调用此方法是Android平台专用改造AssetPath的方法.</summary>	
		string getAndroidAssetPath(string _assetPath);
	}

	/// <summary>
	/// 资源初始化版本处理.
	/// </summary>
	public interface _IALAssetBundleVersionInitFunc
	{
		/// <summary>
		/// Two outcomes of version init: a success path that receives a version number and a list,
		/// and a failure path with no arguments.
		/// </summary>
		void initVersionSetList(long _versionNum, List<ALAssetBundleVersionInfo> _versionInfoList);
		void initVersionFail();
	}

	/// <summary>
	/// 异步任务接口
	/// </summary>
	public interface _IALBaseMonoTask
	{
		void deal();
	}

	public interface _IALCameraExtraController
	{

		bool enable
		{
			get;
		}

		Vector3 getExtraPosition();
		Vector3 getExtraFocusPosition();
		Vector3 getExtraOriginPosition();
		Vector3 getExtraOriginFocusPosition();
	}

#endregion 

	public interface _IALBasicUIWndInterface
	{
		GameObject getGameObj();
		void showWnd();
		void hideWnd();
		void resetWnd();
		void discard();
	}

	public interface _IALBasicRefreshUIWndInterface
	{
		int showOpSerialize
		{
			get;
		}

		void frameRefresh();
	}

}

/// <summary>
/// 资源加载回收接口
/// </summary>
public interface _IALObjResObjInterface
{
	/// <summary>
	/// 必须实现该方法来销毁对象.
	/// </summary>
	void discard();
}
