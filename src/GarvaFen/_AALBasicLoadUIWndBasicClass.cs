/*
 * Runs a window through load, show, hide and discard using three flags. The subclass starts
 * loading in _onLoad and reports completion through _dealLoadDone, which flips loading to loaded
 * and runs the callbacks queued by regLoadDoneDelegate. A window can be shown only once loaded,
 * and discard resets every flag so the window can be loaded again.
 */
using System;
using System.Collections.Generic;

namespace GarvaFen
{
    // 需要加载的窗口：load后由子类在加载完成时调用 _dealLoadDone
    public abstract class _AALBasicLoadUIWndBasicClass
    {
        private bool _m_bIsLoading;
        private bool _m_bIsLoaded;
        private bool _m_bIsShow;
        private List<Action> _m_lLoadDoneDelegateList = new List<Action>( );

        // 加载窗口，重复调用无效
        public void load( )
        {
            // Neither a pending nor a finished load is restarted.
            if( _m_bIsLoading || _m_bIsLoaded )
            {
                return;
            }
            _m_bIsLoading = true;

            _onLoad( );
        }

        // 注册加载完成回调，已加载时立即调用
        public void regLoadDoneDelegate( Action _delegate )
        {
            if( null == _delegate )
            {
                return;
            }

            if( _m_bIsLoaded )
            {
                _delegate( );
                return;
            }
            _m_lLoadDoneDelegateList.Add( _delegate );
        }

        // 显示窗口，已显示时也会调用回调
        public void showWnd( Action _delegate )
        {
            // Before loading finishes, this neither shows the window nor remembers the request,
            // yet the callback still runs.
            if( _m_bIsLoaded && !_m_bIsShow )
            {
                _m_bIsShow = true;
                _onShowWnd( );
            }

            if( null != _delegate )
            {
                _delegate( );
            }
        }

        // 隐藏窗口，已隐藏时也会调用回调
        public void hideWnd( Action _delegate )
        {
            if( _m_bIsShow )
            {
                _m_bIsShow = false;
                _onHideWnd( );
            }

            if( null != _delegate )
            {
                _delegate( );
            }
        }

        public void discard( )
        {
            // A window that was never loaded is left alone, and _onDiscard is not called.
            if( !_m_bIsLoading && !_m_bIsLoaded )
            {
                return;
            }
            _m_bIsLoading = false;
            _m_bIsLoaded = false;
            _m_bIsShow = false;
            _m_lLoadDoneDelegateList.Clear( );

            _onDiscard( );
        }

        // 子类在窗口加载完成时调用
        protected void _dealLoadDone( )
        {
            // Ignored when no load is pending, e.g. after discard, so a late completion cannot
            // mark the window loaded.
            if( !_m_bIsLoading )
            {
                return;
            }
            _m_bIsLoading = false;
            _m_bIsLoaded = true;

            // Runs from a copy; callbacks registered during the loop see the loaded flag and run
            // at once instead of being queued.
            List<Action> delegateList = new List<Action>( _m_lLoadDoneDelegateList );
            _m_lLoadDoneDelegateList.Clear( );
            for( int i = 0; i < delegateList.Count; i++ )
            {
                delegateList[i]( );
            }
        }

        protected abstract void _onLoad( );
        protected abstract void _onShowWnd( );
        protected abstract void _onHideWnd( );
        protected abstract void _onDiscard( );
    }
}
