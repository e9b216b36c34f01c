// Stand-in for TextMeshPro's UI text (TextMeshProUGUI) and its colour gradient: the text holds
// what it is given; nothing is drawn. The rest of TMPro that the client has is its own
// src/TMPro/TMP_Types.cs.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>The colours at the bottom corners of the text.</summary>
    public struct VertexGradient
    {
        public Color bottomLeft;
        public Color bottomRight;
    }

    /// <summary>A font asset: a name only, as no glyphs are drawn.</summary>
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public class TextMeshProUGUI : MaskableGraphic
    {
        public string text { get; set; } = string.Empty;

        public float fontSize { get; set; } = 36f;

        public TMP_FontAsset font { get; set; }

        public VertexGradient colorGradient { get; set; } = new VertexGradient { bottomLeft = Color.white, bottomRight = Color.white };
    }
}
