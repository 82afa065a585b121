/*
 * Builds a black 44 dp top bar with a home icon on the left and an optional text button on the
 * right, reporting taps through Clicked as (0, "home") or (1, "extra"). Paint runs once from the
 * constructor and reads the extra button's text and hidden flag as they are at that moment.
 * Callers that change ExtraButtonText or IsHiddenExtraButton afterwards must call Repaint to apply
 * them.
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
    public class TopBackToHome : RelativeLayout
    {
        public Framework Framework { get; set; }

        Button btnHome = null;
        Button btnExtra = null;

        public delegate void OnClick(int key, string value);
        public event OnClick Clicked;

        String extraButtonText = "";

        /// <summary>
        /// IsHiddenExtraButton keeps its default of false here, so this overload shows the extra
        /// button with empty text until the flag and text are changed and Repaint is called.
        /// </summary>
        public TopBackToHome(Context context )
            : base(context)
        {
            Clicked += (key, value) => { };

            Paint();
        }

        public TopBackToHome(Context context, Framework framework)
            : base(context)
        {
            Framework = framework;
            // Set before Paint so the extra button starts hidden; the Id is a fixed value here
            // rather than one taken from Utils.Id.
            IsHiddenExtraButton = true;
            Id = 500;
            Clicked += (key, value) => { };

            Paint();
        }

        public bool IsHiddenExtraButton { get; set; }
        public string ExtraButtonText { 
            get{ return extraButtonText; }
            set { extraButtonText =  value; }
        }


        /// <summary>
        /// Copies the stored text and hidden flag onto the already built button; Invisible keeps
        /// the button's space in the layout, unlike Gone.
        /// </summary>
        public void Repaint()
        {
            btnExtra.Text = extraButtonText;
            btnExtra.Visibility = IsHiddenExtraButton ? ViewStates.Invisible : ViewStates.Visible;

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
                rparams.LeftMargin = Utils.Dps(10);
                btnHome.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.home));              
                btnHome.SetWidth(Utils.Dps(36));
                btnHome.SetHeight(Utils.Dps(36));
                btnHome.LayoutParameters = rparams;
                btnHome.Id = Utils.Id;

                btnHome.Click += delegate {

                    Clicked(000, "home");
                };

                this.AddView(btnHome);
            }


            if (btnExtra == null)
            {
                btnExtra = new Button(base.Context);
                RelativeLayout.LayoutParams rparams3 = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams3.AddRule(LayoutRules.CenterVertical);
                rparams3.AddRule(LayoutRules.AlignParentRight);
                // RightMargin is used because this button is anchored to the right edge; with no
                // width set, it grows with its text.
                rparams3.RightMargin = Utils.Dps(10);                
                btnExtra.SetHeight(Utils.Dps(36));             
                btnExtra.LayoutParameters = rparams3;
                btnExtra.Id = Utils.Id;
                this.btnExtra.Text = extraButtonText;
                this.btnExtra.Gravity = GravityFlags.Center;
                this.btnExtra.TextSize = Defaults.FontSize(14);

                this.btnExtra.SetBackgroundColor(Defaults.FenradexColor);
                this.btnExtra.SetTextColor(Android.Graphics.Color.White);
                    
                btnExtra.Click +=delegate {
                
                    Clicked(001, "extra");
                };

                // Reads the flag at construction time only; later changes take effect through
                // Repaint.
                btnExtra.Visibility = IsHiddenExtraButton ? ViewStates.Invisible : ViewStates.Visible;

                this.AddView(btnExtra);
            }
        }
    }
}
