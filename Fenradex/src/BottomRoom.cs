/*
 * Builds a 44 dp bottom toolbar with two icon buttons, a confirmed clear and a help button, and
 * reports taps through the Clicked event as a key and a string tag. The constructor attaches a
 * no-op handler and runs Paint once. The help button disables itself on tap and stays disabled
 * until the owner calls Repaint.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
    public class BottomRoom : RelativeLayout
    {
        public Framework Framework { get; set; }

        Button btnClear = null;
        Button btnInfo = null;

        public delegate void OnClick(int key, string value);
        public event OnClick Clicked;

        public BottomRoom(Context context, Framework framework)
            : base(context)
        {
            Framework = framework;
            // The empty handler keeps Clicked non-null, so the button delegates can invoke it with
            // no subscribers attached.
            Clicked += (key, value) => { };
            Paint();
        }


        /// <summary>
        /// Must be called after the owner has handled "help", since the help tap leaves btnInfo
        /// disabled.
        /// </summary>
        public void Repaint()
        {
            btnInfo.Enabled = true;
        }

        private void Paint()
        {
                                     
            this.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.bottombar));
            RelativeLayout.LayoutParams relativeLayout = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            relativeLayout.Height = Utils.Dps(44);
            this.LayoutParameters = relativeLayout;


            if (btnClear == null)
            {
                btnClear = new Button(base.Context);
                RelativeLayout.LayoutParams rparams = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams.AddRule(LayoutRules.CenterVertical);
                rparams.LeftMargin = Utils.Dps(10);
                btnClear.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.delete));
                btnClear.SetWidth(Utils.Dps(36));
                btnClear.SetHeight(Utils.Dps(36));
                btnClear.LayoutParameters = rparams;
                // Set before btnInfo is built, because btnInfo's RightOf rule refers to this Id.
                btnClear.Id = Utils.Id;

                // Only the dialog's Ok raises Clicked(0, "clear") and Cancel raises nothing; the
                // title key is shared with the home bar, but the message asks about this room.
                btnClear.Click += delegate {

                    AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                    builder.SetTitle(Translations.GetValue("T100", "Clear data"));
                    builder.SetMessage(Translations.GetValue("T105", "Do you want to clear this room?"));
                    builder.SetPositiveButton(Translations.GetValue("T102", "Ok"), delegate { Clicked(000, "clear"); });
                    builder.SetNegativeButton(Translations.GetValue("T103", "Cancel"), delegate { });
                    builder.Show();
                
                };

                this.AddView(btnClear);
            }


            if (btnInfo == null)
            {
                btnInfo = new Button(base.Context);
                RelativeLayout.LayoutParams rparams2 = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams2.AddRule(LayoutRules.RightOf, btnClear.Id);
                rparams2.AddRule(LayoutRules.CenterVertical);
                rparams2.LeftMargin = Utils.Dps(10);
                btnInfo.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.help));
                btnInfo.SetWidth(Utils.Dps(36));
                btnInfo.SetHeight(Utils.Dps(36));
                btnInfo.LayoutParameters = rparams2;
                btnInfo.Id = Utils.Id;

                btnInfo.Click += delegate
                {
                    // Disabling first blocks a second "help" event from repeated taps before
                    // Repaint is called.
                    btnInfo.Enabled = false;

                    Clicked(001, "help");
                };

                this.AddView(btnInfo);
            }
        }

    }
}
