// Stands in for TMPro's text components (TMP_Text, TextMeshPro).
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.Graphic, IScreenText
    {
        [SerializeField] string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }

        string IScreenText.ScreenText => m_text;
    }

    public class TextMeshPro : TMP_Text { }
}
