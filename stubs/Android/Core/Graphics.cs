// Stand-in for Android.Graphics (Color, Typeface, Bitmap, BitmapFactory) and Android.Graphics.Drawables: drawables are known by name.
using System;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public int ToArgb()
		{
			return argb;
		}

		public static Color Transparent { get { return new Color(0); } }
	}

	public class Typeface : Java.Lang.Object
	{
		internal string name;

		public static readonly Typeface Default = new Typeface { name = "default" };

		// Android throws when the asset font is missing; so does this.
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			if (!File.Exists(Android.Content.Res.AssetManager.PathOf(path)))
				throw new Java.Lang.RuntimeException("Font asset not found " + path);
			return new Typeface { name = path };
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		internal int[] pixels;

		public int Width { get; internal set; }
		public int Height { get; internal set; }

		// As Android: pixels[offset + (y - top) * stride + (x - left)], ARGB ints.
		public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
		{
			for (int row = 0; row < height; row++)
				for (int col = 0; col < width; col++)
					pixels[offset + row * stride + col] = this.pixels[(y + row) * Width + x + col];
		}
	}

	public static class BitmapFactory
	{
		// Decodes PNG (and whatever else libgdiplus reads); null when the data cannot be decoded, as Android.
		public static Bitmap DecodeStream(Stream stream)
		{
			var ms = new MemoryStream();
			stream.CopyTo(ms);
			ms.Position = 0;
			try {
				using (var img = new System.Drawing.Bitmap(ms)) {
					var b = new Bitmap { Width = img.Width, Height = img.Height, pixels = new int[img.Width * img.Height] };
					for (int y = 0; y < img.Height; y++)
						for (int x = 0; x < img.Width; x++)
							b.pixels[y * img.Width + x] = img.GetPixel(x, y).ToArgb();
					return b;
				}
			} catch (Exception) {
				return PngHeader(ms.ToArray());
			}
		}

		// Without a working System.Drawing: the size from the PNG header, pixels blank.
		static Bitmap PngHeader(byte[] data)
		{
			if (data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G')
				return null;
			int w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			int h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return new Bitmap { Width = w, Height = h, pixels = new int[w * h] };
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		internal string Name;

		internal virtual string Describe()
		{
			return Name;
		}
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Android.Graphics.Color color)
		{
			Color = color;
		}

		public Android.Graphics.Color Color { get; set; }

		internal override string Describe()
		{
			return "#" + Color.ToArgb().ToString("X8");
		}
	}

	public class LayerDrawable : Drawable
	{

		public bool SetDrawableByLayerId(int id, Drawable drawable)
		{
			return true;
		}
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public class Shape : Java.Lang.Object
	{
	}
}
