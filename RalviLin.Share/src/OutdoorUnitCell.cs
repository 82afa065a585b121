/*
 * Shows one entry of Framework.OutdoorUnits as a clickable card. The constructor builds the child
 * views once through Paint. Setting UnitID calls Repaint, which reads the entry at that index and
 * fills the title, capacity texts, photo, selection marker, meter and border color. A click
 * toggles Framework.SelectedOutdoorModel between that entry and null, then raises Clicked with the
 * index. OnDraw draws the border in the color Repaint chose, plus a filled strip on the left.
 */
namespace RalviLin.Share {
	using System;
	using Android.Animation;
	using Android.App;
	using Android.Content;
	using Android.Content.Res;
	using Android.Graphics;
	using Android.Graphics.Drawables;
	using Android.Graphics.Drawables.Shapes;
	using Android.Media;
	using Android.OS;
	using Android.Runtime;
	using Android.Views;
	using Android.Views.Animations;
	using Android.Widget;
	using RalviLin.Mobile;
	using Java.Nio;

	/// <summary>
	/// Class OutdoorUnitCell.
	/// </summary>
	public class OutdoorUnitCell : RelativeLayout {
		TextView txtTitle;
		TextView txtConnections;
		TextView txtHeating;
		TextView txtCooling;
		TextView txtExtra;
		ImageView imgImage;
		ImageView imgSelect;
		LineView line;
		Meter meter;

		/// <summary>
		/// Cached by Repaint before it calls DrawNeedle, which reads this field and does nothing
		/// while it is null.
		/// </summary>
		Entry outdoorUnit = null;
		/// <summary>
		/// Chosen by Repaint from the entry's "_color" value and read by OnDraw on the next draw.
		/// </summary>
		Color borderColor;
		int unitID = 0;
		/// <summary>
		/// Name of the entry field shown as the title; the constructor may switch it depending on
		/// the stored brand.
		/// </summary>
		string key = "id";

		public string Title { get; set; }

		public Framework Framework { get; set; }

		public OutdoorUnitCell (Context context, Framework framework) : base (context) {
			this.Framework = framework;
			
			// The brand is lowercased first, so any letter case of the matching value selects the
			// alternate key.
			if (Vault.GetStringValue("brand").ToLower().Equals("fujitsu")) {
				this.key = "fujitsu";
			}
			this.IsShowEdit = false;

			// The empty handler keeps Clicked non-null, so the Click handler below can invoke it
			// without a check.
			Clicked += unit => { // Default implementation

			};

			this.Click += delegate (object sender, EventArgs e) {
				// Toggle: if the entry at unitID is already the selected model, selection is
				// cleared, otherwise this entry becomes selected. The handler does not call
				// Repaint, so the marker changes only on the next Repaint.
				this.Framework.SelectedOutdoorModel = (object.Equals(this.Framework.OutdoorUnits[unitID], this.Framework.SelectedOutdoorModel)? null : this.Framework.OutdoorUnits[unitID]);
				Clicked (UnitID);
			};
			
			this.Title = Translations.GetValue ("T122", "Not selected");
			borderColor = Defaults.BorderColor;
			this.Id = 300;
			// Paint must run before UnitID is set, because Repaint dereferences every child view
			// and the meter without null checks.
			Paint ();
		}

		public int UnitID {
			get {
				return unitID;
			}
			set {
				unitID = value;
				Repaint ();
			}
		}

		public event OnClick Clicked;

