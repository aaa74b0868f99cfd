/*
 * Resizes a layout group's RectTransform to the group's preferred width or height along one axis
 * when deal runs as a task; the grid and the axis are fixed by the constructor.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace GarvaFen
{
    // 刷新Grid布局控件的任务
    public class ALUGUIWndContainerRefreshGridMonoTask : _IALBaseMonoTask
    {
        // 刷新的Grid对象
        private LayoutGroup _m_lgGrid;
        // 刷新的方向
        private GridLayoutGroup.Axis _m_eAxis;

        // 构造函数
        public ALUGUIWndContainerRefreshGridMonoTask( LayoutGroup _grid, GridLayoutGroup.Axis _axis )
        {
            _m_lgGrid = _grid;
            _m_eAxis = _axis;
        }

        // 开始任务
        public void deal( )
        {
            // Unity's overloaded equality makes a destroyed grid compare equal to null, so the
            // task then does nothing.
            if( null == _m_lgGrid || null == _m_lgGrid.gameObject )
            {
                return;
            }

            var rectTransform = _m_lgGrid.GetComponent<RectTransform>( );
            if( null == rectTransform )
            {
                return;
            }

            // Only the chosen axis is resized, keeping the current anchors; a preferred size of 0
            // or less leaves the rect as it is.
            if( GridLayoutGroup.Axis.Horizontal == _m_eAxis && 0 < _m_lgGrid.preferredWidth )
            {
                rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, _m_lgGrid.preferredWidth );
            }
            else if( GridLayoutGroup.Axis.Vertical == _m_eAxis && 0 < _m_lgGrid.preferredHeight )
            {
                rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, _m_lgGrid.preferredHeight );
            }
        }
    }

}//namespace GarvaFen
