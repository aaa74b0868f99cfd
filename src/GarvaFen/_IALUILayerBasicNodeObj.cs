using UnityEngine;

namespace GarvaFen {
    /// <summary>
    /// 最基础的ui对象
    /// 注意: 此类不负责物件创建问题, 创建时需要自行组织transform.parent
    /// 
    /// When obj is setParent into dynamicParentNode(_IALUILayerDynamicParentNode),
    /// you should setParent it to its dynamicLayerNode.
    /// such as normalDynamicLayerNode, effectDynamicLayerNode, lobbyExpDynamicLayerNode, battleDynamicLayer
    /// </summary>
    public interface _IALUILayerBasicNodeObj {
        /// <summary>
        /// The node does not create or parent itself; the creator sets transF's parent, using the
        /// dynamic layer node when under a dynamic parent.
        /// </summary>
        Transform transF { get; }

        /// <summary>
        /// Takes a sorting layer and an order within it, in that argument order.
        /// </summary>
        void setOrderInLayer(int _sortingLayer, int _layer);

        void discard();
    }
}