		public void Repaint () {
			// A null entry means an empty slot and leads to the "No outdoor unit selected" branch.
			outdoorUnit = Framework.OutdoorUnits[unitID];
			int resID;

			if (outdoorUnit != null && outdoorUnit.Equals(this.Framework.SelectedOutdoorModel)) {
				this.imgSelect.Visibility = ViewStates.Visible;
				resID = Resources.GetIdentifier ("drawable/outdoorsel", null, Context.PackageName);
				imgSelect.SetImageResource (resID);
			} else {
				this.imgSelect.Visibility = ViewStates.Invisible;
			}

			if (outdoorUnit == null) {
				txtTitle.Text = Translations.GetValue ("T123", "No outdoor unit selected");
				txtHeating.Text = "";
				txtCooling.Text = "";
				DrawNeedle (-1);
				borderColor = Defaults.BorderColor;
			} else {
				// Yellow and red show the "_cap" text only. Green shows heating and cooling in kW
				// and puts the needle at "_p1". Any other value clears both texts and uses the
				// default border.
				switch (outdoorUnit.GetStringValue ("_color")) {
					case "yellow":
						txtHeating.Text = outdoorUnit.GetStringValue ("_cap");
						txtCooling.Text = ""; 
						borderColor = Defaults.YellowColor;
						DrawNeedle (0);
						break;
					case "green":
						txtHeating.Text = outdoorUnit.GetStringValue ("_heating_10") + " kW";
						txtCooling.Text = outdoorUnit.GetStringValue ("_cooling") + " kW"; 
						borderColor = Defaults.GreenColor;
						// For example, "_p1" of "95" draws the needle at 95 on the scale
						// DrawNeedle picks.
						DrawNeedle (Utils.GetInteger(outdoorUnit.GetStringValue ("_p1")));

						Console.WriteLine ("Needle: " + Utils.GetInteger(outdoorUnit.GetStringValue ("_p1")));
						break;
					case "red":
						txtHeating.Text = outdoorUnit.GetStringValue ("_cap");
						txtCooling.Text = ""; 
						borderColor = Defaults.HeatingColor;
						// 9999 is a marker that DrawNeedle replaces with the top of the scale, so
						// a red unit always reads full.
						DrawNeedle (9999);
						break;
					default:
						borderColor = Defaults.BorderColor;
						txtHeating.Text = "";
						txtCooling.Text = ""; 
						DrawNeedle (0);
						break;
				}
				// Set after the switch, so every color case, including default, shows the field
				// named by key.
				txtTitle.Text = outdoorUnit.GetStringValue (key);
			}


			if (outdoorUnit != null) {
				txtConnections.Text = Translations.GetValue ("T124", "max. indoor") + ": " + outdoorUnit.GetStringValue ("maxcon");
				// The photo value becomes a drawable name by lowercasing it and turning hyphens
				// into underscores, e.g. "AB-12" becomes "ab_12".
				String img = outdoorUnit.GetStringValue ("photo").ToLower ();
				img = img.Replace ("-", "_");
				if (!img.Equals ("")) {
					this.imgImage.Visibility = ViewStates.Visible;
					resID = Resources.GetIdentifier ("drawable/" + img, null, Context.PackageName);
					imgImage.SetImageResource (resID);
				} else {
					this.imgImage.Visibility = ViewStates.Invisible;
				}
			} else {
				this.imgImage.Visibility = ViewStates.Invisible;
				txtConnections.Text = "";
			}
		}

		public bool IsShowEdit {
			get;
			set;
		}

		protected override void OnDraw(Canvas canvas) {
			base.OnDraw (canvas);
			Paint paint = new Paint ();
			paint.AntiAlias = true;
			paint.Color = Defaults.ShadowColor;
			paint.StrokeWidth = 4;
			paint.SetStyle (Android.Graphics.Paint.Style.Stroke);

			paint.Color = borderColor;
			paint.StrokeWidth = 4;
			// The border is inset 4 px so the 4 px stroke stays inside the view. Its bottom stops
			// 10 dp higher, the height of the txtExtra spacer.
			Rect rect = new Rect (4, 4, this.ThisWidth() - 4, this.ThisHeight() - this.GetPixels (10) - 4);
			canvas.DrawRoundRect (new RectF(rect), this.GetPixels(10), this.GetPixels(10), paint);

			paint.Color = Defaults.FenradexColor;
			paint.SetStyle (Android.Graphics.Paint.Style.FillAndStroke);
			paint.StrokeWidth = 4;
			// The filled strip is 20 dp wide, the same width given to imgSelect, so the selection
			// marker sits on it.
			rect = new Rect (0, 4, this.GetPixels (20), this.ThisHeight() - this.GetPixels (10) - 4);
			canvas.DrawRect (new RectF (rect), paint);
		}

