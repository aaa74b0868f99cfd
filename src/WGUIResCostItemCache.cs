/*
 * Pool policy for cost rows: items are cloned without a parent, and both the template and reset
 * items are kept deactivated.
 */
using UnityEngine;

public class WGUIResCostItemCache : CacheController<WGUIResCostItem, WGUIResCostItem>
{
    public WGUIResCostItemCache() : base(0, 5)
    {
    }

    protected override string _warningTxt
    {
        get
        {
            return string.Empty;
        }
    }

    protected override WGUIResCostItem _createItem(WGUIResCostItem _template)
    {
        return GameObject.Instantiate(_template);
    }

    protected override void _discardItem(WGUIResCostItem _item)
    {
    }

    protected override void _onInit(WGUIResCostItem _template)
    {
        // Hiding the template keeps it out of view while clones are taken from it.
        _template.gameObject.SetActive(false);
    }

    protected override void _resetItem(WGUIResCostItem _item)
    {
        //初始化item时调用
        _item.gameObject.SetActive(false);
    }
}
