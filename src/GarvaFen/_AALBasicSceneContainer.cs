/*
 * Keeps the children of a top-level scene: one shown main scene, scenes and windows that stay
 * loaded until quit, and at most one scene that is quit at the next switch. showMainScene calls
 * _onSwitchScene, hides all children through _hideAll, enters or reuses the target, and on its
 * init delegate records it as current and shows it before the done delegate and _onSwitchSceneDone
 * run. Children report completion through the delegates they are given, and _onQuitScene releases
 * every tracked child before the subclass's _dealQuitScene.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarvaFen
{
    // 主场景容器的基类
    public abstract class _AALBasicSceneContainer : _AALBasicScene
    {
        // 显示中的主场景
        private _AALBasicSubContainerScene _m_usCurShowScene = null;
        // 加载出来的的子场景，显示和隐藏需要手动控制
        private HashSet<_AALBasicSubContainerScene> _m_hsLoadedAddScene = new HashSet<_AALBasicSubContainerScene>();
        // 加载出来的窗口
        private HashSet<_AALBasicLoadUIWndBasicClass> _m_hsLoadedAddWnd = new HashSet<_AALBasicLoadUIWndBasicClass>();
        // 加载出来的需要在下次切换场景时自动隐藏的子场景，只存在一个，只要一加载新的子场景就回收它
        private _AALBasicSubContainerScene _m_usDiscardOnSwitchScene = null;


        // 销毁
        protected abstract void _dealQuitScene( );

        // 构造函数
        public _AALBasicSceneContainer( int _sceneTypeId ) : base( _sceneTypeId )
        {
        }

        // 销毁
        protected sealed override void _onQuitScene( )
        {
            // Loaded scenes get only quitScene; windows below get discard.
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

            // The discard-on-switch scene lives in its own field, so it is hidden and quit
            // separately.
            if( null != _m_usDiscardOnSwitchScene )
            {
                _m_usDiscardOnSwitchScene.hideScene( );
                _m_usDiscardOnSwitchScene.quitScene( );
            }
            _m_usDiscardOnSwitchScene = null;
            _m_usCurShowScene = null;


            // _dealQuitScene is the subclass hook and runs once all children are released and the
            // fields reset.
            _dealQuitScene( );
        }


        // 切换场景
        public void showMainScene( _AALBasicSubContainerScene _scene, System.Action _doneDelegate = null )
        {
            // A null target completes at once through the done delegate.
            if( null == _scene )
            {
                if( null != _doneDelegate )
                {
                    _doneDelegate( );
                }
                return;
            }

            // _hideAll does not clear _m_usCurShowScene here, so until the new target's init
            // delegate replaces it, it still names the previous scene and a repeated request for
            // that scene returns at this check.
            if( _m_usCurShowScene == _scene )
            {
                if( null != _doneDelegate )
                {
                    _doneDelegate( );
                }
                return;
            }

            _onSwitchScene( _scene );
            _hideAll( ( ) =>
            {
                _loadAndShowScene( _scene, ( ) =>
                {
                    // Recorded only once the target has finished entering, just before showScene.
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
        public void showAddScene( _AALBasicSubContainerScene _scene, System.Action _showDelegate = null )
        {
            if( null == _scene )
            {
                if( null != _showDelegate )
                {
                    _showDelegate( );
                }
                return;
            }

            // The scene is entered at most once while it stays in the loaded set; repeats only
            // queue another showScene through the init delegate.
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

            // Windows load once; each call shows through a new load-done delegate.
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

            // A pending discard-on-switch scene is quit before the new target enters, so only one
            // is held.
            if( null != _m_usDiscardOnSwitchScene )
            {
                _m_usDiscardOnSwitchScene.hideScene( );
                _m_usDiscardOnSwitchScene.quitScene( );

                _m_usDiscardOnSwitchScene = null;
            }

            // A target marked needDiscardOnSwitch is kept out of the loaded set; it is released by
            // the next switch, _hideAll or quit.
            if( _scene.needDiscardOnSwitch )
            {
                _m_usDiscardOnSwitchScene = _scene;

                _m_usDiscardOnSwitchScene.enterScene( );
                _m_usDiscardOnSwitchScene.regInitDelegate( _enterDelegate );
            }
            else
            {
                // Existing targets get only the delegate; new ones join the loaded set, so later
                // _hideAll calls also hide them in the counted loop.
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
            // A null window returns without calling the delegate, unlike the public show methods,
            // which call it.
            if( null == _wnd )
            {
                return;
            }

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
            // The current scene is hidden without a completion delegate, so the step counter does
            // not wait for it.
            if( null != _m_usCurShowScene )
            {
                _m_usCurShowScene.hideScene( );

                _m_usCurShowScene.onSwitchHideScene( );
            }

            if( null != _m_usDiscardOnSwitchScene )
            {
                _m_usDiscardOnSwitchScene.hideScene( );
                _m_usDiscardOnSwitchScene.quitScene( );

                _m_usDiscardOnSwitchScene = null;
            }

            // One loaded scene and no windows give a total of 2: the scene's hide callback and the
            // final addDoneStepCount after the loops, which keeps the count below the total while
            // hides are still being started.
            if( 0 < _m_hsLoadedAddScene.Count || 0 < _m_hsLoadedAddWnd.Count )
            {
                var stepCounter = new ALStepCounter( );
                stepCounter.chgTotalStepCount( _m_hsLoadedAddScene.Count + _m_hsLoadedAddWnd.Count + 1 );
                stepCounter.regAllDoneDelegate( _delegate );

                foreach( _AALBasicSubContainerScene subScene in _m_hsLoadedAddScene )
                {
                    if( null == subScene )
                    {
                        stepCounter.addDoneStepCount( );

                        continue;
                    }

                    subScene.hideScene( stepCounter.addDoneStepCount );
                }

                foreach( _AALBasicLoadUIWndBasicClass subWnd in _m_hsLoadedAddWnd )
                {
                    // A null entry adds its step at once so the count can still reach the total.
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
                // With nothing loaded the delegate runs synchronously, with no counter.
                if( null != _delegate )
                {
                    _delegate( );
                }
            }
        }



        // 切换显示场景之前需要处理的东西
        protected abstract void _onSwitchScene( _AALBasicSubContainerScene _tarScene );
        // 切换显示场景结束之后需要处理的东西
        protected abstract void _onSwitchSceneDone( _AALBasicSubContainerScene _tarScene );

    }


}//namespace GarvaFen
