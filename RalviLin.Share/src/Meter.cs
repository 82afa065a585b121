/*
 * A horizontal gauge view that shows a value against a min–max band, with min and max labels above
 * and value labels below. The constructor builds the child labels and spacers once, and OnDraw
 * paints the band, ticks and needle into the row the first spacer reserves. Repaint and Clear set
 * the labels and the shared needlePosition field, then call Invalidate so OnDraw redraws with the
 * new position. All horizontal geometry comes from the width passed to the constructor; vertical
 * sizes are scaled from the screen width by CalcHeight.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using RalviLin.Mobile;

namespace RalviLin.Share
{
	public class Meter : RelativeLayout
	{
		public Framework Framework { get; set; }

		private TextView txtBTU1;
		private TextView txtBTU2;

		private TextView txtP1;
		private TextView txtP2;
		private LineView line2;

		private LineView line;

		/// <summary>
		/// Pixel width supplied by the caller. GetWidth returns this rather than the measured view
		/// width, so drawing can use it before layout.
		/// </summary>
		private int width;
		/// <summary>
		/// Needle x in view pixels. Repaint and Clear write it and OnDraw reads it.
		/// </summary>
		private float needlePosition;

		public Meter (Context context, Framework framework, int w)
			: base (context)
		{
			Framework = framework;
			width = w;
			Id = Utils.ID;
			// A ViewGroup skips OnDraw by default, so without this the band and needle would never
			// be painted.
			SetWillNotDraw (false);

			Paint ();
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);

			// The band starts one label-row high, at the same CalcHeight(24) used for txtBTU1. It
			// therefore fills the row held by the transparent line spacer.
			int START_HEIGHT = CalcHeight (24);
			int GREEN_HEIGHT = CalcHeight (24);

			Paint paint = new Paint ();
			paint.AntiAlias = true;
			paint.Color = Color.Black;
			paint.StrokeWidth = 1;
			paint.SetStyle (Android.Graphics.Paint.Style.Stroke);



			// Band edges: the green band is centred. For a width of 600, the green width is 396,
			// x1 = 102, x2 = 498 and the tick step x3 = 39.6.
			float x1 = (GetWidth () - GetGreenWidth ()) / 2f;
			float x2 = GetWidth () - ((GetWidth () - GetGreenWidth ()) / 2f);
			float x3 = ((x2 - x1)) / 10;

			Paint paintRed = new Paint ();
			paintRed.AntiAlias = true;
			paintRed.Color = Defaults.MeterRed;
			paintRed.StrokeWidth = 1;
			paintRed.SetStyle (Android.Graphics.Paint.Style.FillAndStroke);
			canvas.DrawRect (0, START_HEIGHT, x1, START_HEIGHT + GREEN_HEIGHT, paintRed);
			// The right red block spans three tick steps past x2 instead of running to the view
			// edge.
			canvas.DrawRect (x2, START_HEIGHT, x2 + (3 * x3), START_HEIGHT + GREEN_HEIGHT, paintRed);

			Paint paintGreen = new Paint ();
			paintGreen.AntiAlias = true;
			paintGreen.Color = Defaults.MeterGreen;
			paintGreen.StrokeWidth = 1;
			paintGreen.SetStyle (Android.Graphics.Paint.Style.FillAndStroke);
			canvas.DrawRect (x1, START_HEIGHT, x2, START_HEIGHT + GREEN_HEIGHT, paintGreen);

			paint.StrokeWidth = 2;
			canvas.DrawLine (x1, START_HEIGHT + GREEN_HEIGHT - 15, x1, START_HEIGHT + GREEN_HEIGHT, paint);
			canvas.DrawLine (x2, START_HEIGHT + GREEN_HEIGHT - 15, x2, START_HEIGHT + GREEN_HEIGHT, paint);


			// Nine inner ticks split the green band into ten parts. The middle one (i == 5) is
			// drawn 15 high like the two edge ticks; the others are 10 high.
			for (int i = 1; i < 10; i++) {
				float tempX2 = x1 + (x3 * i);
				if (i == 5) {
					paint.StrokeWidth = 2;
					canvas.DrawLine (tempX2, START_HEIGHT + GREEN_HEIGHT - 15, tempX2, START_HEIGHT + GREEN_HEIGHT, paint);
				} else {
					paint.StrokeWidth = 1;
					canvas.DrawLine (tempX2, START_HEIGHT + GREEN_HEIGHT - 10, tempX2, START_HEIGHT + GREEN_HEIGHT, paint);
				}
			}

			paint.StrokeWidth = 1;

			// Three extra ticks on each side continue the same spacing into the red zones.
			for (int i = 1; i < 4; i++) {
				float tempX1 = x1 - (i * x3);
				canvas.DrawLine (tempX1, START_HEIGHT + GREEN_HEIGHT - 10, tempX1, START_HEIGHT + GREEN_HEIGHT, paint);
			}
			for (int i = 1; i < 4; i++) {
				float tempX1 = x2 + (i * x3);
				canvas.DrawLine (tempX1, START_HEIGHT + GREEN_HEIGHT - 10, tempX1, START_HEIGHT + GREEN_HEIGHT, paint);
			}

			// The needle is drawn twice, first wide in the background colour and then narrower in
			// the heating colour, so it shows an outline against the band.
			paint.StrokeWidth = 5;
			paint.Color = Defaults.BackColor;
			canvas.DrawLine (needlePosition, START_HEIGHT, needlePosition, START_HEIGHT + GREEN_HEIGHT, paint);
			paint.StrokeWidth = 3;
			paint.Color = Defaults.HeatingColor;
			canvas.DrawLine (needlePosition, START_HEIGHT, needlePosition, START_HEIGHT + GREEN_HEIGHT, paint);
		}

		/// <summary>
		/// Sets the labels and the needle position, and redraws the needle.
		/// </summary>
		public void Repaint (decimal min, decimal max, decimal value, string suffix)
		{
			decimal x1 = (decimal)(GetWidth () - GetGreenWidth ()) / 2m;
			decimal w = GetGreenWidth ();
			decimal v = value;
			// The gap to max is taken from the raw value before clamping, so txtP2 shows a
			// negative number when the value exceeds max.
			decimal distanceToMax = (max - v);

			if (v > max) {
				v = max;
			}
			// On a scale from 0 or above, a value below zero is raised to 0 before scaling. When min
			// is above 0, that still maps the needle left of the band.
			if (v <= 0 && min >= 0) {
				v = 0;
			}

			if (max == 0) {
				v = 0;
			}

			// Equal min and max would divide by zero, so the needle goes to the band's left edge
			// instead.
			if (max == min) {
				v = 0;
			} else {
				// Linear map into the band. With min 0, max 200, value 50 and width 600:
				// (50/200)*396 = 99, plus x1 102 gives 201.
				v = ((v - min) / (max - min)) * w;
			}
			v += x1;

			// The needle may sit at most 20 px outside either band edge. With min -100, max 100
			// and value -300, v = -396 + 102 = -294, which is raised to 82.
			if (v < x1 - 20) {
				v = x1 - 20;
			}
			if (v > x1 + w + 20) {
				v = x1 + w + 20;
			}

			txtBTU1.Text = ((int)min) + suffix;
			txtBTU2.Text = ((int)max) + suffix;
			string sub = "";
			// suffix must not be null here. The " (!)" marker depends on the raw value exceeding
			// 110 and ignores max.
			if(!suffix.Equals(""))	{					
				if(value > 110){
					sub = " (!)";
				}
			}
			txtP1.Text = ((int)value) + suffix + sub;
			txtP2.Text = ((int)(distanceToMax)) + suffix;

			needlePosition = (float)v;
			Invalidate ();
		}

		public void Clear ()
		{
			int x1 = (int)((GetWidth () - GetGreenWidth ()) / 2f);

			txtBTU1.Text = "";
			txtBTU2.Text = "";
			txtP1.Text = "";
			txtP2.Text = "";

			// Clearing parks the needle on the band's left edge, where a value equal to min would
			// sit.
			needlePosition = x1;
			Invalidate ();
		}

		private void Paint ()
		{
			// The view sets its own layout parameters: 10 dp margins and a height scaled from 50
			// design units.
			RelativeLayout.LayoutParams paramsOvalContainer = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
			paramsOvalContainer.TopMargin = GetPixels (10);
			paramsOvalContainer.Height = CalcHeight (50);
			paramsOvalContainer.RightMargin = GetPixels (10);
			paramsOvalContainer.LeftMargin = GetPixels (10);
			LayoutParameters = paramsOvalContainer;

			// Each child is created only while its field is null, so calling this method again
			// does not add duplicate views.
			if (txtBTU1 == null) {
				txtBTU1 = new TextView (Context);
				RelativeLayout.LayoutParams paramsTxt = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				paramsTxt.AddRule (LayoutRules.AlignParentLeft);
				txtBTU1.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtBTU1.SetTextColor (Android.Graphics.Color.Black);
				txtBTU1.TextSize = Defaults.Font12;
				txtBTU1.SetHeight (CalcHeight (24));
				txtBTU1.SetPadding (GetPixels (5), 0, 0, 0);
				txtBTU1.LayoutParameters = paramsTxt;
				txtBTU1.Id = Utils.ID;
				txtBTU1.Text = "";
				txtBTU1.Gravity = GravityFlags.Bottom;
				this.AddView (txtBTU1);
			}

			if (txtBTU2 == null) {
				txtBTU2 = new TextView (Context);
				RelativeLayout.LayoutParams paramsTxt = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				// txtBTU2 is aligned to txtBTU1's bottom, so txtBTU1 needs its Id before this rule
				// is added.
				paramsTxt.AddRule (LayoutRules.AlignBottom, txtBTU1.Id);
				paramsTxt.AddRule (LayoutRules.AlignParentRight);
				txtBTU2.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtBTU2.SetTextColor (Android.Graphics.Color.Black);
				txtBTU2.TextSize = Defaults.Font12;
				txtBTU2.SetHeight (GetPixels (24));
				txtBTU2.SetPadding (0, 0, GetPixels (5), 0);
				txtBTU2.LayoutParameters = paramsTxt;
				txtBTU2.Id = Utils.ID;
				txtBTU2.Text = "";
				txtBTU2.Gravity = GravityFlags.Bottom;
				this.AddView (txtBTU2);
			}

			if (line == null) {
				line = new LineView (Context);
				// The cast requires LineView to already carry RelativeLayout.LayoutParams.
				RelativeLayout.LayoutParams paramsTxt = (RelativeLayout.LayoutParams)line.LayoutParameters;
				paramsTxt.AddRule (LayoutRules.Below, txtBTU1.Id);
				paramsTxt.SetMargins (GetPixels (5), 0, GetPixels (5), 0);
				paramsTxt.Height = CalcHeight (24);
				line.LayoutParameters = paramsTxt;
				line.SetBackgroundColor (Android.Graphics.Color.Transparent);
				this.AddView (line);
			}


			if (txtP1 == null) {
				txtP1 = new TextView (Context);
				RelativeLayout.LayoutParams paramsTxt = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				paramsTxt.AddRule (LayoutRules.Below, line.Id);
				paramsTxt.AddRule (LayoutRules.AlignParentLeft);
				txtP1.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtP1.SetTextColor (Android.Graphics.Color.Black);
				txtP1.TextSize = Defaults.Font12;
				txtP1.SetHeight (CalcHeight (24));
				txtP1.SetPadding (GetPixels (5), 0, 0, 0);
				txtP1.LayoutParameters = paramsTxt;
				txtP1.Text = "";
				txtP1.Id = Utils.ID;
				txtP1.Gravity = GravityFlags.Top;
				this.AddView (txtP1);
			}

			if (txtP2 == null) {
				txtP2 = new TextView (Context);
				RelativeLayout.LayoutParams paramsTxt = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				paramsTxt.AddRule (LayoutRules.Below, line.Id);
				paramsTxt.AddRule (LayoutRules.AlignParentRight);
				txtP2.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtP2.SetTextColor (Android.Graphics.Color.Black);
				txtP2.TextSize = Defaults.Font12;
				txtP2.SetPadding (0, 0, GetPixels (5), 0);
				txtP2.LayoutParameters = paramsTxt;
				txtP2.Text = "";
				txtP2.Gravity = GravityFlags.Top;
				this.AddView (txtP2);
			}

			if (line2 == null) {
				line2 = new LineView (Context);
				RelativeLayout.LayoutParams paramsTxt = (RelativeLayout.LayoutParams)line2.LayoutParameters;
				paramsTxt.AddRule (LayoutRules.Below, txtP1.Id);
				paramsTxt.SetMargins (GetPixels (5), 0, GetPixels (5), 0);
				paramsTxt.Height = CalcHeight (5);
				line2.LayoutParameters = paramsTxt;
				line2.SetBackgroundColor (Android.Graphics.Color.Transparent);
				this.AddView (line2);
			}

			// The needle starts at the band's left edge until Repaint or Clear moves it.
			needlePosition = (GetWidth () - GetGreenWidth ()) / 2f;
		}

		private int GetPixels (int dps)
		{
			float scale = Resources.DisplayMetrics.Density;
			// Converts dp to pixels, rounded to nearest. At density 1.5, 5 dp gives 7.5 + 0.5 = 8.
			int pixels = (int)(dps * scale + 0.5f);
			return pixels;
		}

		int GetWidth ()
		{
			return width;
		}

		private int GetGreenWidth ()
		{
			// The green band is 66% of the width, truncated. A width of 600 gives 396.
			return (int)(width * 0.66f);
		}

		private int ThisWidth ()
		{
			int width = this.Width;
			return width;
		}

		private int ThisHeight ()
		{
			int height = Height;
			return height;
		}

		private int CalcHeight (int pixels)
		{
			int width = Resources.DisplayMetrics.WidthPixels;
			width -= GetPixels (10);
			// Scales a design size drawn for a 465-unit-wide layout to the screen width minus 10
			// dp. At 1080 px and density 3: 24 * 1050 / 465 ≈ 54.
			float tempHeight = (pixels * width) / 465f;
			return (int)tempHeight;
		}
	}
}
