// Stands in for UnityEngine's Component, Behaviour and MonoBehaviour (messages found by reflection).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_Started;
        // OnEnable has run and OnDisable not since: active in hierarchy and enabled.
        internal bool m_EnabledState;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string t) => m_GameObject.tag == t;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(System.Type type) => m_GameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => m_GameObject.SendMessage(methodName, value);

        // Hooks for stand-in components: active-and-enabled, inactive-or-disabled, destroyed.
        internal virtual void Internal_OnEnable() { }
        internal virtual void Internal_OnDisable() { }
        internal virtual void Internal_OnDestroy() { }
        internal virtual bool Internal_IsEnabled => true;
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal override bool Internal_IsEnabled => m_Enabled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value && m_Awoken && m_GameObject.activeInHierarchy && !m_EnabledState) Lifecycle.Enable(this);
                else if (!value && m_EnabledState) Lifecycle.Disable(this);
            }
        }
        public bool isActiveAndEnabled => m_EnabledState;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This marks any coroutine done, whatever its owner; Unity stops only a coroutine started
        /// on this behaviour.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
