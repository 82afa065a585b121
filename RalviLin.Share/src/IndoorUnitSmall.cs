/*
 * Builds one tile of a two-column grid that shows a room's indoor unit: a title bar, a photo, the
 * model type, a divider, and heating and cooling capacity lines. The constructor gives the tile a
 * view Id of 101 plus the room index. Paint uses that Id to place the tile next to its siblings
 * and creates the child views once. Repaint then fills the children from the Framework's room
 * entry and from the selected or calculated outdoor model. OnDraw strokes a rounded border, and a
 * tap raises Clicked with the room index.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using RalviLin.Mobile;

namespace RalviLin.Share {
    public class IndoorUnitSmall : RelativeLayout {
        private TextView txtTitle = null;
        private TextView txtType = null;
		private TextView txtHeating = null;
        private TextView txtCooling = null;
		private ImageView imgImage = null;

        /// <summary>
        /// Divider placed under the type text; the heating line is laid out below it.
        /// </summary>
        private LineView line;

        public delegate void OnClick(int room);
        public event OnClick Clicked;

        private int roomID;
        private string key;

        public string Title { get; set; }
        public Framework Framework { get; set; }

        public IndoorUnitSmall(Context context, Framework framework, int i) : base(context) {
            key = "id";
            this.Framework = framework;
            if (Vault.GetStringValue("brand").ToLower().Equals("fujitsu")) { key = "fujitsu"; }
            roomID = i;
            // Subscribing the empty static handler gives Clicked at least one subscriber, so the
            // null check in the tap handler passes even before any outside handler is attached.
            Clicked += OnIndoorUnitSmallClicked;
            this.Click += (sender, e) => {
                // The lambda captures the constructor argument i, which is the same value stored
                // in roomID.
                if (Clicked != null) Clicked(i);
            };
            Title = Translations.GetValue("T119", "Room") + " " + (i + 1);
            // Paint reads this Id to pick the grid cell. Index 0 gets 101 and sits top left; index
            // 1 gets 102, to its right. Index 2 gets 103 and sits below 101; index 3 gets 104,
            // right of 103 and below 102.
            this.Id = i + 101;
            // Must run after Id is assigned, because the layout rules in Paint are computed from
            // this.Id.
            Paint();
        }

        private static void OnIndoorUnitSmallClicked(int room) {
        }

        public void Repaint() {
            string photo = "";
            // A room with no selected model shows the empty label and blank capacities. The only
            // exception is the UTR placeholder case below.
            if (this.Framework.Rooms[roomID].SelectedModel == null) {
                txtType.Text =  Translations.GetValue("T121", "Empty");
                txtType.TextSize = Defaults.Font14;
                txtType.SetTextColor(Color.Black);
                txtHeating.Text = "";
                txtCooling.Text = "";
                if (this.Framework.SelectedOutdoorModel != null) {
                    // The UTR placeholder needs all of these: outdoor model id "msa030riy4", the
                    // third tile (index 2), a Framework.Count of 2, and the "_utr" value "true".
                    if (this.Framework.SelectedOutdoorModel.GetStringValue("id").ToLower().Equals("msa030riy4") && roomID == 2 && this.Framework.Count == 2 && this.Framework.SelectedOutdoorModel.GetStringValue("_utr").ToLower().Equals("true")) {
                        txtHeating.Text = "";
                        txtCooling.Text = "";
                        photo = "utr";
                        txtTitle.Text = "UTR";
                        txtType.Text = "UTR-RTLA";
                        txtType.TextSize = Defaults.Font13;
                        txtType.SetTextColor(Defaults.HeatingColor);
                    }
                }
                else if (this.Framework.CalculatedOutdoorModel != null && this.Framework.CalculatedOutdoorModel.GetStringValue("id").ToLower().Equals("msa030riy4") && roomID == 2 && this.Framework.Count == 2 && this.Framework.CalculatedOutdoorModel.GetStringValue("_utr").ToLower().Equals("true")) {
                    // The calculated outdoor model is checked only when no outdoor model is
                    // selected, using the same UTR conditions as the branch above.
                    txtHeating.Text = "";
                    txtCooling.Text = "";
                    photo = "utr";
                    txtTitle.Text = "UTR";
                    txtType.Text = "UTR-RTLA";
                    txtType.TextSize = Defaults.Font13;
                    txtType.SetTextColor(Defaults.HeatingColor);
                }
            } else {
                // Type and power strings are joined with no separator.
                txtType.Text = this.Framework.Rooms[roomID].SelectedModel.GetStringValue("type") + this.Framework.Rooms[roomID].SelectedModel.GetStringValue("power");
                txtTitle.Text = this.Framework.Rooms[roomID].Title;
                txtType.TextSize = Defaults.Font14;
                txtType.SetTextColor(Color.Black);
                // Lowercased because the value is later used as a drawable resource name.
                photo = this.Framework.Rooms[roomID].SelectedModel.GetStringValue("photo").ToLower();
                if (this.Framework.SelectedOutdoorModel != null) {
                    // Capacity keys use the 1-based room number, so roomID 0 reads "_rh1_nom" and
                    // "_rc1_nom". A selected outdoor model takes priority over a calculated one.
                    txtHeating.Text = this.Framework.SelectedOutdoorModel.GetStringValue("_rh" + (roomID + 1) + "_nom") + " kW";
                    txtCooling.Text = this.Framework.SelectedOutdoorModel.GetStringValue("_rc" + (roomID + 1) + "_nom") + " kW";
                } else if (this.Framework.CalculatedOutdoorModel != null) {
                    txtHeating.Text = this.Framework.CalculatedOutdoorModel.GetStringValue("_rh" + (roomID + 1) + "_nom") + " kW";
                    txtCooling.Text = this.Framework.CalculatedOutdoorModel.GetStringValue("_rc" + (roomID + 1) + "_nom") + " kW";
                } else {
                    // With no outdoor model, only the unit suffix is shown.
                    txtHeating.Text = " kW";
                    txtCooling.Text = " kW";
                }
            }
            string title = this.Framework.Rooms[roomID].Title;
            // A default English title such as "Room 2" is swapped for the translated room label;
            // any custom title is shown as it is. The UTR tile keeps its "UTR" title.
            if (photo.Equals("utr")) {
            }
            else if (title.IndexOf("Room " + (roomID+1),StringComparison.Ordinal) >= 0) {
                // The search is ordinal and matches anywhere in the title. For roomID 1, a title
                // containing "Room 2" becomes the translated label plus " 2".
                txtTitle.Text = Translations.GetValue("T119","Room") + " " + (roomID + 1);
            } else {
                txtTitle.Text = title;
            }
            // An empty photo name hides the image with Invisible rather than Gone, so the view
            // keeps its space and the text columns placed RightOf it stay aligned.
            if (!photo.Equals("")) {
                imgImage.Visibility = ViewStates.Visible;
                // The drawable is looked up by name at runtime, so the photo value must match a
                // drawable resource name in this package.
                int id = Resources.GetIdentifier("drawable/" + photo, null, this.Context.PackageName);
                imgImage.SetImageResource(id);
            } else {
                imgImage.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Registers the two capacity views with the help overlay under fixed keys.
        /// </summary>
        public void AddHelpCoordinates(HelpCoordinates hlp) {
            hlp.Add("inheating", txtHeating);
            hlp.Add("incooling", txtCooling);
        }

        protected override void OnDraw(Canvas canvas) {
            base.OnDraw(canvas);
            Paint background = new Paint();
            background.AntiAlias = true;
            background.Color = Defaults.ShadowColor;
            background.StrokeWidth = 2;
            background.SetStyle(Android.Graphics.Paint.Style.Stroke);
            // The 2-pixel inset keeps the 2-pixel stroke inside the tile's actual measured bounds.
            Rect rect = new Rect(2, 2, ThisWidth()-2, ThisHeight()-2);
            // Corner radius of 10 dp, converted to pixels for the current density.
            canvas.DrawRoundRect(new RectF(rect), GetPixels(10), GetPixels(10), background);
        }

        /// <summary>
        /// Child views are created only when their field is null, so a repeated call re-applies the
        /// tile's layout parameters without adding duplicate children.
        /// </summary>
        private void Paint() {
            this.SetBackgroundColor(Defaults.BackColor);
            RelativeLayout.LayoutParams rlp = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            rlp.TopMargin = GetPixels(7);
            // Tile width is half the screen width minus spacing, which is what makes two tiles fit
            // per row.
            rlp.Width = this.GetWidth();
            if (this.Id > 101) {
                int half = this.Id / 2;
                // An even Id means the right column: the tile is aligned to the parent's right,
                // placed right of the tile with the previous Id, and placed below the tile two Ids
                // earlier.
                if (half * 2 == this.Id) {
                    rlp.RightMargin = GetPixels(5);
                    rlp.LeftMargin = GetPixels(5);
                    rlp.AddRule(LayoutRules.AlignParentRight);
                    rlp.AddRule(LayoutRules.RightOf, this.Id - 1);
                    // Id 102 is on the first row, so there is no tile above it.
                    if (this.Id > 102) rlp.AddRule(LayoutRules.Below, this.Id - 2);
                }
                else {
                    // An odd Id above 101 starts a new row in the left column, below the tile two
                    // Ids earlier.
                    rlp.AddRule(LayoutRules.Below, this.Id - 2);
                    rlp.AddRule(LayoutRules.AlignParentLeft);
                    rlp.LeftMargin = GetPixels(5);
                    rlp.RightMargin = GetPixels(5);
                }
            }
            else {
                // Id 101 is the first tile, top left, with no sibling rules.
                rlp.RightMargin = GetPixels(5);
                rlp.LeftMargin = GetPixels(5);
                rlp.AddRule(LayoutRules.AlignParentLeft);
            }
            this.LayoutParameters = rlp;
            
            if (txtTitle == null) {
                txtTitle = new TextView(this.Context);
                RelativeLayout.LayoutParams textParamsTitle = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                txtTitle.SetBackgroundColor(Defaults.ShadowColor);
                txtTitle.SetTextColor(Color.White);
                txtTitle.TextSize = Defaults.Font14;
                txtTitle.SetHeight(CalcHeight(28));
                txtTitle.SetPadding(GetPixels(5), 0, 0, 0);
                txtTitle.LayoutParameters = textParamsTitle;
                // Each child gets its own Id so the other children can refer to it in their Below
                // and RightOf rules.
                txtTitle.Id = Utils.ID;
                txtTitle.Text = Title;
				AddView (txtTitle);
            }
            if (imgImage == null) {
                imgImage = new ImageView(this.Context);
				RelativeLayout.LayoutParams photoParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				photoParams.AddRule(LayoutRules.Below, txtTitle.Id);
				// The photo takes 60% of the tile width minus 5 dp, and its height keeps an 80:125
				// ratio. At density 2 on a 1080 px screen: tile 525, width 315-10=305, height
				// 160*305/250=195.
				photoParams.Width = (int)(GetWidth() * 0.6) - GetPixels(5);
				photoParams.Height = GetPixels (80) * photoParams.Width / GetPixels (125);
				photoParams.BottomMargin = GetPixels (16);
				imgImage.SetBackgroundColor (Color.Transparent);
				imgImage.SetPadding (0, GetPixels (10), 0, GetPixels (10));
				imgImage.LayoutParameters = photoParams;
				imgImage.Id = Utils.ID;
				AddView (imgImage);
            }
            if (txtType == null) {
                txtType = new TextView(this.Context);
                RelativeLayout.LayoutParams typeParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                typeParams.AddRule(LayoutRules.Below, txtTitle.Id);
                typeParams.AddRule(LayoutRules.RightOf, imgImage.Id);
                this.txtType.SetBackgroundColor(Color.Transparent);
                this.txtType.SetTextColor(Color.Black);
                this.txtType.TextSize = FontSize(14, 12);
                this.txtType.SetHeight(CalcHeight(28));
                this.txtType.SetPadding(GetPixels(5), 0, 0, 0);
                this.txtType.LayoutParameters = typeParams;
                this.txtType.Id = Utils.ID;
                // Title is only a placeholder until Repaint writes the real text.
                this.txtType.Text = Title;
                txtTitle.Gravity = GravityFlags.CenterVertical;
                this.AddView(this.txtType);
            }
            if (line == null) {
                line = new LineView(this.Context);
                RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)line.LayoutParameters;
                lp.AddRule(LayoutRules.Below, txtType.Id);
                lp.AddRule(LayoutRules.RightOf, imgImage.Id);
                lp.Height = 2;
                line.LayoutParameters = lp;
                line.SetBackgroundColor(Defaults.ShadowColor);
                this.AddView(line);
            }
            if (txtHeating == null) {
				txtHeating = new TextView (this.Context);
				RelativeLayout.LayoutParams typeParamsInHeating = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				typeParamsInHeating.AddRule (LayoutRules.Below, line.Id);
				typeParamsInHeating.AddRule (LayoutRules.RightOf, imgImage.Id);
                txtHeating.SetBackgroundColor(Color.Transparent);
				txtHeating.SetTextColor (Defaults.HeatingColor);
                txtHeating.TextSize = Defaults.Font12;
                txtHeating.SetPadding(GetPixels(5), 0, 0, 0);
                txtHeating.LayoutParameters = typeParamsInHeating;
                txtHeating.Id = Utils.ID;
                txtHeating.Text = Title;
                this.AddView(txtHeating);
            }
            if (txtCooling == null) {
                this.txtCooling = new TextView(this.Context);

                RelativeLayout.LayoutParams typeParamsInCooling = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				typeParamsInCooling.AddRule(LayoutRules.RightOf, imgImage.Id);
                // Cooling sits under heating, both right of the photo.
                typeParamsInCooling.AddRule(LayoutRules.Below, txtHeating.Id);
                this.txtCooling.SetBackgroundColor(Color.Transparent);
                this.txtCooling.SetTextColor(Defaults.CoolingColor);
                this.txtCooling.TextSize = Defaults.Font12;
                this.txtCooling.SetPadding(GetPixels(5), 0, 0, 0);
                this.txtCooling.LayoutParameters = typeParamsInCooling;
                this.txtCooling.Text = Title;
                this.txtCooling.Id = Utils.ID;
                this.AddView(this.txtCooling);
            }

        }

        private int GetPixels(int dps) {
            var scale = this.Resources.DisplayMetrics.Density;
            // Converts dp to pixels, rounding to nearest. At density 2.625, 10 dp gives 26.25+0.5,
            // which truncates to 26.
            int pixels = (int)(dps * scale + 0.5f);
            return pixels;
        }
        private int GetWidth() {
            int width = this.Resources.DisplayMetrics.WidthPixels;
            // Subtracts 15 dp of total spacing and splits the rest over two columns. For example,
            // 1080 px at density 2 gives (1080-30)/2 = 525.
            width = (width - GetPixels(15)) / 2;
            return width;
        }
        private int ThisWidth() {
            // The measured width of this view, which OnDraw uses. GetWidth instead works from the
            // screen width.
            int width = this.Width;
            return width;
        }
        private int ThisHeight() {
            int height = this.Height;
            return height;
        }
        private float FontSize(float fz, float min) {
            int width = this.Resources.DisplayMetrics.WidthPixels;
            width = width - this.GetPixels(10);
            // Scales the font in proportion to screen width against a 465 px reference, with min
            // as the lower clamp. For a 1080 px screen at density 2: 14*1060/465 ≈ 31.9.
            float size = fz * width / 465;
            if (size < min) {
                size = min;
            }
			System.Console.WriteLine("font: " + fz + " - " + size);
			return size;
        }
        private int CalcHeight(int pixels) {
            int width = this.Resources.DisplayMetrics.WidthPixels;
            width = width - this.GetPixels(10);
            // Uses the same 465 px reference scaling as FontSize and truncates the result. With 28
            // and 1060 px usable width the result is 63.
            float height = (float)pixels * width / 465;
            return (int)height;
        }
    }
}
