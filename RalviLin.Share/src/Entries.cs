using System;
using RalviLin.Mobile;

namespace RalviLin.Share
{
    public class RoomTitle : Android.Widget.RelativeLayout
    {
        private Android.Widget.TextView txtTitle;
        private Android.Widget.Button btnNext;
        private Android.Widget.Button btnPrevious;
        public delegate void OnClick(int code);
        public Framework Framework { get; set; }

        public event OnClick Clicked;

        public RoomTitle(Android.Content.Context context, Framework framework) : base(context)
        {
            Framework = framework;
            // An empty handler lets Clicked be raised without a null check even when nobody has
            // subscribed.
            Clicked += delegate { };
            Id = RalviLin.Mobile.Utils.ID;
            Paint();
        }

        public string Title
        {
            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        /// <summary>
        /// Draws a 2 px rounded grey frame inset by 2 px so the stroke is not clipped at the view
        /// edges.
        /// </summary>
        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
            Android.Graphics.Paint paint = new Android.Graphics.Paint();
            paint.AntiAlias = true;
            paint.Color = Defaults.ShadowColor;
            paint.StrokeWidth = 2;
            paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
            Android.Graphics.Rect r = new Android.Graphics.Rect(2, 2, this.ThisWidth() - 2, this.ThisHeight() - 2);
            canvas.DrawRoundRect(new Android.Graphics.RectF(r), this.GetPixels(10), this.GetPixels(10), paint);
        }

        private void Paint()
        {
            this.SetBackgroundColor(Defaults.BackColor);
            Android.Widget.RelativeLayout.LayoutParams lp = new Android.Widget.RelativeLayout.LayoutParams(-2, -2);
            lp.TopMargin = GetPixels(10);
            lp.Width = GetWidth();
            lp.Height = CalcHeight(50);
            lp.RightMargin = GetPixels(5);
            lp.LeftMargin = GetPixels(5);
            LayoutParameters = lp;

            // Each child is built only once, so calling Paint again resets layout and colours
            // without adding duplicate views.
            if (txtTitle == null)
            {
                txtTitle = new Android.Widget.TextView(Context);
                Android.Widget.RelativeLayout.LayoutParams lpTitle = new Android.Widget.RelativeLayout.LayoutParams(-2, -2);
                lpTitle.AddRule(Android.Widget.LayoutRules.CenterInParent);
                lpTitle.AddRule(Android.Widget.LayoutRules.CenterVertical);
                
                txtTitle.SetBackgroundColor(Android.Graphics.Color.Transparent);
                txtTitle.SetTextColor(Defaults.BorderColor);
                // Font sizes are read here, so Defaults.InitFonts must run before any header or
                // tile is built or the size is 0.
                txtTitle.TextSize = Defaults.Font18;
                txtTitle.SetPadding(GetPixels(5), 0, 0, 0);
                txtTitle.LayoutParameters = lpTitle;
                txtTitle.Id = Utils.ID;
                txtTitle.Text = "";
                // Click codes are 0 for the title, -1 for previous and 1 for next.
                txtTitle.Click += delegate { Clicked(0); };
                AddView(txtTitle);
            }

            if (btnPrevious == null)
            {
                btnPrevious = new Android.Widget.Button(Context);
                Android.Widget.RelativeLayout.LayoutParams lpPrevious = new Android.Widget.RelativeLayout.LayoutParams(-2, -2);
                lpPrevious.AddRule(Android.Widget.LayoutRules.CenterVertical);
                lpPrevious.AddRule(Android.Widget.LayoutRules.AlignParentLeft);
                lpPrevious.LeftMargin = GetPixels(10);

                btnPrevious.SetBackgroundResource(Resources.GetIdentifier("drawable/previousroom", null, Context.PackageName));
                btnPrevious.SetWidth(GetPixels(24));
                btnPrevious.SetHeight(GetPixels(24));
                btnPrevious.LayoutParameters = lpPrevious;
                btnPrevious.Id = Utils.ID;
                btnPrevious.Click += delegate { Clicked(-1); };
                AddView(btnPrevious);
            }

            if (btnNext == null)
            {
                btnNext = new Android.Widget.Button(Context);
                Android.Widget.RelativeLayout.LayoutParams lpNext = new Android.Widget.RelativeLayout.LayoutParams(-2, -2);
                lpNext.AddRule(Android.Widget.LayoutRules.CenterVertical);
                lpNext.AddRule(Android.Widget.LayoutRules.AlignParentRight);
                lpNext.RightMargin = GetPixels(10);

                btnNext.SetBackgroundResource(Resources.GetIdentifier("drawable/nextroom", null, Context.PackageName));
                btnNext.SetWidth(GetPixels(24));
                btnNext.SetHeight(GetPixels(24));
                btnNext.LayoutParameters = lpNext;
                btnNext.Id = Utils.ID;
                btnNext.Click += delegate { Clicked(1); };
                AddView(btnNext);
            }
        }

