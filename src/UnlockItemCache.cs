/*
 * Pools UnlockBoxMono copies of a template. New copies are instantiated and given Init; returned
 * ones are reparented under m_Root and hidden; discarded ones are destroyed.
 */
using UnityEngine;

public class UnlockItemCache : CacheController<UnlockBoxMono, UnlockBoxMono>
{
	Transform m_Root;
	public UnlockItemCache(Transform root) : base(0, 10)
	{
		m_Root = root;
	}

	protected override string _warningTxt => "UnlockItemCache";

	protected override  UnlockBoxMono _createItem(UnlockBoxMono _template)
	{
		var res = GameObject.Instantiate(_template);
		res.Init();
		return res;
	}

	protected override  void _discardItem(UnlockBoxMono _item)
	{
		Object.Destroy(_item.gameObject);
	}

	protected override  void _onInit(UnlockBoxMono _template)
	{
		
	}

	protected override  void _resetItem(UnlockBoxMono _item)
	{
		_item?.transform.SetParent(m_Root, true);
		_item?.gameObject.SetActive(false);
	}
}
