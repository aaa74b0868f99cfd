/*
 * Pool policy for cost panels: new instances are cloned under the given root and set up with Init
 * so that Show can run on them, and reset items are deactivated.
 */
using UnityEngine;

public class WGUIResCostInfoCache : CacheController<WGUIResCostInfo, WGUIResCostInfo>
{
    private Transform m_Root;

    public WGUIResCostInfoCache(Transform root) : base(0, 5)
    {
        m_Root = root;
    }

    protected override string _warningTxt
    {
        get
        {
            return string.Empty;
        }
    }

    protected override WGUIResCostInfo _createItem(WGUIResCostInfo _template)
    {
        var item = GameObject.Instantiate(_template, m_Root);
        item.Init();
        return item;
    }

    protected override void _discardItem(WGUIResCostInfo _item)
    {
    }

    protected override void _onInit(WGUIResCostInfo _template)
    {
    }

    protected override void _resetItem(WGUIResCostInfo _item)
    {
        //初始化item时调用
        _item.gameObject.SetActive(false);
    }
}
