/*
 * MonoBehaviour bases that keep an ALUILayerMgr entry in step with whether a GameObject is active.
 * OnEnable and OnDisable only raise a flag and queue _check for the next frame through
 * ALCommonTaskController, so several toggles in one frame end in one comparison of
 * activeInHierarchy with the last state handled. A change either registers the node from
 * _createUILayerNode or removes the entry keyed by goInstanceId. Subclasses choose the node type:
 * ALUILayerNode or ALUILayerChildNode with addOrderInLayer, or dynamic static and parent nodes
 * registered with additionLayer. Each node is built once and cached in _m_nNode until OnDestroy
 * discards it.
 */
using UnityEngine;

namespace GarvaFen
{
    public abstract class _AALUILayerBasicNodeMono : MonoBehaviour
    {
        /// <summary>
        /// Set by enable, disable and destroy, and cleared by the first _check to run, so later
        /// queued checks return at once.
        /// </summary>
        protected bool _m_bNeedCheck;
        
        /// <summary>
        /// Last activeInHierarchy value handled; it starts false, so the first check on an active
        /// object adds the node.
        /// </summary>
        protected bool _m_bDealedEnableState;
        
        protected _AALUILayerBasicNode _m_nNode;

        /// <summary>
        /// Key that rmvLayerNode uses to find this object's entry.
        /// </summary>
        public abstract int goInstanceId { get; }

        protected abstract _IALUILayerBasicNodeObj _createUILayerNodeObj();
        protected abstract _AALUILayerBasicNode _createUILayerNode();
        
        protected abstract void _doDiscard();

        private void OnEnable()
        {
            _m_bNeedCheck = true;
            ALCommonTaskController.CommonActionAddNextFrameTask(_check);
        }

        private void OnDisable()
        {
            _m_bNeedCheck = true;
            ALCommonTaskController.CommonActionAddNextFrameTask(_check);
        }

        private void OnDestroy()
        {
            _m_bNeedCheck = true;
            // Called directly because no later frame will run for this object; any pending change
            // is applied before the node is discarded.
            _check();
            if (null != _m_nNode)
            {
                _m_nNode.discard();
                _doDiscard();
            }

            _m_nNode = null;
        }

        protected virtual void _check()
        {
            // null == this uses Unity's overloaded comparison, which is true once the component is
            // destroyed, so a check queued earlier does nothing.
            if (!_m_bNeedCheck || null == this || null == gameObject)
                return;
            _m_bNeedCheck = false;
            
            // Example: disable then enable in one frame queues two checks; the first sees active
            // true, equal to the handled true, and returns; the second finds the flag cleared.
            if (_m_bDealedEnableState == gameObject.activeInHierarchy)
                return;
            _m_bDealedEnableState = gameObject.activeInHierarchy;
            if (_m_bDealedEnableState)
                ALUILayerMgr.instance.addUILayerNode(_createUILayerNode());
            else
                ALUILayerMgr.instance.rmvLayerNode(goInstanceId);
        }
    }
    
    public abstract class _AALUILayerDynamicStaticNodeMono : _AALUILayerBasicNodeMono
    {
        [Header("相对父节点增加的层级数量")]
        public int additionLayer = 10;
        
        /// <summary>
        /// Same steps as the base check, but registers through addUILayerDynamicNode with
        /// additionLayer, which is read at each registration.
        /// </summary>
        protected override void _check()
        {
            if (!_m_bNeedCheck || null == this || null == gameObject)
                return;
            _m_bNeedCheck = false;
            
            if (_m_bDealedEnableState == gameObject.activeInHierarchy)
                return;
            _m_bDealedEnableState = gameObject.activeInHierarchy;
            if (_m_bDealedEnableState)
                ALUILayerMgr.instance.addUILayerDynamicNode(_createUILayerNode(), additionLayer);
            else
                ALUILayerMgr.instance.rmvLayerNode(goInstanceId);
        }
        
        protected override _AALUILayerBasicNode _createUILayerNode()
        {
            if (null != _m_nNode)
                return _m_nNode;

            // Built once; every later re-enable registers this same instance.
            _m_nNode = new ALUILayerDynamicStaticNode(_createUILayerNodeObj());
            return _m_nNode;
        }
    }
    
    public abstract class _AALUILayerDynamicParentNodeMono : _AALUILayerBasicNodeMono
    {
        [Header("相对父节点增加的层级数量")]
        public int additionLayer = 10;
        
        /// <summary>
        /// Differs from the dynamic-static variant only in the node type it builds.
        /// </summary>
        protected override void _check()
        {
            if (!_m_bNeedCheck || null == this || null == gameObject)
                return;
            _m_bNeedCheck = false;
            
            if (_m_bDealedEnableState == gameObject.activeInHierarchy)
                return;
            _m_bDealedEnableState = gameObject.activeInHierarchy;
            if (_m_bDealedEnableState)
                ALUILayerMgr.instance.addUILayerDynamicNode(_createUILayerNode(), additionLayer);
            else
                ALUILayerMgr.instance.rmvLayerNode(goInstanceId);
        }
        
        protected override _AALUILayerBasicNode _createUILayerNode()
        {
            if (null != _m_nNode)
                return _m_nNode;

            _m_nNode = new ALUILayerDynamicParentNode(_createUILayerNodeObj());
            return _m_nNode;
        }
    }
    
    public abstract class _AALUILayerBasicStaticNodeMono : _AALUILayerBasicNodeMono
    {
        [Header("额外增加的层级")]
        public int addOrderInLayer;
        
        protected override _AALUILayerBasicNode _createUILayerNode()
        {
            if (null != _m_nNode)
                return _m_nNode;
            
            // addOrderInLayer is captured when the node is first built, so later changes to the
            // field don't reach the cached node.
            _m_nNode = new ALUILayerNode(_createUILayerNodeObj(), addOrderInLayer);
            return _m_nNode;
        }
    }
    
    public abstract class _AALUILayerBasicStaticChildNodeMono : _AALUILayerBasicNodeMono
    {
        [Header("额外增加的层级")]
        public int addOrderInLayer;

        protected override _AALUILayerBasicNode _createUILayerNode()
        {
            if (null != _m_nNode)
                return _m_nNode;
            // Same caching as ALUILayerNode above, but builds an ALUILayerChildNode.
            _m_nNode = new ALUILayerChildNode(_createUILayerNodeObj(), addOrderInLayer);
            return _m_nNode;
        }
    }
}
