// Stand-in for Mono.Android: Android.Graphics. Nothing is rendered: a Canvas records the texts
// drawn with DrawText.
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
	/// <summary>
	/// Every Color here is the default value, so Black, White, Red and Transparent are equal and
	/// Argb and Rgb drop their channels; Android's Color keeps alpha, red, green and blue.
	/// </summary>
	public struct Color
	{
		public static readonly Color Black = new Color();
		public static readonly Color White = new Color();
		public static readonly Color Red = new Color();
		public static readonly Color Transparent = new Color();

		public static Color Argb(int alpha, int red, int green, int blue)
		{
			return new Color();
		}

		public static Color Rgb(int red, int green, int blue)
		{
			return new Color();
		}
	}

	public class Rect : Java.Lang.Object
	{
		/// <summary>
		/// The edges are dropped, unlike Android's Rect, which keeps them as fields.
		/// </summary>
		public Rect(int left, int top, int right, int bottom)
		{
		}
	}

	public class RectF : Java.Lang.Object
	{
		public RectF(Rect r)
		{
		}
	}

	public class PointF : Java.Lang.Object
	{
		public PointF()
		{
		}

		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}

		public float X { get; set; }
		public float Y { get; set; }
	}

	public class Typeface : Java.Lang.Object
	{
		public static Typeface DefaultBold { get; } = new Typeface();

		/// <summary>Opens the asset, so a missing font fails as on Android.</summary>
		public static Typeface CreateFromAsset(AssetManager mgr, string path)
		{
			using (Stream font = mgr.Open(path)) {
			}
			return new Typeface();
		}
	}

	public class Paint : Java.Lang.Object
	{
		public bool AntiAlias { get; set; }
		public Color Color { get; set; }
		public float StrokeWidth { get; set; }
		public float TextSize { get; set; } = 12f;

		public void SetStyle(Style style)
		{
		}

		public Typeface SetTypeface(Typeface typeface)
		{
			return typeface;
		}

		/// <summary>Without glyphs, a character is half the text size wide.</summary>
		public float MeasureText(string text)
		{
			return text.Length * TextSize / 2f;
		}

		public sealed class Style : Java.Lang.Object
		{
			public static Style Stroke { get; } = new Style();
			public static Style FillAndStroke { get; } = new Style();
		}
	}

	public class Canvas : Java.Lang.Object
	{
		internal readonly List<string> Texts = new List<string>();

		public void DrawText(string text, float x, float y, Paint paint)
		{
			Texts.Add(text);
		}

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
		}

		public void DrawPoints(float[] pts, Paint paint)
		{
		}

		public void DrawRect(float left, float top, float right, float bottom, Paint paint)
		{
		}

		public void DrawRect(RectF rect, Paint paint)
		{
		}

		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
		{
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		internal Drawable(int id)
		{
			Id = id;
		}

		internal int Id { get; }
	}
}
