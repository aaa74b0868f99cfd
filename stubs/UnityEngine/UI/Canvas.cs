// Stands in for UnityEngine's Canvas, RectTransformUtility and the Font glyph queries.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
    }

    public static class RectTransformUtility
    {
        // Every screen rect here fills the screen with its pivot at the centre.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f);
            return true;
        }
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    // Glyphs advance by the font size, half of it for ASCII.
    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { advance = ch < 128 ? size / 2 : size };
            return true;
        }
    }
}
