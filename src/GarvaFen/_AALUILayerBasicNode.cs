/*
 * Keeps one sorting order per UI object in a tree. setOrderInLayer writes the order to the wrapped
 * object and pushes it down the subtree, so reordering a parent moves all its descendants. The
 * subclasses differ only in the increment ALUILayerMgr reads, and ALUILayerDynamicParentNode marks
 * itself as a dynamic parent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarvaFen
{
    // 层级节点的基类：排序值由ALUILayerMgr分配，子节点为父节点排序值加上各自的增量
    public abstract class _AALUILayerBasicNode
    {
        /// <summary>
        /// Null after discard; orders are then still stored and passed to children, but not
        /// applied.
        /// </summary>
        private _IALUILayerBasicNodeObj _m_oNodeObj;
        private int _m_iInstanceId;
        private int _m_iOrderInLayer;
        /// <summary>
        /// Kept so a later change of the parent's order can recompute this node's order.
        /// </summary>
        private int _m_iAdditionLayer;
        private _AALUILayerBasicNode _m_nParentNode;
        private List<_AALUILayerBasicNode> _m_lChildNodeList = new List<_AALUILayerBasicNode>( );

        protected _AALUILayerBasicNode( _IALUILayerBasicNodeObj _nodeObj )
        {
            _m_oNodeObj = _nodeObj;
            // 记录下来：节点对象的组件可能先于节点被销毁
            _m_iInstanceId = null == transF ? 0 : transF.GetInstanceID( );
        }

        public Transform transF
        {
            get { return null == _m_oNodeObj ? null : _m_oNodeObj.transF; }
        }
        // 与Mono的goInstanceId一致：节点对象transform的id
        public int instanceId
        {
            get { return _m_iInstanceId; }
        }

        public void setOrderInLayer( int _order )
        {
            _m_iOrderInLayer = _order;
            if( null != _m_oNodeObj )
            {
                // The sorting-layer argument is always 0 here.
                _m_oNodeObj.setOrderInLayer( 0, _order );
            }

            for( int i = 0; i < _m_lChildNodeList.Count; i++ )
            {
                _AALUILayerBasicNode child = _m_lChildNodeList[i];
                // E.g. if the parent is set to 200, a child with increment 5 gets 205 and its
                // child with increment 2 gets 207.
                child.setOrderInLayer( _order + child._m_iAdditionLayer );
            }
        }

        // 挂到本节点下，排序值为本节点排序值加 _additionLayer
        public void addChildNode( _AALUILayerBasicNode _node, int _additionLayer )
        {
            if( null == _node )
            {
                return;
            }

            // Detaching first keeps the node in at most one child list when it moves between
            // parents.
            _node.detachFromParent( );
            _node._m_nParentNode = this;
            _node._m_iAdditionLayer = _additionLayer;
            _m_lChildNodeList.Add( _node );
            // Takes effect at once from the parent's current order: e.g. a parent at 300 with
            // increment 10 gives 310.
            _node.setOrderInLayer( _m_iOrderInLayer + _additionLayer );
        }

        // 与父节点和子节点断开
        public void detachFromParent( )
        {
            if( null != _m_nParentNode )
            {
                // Only the link to the parent is cut; this node's own children stay attached.
                _m_nParentNode._m_lChildNodeList.Remove( this );
                _m_nParentNode = null;
            }
        }
        public void detachChildren( )
        {
            for( int i = 0; i < _m_lChildNodeList.Count; i++ )
            {
                // Children keep their last order and increment; they are only unlinked.
                _m_lChildNodeList[i]._m_nParentNode = null;
            }
            _m_lChildNodeList.Clear( );
        }

        // 从管理器中移除并释放节点对象
        public void discard( )
        {
            // Unregistering happens before the wrapper is released; the manager matches this exact
            // object, so a newer node reusing the id stays registered.
            ALUILayerMgr.instance.rmvLayerNode( this );
            if( null != _m_oNodeObj )
            {
                _m_oNodeObj.discard( );
            }
            _m_oNodeObj = null;
        }
    }

    // 独立占用一个层级段的节点
    public class ALUILayerNode : _AALUILayerBasicNode
    {
        private int _m_iAddOrderInLayer;

        public ALUILayerNode( _IALUILayerBasicNodeObj _nodeObj, int _addOrderInLayer ) : base( _nodeObj )
        {
            _m_iAddOrderInLayer = _addOrderInLayer;
        }

        public int addOrderInLayer
        {
            get { return _m_iAddOrderInLayer; }
        }
    }

    // 挂在最近的上层节点下的节点
    public class ALUILayerChildNode : _AALUILayerBasicNode
    {
        private int _m_iAddOrderInLayer;

        public ALUILayerChildNode( _IALUILayerBasicNodeObj _nodeObj, int _addOrderInLayer ) : base( _nodeObj )
        {
            _m_iAddOrderInLayer = _addOrderInLayer;
        }

        public int addOrderInLayer
        {
            get { return _m_iAddOrderInLayer; }
        }
    }

    // 挂在最近的动态父节点下的节点
    public class ALUILayerDynamicStaticNode : _AALUILayerBasicNode
    {
        public ALUILayerDynamicStaticNode( _IALUILayerBasicNodeObj _nodeObj ) : base( _nodeObj )
        {
        }
    }

    // 动态父节点：其下的动态节点排序值为本节点排序值加上各自的增量
    public class ALUILayerDynamicParentNode : _AALUILayerBasicNode, _IALUILayerDynamicParentNode
    {
        public ALUILayerDynamicParentNode( _IALUILayerBasicNodeObj _nodeObj ) : base( _nodeObj )
        {
        }

        public void addDynamicChild( _AALUILayerBasicNode _node, int _additionLayer )
        {
            // A dynamic child is an ordinary child whose increment is the given addition layer.
            addChildNode( _node, _additionLayer );
        }
    }
}
