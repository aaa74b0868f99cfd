/*
 * Registers UI layer nodes by their transform instance id and hands out sorting orders.
 * addUILayerNode gives each ALUILayerNode the lowest free segment and attaches any other node to
 * the nearest registered ancestor transform. addUILayerDynamicNode attaches through a dynamic
 * parent when that ancestor is one. rmvLayerNode drops the registration, frees the segment and
 * unlinks the node from its parent and children. A different node arriving with an id already in
 * use replaces the old one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarvaFen
{
    // UI层级管理：ALUILayerNode各占一段排序值(第n段为 n*LAYER_ORDER_STEP)，移除时归还；
    // 其它节点挂在transform上最近的已注册节点下
    public class ALUILayerMgr
    {
        /// <summary>
        /// E.g. segment 3 with addOrderInLayer 5 gets order 305; an increment of 100 or more
        /// reaches into the next segment's range.
        /// </summary>
        public const int LAYER_ORDER_STEP = 100;

        private static ALUILayerMgr _g_instance = new ALUILayerMgr( );
        public static ALUILayerMgr instance
        {
            get
            {
                if( null == _g_instance )
                {
                    _g_instance = new ALUILayerMgr( );
                }
                return _g_instance;
            }
        }

        private Dictionary<int, _AALUILayerBasicNode> _m_dicNode = new Dictionary<int, _AALUILayerBasicNode>( );
        // 段号 -> 占用的节点
        private Dictionary<int, _AALUILayerBasicNode> _m_dicSegmentNode = new Dictionary<int, _AALUILayerBasicNode>( );

        protected ALUILayerMgr( )
        {
        }

        public void addUILayerNode( _AALUILayerBasicNode _node )
        {
            if( !_regNode( _node ) )
            {
                return;
            }

            ALUILayerNode staticNode = _node as ALUILayerNode;
            if( null != staticNode )
            {
                // Searches upward from 1 for the lowest free segment: with 1 and 3 taken, the new
                // node gets 2, so freed segments are reused.
                int segment = 1;
                while( _m_dicSegmentNode.ContainsKey( segment ) )
                {
                    segment++;
                }
                _m_dicSegmentNode.Add( segment, _node );
                _node.setOrderInLayer( segment * LAYER_ORDER_STEP + staticNode.addOrderInLayer );
                return;
            }

            ALUILayerChildNode childNode = _node as ALUILayerChildNode;
            // Nodes that are neither ALUILayerNode nor ALUILayerChildNode attach with increment 0.
            int addOrder = null == childNode ? 0 : childNode.addOrderInLayer;
            _AALUILayerBasicNode parent = _findParentNode( _node );
            // Without a registered ancestor, the node stays registered but parentless, ordered by
            // its bare increment.
            if( null == parent )
            {
                ALLog.Error( _node.transF.name + " has no parent layer node!" );
                _node.setOrderInLayer( addOrder );
                return;
            }
            parent.addChildNode( _node, addOrder );
        }

        public void addUILayerDynamicNode( _AALUILayerBasicNode _node, int _additionLayer )
        {
            if( !_regNode( _node ) )
            {
                return;
            }

            _AALUILayerBasicNode parent = _findParentNode( _node );
            // Any other parent type still takes the node, using the addition layer as a plain
            // child increment.
            _IALUILayerDynamicParentNode dynamicParent = parent as _IALUILayerDynamicParentNode;
            if( null != dynamicParent )
            {
                dynamicParent.addDynamicChild( _node, _additionLayer );
            }
            else if( null != parent )
            {
                parent.addChildNode( _node, _additionLayer );
            }
            else
            {
                ALLog.Error( _node.transF.name + " has no parent layer node!" );
                _node.setOrderInLayer( _additionLayer );
            }
        }

        public void rmvLayerNode( int _instanceId )
        {
            _AALUILayerBasicNode node;
            if( !_m_dicNode.TryGetValue( _instanceId, out node ) )
            {
                return;
            }
            _m_dicNode.Remove( _instanceId );

            // Segments are looked up by value; breaking right after Remove stops the foreach
            // before it touches the changed dictionary.
            foreach( KeyValuePair<int, _AALUILayerBasicNode> pair in _m_dicSegmentNode )
            {
                if( pair.Value == node )
                {
                    _m_dicSegmentNode.Remove( pair.Key );
                    break;
                }
            }
            node.detachFromParent( );
            // Former children are only unlinked and keep their last orders.
            node.detachChildren( );
        }

        public void rmvLayerNode( _AALUILayerBasicNode _node )
        {
            _AALUILayerBasicNode node;
            // Removes only when this exact object owns the id, so a stale node cannot unregister a
            // newer one with the same id.
            if( null != _node && _m_dicNode.TryGetValue( _node.instanceId, out node ) && node == _node )
            {
                rmvLayerNode( _node.instanceId );
            }
        }

        private bool _regNode( _AALUILayerBasicNode _node )
        {
            // Nodes without a transform are refused, because their id and parent search depend on
            // it.
            if( null == _node || null == _node.transF )
            {
                return false;
            }

            _AALUILayerBasicNode oldNode;
            if( _m_dicNode.TryGetValue( _node.instanceId, out oldNode ) )
            {
                if( oldNode == _node )
                {
                    // Re-adding the same node is a no-op, so its order and parent stay as they
                    // are.
                    return false;
                }
                rmvLayerNode( _node.instanceId );
            }
            _m_dicNode.Add( _node.instanceId, _node );
            return true;
        }

        // 沿transform向上找最近的已注册节点
        private _AALUILayerBasicNode _findParentNode( _AALUILayerBasicNode _node )
        {
            _AALUILayerBasicNode parent;
            // Starts at the parent transform, so a node is never found as its own parent.
            for( Transform trans = _node.transF.parent; null != trans; trans = trans.parent )
            {
                if( _m_dicNode.TryGetValue( trans.GetInstanceID( ), out parent ) )
                {
                    return parent;
                }
            }
            return null;
        }
    }
}
