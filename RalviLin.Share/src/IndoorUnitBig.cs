/*
 * Builds and refreshes a card view for one room's indoor unit. The constructor picks the model
 * field to show and the default title, then calls Paint, which creates each child view once inside
 * an inner panel (rel1) plus two buttons beside it. Repaint refills those views from
 * Framework.Rooms[RoomID] and from the selected outdoor model, falling back to the calculated one,
 * so it needs Paint to have run first. User actions are reported only through the Clicked event as
 * a code string and a number, and EditTitle lets the user rename the room in place.
 */
using System;

using Android.Content;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Text;
using Android.Views.InputMethods;

namespace RalviLin.Share
{
	/// <summary>
	/// Two levels of layout: rel1 stacks the title, image, type text, divider, heating and cooling
	/// lines, while the plus and minus buttons are added to this outer layout to the right of rel1.
	/// </summary>
	public class IndoorUnitBig : RelativeLayout
	{
		/// <summary>
		/// Inner panel; its width comes from GetRelWidth, which leaves screen space for the
		/// buttons, and clicking it raises Clicked("room", RoomID).
		/// </summary>
		private RelativeLayout rel1 = null;
		private TextView txtTitle = null;
		private TextView txtType = null;
		private TextView txtHeating = null;
		private TextView txtCooling = null;
		private Button btnPlus = null;
		private Button btnMin = null;
		private ImageView imgImage = null;
		private LineView line = null;

		public string Title { get; set; }
		public Framework Framework { get; set; }
		public event OnClick Clicked;
		/// <summary>
		/// Name of the model field shown as the unit type in Repaint; stays "id" unless the
		/// constructor switches it.
		/// </summary>
		private string key = "id";

		public IndoorUnitBig (Context context, Framework framework, int i) : base(context)
		{
			Framework = framework;
			// Pelvitia builds read the model's display name from the "pelvitia" field, and every
			// other brand reads "id". This assumes the "brand" value is never null.
			if (RalviLin.Mobile.Vault.GetStringValue ("brand").ToLower ().Equals ("pelvitia"))
				key = "pelvitia";

			RoomID = i;
			// An empty handler is attached so that raising Clicked from the click handlers never
			// meets a null event, even when nothing else subscribes.
			Clicked += (string code, int room) =>  { };
			// With the fallback text, i = 0 gives "Room 1" and i = 2 gives "Room 3".
			Title = RalviLin.Mobile.Translations.GetValue ("T119", "Room") + " " + (i + 1).ToString ();

			// The view id is offset by 100, so room 0 gets id 100 and room 2 gets id 102.
			Id = i + 100;

			// Title must be set before this call, because Paint copies it into the new title,
			// type, heating and cooling views.
			Paint ();
		}

		public int RoomID { get; set; }

