/*
 * Builds one tappable tile for the indoor unit type at index i of the framework's list. The tile
 * has a title bar, a description bar and a picture found by the lowercased title. The tile's Id is
 * 601 plus i, and Paint uses that Id to place tiles two per row in a shared RelativeLayout,
 * anchoring each tile to the tiles whose Ids are one and two lower. A tap anywhere on the tile
 * raises Clicked with its title, and SetSelected recolours both bars with the brand colour.
 */
using System;
using RalviLin.Mobile;

namespace RalviLin.Share
{
    public class TypeView : Android.Widget.RelativeLayout
    {
        private Android.Widget.TextView txtTitle;
        private Android.Widget.TextView txtDesc;
        private Android.Widget.ImageView imgImage;
        /// <summary>
        /// Paint copies Title and Description into the TextViews once. Setting them later changes
        /// what Clicked reports but not what is shown.
        /// </summary>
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
            Clicked += delegate { };
            // Subscribed before Title is filled in. The handler reads Title when the tile is
            // tapped, so it reports the loaded title.
            Click += delegate { Clicked(Title); };
            Title = "";
            Description = "";

            // A null framework or an index outside the list leaves an empty title, an empty
            // description and no picture.
            if (Framework != null && i < Framework.IndoorUnitTypes.Count && i >= 0)
            {
                Title = Framework.IndoorUnitTypes[i].GetStringValue("title");
                Description = Framework.IndoorUnitTypes[i].GetStringValue("description");
                // The picture's drawable name is the title in lower case, so a drawable with
                // exactly that name must exist for an image to show.
                imgName = Title.ToLower();
            }
            

            // Paint reads this Id to find the tile's place, so it must be set first. The tiles it
            // anchors to need Ids 601 + i - 1 and 601 + i - 2 in the same parent.
            Id = i + 601;
            Paint();
        }

        /// <summary>
        /// Nothing in this class restores ShadowColor, so a marked tile stays marked until it is
        /// rebuilt.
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
            Android.Widget.RelativeLayout.LayoutParams lp = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            lp.TopMargin = GetPixels(10);
            lp.Width = GetWidth();

            // Odd Ids go in the left column and even Ids in the right. For i = 0 to 3: 601 sits
            // top left, 602 sits right of 601 in the first row, 603 sits below 601 on the left,
            // and 604 sits right of 603 and below 602.
            if (Id > 601)
            {
                int n = Id / 2;
                if (n * 2 == Id)
                {
                    lp.RightMargin = GetPixels(10);
                    lp.LeftMargin = GetPixels(5);
                    lp.AddRule(Android.Widget.LayoutRules.AlignParentRight);
                    lp.AddRule(Android.Widget.LayoutRules.RightOf, Id - 1);
                    // 602 is in the first row, so it has nothing above it.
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
                // The first tile, and any tile with a negative index, starts the left column at
                // the top.
                lp.RightMargin = GetPixels(5);
                lp.LeftMargin = GetPixels(10);
                lp.AddRule(Android.Widget.LayoutRules.AlignParentLeft);
            }

            // No height is set, so the tile keeps WrapContent and grows with its text and picture.
            LayoutParameters = lp;

            if (txtTitle == null)
            {
                txtTitle = new Android.Widget.TextView(Context);
                Android.Widget.RelativeLayout.LayoutParams lpTitle = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                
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
                Android.Widget.RelativeLayout.LayoutParams lpDesc = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                // The description is anchored under the title by the title's Id, which is why
                // txtTitle is built first.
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
                Android.Widget.RelativeLayout.LayoutParams lpImage = new Android.Widget.RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                lpImage.AddRule(Android.Widget.LayoutRules.Below, txtDesc.Id);
                lpImage.AddRule(Android.Widget.LayoutRules.CenterHorizontal);
                // The picture is 80% of the tile width with a 260:180 aspect. At a tile width of
                // 495 px and density 3, it is 396 px wide and 540 * 396 / 780 = 274 px tall after
                // integer division.
                lpImage.Width = (int)(GetWidth() * 0.8);
                lpImage.Height = GetPixels(180) * lpImage.Width / GetPixels(260);
                imgImage.SetPadding(0, 10, 0, 10);
                imgImage.SetBackgroundColor(Android.Graphics.Color.Transparent);

                // With an empty title there is no lookup, and the view shows no image.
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

        /// <summary>
        /// Converts dp to px, rounding to the nearest pixel.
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
            // Two tiles per row share the screen width less 30 dp of outer and inner margins; at
            // 1080 px and density 3 that is (1080 - 90) / 2 = 495 px each.
            deviceWidth = (deviceWidth - this.GetPixels(30)) / 2;
            return deviceWidth;
        }

        /// <summary>
        /// The laid-out size, which is 0 before layout; OnDraw uses it for the border.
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

        private int CalcHeight(int pixels)
        {
            int deviceWidth = Resources.DisplayMetrics.WidthPixels;
            deviceWidth -= this.GetPixels(10);
            float calcHeight = pixels * ((float)deviceWidth / 465);
            return (int)calcHeight;
        }
    }
}
