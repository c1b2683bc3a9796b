// Stand-in for UnityEngine.Renderer, Material, Texture, Texture2D, RenderTexture and Graphics.
// Nothing is drawn: the screen is blank, a texture holds its pixels, EncodeToPNG writes a PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material[] materials = new Material[0];
	}

	// Only the 3D model code (never reached) sets material properties; they are not kept.
	public class Material : Object
	{
		/// <summary>
		/// HasProperty is always false here, while Unity answers from the material's shader.
		/// </summary>
		public bool HasProperty(string propertyName) { return false; }
		public Color GetColor(string propertyName) { return Color.white; }
		public void SetColor(string propertyName, Color color) { }
		public float GetFloat(string propertyName) { return 0; }
		public void SetFloat(string propertyName, float value) { }
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Does nothing here: Unity draws the source into dest, but here dest is unchanged.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public class Texture2D : Texture
	{
		Color[] f_pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			f_pixels = new Color[width * height];
		}

		// Copies from the blank screen: the area becomes clear pixels.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height && destY + y < height; y++) {
				for (int x = 0; x < (int)source.width && destX + x < width; x++) f_pixels[(destY + y) * width + destX + x] = Color.clear;
			}
		}

		/// <summary>
		/// Empty here: Unity uploads the pixels to the graphics card, while this stub reads
		/// f_pixels directly.
		/// </summary>
		public void Apply() { }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(f_pixels, (y + j) * width + x, result, j * blockWidth, blockWidth);
			return result;
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, f_pixels, f_pixels.Length); }

		// RGBA, 8 bits a channel; row 0 of the texture is the bottom row of the image.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) {
				for (int y = height - 1; y >= 0; y--) {
					z.WriteByte(0);
					for (int x = 0; x < width; x++) {
						Color c = f_pixels[y * width + x];
						z.WriteByte(ToByte(c.r)); z.WriteByte(ToByte(c.g)); z.WriteByte(ToByte(c.b)); z.WriteByte(ToByte(c.a));
					}
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			WriteInt(header, width); WriteInt(header, height);
			header.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }

		static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }); }

		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}
}
