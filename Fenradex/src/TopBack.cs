/*
 * Builds a black 44 dp top bar holding one text button, labelled with the translated "Back"
 * string, that forwards its tap to Clicked with the button as sender. Paint runs once from either
 * constructor and creates the button only while the field is null.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
    public class TopBack : RelativeLayout
    {
        public Framework Framework { get; set; }

        Button btnHome = null;

        public delegate void OnClick(object sender);
        public event OnClick Clicked;

        /// <summary>
        /// This overload leaves Framework null and keeps the layout's default Id, unlike the
        /// two-argument one.
        /// </summary>
        public TopBack(Context context )
            : base(context)
        {
            // The empty handler keeps Clicked non-null, so a tap with no subscriber does not
            // throw.
            Clicked += (sender) => { };

            Paint();
        }

        public TopBack(Context context, Framework framework)
            : base(context)
        {
            Framework = framework;
            Id = Utils.Id;

            Clicked += (sender) => { };

            Paint();
        }

        private void Paint()
        {

                        
            this.SetBackgroundColor(Android.Graphics.Color.Black);
            RelativeLayout.LayoutParams relativeLayout = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            relativeLayout.Height = Utils.Dps(44);
            this.LayoutParameters = relativeLayout;


            if (btnHome == null)
            {
                btnHome = new Button(base.Context);
                RelativeLayout.LayoutParams rparams = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams.AddRule(LayoutRules.CenterVertical);  
                rparams.AddRule(LayoutRules.AlignParentLeft);
                rparams.LeftMargin = Utils.Dps(10);
                btnHome.SetBackgroundColor(Defaults.FenradexColor);
                btnHome.SetTextColor(Android.Graphics.Color.White);
                // Only the height is fixed; with no width set the button wraps its translated
                // text, so a longer translation makes it wider.
                btnHome.SetHeight(Utils.Dps(36));
                btnHome.Text = Translations.GetValue("T126", "Back");
                btnHome.LayoutParameters = rparams;
                btnHome.Id = Utils.Id;

                btnHome.Click += delegate(object sender, EventArgs e) {

                    Clicked(sender);
                };

                this.AddView(btnHome);
            }
        }
    }
}
