/*
 * A RelativeLayout holding one bold TextView label. The constructor makes sure the view has an Id,
 * then Initialize rescales width and margin through Utils.Dps, applies wrap-content layout and
 * calls PaintLabel, which creates and adds the TextView. The properties pass their values straight
 * to that TextView, and LabelWidth picks full-width, wrap-content or fixed-width placement.
 * Initialize and PaintLabel are virtual, so subclasses can replace them.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;

namespace RalviLin.Mobile
{
    public class LabelField : RelativeLayout
    {
        protected TextView txtlabel;
        protected Color labelTextColor;
        protected Color labelBackgroundColor;

        /// <summary>
        /// These defaults hold only until Initialize overwrites both with Utils.Dps values.
        /// </summary>
        private int labelWidth = 100;
        private int margin = 5;

        public LabelField(Context context, string label) : base(context)
        {
            //making sure we have an id;
            if ((Id) <= 0)
            {
                Id = Utils.Id;
            }
            Initialize(label);
        }
        #region properties
        public string LabelText
        {
            get { return txtlabel.Text; }
            set { txtlabel.Text = value; }
        }
        public int LabelWidth
        {
            // Returns the TextView's measured width, which can differ from the value last set, for
            // example before layout has run.
            get { return txtlabel.Width; }
            // Values below -1 are clamped to -1. With -1 the label fills the parent's width,
            // aligned to the top with a bottom margin. With 0 it wraps its text. Any positive
            // value, e.g. 120, wraps the label but fixes the TextView width at 120 and uses a top
            // margin instead.
            set
            {
                labelWidth = value;
                if (labelWidth < -1) labelWidth = -1;

                var lp = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
                switch (labelWidth)
                {
                    case -1:
                        lp.AddRule(LayoutRules.AlignParentTop);
                        lp.BottomMargin = margin;
                        txtlabel.LayoutParameters = lp;
                        break;
                    case 0:
                        lp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                        lp.AddRule(LayoutRules.AlignParentTop);
                        lp.BottomMargin = margin;
                        txtlabel.LayoutParameters = lp;
                        break;
                    default:
                        lp = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                        lp.SetMargins(0, margin, 0, 0);
                        lp.AddRule(LayoutRules.AlignParentTop);
                        txtlabel.LayoutParameters = lp;
                        txtlabel.SetWidth(labelWidth);
                        break;
                }
            }
        }
        public int Labelheight
        {
            get { return txtlabel.Height; }
            set { txtlabel.SetHeight(value); }
        }
        public float LabelFontSize
        {
            get { return txtlabel.TextSize; }
            set { txtlabel.TextSize = value; }
        }
        public Color LabelTextColor
        {
            get { return labelTextColor; }
            set
            {
                labelTextColor = value;
                txtlabel.SetTextColor(value);
            }
        }
        public Color LabelBackgroundColor
        {
            get { return labelBackgroundColor; }
            set
            {
                labelBackgroundColor = value;
                txtlabel.SetBackgroundColor(value);
            }
        }
        #endregion

        #region building

        /// <summary>
        /// PaintLabel must run before the Text assignment, because txtlabel is null until
        /// PaintLabel creates it. A space is appended to the label text.
        /// </summary>
        public virtual void Initialize(string labelText)
        {
            labelWidth = Utils.Dps(100);
            margin = Utils.Dps(5);
            var lp = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            LayoutParameters = lp;
            // Assigns a fresh Utils.Id even when the constructor already set one.
            Id = Utils.Id;
            PaintLabel();
            txtlabel.Text = labelText + " ";
        }

        #endregion

        #region painting

        /// <summary>
        /// The null guard stops repeated calls from adding a second TextView.
        /// </summary>
        public virtual void PaintLabel()
        {
            if (txtlabel == null)
            {
                txtlabel = new TextView(Context);
                // Set through the properties so the stored color fields match what is drawn.
                LabelTextColor = Color.Black;
                LabelBackgroundColor = Color.Transparent;
                txtlabel.SetBackgroundColor(LabelBackgroundColor);
                txtlabel.SetTextColor(LabelTextColor);
                txtlabel.Typeface = Typeface.DefaultBold;
                txtlabel.Id = Utils.Id;
                AddView(txtlabel);
            }
        }


        #endregion
    }
}
