// Stands in for UnityEngine.UI's graphics (Graphic, Text, Image) and the text generator Text hands its settings to.
using System;

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField] Color m_Color = new Color(1, 1, 1, 1);
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic, IScreenText
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public Font font;
        public string text { get => m_Text; set => m_Text = value ?? ""; }

        /// <summary>
        /// Unity also fills color, alignment and wrapping here; this sets only extents, size and
        /// font.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { generationExtents = extents, fontSize = fontSize, font = font };

        string IScreenText.ScreenText => color.a <= 0 && m_Text != "" ? m_Text + " (faded out)" : m_Text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public Vector2 generationExtents;
    }

    // Lays out text as a grid of square cells of the font size.
    public sealed class TextGenerator
    {
        public int characterCountVisible { get; private set; }

        /// <summary>
        /// Unity measures real glyphs from the font; this returns true whatever the input.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            int size = Math.Max(1, settings.fontSize);
            int perLine = (int)(settings.generationExtents.x / size), lines = Math.Max(1, (int)(settings.generationExtents.y / size));
            characterCountVisible = Math.Min(str?.Length ?? 0, Math.Max(0, perLine) * lines);
            return true;
        }
    }
}
