/*
 * Builds a header bar with a centred title and a previous and a next image button at its sides.
 * All taps are reported through one Clicked event with a code. The constructor builds the children
 * once through Paint, so Title can be read or set straight after construction. The bar's width and
 * height follow the screen width, and OnDraw paints a rounded outline over the background on each
 * draw.
 */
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

        /// <summary>
        /// Raised with -1 from the previous button, 0 from the title and 1 from the next button.
        /// </summary>
        public event OnClick Clicked;

        public RoomTitle(Android.Content.Context context, Framework framework) : base(context)
        {
            Framework = framework;
            // The empty handler lets Clicked be raised with no subscriber and no null check.
            Clicked += delegate { };
            Id = RalviLin.Mobile.Utils.ID;
            Paint();
        }

        /// <summary>
        /// Reads and writes the TextView that Paint creates in the constructor, so this works from
        /// construction on.
        /// </summary>
        public string Title
        {
            get { return txtTitle.Text; }
            set { txtTitle.Text = value; }
        }

        /// <summary>
        /// Draws a 2 px rounded outline, inset 2 px from each edge, with a 10 dp corner radius. A
        /// RelativeLayout skips OnDraw unless it has a background, so the background set in Paint
        /// is what lets this run.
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
            // GetWidth takes 10 dp off the screen width, so the bar plus its two 5 dp side margins
            // fills the screen width exactly.
            Android.Widget.RelativeLayout.LayoutParams lp = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lp.TopMargin = GetPixels(10);
            lp.Width = GetWidth();
            // Height scales with screen width. At 1080 px and density 3, CalcHeight(50) is 50 *
            // (1080 - 30) / 465, about 112 px.
            lp.Height = CalcHeight(50);
            lp.RightMargin = GetPixels(5);
            lp.LeftMargin = GetPixels(5);
            LayoutParameters = lp;

            // The null checks build each child once. Paint is private and is called only from the
            // constructor.
            if (txtTitle == null)
            {
                txtTitle = new Android.Widget.TextView(Context);
                Android.Widget.RelativeLayout.LayoutParams lpTitle = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                lpTitle.AddRule(Android.Widget.LayoutRules.CenterInParent);
                lpTitle.AddRule(Android.Widget.LayoutRules.CenterVertical);
                
                txtTitle.SetBackgroundColor(Android.Graphics.Color.Transparent);
                txtTitle.SetTextColor(Defaults.BorderColor);
                // Font18 is 0 until Defaults.InitFonts has run.
                txtTitle.TextSize = Defaults.Font18;
                txtTitle.SetPadding(GetPixels(5), 0, 0, 0);
                txtTitle.LayoutParameters = lpTitle;
                txtTitle.Id = Utils.ID;
                txtTitle.Text = "";
                txtTitle.Click += delegate { Clicked(0); };
                AddView(txtTitle);
            }

            if (btnPrevious == null)
            {
                btnPrevious = new Android.Widget.Button(Context);
                Android.Widget.RelativeLayout.LayoutParams lpPrevious = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                lpPrevious.AddRule(Android.Widget.LayoutRules.CenterVertical);
                lpPrevious.AddRule(Android.Widget.LayoutRules.AlignParentLeft);
                lpPrevious.LeftMargin = GetPixels(10);

                // The image is looked up by drawable name at run time, and a name with no drawable
                // gives identifier 0.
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
                Android.Widget.RelativeLayout.LayoutParams lpNext = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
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

        /// <summary>
        /// Converts dp to px, rounding to the nearest pixel. For example, 10 dp at density 2.625 is
        /// 26.25 + 0.5, which truncates to 26 px.
        /// </summary>
        private int GetPixels(int dps)
        {
            float scale = Resources.DisplayMetrics.Density;
            int pixels = (int)((dps * scale) + 0.5f);
            return pixels;
        }

        private int GetWidth()
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            deviceWidth -= this.GetPixels(10);
            return deviceWidth;
        }

        /// <summary>
        /// Width and Height are the laid-out size, which is 0 before the first layout pass.
        /// </summary>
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

        /// <summary>
        /// Scales the argument by the bar's width over 465, so the result keeps its ratio to a
        /// 465-unit-wide layout on any screen.
        /// </summary>
        private int CalcHeight(int pixels)
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            deviceWidth -= this.GetPixels(10);
            float calcHeight = pixels * ((float)deviceWidth / 465);
            return (int)calcHeight;
        }
    }
}
