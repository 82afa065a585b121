// Stand-in for Mono.Android: Android.Graphics. Nothing is rendered: a Canvas records the texts
// drawn with DrawText and counts the other draw calls.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color
	{
		public Color(int r, int g, int b, int a)
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
			A = (byte)a;
		}

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);
		public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue, 255);

		public static Color Black => Rgb(0, 0, 0);
		public static Color White => Rgb(255, 255, 255);
		public static Color Red => Rgb(255, 0, 0);
		public static Color Transparent => Argb(0, 0, 0, 0);
	}

	public class Rect : Java.Lang.Object
	{
		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; }
		public int Top { get; }
		public int Right { get; }
		public int Bottom { get; }
	}

	public class RectF : Java.Lang.Object
	{
		public RectF(Rect r)
		{
			Left = r.Left;
			Top = r.Top;
			Right = r.Right;
			Bottom = r.Bottom;
		}

		public float Left { get; }
		public float Top { get; }
		public float Right { get; }
		public float Bottom { get; }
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
		internal int Shapes;

		public void DrawText(string text, float x, float y, Paint paint)
		{
			Texts.Add(text);
		}

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
			Shapes++;
		}

		public void DrawPoints(float[] pts, Paint paint)
		{
			Shapes++;
		}

		public void DrawRect(float left, float top, float right, float bottom, Paint paint)
		{
			Shapes++;
		}

		public void DrawRect(RectF rect, Paint paint)
		{
			Shapes++;
		}

		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint)
		{
			Shapes++;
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
