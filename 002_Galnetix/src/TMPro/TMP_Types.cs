/*
 * Data shapes for TextMesh Pro text: enums for overflow, masking, tag units, texture mapping and
 * render flags, and plain structs recording links, pages, sprites, vertices, mesh buffers and tag
 * attributes by character index and position. The structs are value types with public fields, so
 * copying one copies its numbers while array fields still point at the same arrays.
 */
using UnityEngine;

namespace TMPro
{
    public enum Compute_DistanceTransform_EventTypes
    {
        Processing,
        Completed,
    }

    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel,
    }

    public enum MaskingTypes
    {
        MaskOff,
        MaskHard,
        MaskSoft,
    }

    public enum TMP_CharacterType
    {
        Character,
        Sprite,
    }

    /// <summary>
    /// Locates a link by its first and last character index; hashCode identifies it without holding
    /// its text.
    /// </summary>
    public struct TMP_LinkInfo
    {
        public int hashCode;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public int characterCount;
    }

    /// <summary>
    /// Parallel per-vertex arrays in the manner of a Unity mesh: entry i of vertices, uv0s,
    /// vertexColors and the others describes the same vertex.
    /// </summary>
    public struct TMP_MeshInfo
    {
        public Vector3[] vertices;
        public Vector2[] uv0s;
        public Vector2[] uv2s;
        public Color32[] vertexColors;
        public Vector3[] normals;
        public Vector4[] tangents;
        public UIVertex[] uiVertices;
        public UIVertex[][] meshArrays;
    }

    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseLine;
        public float descender;
    }

    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }

    public struct TMP_Vertex
    {
        public Vector3 position;
        public Vector2 uv;
        public Vector2 uv2;
        public Color32 color;
        public Vector3 normal;
        public Vector4 tangent;
    }

    /// <summary>
    /// startIndex and length mark where the attribute lies in the text, so it can be found without
    /// copying a substring.
    /// </summary>
    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }

    public enum TagUnits
    {
        Pixels,
        FontUnits,
        Percentage,
    }

    public enum TextOverflowModes
    {
        Overflow,
        Ellipsis,
        Masking,
        Truncate,
        ScrollRect,
        Page,
    }

    public enum TextRenderFlags
    {
        Render,
        DontRender,
        GetPreferredSizes,
    }

    public enum TextureMappingOptions
    {
        Character,
        Line,
        Paragraph,
        MatchAspect,
    }
}