		/// <summary>
		/// Each child is created only while its field is null, so calling this again adds no
		/// duplicates. The views are chained by RightOf/Below rules: marker, image, title,
		/// connections, then line and meter, then spacer.
		/// </summary>
		void Paint () {
			this.SetBackgroundColor (Defaults.BackColor);

			if (imgSelect == null) {
				imgSelect = new ImageView (Context);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.CenterVertical);
				rlp.Width = GetPixels(20);
				imgSelect.SetBackgroundColor (Color.Transparent);
				imgSelect.LayoutParameters = rlp;
				imgSelect.Id = Utils.ID;
				this.AddView (imgSelect);
			}

			if (imgImage == null) {
				imgImage = new ImageView (Context);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.RightOf, imgSelect.Id);
				rlp.TopMargin = this.GetPixels (5);
				// Image width is 40% of the screen width minus 25 dp, with a 75:100 height ratio.
				// At 1080 px and density 2, width is 432 - 50 = 382 and height is 150 * 382 / 200
				// = 286.
				rlp.Width = (int)(this.GetWidth() * 0.40) - this.GetPixels (25);
				rlp.Height = GetPixels(75) * rlp.Width / GetPixels(100);
				imgImage.SetBackgroundColor (Color.Transparent);
				imgImage.SetPadding (this.GetPixels (5), 0, 0, 0);
				imgImage.LayoutParameters = rlp;
				imgImage.Id = Utils.ID;
				this.AddView (imgImage);
			}

