/*
 * Adds a shown flag to the scene life cycle: showScene and _dealHideScene call _onShowScene or
 * _onHideScene only when the flag changes, and run the optional callback either way.
 * hideScene(Action) is virtual, so a subclass can wrap the shared _dealHideScene.
 */
using System;

namespace GarvaFen
{
    // 可放入场景容器的子场景
    public abstract class _AALBasicSubContainerScene : _AALBasicScene
    {
        private bool _m_bIsShow;

        public _AALBasicSubContainerScene( int _sceneTypeId ) : base( _sceneTypeId )
        {
        }

        // 是否在下次切换场景时自动隐藏并退出
        public virtual bool needDiscardOnSwitch
        {
            get { return false; }
        }

        // 显示场景，已显示时也会调用回调
        public void showScene( Action _delegate )
        {
            if( !_m_bIsShow )
            {
                _m_bIsShow = true;
                _onShowScene( );
            }

            if( null != _delegate )
            {
                _delegate( );
            }
        }

        public void hideScene( )
        {
            hideScene( null );
        }

        public virtual void hideScene( Action _delegate )
        {
            _dealHideScene( _delegate );
        }

        // 作为主场景被切换掉时调用
        public void onSwitchHideScene( )
        {
            // Only forwards to the hook; the shown flag is not changed here.
            _onSwitchHideScene( );
        }

        // 隐藏场景，已隐藏时也会调用回调
        protected void _dealHideScene( Action _delegate )
        {
            if( _m_bIsShow )
            {
                _m_bIsShow = false;
                _onHideScene( );
            }

            if( null != _delegate )
            {
                _delegate( );
            }
        }

        protected override void _onQuitScene( )
        {
            // Clears the flag without calling _onHideScene, so a scene entered again starts hidden
            // and its next showScene calls _onShowScene.
            _m_bIsShow = false;
            _doQuitScene( );
        }

        protected abstract void _onShowScene( );
        protected abstract void _onHideScene( );
        protected virtual void _onSwitchHideScene( )
        {
        }
        protected abstract void _doQuitScene( );
    }
}
