/*
 * Declares one method that adds a node with an extra layer offset.
 */
namespace GarvaFen {
    public interface _IALUILayerDynamicParentNode {
        void addDynamicChild(_AALUILayerBasicNode _node, int _additionLayer);
    }
}
