using UnityEngine.Events;


// Instance OP
internal static class ObjectPoolInstance<T> where T: new() {
	
	/// <summary>
	/// One shared pool per T. Its actions call whatever the action fields hold at each Get and
	/// Release, so actions set later with SetAction take effect.
	/// </summary>
	static ObjectPool<T> m_ObjectPool = new ObjectPool<T>(_t => m_GetAction?.Invoke(_t), _t => m_ReleaseAction?.Invoke(_t));

	private static UnityAction<T> m_GetAction;

	private static UnityAction<T> m_ReleaseAction;

	/// <summary>
	/// Stores new get and release actions in the static fields.
	/// </summary>
	public static void SetAction(UnityAction<T> _getAction,UnityAction<T> _releaseAction) {
		m_GetAction = _getAction;
		m_ReleaseAction = _releaseAction;
	}

	public static T Get () {
		return m_ObjectPool.Get ();
	}

	public static void Release (T _t) {
		m_ObjectPool.Release (_t);
	}
}
