/*
 * Shows the outdoor unit card: a bordered panel with a photo, a title, the maximum number of
 * indoor connections, heating and cooling capacities, and a meter. The constructor builds the
 * child views once through Paint. Repaint then takes the framework's selected model, falling back
 * to the calculated one, and fills the views. It also sets the border color that OnDraw strokes
 * and moves the meter needle through DrawNeedle. Repaint writes to the child views without null
 * checks, so Paint must have run first. Tapping the card raises Clicked with 0.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Webkit;
using Android.Runtime;
using RalviLin.Mobile;

namespace RalviLin.Share
{
	public class OutdoorUnit : RelativeLayout
	{
		private TextView 		txtTitle;
		private TextView 		txtConnections;
		private TextView 		txtHeating;
		private TextView 		txtCooling;
		private ImageView 		imgImage;
		private Meter			meter;
		private LineView		line;
		/// <summary>
		/// Model shown by the last Repaint. DrawNeedle reads this field, so Repaint must assign it
		/// before calling DrawNeedle.
		/// </summary>
		private Entry			outdoorUnit;
		/// <summary>
		/// Stroke color of the rounded border in OnDraw. Repaint chooses it from the model's _color
		/// value and resets it to the default when there is no model.
		/// </summary>
		private Color			borderColor;
		/// <summary>
		/// Name of the model field read for the title. It is id unless the stored brand matches the
		/// value below, compared case-insensitively.
		/// </summary>
		private string			key;

		public string Title { get; set; }
		public Framework Framework { get; set; } 	

		public delegate void OnClick (int room);
		public event OnClick Clicked;

		public OutdoorUnit (Context context, Framework framework) : base (context) {
			this.Framework = framework;
			key = "id";
			string brand = Vault.GetStringValue ("brand");
			if (brand.ToLower().Equals ("fujitsu") ) {
				key = "fujitsu";
			}
			IsShowEdit = false;
			// An empty handler keeps Clicked non-null, so the Click handler can raise it without a
			// check.
			Clicked += delegate {};
			this.Click += delegate {
				Clicked(0);
			};
			this.Title = Translations.GetValue ("T122", "Not selected");
			borderColor = Defaults.BorderColor;
			this.Id = 300;
			// Builds the child views. Until Repaint runs, several of them show Title as
			// placeholder text.
			Paint ();
		}

		/// <summary>
		/// Takes the selected outdoor model if set, else the calculated one, else none, and updates
		/// every child view and the border color from it.
		/// </summary>
		public void Repaint() {
			outdoorUnit = null;
			if (this.Framework.SelectedOutdoorModel != null) {
				outdoorUnit = this.Framework.SelectedOutdoorModel;
			} else if (this.Framework.CalculatedOutdoorModel != null) {
				outdoorUnit = this.Framework.CalculatedOutdoorModel;
			} else {
				outdoorUnit = null;
			}
			if (outdoorUnit == null) {
				txtTitle.Text = Translations.GetValue ("T123", "No outdoor unit selected");
				txtHeating.Text = "";
				txtCooling.Text = "";
				// With no model, DrawNeedle clears the meter, so -1 is never drawn as a needle.
				DrawNeedle(-1);
				borderColor = Defaults.BorderColor;
			} else {
				// The _color value picks what is shown. Green shows heating and cooling in kW with
				// the needle at _p1. Yellow and red show only _cap, and red pins the needle to the
				// top of the scale through the 9999 value that DrawNeedle replaces. Any other
				// value shows no capacities.
				switch (outdoorUnit.GetStringValue ("_color")) {
					case "yellow":
						txtHeating.Text = outdoorUnit.GetStringValue("_cap");
						txtCooling.Text = "";
						borderColor = Defaults.YellowColor;
						DrawNeedle (0);
						break;
					case "green":
						txtHeating.Text = outdoorUnit.GetStringValue("_heating_10") + " kW";
						txtCooling.Text = outdoorUnit.GetStringValue("_cooling") + " kW";
						borderColor = Defaults.GreenColor;
						DrawNeedle (Utils.GetInteger(outdoorUnit.GetStringValue("_p1")));
						break;
					case "red":
						txtHeating.Text = outdoorUnit.GetStringValue("_cap");
						txtCooling.Text = "";
						borderColor = Defaults.HeatingColor;
						DrawNeedle (9999);
						break;
					default:
						borderColor = Defaults.BorderColor;
						txtHeating.Text = "";
						txtCooling.Text = "";
						DrawNeedle (0);
						break;
				}
				txtTitle.Text = outdoorUnit.GetStringValue (key);
			}
			if (outdoorUnit != null) {
				txtConnections.Text = Translations.GetValue ("T124", "max. indoor")+": "+outdoorUnit.GetStringValue ("maxcon");
				// Photo names are lowercased and hyphens become underscores, because Android
				// drawable resource names allow neither uppercase letters nor hyphens.
				string img = outdoorUnit.GetStringValue ("photo").ToLower ();
				img = img.Replace ("-", "_");
				if (!img.Equals ("")) {
					imgImage.Visibility = ViewStates.Visible;
					// The drawable is looked up by name at run time, so the photo value must match
					// a drawable in the app's package.
					int resID = this.Resources.GetIdentifier ("drawable/" + img, null, base.Context.PackageName);
					imgImage.SetImageResource (resID);
				} else {
					imgImage.Visibility = ViewStates.Invisible;
				}
			} else {
				imgImage.Visibility = ViewStates.Invisible;
				txtConnections.Text = "";
			}
		}

		public bool IsShowEdit {get; set;}

		public void AddHelpCoordinates (HelpCoordinates hlp) {
			hlp.Add ("outdoor", this);
			hlp.Add ("outheating", txtHeating);
			hlp.Add ("outcooling", txtCooling);
		}

		/// <summary>
		/// Strokes a rounded border 4 px wide, inset 4 px from each edge so the stroke stays inside
		/// the view bounds, with a 10 dp corner radius, in the color Repaint last chose.
		/// </summary>
		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			Paint p = new Paint();
			p.AntiAlias = true;
			p.Color = Defaults.ShadowColor;
			p.StrokeWidth = 1;
			p.SetStyle (global::Android.Graphics.Paint.Style.Stroke);
			p.Color = borderColor;
			p.StrokeWidth = 4; 

			Rect rect = new Rect(4, 4, ThisWidth() - 4, ThisHeight() - 4);

			canvas.DrawRoundRect(new RectF(rect), GetPixels(10), GetPixels(10), p);
		}

		/// <summary>
		/// Sets the card's own size and margins, then creates each child view only while its field
		/// is null, so repeated calls add no duplicates. Children are positioned by id rules, so
		/// the image and title must exist before the views that refer to their ids.
		/// </summary>
		private void Paint() {
			this.SetBackgroundColor (Defaults.BackColor);
			LayoutParams lp = new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
			lp.TopMargin = GetPixels(5);
			lp.Width = GetWidth();
			lp.RightMargin = GetPixels(5);
			lp.LeftMargin = GetPixels(5);
			lp.BottomMargin = GetPixels (5);
			this.LayoutParameters = lp;

			if (imgImage == null) {
				imgImage = new ImageView (base.Context);
				RelativeLayout.LayoutParams imgP = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
				imgP.AddRule (LayoutRules.Below, 200);
				// The photo takes 40% of the usable width less 5 dp, with height at 75:100 of
				// width. For example, on a 1080 px screen at density 3 the usable width is 1050,
				// which gives a width of 420 − 15 = 405 and a height of 225 × 405 / 300 = 303
				// after integer division.
				imgP.Width = (int)(GetWidth() * 0.4) - GetPixels (5);
				imgP.Height =  (GetPixels (75) * imgP.Width / GetPixels (100));
				imgImage.SetBackgroundColor (Color.Transparent);
				imgImage.SetPadding (GetPixels (5), 0, 0, 0);
				imgImage.LayoutParameters = imgP;
				imgImage.Id = Utils.ID;
				this.AddView (imgImage);
			}

			if (txtTitle == null) {
				txtTitle = new TextView (base.Context);
				LayoutParams p = new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				p.AddRule (LayoutRules.RightOf, imgImage.Id);
				p.TopMargin = GetPixels (2);
				txtTitle.SetBackgroundColor (Color.Transparent);
				txtTitle.SetTextColor (Color.Black);
				txtTitle.TextSize = Defaults.Font16;
				txtTitle.SetPadding (GetPixels (5), 0, 0, 0);
				txtTitle.LayoutParameters = p;
				txtTitle.Id = Utils.ID;
				txtTitle.Text = Title;
				this.AddView (txtTitle);
			}
			if (txtConnections == null) {
				txtConnections = new TextView (base.Context);
				LayoutParams p = new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				p.AddRule(LayoutRules.Below, txtTitle.Id);
				p.AddRule (LayoutRules.RightOf, imgImage.Id);
				txtConnections.SetBackgroundColor (Color.Transparent);
				txtConnections.SetTextColor (Color.Black);
				txtConnections.TextSize = Defaults.Font12;
				txtConnections.SetPadding (GetPixels (5), 0, 0, 0);
				txtConnections.LayoutParameters = p;
				txtConnections.Id = Utils.ID;
				txtConnections.Text = Title;
				this.AddView (txtConnections);
			}
			if (line == null) {
				line = new LineView(base.Context);
				RelativeLayout.LayoutParams lp1 = (RelativeLayout.LayoutParams)line.LayoutParameters;
				lp1.AddRule(LayoutRules.Below, txtConnections.Id);
				lp1.AddRule (LayoutRules.RightOf, imgImage.Id);
				lp1.SetMargins (GetPixels (5), 0, GetPixels (5), 0);
				lp1.Height = 2;
				line.LayoutParameters = lp1;
				line.SetBackgroundColor (Defaults.ShadowColor);
				this.AddView (line);
			}
			if (txtHeating == null) {
				txtHeating = new TextView (base.Context);
				RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				p.AddRule (LayoutRules.AlignParentRight);
				// Heating sits at the right edge level with the title; cooling sits below it,
				// level with the connections line.
				p.AddRule (LayoutRules.AlignBottom, txtTitle.Id );
				p.RightMargin = GetPixels (5);
				txtHeating.SetBackgroundColor (Color.Transparent);
				txtHeating.SetTextColor (Defaults.HeatingColor);
				txtHeating.TextSize = Defaults.Font12;
				txtHeating.SetPadding (0, 0, GetPixels (5), 0);
				txtHeating.LayoutParameters = p;
				txtHeating.Id = Utils.ID;
				txtHeating.Text = Title;
				this.AddView (txtHeating);
			}
			if (txtCooling == null) {
				txtCooling = new TextView (base.Context);
				RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				p.AddRule (LayoutRules.AlignBottom, txtConnections.Id);
				p.AddRule (LayoutRules.AlignParentRight);
				p.RightMargin = GetPixels (5);
				txtCooling.SetBackgroundColor (Color.Transparent);
				txtCooling.SetTextColor (Defaults.CoolingColor);
				txtCooling.TextSize = Defaults.Font12;
				txtCooling.SetPadding (0, 0, GetPixels (5), 0);
				txtCooling.LayoutParameters = p;
				txtCooling.Text = Title;
				this.AddView (txtCooling);
			}
			if (meter == null) {
				// The meter gets the width left beside the photo: usable width minus (44% of it
				// less 5 dp). With 1050 px at density 3 that is 1050 − (462 − 15) = 603 px.
				int w = GetWidth () - ((int)(GetWidth () * 0.44) - GetPixels (5));
				meter = new Meter (base.Context, this.Framework, w);
				RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				p.AddRule (LayoutRules.RightOf, imgImage.Id);
				p.AddRule (LayoutRules.Below, txtConnections.Id);
				p.BottomMargin = GetPixels (5);
				p.LeftMargin = GetPixels (5);
				p.RightMargin = GetPixels (5);
				meter.LayoutParameters = p;
				meter.SetBackgroundColor (Color.Transparent);
				this.AddView (meter);
			}
		}

		/// <summary>
		/// Sends a needle value to the meter on one of two scales. Unless _m8 is "true", the scale
		/// runs from the model's minindex to maxindex with no unit; otherwise it runs from 80 to
		/// 130 in percent. The value 9999 is replaced by the top of the active scale. With no
		/// current model the meter is cleared and val is ignored.
		/// </summary>
		private void DrawNeedle(int val) {
			if (outdoorUnit != null) {
				bool indexScale = !outdoorUnit.GetStringValue("_m8").Equals ("true");
				if (indexScale) {
					int max = Utils.GetInteger (outdoorUnit.GetStringValue ("maxindex"));
					int min = Utils.GetInteger (outdoorUnit.GetStringValue ("minindex"));
					if (val == 9999) {
						val = max;
					}
					meter.Repaint (min, max, val, "");
				} else {
					if (val == 9999) {
						val = 130;
					}
					meter.Repaint (80, 130, val, "%");
				}
			} else {
				meter.Clear ();
			}
		}

		/// <summary>
		/// Converts dp to pixels using the screen density, adding 0.5 before truncating so the
		/// result rounds to nearest. For example, 10 dp at density 1.5 gives 15.5, returned as 15.
		/// </summary>
		private int GetPixels(int dps)
		{
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int) (dps * scale + 0.5f);
			return pixels;
		}

		/// <summary>
		/// Usable card width: the full screen width minus 10 dp, which covers the card's 5 dp left
		/// and right margins.
		/// </summary>
		private int GetWidth() {
			int width = this.Resources.DisplayMetrics.WidthPixels;
			width = width - GetPixels(10);
			Console.WriteLine ("Width: "+width);
			return width;
		}

		/// <summary>
		/// Laid-out width, which is 0 before the first layout pass. OnDraw uses it with ThisHeight
		/// for the border rectangle.
		/// </summary>
		private int ThisWidth() {
			int width = this.Width;
			Console.WriteLine ("This Width: "+width);
			return width;
		}

		private int ThisHeight() {
			int height = this.Height;
			Console.WriteLine ("This Height: "+height);
			return height;
		}

		/// <summary>
		/// Scales a height designed for a 465 px wide layout to the usable screen width, raising it
		/// to min if it comes out smaller. For example, 100 at 1050 px usable gives 100 × 1050 /
		/// 465 ≈ 225.8, returned as 225.
		/// </summary>
		private int CalcHeight(int pixels, float min) {
			int w = this.Resources.DisplayMetrics.WidthPixels;
			w = w - GetPixels (10);
			float h = (float)pixels * w / 465f;
			if (h < min) {
				h = min;
			}
			return (int)h;
		}
	}
}
