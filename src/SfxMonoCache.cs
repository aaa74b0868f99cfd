/*
 * Pool of SfxMono clones for one effect prefab: new items are instantiated under the shared root,
 * returned items are moved back under it and deactivated, and discarded ones are destroyed.
 */
using UnityEngine;

public class SfxMonoCache : CacheController<SfxMono, SfxMono>
{
    #region Properties
    Transform m_Root;
    protected override string _warningTxt
    {
        get
        {
            return string.Empty;
        }
    }
    #endregion

    #region Constructor
    public SfxMonoCache(Transform root) : base(0, 25) { m_Root = root; }
    #endregion

    protected override SfxMono _createItem(SfxMono _template)
    {
        return GameObject.Instantiate<SfxMono>(_template, m_Root);
    }

    protected override void _discardItem(SfxMono _item)
    {
        GameObject.Destroy(_item.gameObject);
    }

    protected override void _onInit(SfxMono _template)
    {
    }

    protected override void _resetItem(SfxMono _item)
    {
        // Reparenting first undoes the SetParent done by the parent overload of CreateSfx.
        _item.transform.SetParent(m_Root);
        _item.gameObject.SetActive(false);
    }
}
