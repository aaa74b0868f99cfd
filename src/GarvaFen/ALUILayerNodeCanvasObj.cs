/*
 * Lets a layer node drive a Canvas: the order arrives as _layer and becomes sortingOrder, while
 * _sortingLayer is ignored. Once discarded or destroyed, Unity's null check makes transF null and
 * ordering a no-op.
 */
using UnityEngine;

namespace GarvaFen
{
    // Canvas层级对象：使用独立的排序值
    public class ALUILayerNodeCanvasObj : _IALUILayerBasicNodeObj
    {
        private Canvas _m_cCanvas;

        public ALUILayerNodeCanvasObj( Canvas _canvas )
        {
            _m_cCanvas = _canvas;
        }

        public Transform transF
        {
            get { return null == _m_cCanvas ? null : _m_cCanvas.transform; }
        }

        // 排序层保持Canvas上设置的层
        public void setOrderInLayer( int _sortingLayer, int _layer )
        {
            if( null == _m_cCanvas )
            {
                return;
            }
            // Needed for the order to apply to a nested canvas.
            _m_cCanvas.overrideSorting = true;
            _m_cCanvas.sortingOrder = _layer;
        }

        public void discard( )
        {
            _m_cCanvas = null;
        }
    }
}
