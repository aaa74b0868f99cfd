/*
 * Node object for a bare Transform: it exposes the Transform, ignores order-in-layer requests and
 * drops its reference on discard.
 */
using UnityEngine;

namespace GarvaFen
{
    public class ALUILayerNodeGameObj : _IALUILayerBasicNodeObj
    {
        private Transform _m_cgoTrans;
        
        public ALUILayerNodeGameObj(Transform _trans)
        {
            _m_cgoTrans = _trans;
        }

        public Transform transF => _m_cgoTrans;
        
        /// <summary>
        /// Nothing is applied, because a Transform has no sorting order.
        /// </summary>
        public void setOrderInLayer(int _sortingLayer, int _layer)
        {
            
        }

        public void discard()
        {
            _m_cgoTrans = null;
        }
    }
}