		/// <summary>
		/// RoomID must index an existing entry of Framework.Rooms; every branch reads that room.
		/// The local photo decides at the end whether an image is shown.
		/// </summary>
		public void Repaint()
		{
			string photo = "";
			// With no model chosen, the card shows a prompt, clears both capacity lines and hides
			// the buttons, unless the UTR case below applies.
			if (Framework.Rooms [RoomID].SelectedModel == null) {
				txtType.Text = RalviLin.Mobile.Translations.GetValue ("T118", "Select Type");
				txtType.TextSize = Defaults.Font14;
				txtType.SetTextColor (Android.Graphics.Color.Black);
				txtHeating.Text = "";
				txtCooling.Text = "";

				if (Framework.SelectedOutdoorModel != null) {
					// The UTR card appears only for outdoor model "msa030riy4", on the third room
					// (RoomID 2), when Count is 2 and the "_utr" field reads "true", compared
					// case-insensitively.
					if (Framework.SelectedOutdoorModel.GetStringValue ("id").ToLower ().Equals ("msa030riy4") && RoomID == 2) {
						if (Framework.Count == 2 && Framework.SelectedOutdoorModel.GetStringValue ("_utr").ToLower ().Equals ("true")) {
							txtHeating.Text = "";
							txtCooling.Text = "";
							photo = "utr";
							txtTitle.Text = "UTR";
							txtType.Text = "UTR-RTLA";
							txtType.TextSize = 13;
							txtType.SetTextColor (Defaults.HeatingColor);
						}
					}
				} else if (Framework.CalculatedOutdoorModel != null && Framework.CalculatedOutdoorModel.GetStringValue ("id").ToLower ().Equals ("msa030riy4") && RoomID == 2) {
					if (Framework.Count == 2 && Framework.CalculatedOutdoorModel.GetStringValue ("_utr").ToLower ().Equals ("true")) {
						txtHeating.Text = "";
						txtCooling.Text = "";
						photo = "utr";
						txtTitle.Text = "UTR";
						txtType.Text = "UTR-RTLA";
						txtType.TextSize = Defaults.Font13;
						txtType.SetTextColor (Defaults.HeatingColor);
					}
				}

				btnMin.Visibility = ViewStates.Invisible;
				btnPlus.Visibility = ViewStates.Invisible;

			} else {

				btnMin.Visibility = ViewStates.Visible;
				btnPlus.Visibility = ViewStates.Visible;

				// Shows the model field named by key, either "id" or "pelvitia".
				txtType.Text = Framework.Rooms [RoomID].SelectedModel.GetStringValue (key);
				txtTitle.Text = Framework.Rooms [RoomID].Title;

				txtType.TextSize = Defaults.Font14;
				txtType.SetTextColor (Android.Graphics.Color.Black);

				if (Framework.SelectedOutdoorModel != null) {
					// Field names use the 1-based room number: RoomID 0 reads "_rh1_nom" and
					// "_rh1_10", shown as "nom (value) kW"; cooling reads "_rc1_nom" and "_rc1".
					txtHeating.Text = Framework.SelectedOutdoorModel.GetStringValue ("_rh" + (RoomID + 1).ToString () + "_nom") + " (";
					txtHeating.Text += Framework.SelectedOutdoorModel.GetStringValue ("_rh" + (RoomID + 1).ToString () + "_10") + ") kW";

					txtCooling.Text = Framework.SelectedOutdoorModel.GetStringValue ("_rc" + (RoomID + 1).ToString () + "_nom") + " (";
					txtCooling.Text += Framework.SelectedOutdoorModel.GetStringValue ("_rc" + (RoomID + 1).ToString ()) + ") kW";

				} else if (Framework.CalculatedOutdoorModel != null) {
					txtHeating.Text = Framework.CalculatedOutdoorModel.GetStringValue ("_rh" + (RoomID + 1).ToString () + "_nom") + " (";
					txtHeating.Text += Framework.CalculatedOutdoorModel.GetStringValue ("_rh" + (RoomID + 1).ToString () + "_10") + ") kW";

					txtCooling.Text = Framework.CalculatedOutdoorModel.GetStringValue ("_rc" + (RoomID + 1).ToString () + "_nom") + " (";
					txtCooling.Text += Framework.CalculatedOutdoorModel.GetStringValue ("_rc" + (RoomID + 1).ToString ()) + ") kW";
				} else {
					// Without any outdoor model only the unit is shown.
					txtHeating.Text = " kW";
					txtCooling.Text = " kW";
				}

				// The lowercased photo value is later used as a drawable resource name.
				photo = Framework.Rooms [RoomID].SelectedModel.GetStringValue ("photo").ToLower ();
			}
			// A title still containing the default "Room N" for this card, e.g. "Room 3" for
			// RoomID 2, or an empty title shows the T120 prompt instead.
			string title = Framework.Rooms [RoomID].Title;
			if (photo.Equals ("utr")) {
				// The UTR card keeps its "UTR" title.
			} else if (title.IndexOf ("Room " + (RoomID + 1).ToString (), StringComparison.Ordinal) >= 0 || title.Equals ("")) {
				txtTitle.Text = RalviLin.Mobile.Translations.GetValue ("T120", "Type room description here");
			} else {
				txtTitle.Text = title;
			}
			// photo is empty when the model has none and no "utr" case applies; the image is then hidden.
			// GetIdentifier returns 0 when no drawable has that name.
			if (!photo.Equals ("")) {
				imgImage.Visibility = ViewStates.Visible;
				// The drawable is looked up by name in the app's own package, e.g. photo "utr"
				// looks for "drawable/utr".
				int resId = this.Resources.GetIdentifier ("drawable/" + photo, null, this.Context.PackageName);
				imgImage.SetImageResource (resId);
			} else {
				imgImage.Visibility = ViewStates.Invisible;
			}
		}

