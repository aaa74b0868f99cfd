/*
 * Keeps the children of a sub-container scene: one shown main scene, extra scenes and windows that
 * stay loaded until quit, and at most one scene that is quit at the next switch. showMainScene
 * calls _onSwitchScene, hides every child through _hideAll, enters or reuses the target, and from
 * the target's init delegate records it as current and shows it before the done delegate and
 * _onSwitchSceneDone run. Children report completion through the delegates handed to
 * regInitDelegate, regLoadDoneDelegate and hideScene, and _onQuitScene releases every tracked
 * child and resets the fields before _doQuitScene.
 */
using System;
using System.Collections.Generic;


namespace GarvaFen
{
    // 场景容器的基类
    public abstract class _AALBasicAddContainerScene : _AALBasicSubContainerScene
    {
        // 显示中的主场景
        private _AALBasicSubContainerScene _m_usCurShowScene = null;
        // 加载出来的的非主场景，显示和隐藏需要手动控制
        private HashSet<_AALBasicSubContainerScene> _m_hsLoadedAddScene = new HashSet<_AALBasicSubContainerScene>();
        // 加载出来的窗口
        private HashSet<_AALBasicLoadUIWndBasicClass> _m_hsLoadedAddWnd = new HashSet<_AALBasicLoadUIWndBasicClass>();
        // 加载出来的需要在下次切换场景时自动隐藏的子场景，只存在一个，只要一加载新的子场景就回收它
        private _AALBasicSubContainerScene _m_usDiscardOnSwitchScene = null;


        // 构造函数
        public _AALBasicAddContainerScene( int _sceneTypeId ) : base( _sceneTypeId )
        {
        }

        // 销毁
        protected sealed override void _onQuitScene( )
        {
            // Loaded scenes are only quit here, not hidden first, unlike the discard-on-switch
            // scene below.
            foreach( _AALBasicSubContainerScene subScene in _m_hsLoadedAddScene )
            {
                if( null != subScene )
                {
                    subScene.quitScene( );
                }
            }
            _m_hsLoadedAddScene.Clear( );

            foreach( _AALBasicLoadUIWndBasicClass subWnd in _m_hsLoadedAddWnd )
            {
                if( null != subWnd )
                {
                    subWnd.discard( );
                }
            }
            _m_hsLoadedAddWnd.Clear( );

            // The discard-on-switch scene is tracked in its own field, so it needs its own hide
            // and quit.
            if( null != _m_usDiscardOnSwitchScene )
            {
                _m_usDiscardOnSwitchScene.hideScene( );
                _m_usDiscardOnSwitchScene.quitScene( );
            }
            _m_usDiscardOnSwitchScene = null;
            _m_usCurShowScene = null;


            // Subclass cleanup runs last, after all children are released and the fields reset.
            _doQuitScene( );
        }


        // 切换场景
        public void showMainScene( _AALBasicSubContainerScene _scene, System.Action _doneDelegate = null )
        {
            // A null target still calls the done delegate, so a caller chaining on it is not left
            // waiting.
            if( null == _scene )
            {
                if( null != _doneDelegate )
                {
                    _doneDelegate( );
                }
                return;
            }

            // Asking for the scene already shown skips hide and load and calls back at once.
            if( _m_usCurShowScene == _scene )
            {
                if( null != _doneDelegate )
                {
                    _doneDelegate( );
                }
                return;
            }

            // _onSwitchScene runs before anything is hidden, while the old scene is still current.
            _onSwitchScene( _scene );
            _hideAll( ( ) =>
            {
                _loadAndShowScene( _scene, ( ) =>
                {
                    // The current scene is recorded only after the target's init is done. Until
                    // then no scene counts as shown, so the same-scene check above matches none.
                    _m_usCurShowScene = _scene;
                    _scene.showScene( ( ) =>
                    {
                        if( null != _doneDelegate )
                        {
                            _doneDelegate( );
                        }

                        _onSwitchSceneDone( _scene );
                    } );
                } );
            } );
        }
        // 显示子场景
        public void showAddScene( _AALBasicSubContainerScene _scene, System.Action _showDelegate )
        {
            if( null == _scene )
            {
                if( null != _showDelegate )
                {
                    _showDelegate( );
                }
                return;
            }

            // The scene is entered only if it is not already in the loaded set; either way
            // showScene runs from its init delegate, so a repeated call just shows it again.
            _loadAndShowAddScene( _scene, ( ) =>
            {
                _scene.showScene( _showDelegate );
            } );
        }
        // 显示窗口
        public void showAddWnd( _AALBasicLoadUIWndBasicClass _wnd, System.Action _showDelegate )
        {
            if( null == _wnd )
            {
                if( null != _showDelegate )
                {
                    _showDelegate( );
                }
                return;
            }

            // Windows follow the same pattern: loaded once, then shown from the load-done
            // delegate.
            _loadAndShowAddWnd( _wnd, ( ) =>
            {
                _wnd.showWnd( _showDelegate );
            } );
        }