        private int GetPixels(int dps)
        {
            float scale = Resources.DisplayMetrics.Density;
            // Adding 0.5 before the cast rounds to the nearest pixel instead of truncating.
            int pixels = (int)((dps * scale) + 0.5f);
            return pixels;
        }

        private int GetWidth()
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            // The header spans the screen less its 5 dp left and right margins.
            deviceWidth -= this.GetPixels(10);
            return deviceWidth;
        }

        private int ThisWidth()
        {
            int width = base.Width;
            return width;
        }

        private int ThisHeight()
        {
            int height = base.Height;
            return height;
        }

        private int CalcHeight(int pixels)
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            deviceWidth -= this.GetPixels(10);
            // Scales a height given for a 465 px wide header to the real header width; at 1080 px
            // and density 3, 50 becomes 50 * 1050 / 465 = 112 px.
            float calcHeight = ((float)pixels * (float)((float)deviceWidth / 465));
            return (int)calcHeight;
        }
    }

    public class TypeView : Android.Widget.RelativeLayout
    {
        private Android.Widget.TextView txtTitle;
        private Android.Widget.TextView txtDesc;
        private Android.Widget.ImageView imgImage;
        public string Title { get; set; }
        public string Description { get; set; }
        private string imgName = "";
        public delegate void OnClick(string type);
        public Framework Framework { get; set; }

        public event OnClick Clicked;

        public TypeView(Android.Content.Context context, Framework framework, int i)
            : base(context)
        {
            Framework = framework;
            // An empty handler lets Clicked be raised without a null check even when nobody has
            // subscribed.
            Clicked += delegate { };
            // Reports the tile's title, so callers identify the chosen unit type by title rather
            // than by index.
            Click += delegate { Clicked(Title); };
            Title = "";
            Description = "";

            // An index outside the unit type list, or no Framework, leaves an empty tile with no
            // picture rather than throwing.
            if (Framework != null && i < Framework.IndoorUnitTypes.Count && i >= 0)
            {
                Title = Framework.IndoorUnitTypes[i].GetStringValue("title");
                Description = Framework.IndoorUnitTypes[i].GetStringValue("description");
                // The lower-cased title is the drawable name, so every unit type title needs a
                // drawable of the same name to show a picture.
                imgName = Title.ToLower();
            }
            

            // The id is the layout anchor for the two-column grid in Paint, so it must be set
            // before Paint runs and must stay i + 601; other views sharing a parent need ids
            // outside that range.
            Id = i + 601;
            Paint();
        }

        /// <summary>
        /// Only colours the text rows; there is no way back to the unselected colour, so a new tile
        /// is needed to clear the selection.
        /// </summary>
        public void SetSelected()
        {
            txtTitle.SetBackgroundColor(Defaults.FenradexColor);
            txtDesc.SetBackgroundColor(Defaults.FenradexColor);
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);
            Android.Graphics.Paint paint = new Android.Graphics.Paint();
            paint.AntiAlias = true;
            paint.Color = Defaults.ShadowColor;
            paint.StrokeWidth = 2;
            paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
            Android.Graphics.Rect r = new Android.Graphics.Rect(2, 2, this.ThisWidth() - 2, this.ThisHeight() - 2);
            canvas.DrawRoundRect(new Android.Graphics.RectF(r), this.GetPixels(10), this.GetPixels(10), paint);
        }

        private void Paint()
        {
            this.SetBackgroundColor(Defaults.BackColor);
            Android.Widget.RelativeLayout.LayoutParams lp = new Android.Widget.RelativeLayout.LayoutParams(-2, -2);
            lp.TopMargin = GetPixels(10);
            lp.Width = GetWidth();

            // Tile ids start at 601, so the first tile (601) sits alone at the top left; odd ids
            // above it go left under the tile two before, even ids go right beside the tile one
            // before. Example: 602 is right of 601, 603 under 601, 604 right of 603 and under 602.
            if (Id > 601)
            {
                int n = Id / 2;
                if (n * 2 == Id)
                {
                    lp.RightMargin = GetPixels(10);
                    lp.LeftMargin = GetPixels(5);
                    lp.AddRule(Android.Widget.LayoutRules.AlignParentRight);
                    lp.AddRule(Android.Widget.LayoutRules.RightOf, Id - 1);
                    // Only tiles from 604 on have a tile two ids back in the right column; 602 has
                    // none and takes its row from 601.
                    if (Id > 602)
                        lp.AddRule(Android.Widget.LayoutRules.Below, Id - 2);
                }
                else
                {
                    lp.AddRule(Android.Widget.LayoutRules.Below, Id - 2);
                    lp.AddRule(Android.Widget.LayoutRules.AlignParentLeft);
                    lp.LeftMargin = GetPixels(10);
                    lp.RightMargin = GetPixels(5);
                }
            }
            else
            {
                lp.RightMargin = GetPixels(5);
                lp.LeftMargin = GetPixels(10);
                lp.AddRule(Android.Widget.LayoutRules.AlignParentLeft);
            }

            LayoutParameters = lp;

            if (txtTitle == null)
            {
                txtTitle = new Android.Widget.TextView(Context);
                Android.Widget.RelativeLayout.LayoutParams lpTitle = new Android.Widget.RelativeLayout.LayoutParams(-1, -2);
                
                txtTitle.SetBackgroundColor(Defaults.ShadowColor);
                txtTitle.SetTextColor(Android.Graphics.Color.White);
                txtTitle.TextSize = Defaults.Font16;
                txtTitle.SetPadding(GetPixels(5), 0, 0, 0);
                txtTitle.LayoutParameters = lpTitle;
                txtTitle.Id = Utils.ID;
                txtTitle.Text = Title;

                AddView(txtTitle);
            }

            if (txtDesc == null)
            {
                txtDesc = new Android.Widget.TextView(Context);
                Android.Widget.RelativeLayout.LayoutParams lpDesc = new Android.Widget.RelativeLayout.LayoutParams(-1, -2);
                lpDesc.AddRule(Android.Widget.LayoutRules.Below, txtTitle.Id);
                lpDesc.BottomMargin = GetPixels(10);
                
                txtDesc.SetBackgroundColor(Defaults.ShadowColor);
                txtDesc.SetTextColor(Android.Graphics.Color.White);
                txtDesc.TextSize = Defaults.Font14;
                txtDesc.SetPadding(GetPixels(5),0, 0, 5);
                txtDesc.LayoutParameters = lpDesc;
                txtDesc.Id = Utils.ID;
                txtDesc.Text = Description;

                AddView(txtDesc);
            }

            if (imgImage == null)
            {
                imgImage = new Android.Widget.ImageView(Context);
                Android.Widget.RelativeLayout.LayoutParams lpImage = new Android.Widget.RelativeLayout.LayoutParams(-1, -2);
                lpImage.AddRule(Android.Widget.LayoutRules.Below, txtDesc.Id);
                lpImage.AddRule(Android.Widget.LayoutRules.CenterHorizontal);
                // The picture takes 80% of the tile width.
                lpImage.Width = (int)(GetWidth() * 0.8);
                // Keeps a 260 by 180 picture ratio; at density 2 and a width of 400 px the height
                // is 360 * 400 / 520 = 276 px.
                lpImage.Height = GetPixels(180) * lpImage.Width / GetPixels(260);
                imgImage.SetPadding(0, 10, 0, 10);
                imgImage.SetBackgroundColor(Android.Graphics.Color.Transparent);

                // An empty name means no unit type was found; the lookup is skipped so no resource
                // is set.
                if (!imgName.Equals(""))
                {
                    int image = Resources.GetIdentifier("drawable/" + imgName, null, Context.PackageName);
                    imgImage.SetImageResource(image);
                }

                imgImage.LayoutParameters = lpImage;
                imgImage.Id = Utils.ID;

                AddView(imgImage);
            }
        }

        private int GetPixels(int dps)
        {
            float scale = Resources.DisplayMetrics.Density;
            int pixels = (int)((dps * scale) + 0.5f);
            return pixels;
        }

        private int GetWidth()
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            // Two tiles per row share the screen width less 30 dp of outer and inner margins; at
            // 1080 px and density 3 that is (1080 - 90) / 2 = 495 px each.
            deviceWidth = (deviceWidth - this.GetPixels(30)) / 2;
            return deviceWidth;
        }

        private int ThisWidth()
        {
            int width = base.Width;
            return width;
        }

        private int ThisHeight()
        {
            int height = base.Height;
            return height;
        }

        private int CalcHeight(int pixels)
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            deviceWidth -= this.GetPixels(10);
            float calcHeight = ((float)pixels * (float)((float)deviceWidth / 465));
            return (int)calcHeight;
        }
    }

    public static class Defaults
    {
        public static Android.Graphics.Color MeterRed
        {
            get { return Android.Graphics.Color.Argb(80, 255, 0, 0); }
        }

        public static Android.Graphics.Color MeterGreen
        {
            get { return Android.Graphics.Color.Argb(80, 125, 151, 47); }
        }

        public static Android.Graphics.Color BackColor
        {
            get { return Android.Graphics.Color.Rgb(252, 251, 251); }
        }

        public static Android.Graphics.Color HeatingColor
        {
            get { return Android.Graphics.Color.Red; }
        }

        public static Android.Graphics.Color ShadowColor
        {
            get { return Android.Graphics.Color.Rgb(124, 124, 124); }
        }

        public static Android.Graphics.Color CoolingColor
        {
            get { return Android.Graphics.Color.Rgb(62, 169, 245); }
        }

        public static Android.Graphics.Color YellowColor
        {
            get { return Android.Graphics.Color.Rgb(255, 165, 0); }
        }

        public static Android.Graphics.Color BorderColor
        {
            get { return Android.Graphics.Color.Rgb(124, 124, 124); }
        }

        public static Android.Graphics.Color GreenColor
        {
            get { return Android.Graphics.Color.Rgb(125, 151, 47); }
        }

        /// <summary>
        /// The accent colour follows the configured brand on every read, so a change of brand shows
        /// on the next use.
        /// </summary>
        public static Android.Graphics.Color FenradexColor
        {
            get 
            {
                // A missing brand value would fail here on ToLower, so the brand must be set
                // before this colour is read.
                if (Vault.GetStringValue("brand").ToLower().Equals("pelvitia"))
                    return Android.Graphics.Color.Rgb(196, 33, 26);
                else
                    return Android.Graphics.Color.Rgb(125, 151, 47);
            }
        }

        /// <summary>
        /// Returns its argument unchanged; sizes adapted to the device come from the Font
        /// properties.
        /// </summary>
        public static float FontSize(float fontSize)
        {
            return fontSize;
        }

        public static bool IsTablet { get; set; }

        public static int Font8 { get; set; }
        public static int Font12 { get; set; }
        public static int Font13 { get; set; }
        public static int Font14 { get; set; }
        public static int Font16 { get; set; }
        public static int Font18 { get; set; }
        public static int Font22 { get; set; }

        /// <summary>
        /// Must run once before any view reads the font sizes; until then every size is 0.
        /// </summary>
        public static void InitFonts(Android.Content.Context context)
        {
            try
            {
                Android.Util.DisplayMetrics metrics = context.Resources.DisplayMetrics;
                // Physical size in inches comes from pixels divided by the reported pixel density
                // on each axis.
                float widthInInches = metrics.WidthPixels / metrics.Xdpi;
                float heightInInches = metrics.HeightPixels / metrics.Ydpi;
                Double diagonalInInches = Math.Sqrt((widthInInches * widthInInches) + (heightInInches * heightInInches));

                // A diagonal of 6 inches or more counts as a tablet; for example 1200 by 1920 px
                // at 240 dpi gives 5 by 8 inches, about 9.4 inches.
                IsTablet = diagonalInInches >= 6d;
            }
            catch (Exception)
            {
                IsTablet = false;
            }

            if (IsTablet)
            {
                // Tablets use each size plus 2 points; phones use the size in the name.
                Font8 = 10;
                Font12 = 14;
                Font13 = 15;
                Font14 = 16;
                Font16 = 18;
                Font18 = 20;
                Font22 = 24;
            }
            else
            {
                Font8 = 8;
                Font12 = 12;
                Font13 = 13;
                Font14 = 14;
                Font16 = 16;
                Font18 = 18;
                Font22 = 22;
            }
        }
    }
}
