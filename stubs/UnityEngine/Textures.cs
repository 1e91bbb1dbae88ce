// Stand-in for UnityEngine.Texture2D and TextureFormat (Unity is not on these machines): a texture
// keeps its pixels in memory, rows bottom to top as Unity counts them. A picture file that
// Resources.Load reads gives its size only; its pixels are not decoded and start clear.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>The format and mipmaps only matter to a graphics card: every texture here keeps Colors.</summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>A picture file: only its size is read (PNG header), the pixels are not decoded.</summary>
		internal Texture2D(string file)
		{
			byte[] head = new byte[24];
			using (FileStream s = File.OpenRead(file))
				s.ReadAtLeast(head, head.Length, false);
			bool png = head[0] == 0x89 && head[1] == (byte)'P';
			width = png ? head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19] : 1;
			height = png ? head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23] : 1;
		}

		Color[] Pixels
		{
			get
			{
				if (pixels == null)
					pixels = new Color[width * height];
				return pixels;
			}
		}

		void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width + " or " + y + " + " + blockHeight + " > " + height + ")");
		}

		/// <summary>The whole texture, row by row from the bottom.</summary>
		public void SetPixels(Color[] colors)
		{
			if (colors.Length != width * height)
				throw new ArgumentException("SetPixels: array size " + colors.Length + " does not match the texture's " + width + "x" + height);
			Array.Copy(colors, Pixels, colors.Length);
		}

		/// <summary>A block whose lower left corner is (x, y), row by row from the bottom.</summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: array size " + colors.Length + " is smaller than the block " + blockWidth + "x" + blockHeight);
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(colors, row * blockWidth, Pixels, (y + row) * width + x, blockWidth);
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(Pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
			return block;
		}

		/// <summary>Unity uploads the pixels to the graphics card here; the pixels in memory are all there is.</summary>
		public void Apply() { }
	}
}