		/// <summary>
		/// Places an EditText over the title inside rel1 and shows the keyboard; the edit is
		/// committed only by pressing Enter, and other keys pass through to the field.
		/// </summary>
		public void EditTitle()
		{
			InputMethodManager imm = (InputMethodManager)this.Context.GetSystemService (Context.InputMethodService);
			EditText txtEdit = new EditText (this.Context);

			RelativeLayout.LayoutParams parameters = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
			parameters.AddRule (LayoutRules.AlignTop, txtTitle.Id);

			txtEdit.SetBackgroundColor (Defaults.ShadowColor);
			txtEdit.SetTextColor (Android.Graphics.Color.White);
			txtEdit.TextSize = Defaults.Font16;
			txtEdit.SetHeight (CalcHeight (40));
			txtEdit.SetPadding (GetPixels (5), 0, 0, 0);
			txtEdit.LayoutParameters = parameters;
			txtEdit.Id = RalviLin.Mobile.Utils.ID;

			string title = Framework.Rooms [RoomID].Title;
			// A default "Room N" title starts the field empty so the user need not delete it.
			txtEdit.Text = title.IndexOf ("Room " + (RoomID + 1).ToString (), StringComparison.Ordinal) >= 0 ? "" : title;
			txtEdit.SetMaxLines (1);
			rel1.AddView (txtEdit);
			txtEdit.Focusable = true;
			txtEdit.RequestFocus ();
			// On Enter the keyboard is hidden, the title is stored on the room and the editor is
			// removed; e.Handled keeps Enter from reaching the field as a new line.
			txtEdit.KeyPress +=  delegate(object sender, View.KeyEventArgs e) {
				if (e.KeyCode == Keycode.Enter) {
					imm.HideSoftInputFromWindow(txtEdit.WindowToken,HideSoftInputFlags.None);
					// The title is stored before Repaint so the refreshed card shows the new text.
					Framework.Rooms [RoomID].Title = txtEdit.Text;
					Repaint ();
					txtEdit.Visibility = ViewStates.Gone;
					rel1.RemoveView(txtEdit);
					e.Handled = true;
				} else {
					e.Handled = false;
				}
			};
			imm.ShowSoftInput (txtEdit, ShowFlags.Forced);
		}

		/// <summary>
		/// Registers four child views under fixed keys so help overlays can point at them.
		/// </summary>
		public void AddHelpCoordinates(HelpCoordinates hlp)
		{
			hlp.Add ("intext", txtTitle);
			hlp.Add ("inpower", btnPlus);
			hlp.Add ("inheating", txtHeating);
			hlp.Add ("incooling", txtCooling);
		}

