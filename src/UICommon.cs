using TMPro;
using UnityEngine;

/// <summary>
/// Text helpers that skip null targets.
/// </summary>
public static class UICommon
{
    /// <summary>
    /// 设置文本 增加内容根据
    /// </summary>
    /// <param name="text"></param>
    /// <param name="content"></param>
    public static void SetTextMeshPro(TextMeshPro text, string content)
    {
        if (text == null)
        {
            return;
        }

        // Writing identical text is skipped to avoid rebuilding the mesh.
        if (text.text == content)
        {
            return;
        }

        text.text = content;
    }

    /// <summary>
    /// 设置文本
    /// </summary>
    /// <param name="text"></param>
    /// <param name="num"></param>
    public static void SetTextMeshPro(TextMeshPro text, int num)
    {
        // Converts the number with the current culture formatting.
        SetTextMeshPro(text, num.ToString());
    }
}