        // 加载场景并显示
        protected void _loadAndShowScene( _AALBasicSubContainerScene _scene, System.Action _enterDelegate )
        {
            if( null == _scene )
            {
                return;
            }

            // Any earlier discard-on-switch scene is released before the new target is entered, so
            // at most one is held.
            if( null != _m_usDiscardOnSwitchScene )
            {
                _m_usDiscardOnSwitchScene.hideScene( );
                _m_usDiscardOnSwitchScene.quitScene( );

                _m_usDiscardOnSwitchScene = null;
            }

            // A discard-on-switch target is held only in its own field and not added to the loaded
            // set, so later _hideAll and quit calls release it through that field.
            if( _scene.needDiscardOnSwitch )
            {
                _m_usDiscardOnSwitchScene = _scene;

                _m_usDiscardOnSwitchScene.enterScene( );
                _m_usDiscardOnSwitchScene.regInitDelegate( _enterDelegate );
            }
            else
            {
                // A target already loaded is not entered again; the continuation is only
                // registered on it.
                if( true == _m_hsLoadedAddScene.Contains( _scene ) )
                {
                    _scene.regInitDelegate( _enterDelegate );
                }
                else
                {
                    // Other targets join the loaded set, so later _hideAll calls hide them through
                    // the counted loop together with the added scenes.
                    _m_hsLoadedAddScene.Add( _scene );

                    _scene.enterScene( );
                    _scene.regInitDelegate( _enterDelegate );
                }
            }
        }
        // 加载场景并显示
        protected void _loadAndShowAddScene( _AALBasicSubContainerScene _scene, System.Action _enterDelegate )
        {
            if( null == _scene )
            {
                return;
            }

            if( true == _m_hsLoadedAddScene.Contains( _scene ) )
            {
                _scene.regInitDelegate( _enterDelegate );
            }
            else
            {
                _m_hsLoadedAddScene.Add( _scene );

                _scene.enterScene( );
                _scene.regInitDelegate( _enterDelegate );
            }
        }
        // 加载场景并显示
        protected void _loadAndShowAddWnd( _AALBasicLoadUIWndBasicClass _wnd, System.Action _loadDelegate )
        {
            if( null == _wnd )
            {
                return;
            }

            // The window set stops a second load of the same window; a repeated call only adds
            // another load-done delegate.
            if( true == _m_hsLoadedAddWnd.Contains( _wnd ) )
            {
                _wnd.regLoadDoneDelegate( _loadDelegate );
            }
            else
            {
                _m_hsLoadedAddWnd.Add( _wnd );

                _wnd.load( );
                _wnd.regLoadDoneDelegate( _loadDelegate );
            }
        }


        // 隐藏所有的子场景和子窗口
        protected void _hideAll( System.Action _delegate )
        {
            if( null != _m_usCurShowScene )
            {
                // The shown main scene is hidden without waiting, so its completion is not part of
                // the count. Once hidden it no longer counts as shown.
                _m_usCurShowScene.hideScene( );

                _m_usCurShowScene.onSwitchHideScene( );
                _m_usCurShowScene = null;
            }

            if( null != _m_usDiscardOnSwitchScene )
            {
                _m_usDiscardOnSwitchScene.hideScene( );
                _m_usDiscardOnSwitchScene.quitScene( );

                _m_usDiscardOnSwitchScene = null;
            }

            // The total is the count of loaded scenes and windows plus one, e.g. two scenes and
            // one window give 4: three hide callbacks plus the addDoneStepCount after the loops,
            // which keeps hides that complete at once from reaching the total before every hide
            // has been started.
            if( 0 < _m_hsLoadedAddScene.Count || 0 < _m_hsLoadedAddWnd.Count )
            {
                var stepCounter = new ALStepCounter( );
                stepCounter.chgTotalStepCount( _m_hsLoadedAddScene.Count + _m_hsLoadedAddWnd.Count + 1 );
                stepCounter.regAllDoneDelegate( _delegate );

                foreach( _AALBasicSubContainerScene subScene in _m_hsLoadedAddScene )
                {
                    // A null entry still adds its step so the count can match the total set above.
                    if( null == subScene )
                    {
                        stepCounter.addDoneStepCount( );

                        continue;
                    }

                    subScene.hideScene( stepCounter.addDoneStepCount );
                }

                foreach( _AALBasicLoadUIWndBasicClass subWnd in _m_hsLoadedAddWnd )
                {
                    if( null == subWnd )
                    {
                        stepCounter.addDoneStepCount( );

                        continue;
                    }

                    subWnd.hideWnd( stepCounter.addDoneStepCount );
                }

                stepCounter.addDoneStepCount( );
            }
            else
            {
                // With nothing loaded the delegate runs at once, with no counter.
                if( null != _delegate )
                {
                    _delegate( );
                }
            }
        }


        // 隐藏自己
        public override void hideScene( Action _delegate )
        {
            // 先关闭我自己的图层
            _hideAll( ( ) =>
            {
                // _delegate reaches _dealHideScene only after the step counter in _hideAll
                // completes, so children are hidden before this scene.
                _dealHideScene( _delegate );
            } );
        }



        // 切换显示场景之前需要处理的东西
        protected abstract void _onSwitchScene( _AALBasicSubContainerScene _tarScene );
        // 切换显示场景结束之后需要处理的东西
        protected abstract void _onSwitchSceneDone( _AALBasicSubContainerScene _tarScene );

    }


}
