// Stands in for UnityEngine.UI's controls (Selectable, Button, Slider, InputField).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Unity's interactability check also honours parent CanvasGroups; this one ignores them.
        /// </summary>
        internal bool Usable => enabled && interactable && gameObject.activeInHierarchy && !transform.Shrunk;
    }

    public class Button : Selectable, IScreenText
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        string IScreenText.ScreenText => interactable ? "[button]" : "[button, not interactable]";
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable, IScreenText
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }

        string IScreenText.ScreenText => "[input] " + m_Text;
    }
}
