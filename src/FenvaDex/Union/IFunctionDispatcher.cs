namespace FenvaDex.Union
{
    /// <summary>
    /// Routes a purchase to the handler named by the item id string.
    /// </summary>
    public interface IFunctionDispatcher
    {
        // Dispatch function with the Function name of this RefInAppPurchaseItem
        void FunctionDispatch(string itemNameId);
    }
}
