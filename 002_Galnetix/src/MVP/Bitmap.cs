using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;

namespace MVP
{
	/// <summary>
	/// A BMP image from its file bytes, decoded by ImageSharp, as a texture and a sprite over the
	/// whole texture.
	/// </summary>
	public class Bitmap
	{
		public Texture2D Texture { get; private set; }
		public Sprite Sprite { get; private set; }

		public Bitmap(byte[] bytes)
		{
			using (var image = SixLabors.ImageSharp.Image.Load<Rgba32>(bytes))
			{
				int width = image.Width, height = image.Height;
				var pixels = new Rgba32[width * height];
				image.CopyPixelDataTo(pixels);
				var colors = new Color32[width * height];
				// Image rows run top down, a texture's bottom up.
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						Rgba32 p = pixels[(height - 1 - y) * width + x];
						colors[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
					}
				Texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
				Texture.SetPixels32(colors);
				Texture.Apply();
			}
			Sprite = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), Vector2.one * 0.5f);
		}
	}
}