			if (txtTitle == null) {
				txtTitle = new TextView (Context);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.RightOf, imgImage.Id);
				rlp.TopMargin = this.GetPixels (2);
				txtTitle.SetBackgroundColor (Color.Transparent);
				txtTitle.SetTextColor (Color.Black);
				txtTitle.TextSize = Defaults.Font16;
				txtTitle.SetPadding (this.GetPixels (5), 0, 0, 0);
				txtTitle.LayoutParameters = rlp;
				txtTitle.Id = Utils.ID;
				txtTitle.Text = Title;
				this.AddView (txtTitle);
			}

			if (txtConnections == null) {
				txtConnections = new TextView (Context);

				RelativeLayout.LayoutParams rlp2 = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp2.AddRule (LayoutRules.Below, txtTitle.Id);
				rlp2.AddRule (LayoutRules.RightOf, imgImage.Id);
				txtConnections.SetBackgroundColor (Color.Transparent);
				txtConnections.SetTextColor (Color.Black);
				txtConnections.TextSize = Defaults.Font12;
				txtConnections.SetPadding (this.GetPixels (5), 0, 0, 0);
				txtConnections.LayoutParameters = rlp2;
				txtConnections.Id = Utils.ID;
				txtConnections.Text = Title;
				this.AddView (txtConnections);
			}

			if (line == null) {
				line = new LineView (Context);
				// The cast requires LineView to have already assigned RelativeLayout.LayoutParams;
				// a null or other type would throw here.
				RelativeLayout.LayoutParams rlp = (RelativeLayout.LayoutParams) line.LayoutParameters;
				rlp.AddRule (LayoutRules.Below, txtConnections.Id);
				rlp.AddRule (LayoutRules.RightOf, imgImage.Id);
				rlp.SetMargins (this.GetPixels (5), 0, this.GetPixels (5), 0);
				rlp.Height = 2;
				line.LayoutParameters = rlp;
				line.SetBackgroundColor (Defaults.ShadowColor);
				this.AddView (line);
			}

			if (txtHeating == null) {
				txtHeating = new TextView (Context);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.AlignParentRight);
				rlp.AddRule (LayoutRules.AlignBottom, txtTitle.Id);
				rlp.RightMargin = this.GetPixels (5);
				txtHeating.SetBackgroundColor (Color.Transparent);
				txtHeating.SetTextColor (Defaults.HeatingColor);
				txtHeating.TextSize = Defaults.Font12;
				txtHeating.SetPadding (0, 0, this.GetPixels (5), 0);
				txtHeating.LayoutParameters = rlp;
				txtHeating.Id = Utils.ID;
				txtHeating.Text = Title;
				this.AddView (txtHeating);
			}

			if (txtCooling == null) {
				txtCooling = new TextView (Context);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.AlignBottom, txtConnections.Id);
				rlp.AddRule (LayoutRules.AlignParentRight);
				rlp.RightMargin = this.GetPixels (5);
				txtCooling.SetBackgroundColor (Color.Transparent);
				txtCooling.SetTextColor (Defaults.CoolingColor);
				txtCooling.TextSize = Defaults.Font12;
				txtCooling.SetPadding (0, 0, this.GetPixels (5), 0);
				txtCooling.LayoutParameters = rlp;
				txtCooling.Text = Title;
				this.AddView (txtCooling);
			}

			if (meter == null) {
				// The meter gets the screen width minus (44% of it minus 5 dp). At 1080 px and
				// density 2, that is 1080 - (475 - 10) = 615.
				int width = GetWidth() - ((int)(GetWidth() * 0.44) - this.GetPixels (5));
				meter = new Meter (Context, this.Framework, width);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.RightOf, imgImage.Id);
				rlp.AddRule (LayoutRules.Below, txtConnections.Id);
				rlp.BottomMargin = GetPixels (5);
				rlp.LeftMargin = GetPixels (5);
				rlp.RightMargin = GetPixels (5);
				meter.LayoutParameters = rlp;
				meter.Id = Utils.ID;
				meter.SetBackgroundColor (Color.Transparent);
				this.AddView (meter);
			}

			if (txtExtra == null) {
				txtExtra = new TextView (Context);
				RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
				rlp.AddRule (LayoutRules.Below, meter.Id);
				txtExtra.SetBackgroundColor (Color.Transparent);
				txtExtra.SetHeight (GetPixels (10));
				txtExtra.LayoutParameters = rlp;
				this.AddView (txtExtra);
			}
		}

		/// <summary>
		/// Without the "_m8" flag, the scale runs from "minindex" to "maxindex". With it, the scale
		/// is fixed at 80–130 and shown in %. The 9999 marker maps to the top of whichever scale
		/// applies, and the -1 passed for an empty slot is ignored because outdoorUnit is then
		/// null.
		/// </summary>
		void DrawNeedle (int val) {
			if (outdoorUnit != null) {
				if (!outdoorUnit.GetStringValue ("_m8").Equals ("true")) {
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
			}
		}

		/// <summary>
		/// Converts dp to pixels and rounds to nearest, e.g. 10 dp at density 1.5 gives (int)15.5 =
		/// 15.
		/// </summary>
		int GetPixels (int dps) {
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int) (dps * scale + 0.5f);
			return pixels;
		}

		/// <summary>
		/// Returns the display width, not this view's; ThisWidth below gives the laid-out width
		/// that OnDraw uses.
		/// </summary>
		int GetWidth () {
			var dm = this.Resources.DisplayMetrics;
			int width = dm.WidthPixels;

			return width;
		}

		int ThisWidth () {
			return this.Width;
		}

		int ThisHeight () {
			return this.Height;
		}

		/// <summary>
		/// Scales pixels by (screen width - 10 dp) / 465 and raises the result to at least min. At
		/// 1080 px and density 2, 100 becomes (int)(100 * 1060 / 465) = 227.
		/// </summary>
		int CalcHeight (int pixels, float min) {
			
			var dm = this.Resources.DisplayMetrics;
			int width = dm.WidthPixels;
			width -= this.GetPixels (10);
			
			float height = (float) pixels * width / 465f;
			if (height < min) {
				height = min;
			}

			return (int) height;
		}

		/// <summary>
		/// Clicked handlers receive the unit index (UnitID) in this parameter.
		/// </summary>
		public delegate void OnClick (int room);
	}
}
