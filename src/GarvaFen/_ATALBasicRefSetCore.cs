/*
 * Loads a set of references of type T from an asset once. init asks _resCore to load _assetPath,
 * and _onAssetLoaded takes the object named _objName from the bundle and passes it to initData. If
 * the load fails or the object has the wrong type, the fail delegates run instead of the success
 * ones. The flag _m_bLoading queues the delegates of callers that arrive during the load, and
 * _m_bInit makes later callers be answered at once. Every completion path clears the delegates in
 * a finally block.
 */
using System;
using UnityEngine;


namespace GarvaFen
{
	public abstract class _ATALBasicRefSetCore<T> : _TALBasicRefCore<T>, _IALInitRefObj where T : _IALBasicRefObj {
        private bool    _m_bInit = false;
        private bool    _m_bLoading = false;
        
        // delegate
        private Action      _m_dDelegate = null;
        /// <summary>
        /// This delegate receives typeof(T) and this set, so one handler can serve many sets.
        /// </summary>
        private Action<System.Type, _IALInitRefObj>     _m_dFailDelegate = null;

        /***abstract func***/
        abstract protected _AALResourceCore    _resCore        { get; }
        abstract protected string              _assetPath      { get; }
        abstract protected string              _objName        { get; }

        protected _ATALBasicRefSetCore() {
            _m_bInit = false;
        }

        public bool isInit {
            get { return _m_bInit; }
        }
        public Action finalDelegate {
            get { return _m_dDelegate; }
        }

        public void init(Action _doneDelegate, Action<System.Type, _IALInitRefObj> _onFail) {
            // A call while the load is pending is answered with the first one, when that load ends.
            if( _m_bLoading ) {
                _m_dDelegate += _doneDelegate;
                _m_dFailDelegate += _onFail;
                return;
            }

            // 重复调用回调接口
            if( _m_bInit ) {
                if( null != _doneDelegate ) {
                    _doneDelegate();
                }
                
                _reset();
                return;
            }

            _m_dDelegate = _doneDelegate;
            _m_dFailDelegate = _onFail;
            // _m_bInit is set before the load starts, so a call during the load takes the
            // _m_bLoading branch above.
            _m_bInit = true;
            _m_bLoading = true;

            _resCore.loadAsset(_assetPath, _onAssetLoaded, null);
        }

        public void _onAssetLoaded(bool _isSuc, ALAssetBundleObj _assetObj) {
            // The flag is cleared before any delegate runs, so an init made from inside a delegate
            // takes the _m_bInit branch rather than queueing.
            _m_bLoading = false;
            if( !_isSuc ) {
                _dealFailCallback();
                return;
            }

            // The as cast gives null for a missing object or one of another type, and both cases
            // go to the fail path.
            _TALSOBasicRefSet<T>   refSet = _assetObj.load(_objName) as _TALSOBasicRefSet<T>;
            if (null == refSet)
            {
                _dealFailCallback();
                return;
            }

            initData(refSet);
            _dealSuccessCallback();
        }

        protected void _dealSuccessCallback() {
            // The finally block clears the delegates even if one of them throws.
            try {
                if( null != _m_dDelegate ) {
                    _m_dDelegate();
                }
            }
            finally {
                _reset();
            }
        }

        protected void _dealFailCallback() {
            // A failed load leaves the set uninitialised, so a later init loads again.
            _m_bInit = false;
            try
            {
                if( null != _m_dFailDelegate ) {
                    _m_dFailDelegate(typeof(T), this);
                }
            }
            finally
            {
                _reset();
            }
        }

        /// <summary>
        /// This runs the pending success delegates without loading any data and leaves both flags
        /// as they are.
        /// </summary>
        public void forceDone() {
            try
            {
                if (null != _m_dDelegate)
                {
                    _m_dDelegate();
                }
            }
            finally
            {
                _reset();
            }
        }
        
        /// <summary>
        /// Only the delegates are cleared; _m_bInit and _m_bLoading are kept.
        /// </summary>
        protected void _reset() {
            _m_dDelegate = null;
            _m_dFailDelegate = null;
        }
    }
}
