/*
 * Concrete static-node and dynamic-static-node components for three kinds of target: the
 * component's own Transform, a Canvas or a Renderer. Static variants build an ALUILayerNode
 * carrying addOrderInLayer, and dynamic-static variants register with additionLayer; the base
 * classes decide which. Each returns the target Transform's instance ID as its removal key and
 * wraps the target in the matching node object. Canvas and Renderer variants look up the component
 * on the same GameObject when their field is unset, and log an error and return null otherwise.
 * Every _doDiscard here is empty.
 */
using UnityEngine;

namespace GarvaFen
{
    /// <summary>
    /// Static node for the GameObject's own Transform, with an ALUILayerNodeGameObj that ignores
    /// order changes.
    /// </summary>
    public class ALUILayerGameObjNodeMono : _AALUILayerBasicStaticNodeMono
    {
        public override int goInstanceId
        {
            get
            {
                // Falls back to 0 when no Transform is available.
                if (null == transform)
                    return 0;
                return transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            if (null == transform)
            {
                ALLog.Error(gameObject.name + " did not set the game obj!!");
                return null;
            }
            return new ALUILayerNodeGameObj(transform);
        }

        protected override void _doDiscard()
        {

        }
    }
    
    /// <summary>
    /// Dynamic-static counterpart of the Transform node, registered with additionLayer.
    /// </summary>
    public class ALUILayerGameObjDynamicStaticNodeMono : _AALUILayerDynamicStaticNodeMono
    {
        public override int goInstanceId
        {
            get
            {
                if (null == transform)
                    return 0;
                return transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            if (null == transform)
            {
                ALLog.Error(gameObject.name + " did not set the game obj!!");
                return null;
            }
            return new ALUILayerNodeGameObj(transform);
        }

        protected override void _doDiscard()
        {

        }
    }
    
    public class ALUILayerCanvasNodeMono : _AALUILayerBasicStaticNodeMono
    {
        /// <summary>
        /// Optional; when empty, GetComponent&lt;Canvas&gt;() on this GameObject fills it the first
        /// time the node is built.
        /// </summary>
        [Header("修改层级的canvas对象")]
        public Canvas canvasObj;
        
        public override int goInstanceId
        {
            get
            {
                // The key comes from the canvas's own Transform, which differs from this
                // component's Transform when the canvas sits elsewhere.
                if (null == canvasObj || null == canvasObj.transform)
                    return 0;
                return canvasObj.transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            // The found canvas is stored, so the key and the wrapped canvas refer to the same
            // object afterwards.
            if (null == canvasObj)
                canvasObj = GetComponent<Canvas>();
            if (null == canvasObj)
            {
                ALLog.Error(gameObject.name + " did not set the canvas obj!!");
                // Returns null after logging when no Canvas is found by either route.
                return null;
            }
            return new ALUILayerNodeCanvasObj(canvasObj);
        }

        protected override void _doDiscard()
        {

        }
    }
    
    /// <summary>
    /// Dynamic-static node for a Canvas; lookup, key and error path match the static canvas node.
    /// </summary>
    public class ALUILayerCanvasDynamicStaticNodeMono : _AALUILayerDynamicStaticNodeMono
    {
        [Header("修改层级的canvas对象")]
        public Canvas canvasObj;
        
        public override int goInstanceId
        {
            get
            {
                if (null == canvasObj || null == canvasObj.transform)
                    return 0;
                return canvasObj.transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            if (null == canvasObj)
                canvasObj = GetComponent<Canvas>();
            if (null == canvasObj)
            {
                ALLog.Error(gameObject.name + " did not set the canvas obj!!");
                return null;
            }
            return new ALUILayerNodeCanvasObj(canvasObj);
        }

        protected override void _doDiscard()
        {

        }
    }
    
    public class ALUILayerRenderNodeMono : _AALUILayerBasicStaticNodeMono
    {
        /// <summary>
        /// Renderer whose order is changed; filled by GetComponent&lt;Renderer&gt;() when left
        /// empty.
        /// </summary>
        [Header("修改层级的Render对象")]
        public Renderer renderObj;
        
        public override int goInstanceId
        {
            get
            {
                if (null == renderObj || null == renderObj.transform)
                    return 0;
                // Uses the renderer's Transform ID, so a renderer on another GameObject gives a
                // different key.
                return renderObj.transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            if (null == renderObj)
                renderObj = GetComponent<Renderer>();
            // Returns null after logging when no Renderer is set or found.
            if (null == renderObj)
            {
                ALLog.Error(gameObject.name + " did not set the render obj!!");
                return null;
            }
            return new ALUILayerNodeRenderObj(renderObj);
        }

        protected override void _doDiscard()
        {

        }
    }
    
    /// <summary>
    /// Dynamic-static node for a Renderer, sharing the fallback, key and error path of the static
    /// renderer node.
    /// </summary>
    public class ALUILayerRenderDynamicStaticNodeMono : _AALUILayerDynamicStaticNodeMono
    {
        [Header("修改层级的Render对象")]
        public Renderer renderObj;
        
        public override int goInstanceId
        {
            get
            {
                if (null == renderObj || null == renderObj.transform)
                    return 0;
                return renderObj.transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            if (null == renderObj)
                renderObj = GetComponent<Renderer>();
            if (null == renderObj)
            {
                ALLog.Error(gameObject.name + " did not set the render obj!!");
                return null;
            }
            return new ALUILayerNodeRenderObj(renderObj);
        }

        protected override void _doDiscard()
        {

        }
    }
}
