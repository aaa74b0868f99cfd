/*
 * Lets a layer node set a Renderer's sortingOrder from _layer, ignoring _sortingLayer. Once
 * discarded or destroyed, Unity's null check makes transF null and ordering a no-op.
 */
using UnityEngine;

namespace GarvaFen
{
    // Renderer层级对象
    public class ALUILayerNodeRenderObj : _IALUILayerBasicNodeObj
    {
        private Renderer _m_rRenderer;

        public ALUILayerNodeRenderObj( Renderer _renderer )
        {
            _m_rRenderer = _renderer;
        }

        public Transform transF
        {
            get { return null == _m_rRenderer ? null : _m_rRenderer.transform; }
        }

        // 排序层保持Renderer上设置的层
        public void setOrderInLayer( int _sortingLayer, int _layer )
        {
            if( null == _m_rRenderer )
            {
                return;
            }
            _m_rRenderer.sortingOrder = _layer;
        }

        public void discard( )
        {
            _m_rRenderer = null;
        }
    }
}
