// Stand-in for UniGif (GIF decoding into Unity textures). The decoding hands on to the
// SixLabors.ImageSharp package; each frame becomes a Texture2D, with its display time.
using System;
using System.Collections;
using System.Collections.Generic;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;

public static class UniGif
{
    public class GifTexture
    {
        public Texture2D texture2d;
        /// <summary>How long the frame shows, in seconds.</summary>
        public float delaySec;

        public GifTexture(Texture2D texture2d, float delaySec)
        {
            this.texture2d = texture2d;
            this.delaySec = delaySec;
        }
    }

    /// <summary>
    /// Decodes the GIF one frame per game frame, then calls back with the frames, the loop count
    /// (0 loops for ever) and the size; with a null list if the bytes are not a GIF.
    /// </summary>
    public static IEnumerator GetTextureListCoroutine(MonoBehaviour mb, byte[] bytes,
        Action<List<GifTexture>, int, int, int> callback,
        FilterMode filterMode = FilterMode.Bilinear, TextureWrapMode wrapMode = TextureWrapMode.Clamp, bool debugLog = false)
    {
        Image<Rgba32> image = null;
        try
        {
            image = Image.Load<Rgba32>(bytes);
        }
        catch (Exception ex)
        {
            if (debugLog)
                Debug.LogWarning("UniGif: " + ex.Message);
        }
        if (image == null)
        {
            callback(null, -1, 0, 0);
            yield break;
        }

        using (image)
        {
            int width = image.Width, height = image.Height;
            var frames = new List<GifTexture>();
            var pixels = new Rgba32[width * height];
            var colors = new Color32[width * height];
            for (int i = 0; i < image.Frames.Count; i++)
            {
                ImageFrame<Rgba32> frame = image.Frames[i];
                frame.CopyPixelDataTo(pixels);
                // GIF rows run top down, a texture's bottom up.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        Rgba32 p = pixels[(height - 1 - y) * width + x];
                        colors[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                    }
                var texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
                texture.filterMode = filterMode;
                texture.wrapMode = wrapMode;
                texture.SetPixels32(colors);
                texture.Apply();
                frames.Add(new GifTexture(texture, frame.Metadata.GetGifMetadata().FrameDelay / 100f));
                yield return null;
            }
            callback(frames, image.Metadata.GetGifMetadata().RepeatCount, width, height);
        }
    }
}
