/*
 * Builds a fixed-height bottom toolbar of five icon buttons and reports most taps to its owner
 * through the Clicked event as a numeric key plus a string tag. The constructor stores the
 * framework, attaches a no-op handler and calls Paint once. Paint sizes the bar and creates each
 * button, placing four of them in a left-to-right chain through RightOf rules on the previous
 * button's Id. Clear and Settings raise Clicked, Help raises Clicked and then stays disabled until
 * Repaint is called, while About and PDF open their screens directly as new activities.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalviLin.Share;
using RalviLin.Mobile;

namespace Fenradex
{
    public class BottomHome : RelativeLayout
    {
        public Framework Framework { get; set; }

        Button btnClear = null;
        Button btnInfo = null;
        Button btnSettings = null;
        Button btnAbout = null;
        Button btnPDF = null;

        /// <summary>
        /// Subscribers receive a key and a tag; this bar sends (0, "clear"), (1, "help") and (3,
        /// "settings").
        /// </summary>
        public delegate void OnClick(int key, string value);
        public event OnClick Clicked;

        public BottomHome(Context context, Framework framework)
            : base(context)
        {
            Framework = framework;
            // An empty handler is attached so Clicked is never null, and the button handlers can
            // invoke it without a null check before any subscriber is added.
            Clicked += (key, value) => { };
            Paint();
        }

        /// <summary>
        /// Re-enables the help button, which its own click handler disables; the owner must call
        /// this after handling "help" or the button stays unusable.
        /// </summary>
        public void Repaint()
        {
            btnInfo.Enabled = true;
        }

        /// <summary>
        /// Runs once from the constructor; each button is built only while its field is still null,
        /// so a second call would reset the bar's layout without adding duplicate buttons.
        /// </summary>
        private void Paint()
        {
                                     
            this.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.bottombar));
            RelativeLayout.LayoutParams relativeLayout = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
            // The bar is 44 dp high and every button is 36 dp square, so vertical centering leaves
            // (44 - 36) / 2 = 4 dp above and below each icon.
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
                // The Id must be set before the next button is created, because btnInfo's RightOf
                // rule reads btnClear.Id; the same dependency runs Info to About to Settings.
                btnClear.Id = Utils.Id;
                // Clearing is confirmed first; only the dialog's positive button raises Clicked(0,
                // "clear"), and Cancel closes the dialog with no event.
                btnClear.Click += delegate { 

                    AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                    builder.SetTitle(Translations.GetValue("T100", "Clear data"));
                    builder.SetMessage(Translations.GetValue("T101", "Do you want to clear all data?"));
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

                btnInfo.Click += delegate {
                   
                    // Disabled before the event is raised, so repeated taps cannot raise "help"
                    // again until Repaint re-enables the button.
                    btnInfo.Enabled = false;              
                    Clicked(001, "help");
                };

                this.AddView(btnInfo);
            }
            
            
            if (btnAbout == null)
            {
                btnAbout = new Button(base.Context);
                RelativeLayout.LayoutParams rparams3 = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams3.AddRule(LayoutRules.RightOf, btnInfo.Id);
                rparams3.AddRule(LayoutRules.CenterVertical);
                rparams3.LeftMargin = Utils.Dps(10);
                btnAbout.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.info));
                btnAbout.SetWidth(Utils.Dps(36));
                btnAbout.SetHeight(Utils.Dps(36));
                btnAbout.LayoutParameters = rparams3;
                btnAbout.Id = Utils.Id;

                // Unlike Clear, Help and Settings, this button raises no Clicked event and starts
                // AboutScreen itself.
                btnAbout.Click += delegate { 

                    Intent intent = new Intent();
                    intent.SetClass(base.Context, typeof(AboutScreen));
                    // Android requires NewTask when an activity is started from a context that is
                    // not an Activity, and StartActivity here is called on the view's Context.
                    intent.AddFlags(ActivityFlags.NewTask);
                    base.Context.StartActivity(intent);
                
                };

                this.AddView(btnAbout);
            }

            if (btnSettings == null)
            {
                btnSettings = new Button(base.Context);
                RelativeLayout.LayoutParams rparams5 = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams5.AddRule(LayoutRules.RightOf, btnAbout.Id);
                rparams5.AddRule(LayoutRules.CenterVertical);
                rparams5.LeftMargin = Utils.Dps(10);
                btnSettings.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.settings));
                btnSettings.SetWidth(Utils.Dps(36));
                btnSettings.SetHeight(Utils.Dps(36));
                btnSettings.LayoutParameters = rparams5;
                btnSettings.Id = Utils.Id;
                btnSettings.Click += delegate { Clicked(003, "settings"); };

                this.AddView(btnSettings);
            }

            if (btnPDF == null)
            {
                btnPDF = new Button(base.Context);
                RelativeLayout.LayoutParams rparams6 = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                rparams6.AddRule(LayoutRules.CenterVertical);
                // Anchored to the bar's right edge instead of joining the RightOf chain, so it
                // stays at the far right whatever the screen width.
                rparams6.AddRule(LayoutRules.AlignParentRight);
                rparams6.LeftMargin = Utils.Dps(10);

                btnPDF.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.pdf));
                btnPDF.SetWidth(Utils.Dps(36));
                btnPDF.SetHeight(Utils.Dps(36));
                btnPDF.LayoutParameters = rparams6;
                btnPDF.Id = Utils.Id;
                btnPDF.Click += delegate {

                    // The PDF screen opens only when the stored "mail" value is non-blank after
                    // trimming; a blank value shows the dialog below and returns early.
                    if (Vault.GetStringValue("mail").Trim().Equals(""))
                    {
                        //Datensammlung fehlt. Bitte in den Einstellungen ergänzen
                        AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                        builder.SetTitle(Translations.GetValue("T145", "Personal data missing"));
                        builder.SetMessage(Translations.GetValue("T146", "You have to fill in your name and email address before you are able to use this function"));
                        // Ok raises the same (3, "settings") event as the settings button, so the
                        // owner handles both alike and the user is sent to settings to fill the
                        // value in.
                        builder.SetPositiveButton(Translations.GetValue("T102", "Ok"), delegate { Clicked(003, "settings"); });
                        builder.SetNegativeButton(Translations.GetValue("T103", "Cancel"), delegate { });
                        builder.Show();
                        return;
                    }
                    Intent intent = new Intent();
                    intent.SetClass(base.Context, typeof(PDFScreen));
                    intent.AddFlags(ActivityFlags.NewTask);
                    base.Context.StartActivity(intent);
                
                };

                this.AddView(btnPDF);
            }
        }
    }
}
