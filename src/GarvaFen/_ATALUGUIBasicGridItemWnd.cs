/*
 * Drives one grid element's Mono through its window life cycle and leaves each step's content to
 * subclass hooks. initWnd fires its hook once. show and hide toggle the GameObject around their
 * hooks, reset runs two hooks, and discard destroys the GameObject for good.
 */
using UnityEngine;

namespace GarvaFen
{
    // 网格元素的窗口逻辑
    public abstract class _ATALUGUIBasicGridItemWnd<T> : _IALBasicUIWndInterface where T : _TALUGUIMonoGridItem
    {
        private T _m_wWnd;
        private bool _m_bIsInitDone;

        protected _ATALUGUIBasicGridItemWnd( T _wnd )
        {
            _m_wWnd = _wnd;
        }

        public GameObject getGameObj( )
        {
            return null == _m_wWnd ? null : _m_wWnd.gameObject;
        }

        /// <summary>
        /// The flag is set before the hook runs, so a call made from inside _onWndInitDone, or any
        /// later call, does nothing.
        /// </summary>
        public void initWnd( )
        {
            if( _m_bIsInitDone )
            {
                return;
            }
            _m_bIsInitDone = true;

            _onWndInitDone( );
        }

        /// <summary>
        /// The object is activated before _onShowWnd runs, so the hook works on an active object.
        /// hideWnd uses the opposite order, with its hook running while the object is still active.
        /// </summary>
        public void showWnd( )
        {
            if( null != _m_wWnd )
            {
                _m_wWnd.gameObject.SetActive( true );
            }
            _onShowWnd( );
        }

        public void hideWnd( )
        {
            _onHideWnd( );
            if( null != _m_wWnd )
            {
                _m_wWnd.gameObject.SetActive( false );
            }
        }

        public void resetWnd( )
        {
            _resetGridItem( );
            _onReset( );
        }

        /// <summary>
        /// After this, getGameObj returns null and show or hide only run their hooks, because the
        /// Mono reference is cleared.
        /// </summary>
        public void discard( )
        {
            _onDiscard( );
            if( null != _m_wWnd )
            {
                Object.Destroy( _m_wWnd.gameObject );
            }
            _m_wWnd = null;
        }

        protected abstract void _onShowWnd( );
        protected abstract void _onHideWnd( );
        protected abstract void _onReset( );
        protected abstract void _resetGridItem( );
        protected abstract void _onDiscard( );
        protected abstract void _onWndInitDone( );
    }
}
