/*
 * Shows an editable remarks box for one room, with a centered grey label that acts as a
 * placeholder while the box is empty. Paint builds the label and the edit box once. Repaint loads
 * the room's Remarks from the framework, or, for one particular outdoor model, room and room
 * count, shows a fixed translated text and locks editing. Typed text is written back to the room
 * through AfterTextChanged only while canEdit is true. Tapping the box raises Clicked with "edit"
 * and the room index.
 */
using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Text;
using Android.Graphics;
using Android.Webkit;
using Android.Runtime;
using RalviLin.Mobile;

namespace RalviLin.Share
{
	public class RoomRemarks : RelativeLayout
	{
		private EditText 		txtText;
		private TextView		txtLabel;
		/// <summary>
		/// False while Repaint shows the fixed text, which stops that text from being stored as the
		/// room's remarks.
		/// </summary>
		private bool			canEdit = true;

		public Framework Framework { get; set; }
		public string Label { get; set; }

		public delegate void OnClick(string code, int room);
		public event OnClick Clicked;

		public RoomRemarks (Context context, Framework framework, int i) : base (context) {
			this.Framework = framework;
			this.Label = Mobile.Translations.GetValue ("T125"
				, "Type your remarks here");
			RoomID = i;
			// An empty handler keeps Clicked non-null for the tap handler.
			Clicked += delegate {};
			this.Id = Utils.ID;
			Paint ();
		}

		public int RoomID {get; set;}

		/// <summary>
		/// Strokes a 2 px rounded border inset 2 px from the edges, in the shadow color with a 10
		/// dp corner radius.
		/// </summary>
		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			Paint p = new Paint();
			p.AntiAlias = true;
			p.Color = Defaults.ShadowColor;
			p.StrokeWidth = 2;
			p.SetStyle (global::Android.Graphics.Paint.Style.Stroke);

			Rect rect = new Rect(2, 2, ThisWidth() - 2, ThisHeight() - 2);

			canvas.DrawRoundRect(new RectF(rect), GetPixels(10), GetPixels(10), p);
		}

		/// <summary>
		/// The fixed text replaces the remarks only when the room has no selected model. The
		/// calculated outdoor model is checked only when no outdoor model is selected, and the id
		/// and _utr comparisons ignore case.
		/// </summary>
		public void Repaint() {
			string remarks = this.Framework.Rooms [RoomID].Remarks;
			canEdit = true;
			if (this.Framework.Rooms [RoomID].SelectedModel == null) {
				if (this.Framework.SelectedOutdoorModel != null) {
					if (this.Framework.SelectedOutdoorModel.GetStringValue ("id").ToLower().Equals ("msa030riy4") && RoomID == 2 && this.Framework.Count == 2 && this.Framework.SelectedOutdoorModel.GetStringValue ("_utr").ToLower().Equals ("true")) {
						remarks = Mobile.Translations.GetValue ("T234", "UTR-RTLA");
						canEdit = false;
					}
				} else if (this.Framework.CalculatedOutdoorModel != null) {
					if (this.Framework.CalculatedOutdoorModel.GetStringValue ("id").ToLower().Equals ("msa030riy4") && RoomID == 2 && this.Framework.Count == 2 && this.Framework.CalculatedOutdoorModel.GetStringValue ("_utr").ToLower().Equals ("true")) {
						remarks = Mobile.Translations.GetValue ("T234", "UTR-RTLA");
						canEdit = false;
					}
				}
			}

			// canEdit is settled before the text is set, because setting Text fires
			// AfterTextChanged. With editing allowed, loaded remarks are written back unchanged,
			// and an empty value stores "" and restores the label.
			txtText.Enabled = canEdit;
			if (string.IsNullOrEmpty (remarks)) {
				txtLabel.Text = Label;
				txtText.Text = "";
			} else {
				txtText.Text = remarks;
				txtLabel.Text = "";
			}
			// The cursor stays hidden until the user taps the box.
			this.txtText.SetCursorVisible (false);
		}

		public void AddHelpCoordinates (HelpCoordinates hlp) {
			hlp.Add ("remarks", txtText);
		}

		/// <summary>
		/// Creates the label before the edit box, because the box aligns its top to the label's id.
		/// Each view is created only once.
		/// </summary>
		private void Paint() {
			this.SetBackgroundColor (Defaults.BackColor);
			LayoutParams lp = new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
			lp.TopMargin = GetPixels(10);
			lp.Width = GetWidth();
			lp.RightMargin = GetPixels(5);
			lp.LeftMargin = GetPixels(5);
			this.LayoutParameters = lp;

			if (txtLabel == null) {
				txtLabel = new TextView (base.Context);
				RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				p.AddRule (LayoutRules.CenterHorizontal);
				txtLabel.SetBackgroundColor (Color.Transparent);
				txtLabel.SetTextColor (Defaults.ShadowColor);
				txtLabel.TextSize = Defaults.Font14;
				txtLabel.SetPadding (0, GetPixels (10), 0, 0);
				txtLabel.LayoutParameters = p;
				txtLabel.Id = Utils.ID;
				txtLabel.Text = Label;
				txtLabel.Click += delegate {
				};
				this.AddView (txtLabel);
			}
			if (txtText == null) {
				txtText = new EditText (base.Context);
				RelativeLayout.LayoutParams p = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
				p.AddRule (LayoutRules.AlignTop, txtLabel.Id);
				p.LeftMargin = GetPixels (10);
				p.RightMargin = GetPixels (10);
				txtText.SetBackgroundColor (Color.Transparent);
				txtText.SetTextColor (Color.Black);
				txtText.TextSize = Defaults.Font14;
				// A design height of 100 is scaled to the screen; for example, 1050 px of usable
				// width gives 100 × 1050 / 465 = 225 px.
				txtText.SetHeight(CalcHeight(100));
				txtText.SetPadding (GetPixels (5), 0, 0, 0);
				txtText.LayoutParameters = p;
				txtText.Id = Utils.ID;
				txtText.Text = "";
				// A tap hides the placeholder label and shows the cursor before notifying
				// listeners.
				txtText.Click += delegate {
					txtLabel.Text = "";
					this.txtText.SetCursorVisible (true);
					Clicked("edit", RoomID);
				};
				// Clearing the box brings the placeholder back.
				txtText.AfterTextChanged += delegate {
					if (canEdit) {
						this.Framework.Rooms [RoomID].Remarks = txtText.Text;
						if (this.txtText.Text.Equals ("")) {
							txtLabel.Text = Label;
						}
					}
				};
				this.AddView (txtText);
			}
		}

		private int GetPixels(int dps)
		{
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int) (dps * scale + 0.5f);
			return pixels;
		}

		private int GetWidth() {
			int width = this.Resources.DisplayMetrics.WidthPixels;
			width = width - GetPixels(10);
			return width;
		}
			
		private int ThisWidth() {
			int width = this.Width;
			return width;
		}

		private int ThisHeight() {
			int height = this.Height;
			return height;
		}

		private int CalcHeight(int pixels) {
			int w = this.Resources.DisplayMetrics.WidthPixels;
			w = w - GetPixels (10);
			float h = (float)pixels * w / 465f;
			return (int)h;
		}
	}
}
