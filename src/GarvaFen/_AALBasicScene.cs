/*
 * Tracks whether a scene has been entered and whether its initialisation has finished. The
 * subclass starts work in _onEnterScene and reports completion through _dealInitDone, which runs
 * and clears the callbacks queued by regInitDelegate. quitScene resets both flags, drops pending
 * callbacks and calls _onQuitScene, after which the scene can be entered again.
 */
using System;
using System.Collections.Generic;

namespace GarvaFen
{
    // 场景的基类：进入后由子类在加载完成时调用 _dealInitDone
    public abstract class _AALBasicScene
    {
        private int _m_iSceneTypeId;
        private bool _m_bIsEntered;
        private bool _m_bIsInitDone;
        private List<Action> _m_lInitDelegateList = new List<Action>( );

        public _AALBasicScene( int _sceneTypeId )
        {
            _m_iSceneTypeId = _sceneTypeId;
        }

        public int sceneTypeId
        {
            get { return _m_iSceneTypeId; }
        }

        // 进入场景，重复调用无效
        public void enterScene( )
        {
            if( _m_bIsEntered )
            {
                return;
            }
            _m_bIsEntered = true;
            _m_bIsInitDone = false;

            _onEnterScene( );
        }

        // 注册初始化完成回调，已完成时立即调用
        public void regInitDelegate( Action _delegate )
        {
            if( null == _delegate )
            {
                return;
            }

            if( _m_bIsInitDone )
            {
                _delegate( );
                return;
            }
            _m_lInitDelegateList.Add( _delegate );
        }

        // 退出场景
        public void quitScene( )
        {
            if( !_m_bIsEntered )
            {
                return;
            }
            _m_bIsEntered = false;
            _m_bIsInitDone = false;
            // Callbacks still waiting are dropped without running.
            _m_lInitDelegateList.Clear( );

            _onQuitScene( );
        }

        // 子类在场景初始化完成时调用
        protected void _dealInitDone( )
        {
            // Ignored before entering, after quitting and when already done, so queued callbacks
            // run at most once per entry.
            if( !_m_bIsEntered || _m_bIsInitDone )
            {
                return;
            }
            _m_bIsInitDone = true;

            // Runs from a copy; callbacks registered during the loop run at once, because the done
            // flag is already set.
            List<Action> delegateList = new List<Action>( _m_lInitDelegateList );
            _m_lInitDelegateList.Clear( );
            for( int i = 0; i < delegateList.Count; i++ )
            {
                delegateList[i]( );
            }
        }

        protected abstract void _onEnterScene( );
        protected abstract void _onQuitScene( );
    }
}