		/// <summary>
		/// Draws a rounded outline 2 px inside the edges with a 10 dp corner radius; the width
		/// comes from the screen-based GetRelWidth, while the height is the view's measured Height.
		/// </summary>
		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);
			Paint paint = new Android.Graphics.Paint ();
			paint.AntiAlias = true;
			paint.Color = Defaults.ShadowColor;
			paint.StrokeWidth = 2;
			paint.SetStyle (Android.Graphics.Paint.Style.Stroke);
			Rect r = new Rect (2, 2, GetRelWidth () - 2, ThisHeight () - 2);
			canvas.DrawRoundRect (new RectF (r), GetPixels (10), GetPixels (10), paint);
		}

		/// <summary>
		/// Sets this card's layout (screen width minus 10 dp, 10 dp top margin, 5 dp side margins)
		/// and builds each child once, guarded by null checks. The order matters: each
		/// RelativeLayout rule refers to the id of a view created earlier, e.g. txtType sits below
		/// txtTitle and right of imgImage.
		/// </summary>
		private void Paint()
		{
			SetBackgroundColor (Defaults.BackColor);
			RelativeLayout.LayoutParams layoutParameters = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
			layoutParameters.TopMargin = GetPixels (10);
			layoutParameters.Width = GetWidth ();
			layoutParameters.AddRule (LayoutRules.AlignParentLeft);
			layoutParameters.LeftMargin = GetPixels (5);
			layoutParameters.RightMargin = GetPixels (5);
			LayoutParameters = layoutParameters;

			rel1 = new RelativeLayout (this.Context);
			RelativeLayout.LayoutParams r1 = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
			r1.Width = GetRelWidth ();
			r1.AddRule (LayoutRules.AlignParentLeft);
			rel1.LayoutParameters = r1;
			rel1.Id = RalviLin.Mobile.Utils.ID;
			// Clicking anywhere on the panel reports "room" with this card's RoomID.
			rel1.Click += new EventHandler(delegate (object sender, EventArgs e) {
				Clicked("room",RoomID);
			});
			this.AddView (rel1);

			if (txtTitle == null) {
				txtTitle = new TextView (this.Context);
				RelativeLayout.LayoutParams parameterst = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
				txtTitle.SetBackgroundColor (Defaults.ShadowColor);
				txtTitle.SetTextColor (Android.Graphics.Color.White);
				txtTitle.TextSize = Defaults.Font16;
				txtTitle.SetHeight (CalcHeight (40));
				txtTitle.SetPadding (GetPixels (5), 0, 0, 0);
				txtTitle.LayoutParameters = parameterst;
				txtTitle.Id = RalviLin.Mobile.Utils.ID;
				txtTitle.Text = Title;
				txtTitle.Gravity = GravityFlags.CenterVertical;
				txtTitle.Click += new EventHandler (delegate (object sender, EventArgs e) {
					Clicked ("edit", RoomID);
				});
				rel1.AddView (txtTitle);
			}

			if (imgImage == null) {
				imgImage = new ImageView (this.Context);
				RelativeLayout.LayoutParams parametersi = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
				parametersi.AddRule (LayoutRules.Below, txtTitle.Id);
				// The image takes half the panel width minus 5 dp, and its height keeps a 280:160
				// ratio. At density 2 on a 1080 px screen: panel 1080 - 40 - 132 = 908, width 454
				// - 10 = 444, height 320 * 444 / 560 = 253 after integer division.
				parametersi.Width = (GetRelWidth () / 2) - GetPixels (5);
				parametersi.Height = (GetPixels (160) * parametersi.Width) / GetPixels (280);
				imgImage.SetBackgroundColor (Android.Graphics.Color.Transparent);
				imgImage.SetPadding (0, 10, 0, 10);
				imgImage.LayoutParameters = parametersi;
				imgImage.Id = RalviLin.Mobile.Utils.ID;
				rel1.AddView (imgImage);
			}

			if (txtType == null) {
				txtType = new TextView (this.Context);
				RelativeLayout.LayoutParams parametersty = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
				parametersty.AddRule (LayoutRules.Below, txtTitle.Id);
				parametersty.AddRule (LayoutRules.RightOf, imgImage.Id);
				txtType.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtType.SetTextColor (Android.Graphics.Color.Black);
				txtType.TextSize = Defaults.Font14;
				txtType.SetHeight (CalcHeight (28));
				txtType.SetPadding (GetPixels (5), 0, 0, 0);
				txtType.LayoutParameters = parametersty;
				txtType.Id = RalviLin.Mobile.Utils.ID;
				// Title is only a first text; Repaint replaces the type, heating and cooling text.
				txtType.Text = Title;
				rel1.AddView (txtType);
			}

			if (line == null) {
				line = new LineView (this.Context);
				// The cast needs LineView to already carry RelativeLayout.LayoutParams, otherwise
				// it throws.
				RelativeLayout.LayoutParams parametersl = (RelativeLayout.LayoutParams)line.LayoutParameters;
				parametersl.AddRule (LayoutRules.Below, txtType.Id);
				parametersl.AddRule (LayoutRules.RightOf, imgImage.Id);
				parametersl.Height = 2;
				line.LayoutParameters = parametersl;
				line.SetBackgroundColor (Defaults.ShadowColor);
				rel1.AddView (line);
			}

			if (txtHeating == null) {
				txtHeating = new TextView (this.Context);
				RelativeLayout.LayoutParams parametersh = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
				parametersh.AddRule (LayoutRules.Below, line.Id);
				parametersh.AddRule (LayoutRules.RightOf, imgImage.Id);
				txtHeating.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtHeating.SetTextColor (Defaults.HeatingColor);
				txtHeating.TextSize = Defaults.Font12;
				txtHeating.SetPadding (GetPixels (5), 0, 0, 0);
				txtHeating.LayoutParameters = parametersh;
				txtHeating.Id = RalviLin.Mobile.Utils.ID;
				txtHeating.Text = Title;
				rel1.AddView (txtHeating);
			}

			if (txtCooling == null) {
				txtCooling = new TextView (this.Context);
				RelativeLayout.LayoutParams parametersc = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
				parametersc.AddRule (LayoutRules.RightOf, imgImage.Id);
				parametersc.AddRule (LayoutRules.Below, txtHeating.Id);
				txtCooling.SetBackgroundColor (Android.Graphics.Color.Transparent);
				txtCooling.SetTextColor (Defaults.CoolingColor);
				txtCooling.TextSize = Defaults.Font12;
				txtCooling.SetPadding (GetPixels (5), 0, 0, 0);
				txtCooling.LayoutParameters = parametersc;
				txtCooling.Text = Title;
				rel1.AddView (txtCooling);
			}

			if (btnPlus == null) {
				btnPlus = new Button (this.Context);
				RelativeLayout.LayoutParams parametersp = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
				// Both buttons sit right of rel1 in the outer layout, with plus on top and minus
				// below it.
				parametersp.AddRule (LayoutRules.RightOf, rel1.Id);
				parametersp.LeftMargin = GetPixels (15);
				parametersp.BottomMargin = GetPixels (10);
				btnPlus.SetBackgroundResource (this.Resources.GetIdentifier ("drawable/kwplus", null, this.Context.PackageName));
				btnPlus.SetWidth (GetPixels (48));
				btnPlus.SetHeight (GetPixels (48));
				btnPlus.LayoutParameters = parametersp;
				btnPlus.Id = RalviLin.Mobile.Utils.ID;
				// The plus button reports -1 as its number, not the room id.
				btnPlus.Click += new EventHandler (delegate (object sender, EventArgs e) {
					Clicked ("plus", -1);
				});
				this.AddView (btnPlus);
			}

			if (btnMin == null) {
				btnMin = new Button (this.Context);
				RelativeLayout.LayoutParams parametersn = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
				parametersn.AddRule (LayoutRules.RightOf, rel1.Id);
				parametersn.AddRule (LayoutRules.Below, btnPlus.Id);
				parametersn.LeftMargin = GetPixels (15);
				btnMin.SetBackgroundResource (this.Resources.GetIdentifier ("drawable/kwmin", null, this.Context.PackageName));
				btnMin.SetWidth (GetPixels (48));
				btnMin.SetHeight (GetPixels (48));
				btnMin.LayoutParameters = parametersn;
				btnMin.Id = RalviLin.Mobile.Utils.ID;
				btnMin.Click += new EventHandler (delegate (object sender, EventArgs e) {
					// The minus button reports 1 as its number, not the room id.
					Clicked ("min", 1);
				});
				this.AddView (btnMin);
			}
		}

		/// <summary>
		/// Converts dp to pixels, rounding to nearest: at density 1.5, 5 dp gives 7.5 + 0.5 = 8 px.
		/// </summary>
		private int GetPixels(int dps)
		{
			float scale = this.Resources.DisplayMetrics.Density;
			int pixels = (int)(dps * scale + 0.5f);
			return pixels;
		}

		/// <summary>
		/// Screen width less the two 5 dp side margins set in Paint.
		/// </summary>
		private int GetWidth()
		{
			int width = this.Resources.DisplayMetrics.WidthPixels;
			width -= GetPixels (10);
			return width;
		}

		/// <summary>
		/// Screen width less 20 dp and 66 dp; at density 2 on 1080 px this gives 1080 - 40 - 132 =
		/// 908.
		/// </summary>
		private int GetRelWidth()
		{
			int width = this.Resources.DisplayMetrics.WidthPixels;
			width = width - GetPixels (20) - GetPixels (66);
			return width;
		}

		private int ThisWidth()
		{
			return Width;
		}

		private int ThisHeight()
		{
			return Height;
		}

		/// <summary>
		/// Scales a height given for a 465 px wide layout to the current screen: at density 2 on
		/// 1080 px, 40 becomes 40 * 1060 / 465 = 91 after truncation.
		/// </summary>
		private int CalcHeight(int pixels)
		{
			int screenWidth = this.Resources.DisplayMetrics.WidthPixels;
			screenWidth -= GetPixels (10);
			float div = (float)pixels * screenWidth / 465f;
			return (int)div;
		}

		/// <summary>
		/// Signature of Clicked: code is "room", "edit", "plus" or "min", and room is the room id
		/// or the button's fixed number.
		/// </summary>
		public delegate void OnClick(string code, int room);
	}
}
