/*
 * Draws semi-transparent help overlays that label on-screen controls with translated captions and
 * curved white arrows. HelpCoordinates records each target view's screen rectangle relative to an
 * origin view set by SetOffset. HelpHome and HelpRoom look those rectangles up by lowercase ID
 * during OnDraw. Their DrawText places a caption block and returns its right-middle point, which
 * DrawArc uses as the start of a Bézier curve ending in an arrowhead at the target. A tap anywhere
 * on either overlay raises its Clicked event.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Net;
using Android.Util;
using Android.Provider;
using Android.Media;
using Android.Net.Wifi;
using Java.Util;
using Android.Graphics;
using RalviLin.Mobile;

namespace RalviLin.Share
{
	/// <summary>
	/// A named rectangle in pixels, relative to the origin view given to HelpCoordinates.SetOffset;
	/// ID is compared against a lowercased lookup key.
	/// </summary>
	public class HelpCoordinate
	{
		public int X { get;set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public String ID { get; set; }

		/// <summary>
		/// Gives an empty ID and a zero rectangle; Get returns one of these when a key is not
		/// found, so arrows for a missing target point at the origin.
		/// </summary>
		public HelpCoordinate()
		{
			ID = "";
			X = 0;
			Y = 0;
			Width = 0;
			Height = 0;
		}
		
		public HelpCoordinate(String id, int x, int y, int w, int h)
		{
			ID = id;
			X = x;
			Y = y;
			Width = w;
			Height = h;
		}
	}

	public class HelpCoordinates:List<HelpCoordinate>
	{
		/// <summary>
		/// Screen position of the origin view; both stay 0 until SetOffset runs, and then stored
		/// coordinates are absolute screen positions.
		/// </summary>
		private int offsetX, offsetY;

		/// <summary>
		/// Stores the view's screen position minus the offset, e.g. a view at (120, 300) with the
		/// origin at (0, 75) is stored as (120, 225). Width and Height are read now, so they are
		/// zero if the view is not laid out yet.
		/// </summary>
		public void Add(String id, View view)
		{
			int[] offset = new int[] { 0, 0 };
			view.GetLocationOnScreen(offset);
			Console.WriteLine("Help - Id: " + id + " - " + (offset[0]-offsetX) + " - " + (offset[1]-offsetY) + " - " + view.Width + " - " + view.Height);
			this.Add(new HelpCoordinate(id, offset[0]-offsetX, offset[1]-offsetY, view.Width, view.Height));
		}

		/// <summary>
		/// Call this before Add; entries added earlier keep the offset that was current when they
		/// were added.
		/// </summary>
		public void SetOffset(View view)
		{
			int[] offset = new int[] { 0, 0 };
			view.GetLocationOnScreen(offset);
			offsetX = offset[0];
			offsetY = offset[1];
		}

		/// <summary>
		/// Linear search where the first match wins, so for duplicate IDs later entries are never
		/// returned. Only the key is lowercased, so IDs must be added in lowercase to match, and a
		/// null key throws.
		/// </summary>
		public HelpCoordinate Get(String key)
		{
			for (int i=0; i<this.Count; i++) 
			{
				if (key.ToLower().Equals(this[i].ID))
					return this[i];
			}

			// A miss yields a fresh empty coordinate rather than null, so OnDraw can use the
			// result without checking.
			return new HelpCoordinate();
		}
	}

	/// <summary>
	/// A layout that fills its parent's width, wraps its height and takes its Id from Utils.ID.
	/// </summary>
	public class LineView : RelativeLayout
	{
		public LineView(Context context)
			: base(context)
		{
			Initialize();
		}

		private void Initialize()
		{
			RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(LayoutParams.FillParent, LayoutParams.WrapContent);
			LayoutParameters = layout;
			Id = Utils.ID;
		}
	}

	/// <summary>
	/// Full-screen overlay that draws four captions with arrows to the outheating, outcooling,
	/// inheating and incooling targets.
	/// </summary>
	public class HelpHome : RelativeLayout
	{
		public Framework Framework { get; set; }

		private HelpCoordinates helpCoordinates;

		public HelpHome(Context context, HelpCoordinates hlpc)
			: base(context) 
		{
			helpCoordinates = hlpc;
			// An empty handler keeps Clicked non-null, so the Click forwarder below can invoke it
			// without a null check.
			Clicked += (sender) => { };
			Click += (sender, e) => { Clicked(sender); };
			Paint();
		}

		public delegate void OnClick(object sender);
		public event OnClick Clicked;

		/// <summary>
		/// Loads the typeface and builds a paint on every call. Line spacing comes from
		/// CalcHeight(18), and the returned point is the block's right edge at its vertical middle.
		/// </summary>
		private PointF DrawText(Canvas canvas, string[] text, int x, int y)
		{
			Typeface t = Typeface.CreateFromAsset(this.Context.Assets, "segoe.ttf");
			var paintText = new Paint();
			paintText.AntiAlias = true;
			paintText.Color = Color.White;
			paintText.SetTypeface(t);
			paintText.TextSize = Utils.Dps(Defaults.Font12);

			int lineHeight = CalcHeight(18);
			
			float[] widths = new float[text.Length];
			float maxWidth = 0;
			
			for (int i = 0; i < text.Length; i++)
			{
				widths[i] = paintText.MeasureText(text[i]);
				
				if (widths[i] > maxWidth)
					maxWidth = widths[i];
			}

			// Moves the block left in 5dp steps until it fits the display width, and stops at 3
			// px. For example, with a 480 px display, maxWidth 300, x 200 and density 1.5 (8 px
			// steps), x goes 192, 184, 176, and 476 then fits.
			bool contSearch = true;
			while (x + maxWidth > GetWidth() && contSearch == true)
			{
				x -= GetPixels(5);

				if (x < 3)
				{
					x = 3;
					contSearch = false;
				}
			}

			PointF pnt = new PointF();
			int top = y;

			// y is the text baseline. Each line is centred within the block of width maxWidth, and
			// y advances by lineHeight.
			for (int line = 0; line < text.Length; ++line)
			{
				canvas.DrawText(text[line], x + (maxWidth - widths[line]) / 2, y, paintText);
				y += lineHeight;
			}

			// Midpoint between the first and last baselines. For example, top 100 with three lines
			// of height 20 leaves y at 160, giving 100 + (160 − 20 − 100) / 2 = 120.
			float ofY = top + (y - lineHeight - top) / 2f;
			pnt = new PointF(x + maxWidth, ofY);

			return pnt;
		}

		/// <summary>
		/// Straight 2 px white line between the given points.
		/// </summary>
		private static void DrawLine(Canvas canvas, float bX, float bY, int eX, int eY)
		{
			var p = new Paint();
			p.AntiAlias = true;
			p.Color = Color.White;
			p.StrokeWidth = 2;

			canvas.DrawLine(bX, bY, eX, eY, p);
		}

		/// <summary>
		/// The control point sits at fraction ofX along the straight start-to-end line and is then
		/// shifted vertically by offset dp, so positive values bend the curve downward. For
		/// example, start (100,100), end (300,200), ofX 0.3 and 10 px of offset give a control
		/// point of (160,140).
		/// </summary>
		private void DrawArc(Canvas canvas, float bX, float bY, int eX, int eY, float ofX, int offset)
		{
			var p = new Paint();
			p.AntiAlias = true;
			p.Color = Color.White;
			p.StrokeWidth = 2;

			offset = GetPixels(offset);

			float x1 = bX + ((eX - bX) * ofX);
			float y1 = bY + ((eY - bY) * ofX) + offset;

			List<PointF> pnts = new List<PointF>();
			pnts.Add(new PointF(bX, bY));
			pnts.Add(new PointF(x1, y1));
			pnts.Add(new PointF(eX, eY));

			float[] parts = BuildBezier(pnts);

			canvas.DrawPoints(parts, p);

			// Takes an x,y pair 100 entries before the end of the sample buffer, so the arrowhead
			// follows the curve's direction as it nears the end rather than the straight chord;
			// this needs at least 100 entries, and BuildBezier returns 1000.
			bX = parts[parts.Length - 100];
			bY = parts[parts.Length - 99];

			DrawArrowHead(canvas, bX, bY, eX, eY);
		}

		/// <summary>
		/// Flattens the points into x,y doubles, asks BezierCurve.Bezier2D for 500 samples in a
		/// 1000-element buffer, and converts the result to floats for Canvas.DrawPoints.
		/// </summary>
		private static float[] BuildBezier(IList<PointF> pnts)
		{
			double[] points = new double[pnts.Count * 2];
			int cnt = 0;

			for (int i = 0; i < pnts.Count; i++)
			{
				points[cnt] = pnts[i].X;
				cnt++;
				points[cnt] = pnts[i].Y;
				cnt++;
			}

			double[] bezierPoints = new double[1000];

			BezierCurve bc = new BezierCurve();
			bc.Bezier2D(points, 500, bezierPoints);

			float[] arrPoints = new float[bezierPoints.Length];

			for (int i = 0; i < bezierPoints.Length; i++)
			{
				arrPoints[i] = (float)bezierPoints[i];
			}

			return arrPoints;
		}

		private static void DrawArrowHead(Canvas canvas, float x0, float y0, float x1, float y1)
		{

			var p = new Paint();
			p.AntiAlias = true;
			p.Color = Color.White;
			p.StrokeWidth = 2;
			p.SetStyle(global::Android.Graphics.Paint.Style.Stroke);

			float dx = x0 - x1;
			float dy = y0 - y1;
			// Direction from the tip (x1,y1) back toward (x0,y0); the two strokes are drawn at
			// that angle ±π/8 (22.5°).
			float angle = (float)Math.Atan2(dy, dx);

			float x_minus, y_minus;
			float angle1 = angle + (float)(Math.PI / 8);
			// The first pass uses angle + π/8 and then switches to angle − π/8 for the second. The
			// length of 20 is raw pixels and is not scaled by density.
			for (int i = 0; i < 2; i++)
			{
				x_minus = x1 + 20 * (float)Math.Cos(angle1);
				y_minus = y1 + 20 * (float)Math.Sin(angle1);

				canvas.DrawLine(x1, y1, x_minus, y_minus, p);
				angle1 = angle - (float)(Math.PI / 8);
			}
		}

		/// <summary>
		/// The order matters: hc is reused for each target, and x1 keeps outheating's X so the
		/// outcooling arrow also ends at outheating's X.
		/// </summary>
		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			HelpCoordinate hc = helpCoordinates.Get("outheating");

			int x1 = hc.X;

			string[] sa = new string[] { Translations.GetValue("T106", "Total heating capacity at "), Translations.GetValue("T110", "-10°C outdoor") + " / " + Translations.GetValue("T111", "20°C indoor") };
			PointF pnt = DrawText(canvas, sa, GetPixels(10), CalcHeight(15));

			// Ends the arrow at the middle of the outheating rectangle's left edge.
			DrawArc(canvas, pnt.X, pnt.Y, hc.X, hc.Y + hc.Height / 2, 0.3f, 5);

			hc = helpCoordinates.Get("outcooling");

			sa = new string[] { Translations.GetValue("T107", "Total cooling capacity at "), Translations.GetValue("T112", "+35°C outdoor") + " / " + Translations.GetValue("T113", "27°C indoor") };
			pnt = DrawText(canvas, sa, GetPixels(10), hc.Y + GetPixels(50));

			DrawArc(canvas, pnt.X, pnt.Y, x1, hc.Y + hc.Height / 2, 0.5f, -10);

			hc = helpCoordinates.Get("inheating");

			sa = new string[] { Translations.GetValue("T108", "Heating capacity at "), Translations.GetValue("T110", "-10°C outdoor"), Translations.GetValue("T111", "20°C indoor") };
			// The inheating caption starts just right of screen centre, and its arrow starts at
			// two thirds of the display width.
			DrawText(canvas, sa, (GetWidth() / 2) + GetPixels(10), hc.Y + CalcHeight(50));

			DrawArc(canvas, GetWidth() / 3 * 2, hc.Y + CalcHeight(40), hc.X + GetPixels(70), hc.Y + hc.Height, 0.3f, -20);

			hc = helpCoordinates.Get("incooling");

			sa = new string[] { Translations.GetValue("T109", "Cooling capacity at "), Translations.GetValue("T112", "+35°C outdoor"), Translations.GetValue("T113", "27°C indoor") };
			DrawText(canvas, sa, GetPixels(10), hc.Y + CalcHeight(50));
			DrawArc(canvas, GetPixels(30), hc.Y + CalcHeight(40), hc.X, hc.Y + hc.Height, 0.3f, -20);
		}

		/// <summary>
		/// Backdrop is black at alpha 150 of 255, with the view sized to fill its parent.
		/// </summary>
		private void Paint()
		{
			this.SetBackgroundColor(Color.Argb(150, 0, 0, 0));
			RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent);
			LayoutParameters = layout;
		}

		/// <summary>
		/// Converts dp to pixels, rounding half up, e.g. 10dp at density 1.5 gives (int)15.5 = 15.
		/// </summary>
		private int GetPixels(int dps)
		{
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int)((dps * scale) + 0.5f);
			return pixels;
		}

		/// <summary>
		/// Uses the display width, not this view's width, so the fit check in DrawText assumes the
		/// overlay spans the screen.
		/// </summary>
		private int GetWidth()
		{
			int width = this.Resources.DisplayMetrics.WidthPixels;

			return width;
		}

		private int ThisWidth()
		{
			int width = this.Width;

			return width;
		}

		private int ThisHeight()
		{
			int height = this.Height;

			return height;
		}

		/// <summary>
		/// Scales a value by display width against a 464 px reference, truncating, e.g. 18 on a 928
		/// px display gives 36.
		/// </summary>
		private int CalcHeight(int pixels)
		{
			int width = this.Resources.DisplayMetrics.WidthPixels;
			float newHeight = (pixels * width) / 464.0f;
			return (int)newHeight;
		}
	}

	/// <summary>
	/// Overlay with the same drawing helpers as HelpHome; OnDraw annotates seven targets, including
	/// the text field, power and remarks controls.
	/// </summary>
	public class HelpRoom : RelativeLayout
	{
		public Framework Framework { get; set; }

		private HelpCoordinates helpCoordinates;

		public HelpRoom(Context context, HelpCoordinates hlpc)
			: base(context) 
		{
			helpCoordinates = hlpc;
			Clicked += (sender) => { };
			Click += (sender, e) => { Clicked(sender); };
			Paint();
		}

		public delegate void OnClick(object sender);
		public event OnClick Clicked;

		private PointF DrawText(Canvas canvas, string[] text, int x, int y)
		{
			Typeface t = Typeface.CreateFromAsset(this.Context.Assets, "segoe.ttf");
			var paintText = new Paint();
			paintText.AntiAlias = true;
			paintText.Color = Color.White;
			paintText.SetTypeface(t);
			paintText.TextSize = Utils.Dps(Defaults.Font12);

			int lineHeight = CalcHeight(18);

			float[] widths = new float[text.Length];
			float maxWidth = 0;

			for (int i = 0; i < text.Length; i++)
			{
				widths[i] = paintText.MeasureText(text[i]);

				if (widths[i] > maxWidth)
					maxWidth = widths[i];
			}

			bool contSearch = true;
			while (x + maxWidth > GetWidth() && contSearch == true)
			{
				x -= GetPixels(5);

				if (x < 3)
				{
					x = 3;
					contSearch = false;
				}
			}

			PointF pnt = new PointF();
			int top = y;

			for (int line = 0; line < text.Length; ++line)
			{
				canvas.DrawText(text[line], x + (maxWidth - widths[line]) / 2, y, paintText);
				y += lineHeight;
			}

			float ofY = top + (y - lineHeight - top) / 2f;
			pnt = new PointF(x + maxWidth, ofY);

			return pnt;
		}

		private static void DrawLine(Canvas canvas, float bX, float bY, int eX, int eY)
		{
			var p = new Paint();
			p.AntiAlias = true;
			p.Color = Color.White;
			p.StrokeWidth = 2;

			canvas.DrawLine(bX, bY, eX, eY, p);
		}

		private void DrawArc(Canvas canvas, float bX, float bY, int eX, int eY, float ofX, int offset)
		{
			var p = new Paint();
			p.AntiAlias = true;
			p.Color = Color.White;
			p.StrokeWidth = 2;

			offset = GetPixels(offset);

			float x1 = bX + ((eX - bX) * ofX);
			float y1 = bY + ((eY - bY) * ofX) + offset;

			List<PointF> pnts = new List<PointF>();
			pnts.Add(new PointF(bX, bY));
			pnts.Add(new PointF(x1, y1));
			pnts.Add(new PointF(eX, eY));

			float[] parts = BuildBezier(pnts);

			canvas.DrawPoints(parts, p);

			bX = parts[parts.Length - 100];
			bY = parts[parts.Length - 99];

			DrawArrowHead(canvas, bX, bY, eX, eY);
		}

		private static float[] BuildBezier(IList<PointF> pnts)
		{
			double[] points = new double[pnts.Count * 2];
			int cnt = 0;

			for (int i = 0; i < pnts.Count; i++)
			{
				points[cnt] = pnts[i].X;
				cnt++;
				points[cnt] = pnts[i].Y;
				cnt++;
			}

			double[] bezierPoints = new double[1000];

			BezierCurve bc = new BezierCurve();
			bc.Bezier2D(points, 500, bezierPoints);

			float[] arrPoints = new float[bezierPoints.Length];

			for (int i = 0; i < bezierPoints.Length; i++)
			{
				arrPoints[i] = (float)bezierPoints[i];
			}

			return arrPoints;
		}

		private static void DrawArrowHead(Canvas canvas, float x0, float y0, float x1, float y1)
		{

			var p = new Paint();
			p.AntiAlias = true;
			p.Color = Color.White;
			p.StrokeWidth = 2;
			p.SetStyle(global::Android.Graphics.Paint.Style.Stroke);

			float dx = x0 - x1;
			float dy = y0 - y1;
			float angle = (float)Math.Atan2(dy, dx);

			float x_minus, y_minus;
			float angle1 = angle + (float)(Math.PI / 8);
			for (int i = 0; i < 2; i++)
			{
				x_minus = x1 + 20 * (float)Math.Cos(angle1);
				y_minus = y1 + 20 * (float)Math.Sin(angle1);

				canvas.DrawLine(x1, y1, x_minus, y_minus, p);
				angle1 = angle - (float)(Math.PI / 8);
			}
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			HelpCoordinate hc = helpCoordinates.Get("outheating");

			int x1 = hc.X;

			string[] sa = new string[] { Translations.GetValue("T106", "Total heating capacity at "), Translations.GetValue("T110", "-10°C outdoor") + " / " + Translations.GetValue("T111", "20°C indoor") };
			PointF pnt = DrawText(canvas, sa, GetPixels(10), CalcHeight(15));

			// Ends the arrow at the target's top-left corner, unlike the mid-edge endpoints used
			// in HelpHome.
			DrawArc(canvas, pnt.X, pnt.Y, hc.X, hc.Y, 0.3f, 5);

			hc = helpCoordinates.Get("outcooling");

			sa = new string[] { Translations.GetValue("T107", "Total cooling capacity at "), Translations.GetValue("T112", "+35°C outdoor") + " / " + Translations.GetValue("T113", "27°C indoor") };
			// This caption sits at a fixed scaled height instead of being placed relative to its
			// target.
			pnt = DrawText(canvas, sa, GetPixels(10), CalcHeight(110));

			DrawArc(canvas, pnt.X, pnt.Y, x1, hc.Y, 0.5f, -10);

			hc = helpCoordinates.Get("inheating");

			sa = new string[] { Translations.GetValue("T108", "Heating capacity at "), Translations.GetValue("T110", "-10°C outdoor"), Translations.GetValue("T111", "20°C indoor"), Translations.GetValue("T223", "nominal (simultanious)") };
			DrawText(canvas, sa, (GetWidth() / 2) + GetPixels(10), hc.Y + CalcHeight(50));

			DrawArc(canvas, GetWidth() / 3 * 2 + GetPixels(20), hc.Y + CalcHeight(40), hc.X + GetPixels(100), hc.Y + CalcHeight(20), 0.3f, -20);

			hc = helpCoordinates.Get("incooling");

			sa = new string[] { Translations.GetValue("T109", "Cooling capacity at "), Translations.GetValue("T112", "+35°C outdoor"), Translations.GetValue("T113", "27°C indoor"), Translations.GetValue("T223", "nominal (simultanious)") };
			DrawText(canvas, sa, GetPixels(10), hc.Y + CalcHeight(50));
			DrawArc(canvas, GetPixels(70), hc.Y + CalcHeight(40), hc.X, hc.Y + hc.Height, 0.3f, -20);

			// Display the 'change location name' section of the help screens
			hc = helpCoordinates.Get("intext");

			// x1 and y1 hold the bottom-centre of the intext rectangle and are used later to place
			// the inpower caption and arrow, so this must run before that section.
			x1 = hc.X + hc.Width / 2;

			int y1 = hc.Y + hc.Height;

			sa = new string[] { Translations.GetValue("T115", "Free text field for the location of the unit") };
			pnt = DrawText(canvas, sa, GetPixels(10), hc.Y - CalcHeight(30));

			DrawArc(canvas, GetPixels(20), pnt.Y + CalcHeight(10), GetPixels(40), hc.Y + hc.Height / 2, 0.6f, 10);

			// Display the 'power' section of the help screens
			hc = helpCoordinates.Get("inpower");

			sa = new string[] { Translations.GetValue("T114", "Change capacity of indoor unit") };
			pnt = DrawText(canvas, sa, GetPixels(40), y1 + GetPixels(10));

			DrawArc(canvas, x1, pnt.Y + GetPixels(10), hc.X, hc.Y + hc.Height, 0.3f, 10);

			// Display the 'info text' section of the help screens
			hc = helpCoordinates.Get("remarks");

			sa = new string[] { Translations.GetValue("T116", "Free text field for details on the unit"), Translations.GetValue("T117", "installation or precise loaction of the unit"), Translations.GetValue("T144", "") };
			// Places the caption 190 scaled units above the overlay's own bottom edge, measured by
			// its laid-out Height.
			pnt = DrawText(canvas, sa, GetPixels(10), ThisHeight() - CalcHeight(190));

			// Ends the arrow 10dp inside the remarks rectangle's right edge, at its vertical
			// middle.
			DrawArc(canvas, pnt.X, pnt.Y, hc.X + hc.Width - GetPixels(10), hc.Y + hc.Height / 2, 0.7f, -10);
		}

		private void Paint()
		{
			this.SetBackgroundColor(Color.Argb(150, 0, 0, 0));
			RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent);
			LayoutParameters = layout;
		}

		private int GetPixels(int dps)
		{
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int)((dps * scale) + 0.5f);
			return pixels;
		}

		private int GetWidth()
		{
			int width = this.Resources.DisplayMetrics.WidthPixels;

			return width;
		}

		private int ThisWidth()
		{
			int width = this.Width;

			return width;
		}

		private int ThisHeight()
		{
			int height = this.Height;

			return height;
		}

		/// <summary>
		/// Uses the same 464 px width reference as HelpHome, so both overlays scale alike.
		/// </summary>
		private int CalcHeight(int pixels)
		{
			int width = this.Resources.DisplayMetrics.WidthPixels;
			float newHeight = (pixels * width) / 464.0f;
			return (int)newHeight;
		}
	}
}
