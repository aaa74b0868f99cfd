/*
 * Text and layout helpers for Unity UI: measuring a string's rendered width, setting a
 * RectTransform's depth to zero, and shortening text with an ellipsis so it fits its box.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenvaDex.Union {
    /// <summary>
    /// 文本相关操作的帮助类
    /// </summary>
    public static class UiUtil{
        /// <summary>
        /// 获取用指定字体渲染一段文本所需要占用的宽度
        /// </summary>
        /// <param name="text">文本内容</param>
        /// <param name="font">文本字体</param>
        /// <param name="fontSize">字号</param>
        /// <returns>文本的宽度</returns>
        public static float GetTextWidth(string text, Font font, int fontSize)
        {
            // The glyphs are requested into the font texture first so that GetCharacterInfo can
            // find them at this size.
            font.RequestCharactersInTexture(text, fontSize);
            float width = 0;
            foreach (var c in text)
            {
                CharacterInfo info;
                font.GetCharacterInfo(c, out info, fontSize);
                // The width is the sum of each character's advance at the given font size.
                width += info.advance;
            }

            return width;
        }
        //重置ui到z是0的情况
        //当前这个是UI设置角度，但是位置深度不为0需要进行重置的情况
        //可以调用这个重置UI
        public static void ResetPosZTo0(GameObject gameObject)
        {
            RectTransform rt=gameObject.GetComponent<RectTransform>();
            var pos=rt.anchoredPosition3D;
            float x=pos.x;
            float y=pos.y;
            // x and y are kept; only the z of the anchored position is set to 0.
            pos=new Vector3(x,y,0);
            rt.anchoredPosition3D=pos;
        }
        /// <summary>
        /// Extension on Text: lays out the full value in the component's current rect to learn how
        /// many characters fit.
        /// </summary>
        public static void SetTextWithEllipsis(this Text textComponent, string value)
        {
            var textGen = new TextGenerator();
            RectTransform textTransform = textComponent.GetComponent<RectTransform>();
            var settings = textComponent.GetGenerationSettings(textTransform.rect.size);
            textGen.Populate(value, settings);
 
            int characterCountVisible = textGen.characterCountVisible;
            string updatedText = value;
            // For example, a 20-character value with 12 visible characters becomes its first 9
            // characters plus "…".
            if (value.Length > characterCountVisible)
            {
                // Three characters are cut, but only the single "…" character is appended. When
                // fewer than 3 characters fit, only the "…" is left.
                updatedText = value.Substring(0, Mathf.Max(0, characterCountVisible - 3));
                updatedText += "…";
            }

            textComponent.text = updatedText;
        }
    }
}
