/*
 * Concrete child-node and dynamic-parent-node components for three kinds of target: this
 * component's own Transform, a Canvas or a Renderer. Each returns the instance ID of the target's
 * Transform as the key used for removal, and wraps the target in the matching node object. Canvas
 * and Renderer variants fall back to GetComponent on the same GameObject when their field is
 * empty, and log an error and return null when none is found. _doDiscard is empty in all six, so
 * discarding the node is all that happens on destroy.
 */
using UnityEngine;

namespace GarvaFen
{
    /// <summary>
    /// Child node whose target is the GameObject's own Transform.
    /// </summary>
    public class ALUILayerGameObjChildNodeMono : _AALUILayerBasicStaticChildNodeMono
    {
        public override int goInstanceId
        {
            get
            {
                // 0 is the fallback key when no Transform is available.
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
    /// Dynamic parent node targeting the GameObject's own Transform; same key and wrapping as the
    /// child variant above.
    /// </summary>
    public class ALUILayerGameObjDynamicParentNodeMono : _AALUILayerDynamicParentNodeMono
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
    
    public class ALUILayerCanvasChildNodeMono : _AALUILayerBasicStaticChildNodeMono
    {
        /// <summary>
        /// May be left empty; it is then filled from GetComponent&lt;Canvas&gt;() the first time
        /// the node is built.
        /// </summary>
        [Header("修改层级的canvas对象")]
        public Canvas canvasObj;
        
        public override int goInstanceId
        {
            get
            {
                // The key is the canvas's Transform ID, so a canvas on another GameObject gives a
                // key different from this component's own Transform.
                if (null == canvasObj || null == canvasObj.transform)
                    return 0;
                return canvasObj.transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            // The lookup result is written back to the field, so goInstanceId uses the found
            // canvas afterwards.
            if (null == canvasObj)
                canvasObj = GetComponent<Canvas>();
            if (null == canvasObj)
            {
                ALLog.Error(gameObject.name + " did not set the canvas obj!!");
                // Returns null after logging when neither the field nor the GameObject supplies a
                // Canvas.
                return null;
            }
            return new ALUILayerNodeCanvasObj(canvasObj);
        }

        protected override void _doDiscard()
        {

        }
    }
    
    /// <summary>
    /// Dynamic parent node for a Canvas; field fallback, key and error handling match the canvas
    /// child variant.
    /// </summary>
    public class ALUILayerCanvasDynamicParentNodeMono : _AALUILayerDynamicParentNodeMono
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
    
    public class ALUILayerRenderChildNodeMono : _AALUILayerBasicStaticChildNodeMono
    {
        /// <summary>
        /// Renderer whose order is changed; filled from GetComponent&lt;Renderer&gt;() when empty.
        /// </summary>
        [Header("修改层级的Render对象")]
        public Renderer renderObj;
        
        public override int goInstanceId
        {
            get
            {
                // Keyed by the renderer's Transform, which may belong to another GameObject.
                if (null == renderObj || null == renderObj.transform)
                    return 0;
                return renderObj.transform.GetInstanceID();
            }
        }

        protected override _IALUILayerBasicNodeObj _createUILayerNodeObj()
        {
            // The found renderer is kept in the field, so later key reads agree with the wrapped
            // target.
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
    
    /// <summary>
    /// Dynamic parent node for a Renderer, with the same fallback and key as the renderer child
    /// variant.
    /// </summary>
    public class ALUILayerRenderDynamicParentNodeMono : _AALUILayerDynamicParentNodeMono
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
