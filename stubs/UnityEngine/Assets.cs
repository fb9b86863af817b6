// Stand-in for the Unity engine's WWW download, textures and Resources. WWW reads file:// and http(s)://
// addresses; Texture2D reads the blank stand-in screen and writes real PNG files. Not Unity's code.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, true) { }
		internal void Resize(int w, int h) { width = w; height = h; pixels = new byte[w * h * 3]; }

		/// <summary>Copies the source rectangle of the screen into the texture at (destX, destY). The stand-in
		/// screen is Screen.width x Screen.height and blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			if (source.x < 0 || source.y < 0 || source.xMax > Screen.width || source.yMax > Screen.height)
				Debug.LogError("Trying to read pixel out of bounds");
			for (int y = 0; y < (int)source.height && destY + y < height; y++)
				Array.Clear(pixels, ((destY + y) * width + destX) * 3, Math.Max(0, Math.Min((int)source.width, width - destX)) * 3);
		}
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				raw.Write(pixels, y * width * 3, width * 3);
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head);
			s.Write(data);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail);
		}
	}

	public class WWW
	{
		public readonly string url;
		public byte[] bytes { get; private set; }
		/// <summary>Null on success, the failure's message otherwise.</summary>
		public string error { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			bytes = new byte[0];
			try
			{
				if (url.StartsWith("file://")) bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else if (url.StartsWith("http://") || url.StartsWith("https://"))
					using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }) bytes = client.GetByteArrayAsync(url).Result;
				else error = "Unsupported URL: " + url;
			}
			catch (Exception ex) { error = (ex.InnerException ?? ex).Message; }
		}

		/// <summary>The texture takes the size in the PNG header; anything else gives Unity's 8x8 placeholder.</summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = bytes;
			if (b.Length >= 24 && b[0] == 137 && b[1] == 80 && b[2] == 78 && b[3] == 71)
				tex.Resize(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			else tex.Resize(8, 8);
		}

		/// <summary>Drops the downloaded data.</summary>
		public void Dispose() { bytes = null; }
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}
}
