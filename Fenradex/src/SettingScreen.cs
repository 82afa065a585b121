/*
 * Settings activity that shows name, mail, company, telephone and language fields prefilled from
 * Vault inside a scrolling, focusable container. OnCreate builds the container, takes the shared
 * Framework from the application, then paints the top bar before the fields, because the first
 * field is placed below the bar's Id. Changing the language switches Translations at once and
 * relabels the fields; the top bar's click stores every field to Vault, returns Ok and finishes.
 * Finish resets Translations to the stored language, so an unsaved language choice is only a
 * preview.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Text.Util;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,Theme="@android:style/Theme.NoTitleBar" ,Label = "Settings screen")]
    public class SettingScreen : Activity
    {
        /// <summary>
        /// Root layout inside the ScrollView; the top bar and every field are added to it and
        /// positioned with RelativeLayout rules.
        /// </summary>
        private RelativeLayout background;
        private TopBackToHome top;
        private StringField fldName;
        private StringField fldMail;
        private StringField fldCompany;
        private StringField fldTelephone;

        /// <summary>
        /// Language picker fed from Framework.Languages; its selected value is what Save writes
        /// under the "language" key.
        /// </summary>
        private SpinnerField fldLanguage;

        // Framework
        public Framework Framework { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The ScrollView carries the background drawable, so the transparent inner layout
            // scrolls over it when the fields are taller than the screen.
            ScrollView view = new ScrollView(this);
            RelativeLayout.LayoutParams viewParam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
            view.SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Drawable.home_screen));
            view.LayoutParameters = viewParam;

            background = new RelativeLayout(this);
            // Making the container focusable in touch mode lets it hold focus itself, not only the
            // text fields inside it.
            background.Focusable = true;
            background.FocusableInTouchMode = true;
            RelativeLayout.LayoutParams backgroundParam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.WrapContent);
            background.LayoutParameters = backgroundParam;
            background.SetBackgroundColor(Color.Transparent);
            view.AddView(background);

            SetContentView(view);
            // Framework is read from the application object, so screens that read it there share
            // one instance; PaintTop falls back to a new one if it is null.
            Framework = ((MyApplication)this.Application).Framework;
            PaintTop();
            PaintSettings();
        }

        private void PaintTop()
        {
            // Fallback for a missing shared Framework; PaintSettings later reads
            // Framework.Languages, so it must not be null by then.
            if (Framework == null)
                Framework = new Framework();

            // Guarded so repeated calls add the bar only once.
            if (top == null) {
                top = new TopBackToHome(this, Framework);
                RelativeLayout.LayoutParams topParam = (RelativeLayout.LayoutParams)top.LayoutParameters;
                top.Focusable = true;
                topParam.AddRule(LayoutRules.AlignParentTop);
                top.LayoutParameters = topParam;
                // The top bar's click doubles as the save action: Save stores the fields, sets Ok
                // and finishes the activity.
                top.Clicked += (key, value) =>
                {
                    // Save settings
                    this.Save();
                };
                background.AddView(top);
            }
        }

        private void PaintSettings()
        {
            Color color = Defaults.BorderColor;
            float labelFontSize = Defaults.FontSize(16);
            float fieldFontSize = Defaults.FontSize(16);
            // Every field shares these sizes; the margin is applied left, top and right, with no
            // bottom margin.
            int fieldHeight = Utils.Dps(40);
            int fieldMargin = Utils.Dps(10);

            // Each field is created only if still null and placed below the previous one's Id, so
            // the order of these blocks fixes the on-screen order: top bar, name, mail, company,
            // telephone, language.
            if (fldName == null)
            {
                // The starting value comes from Vault under the same lower-case key that Save
                // writes back.
                fldName = new StringField(this, Translations.GetValue("T132", "Name"), Vault.GetStringValue("name"), "");
                RelativeLayout.LayoutParams fldNameParam = (RelativeLayout.LayoutParams)fldName.LayoutParameters;
                fldNameParam.AddRule(LayoutRules.Below, top.Id);
                fldNameParam.SetMargins(fieldMargin, fieldMargin, fieldMargin, 0);
                fldName.LayoutParameters = fldNameParam;
                fldName.LabelWidth = -1;
                fldName.LabelTextColor = color;
                fldName.LabelFontSize = labelFontSize;
                fldName.FieldWidth = -1;
                fldName.FieldFontSize = fieldFontSize;
                fldName.FieldHeight = fieldHeight;
                fldName.SuffixWidth = 0;
                background.AddView(fldName);
            }

            if (fldMail == null)
            {
                fldMail = new StringField(this, Translations.GetValue("T133", "Mail"), Vault.GetStringValue("mail"), "");
                RelativeLayout.LayoutParams fldMailParam = (RelativeLayout.LayoutParams)fldMail.LayoutParameters;
                fldMailParam.AddRule(LayoutRules.Below, fldName.Id);
                fldMailParam.SetMargins(fieldMargin, fieldMargin, fieldMargin, 0);
                fldMail.LayoutParameters = fldMailParam;
                fldMail.LabelWidth = -1;
                fldMail.LabelTextColor = color;
                fldMail.LabelFontSize = labelFontSize;
                fldMail.FieldWidth = -1;
                fldMail.FieldFontSize = fieldFontSize;
                fldMail.FieldHeight = fieldHeight;
                fldMail.SuffixWidth = 0;
                background.AddView(fldMail);
            }

            if (fldCompany == null)
            {
                fldCompany = new StringField(this, Translations.GetValue("T134", "Company"), Vault.GetStringValue("company"), "");
                RelativeLayout.LayoutParams fldCompanyParam = (RelativeLayout.LayoutParams)fldCompany.LayoutParameters;
                fldCompanyParam.AddRule(LayoutRules.Below, fldMail.Id);
                fldCompanyParam.SetMargins(fieldMargin, fieldMargin, fieldMargin, 0);
                fldCompany.LayoutParameters = fldCompanyParam;
                fldCompany.LabelWidth = -1;
                fldCompany.LabelTextColor = color;
                fldCompany.LabelFontSize = labelFontSize;
                fldCompany.FieldWidth = -1;
                fldCompany.FieldFontSize = fieldFontSize;
                fldCompany.FieldHeight = fieldHeight;
                fldCompany.SuffixWidth = 0;
                background.AddView(fldCompany);
            }

            if (fldTelephone == null)
            {
                fldTelephone = new StringField(this, Translations.GetValue("T135", "Telephone"), Vault.GetStringValue("telephone"), "");
                RelativeLayout.LayoutParams fldTelephoneParam = (RelativeLayout.LayoutParams)fldTelephone.LayoutParameters;
                fldTelephoneParam.AddRule(LayoutRules.Below, fldCompany.Id);
                fldTelephoneParam.SetMargins(fieldMargin, fieldMargin, fieldMargin, 0);
                fldTelephone.LayoutParameters = fldTelephoneParam;
                fldTelephone.LabelWidth = -1;
                fldTelephone.LabelTextColor = color;
                fldTelephone.LabelFontSize = labelFontSize;
                fldTelephone.FieldWidth = -1;
                fldTelephone.FieldFontSize = fieldFontSize;
                fldTelephone.FieldHeight = fieldHeight;
                fldTelephone.SuffixWidth = 0;
                background.AddView(fldTelephone);
            }

            if (fldLanguage == null)
            {
                fldLanguage = new SpinnerField(this, Translations.GetValue("T137", "Language"), Framework.Languages, "");
                RelativeLayout.LayoutParams fldLanguageParam = (RelativeLayout.LayoutParams)fldLanguage.LayoutParameters;
                fldLanguageParam.AddRule(LayoutRules.Below, fldTelephone.Id);
                fldLanguageParam.SetMargins(fieldMargin, fieldMargin, fieldMargin, 0);
                fldLanguage.LayoutParameters = fldLanguageParam;
                fldLanguage.LabelWidth = -1;
                fldLanguage.LabelTextColor = color;
                fldLanguage.LabelFontSize = labelFontSize;
                fldLanguage.FieldWidth = -1;
                fldLanguage.FontSize = fieldFontSize;
                fldLanguage.FieldHeight = fieldHeight;
                fldLanguage.SuffixWidth = 0;
                // Preselects the stored language so the spinner opens on the saved choice.
                fldLanguage.SelectedOptionValue = Vault.GetStringValue("language");
                // The language is applied at once, so labels change while the screen is open; the
                // Vault entry stays untouched until Save.
                fldLanguage.FieldChange += (value) =>
                {
                    Translations.Language = value.Value;
                    this.Repaint();
                };
                background.AddView(fldLanguage);
            }
        }
                
        /// <summary>
        /// Relabels the five fields in the current Translations language with the same keys and
        /// fallback texts as PaintSettings; the text typed into the fields is left as it is.
        /// </summary>
        private void Repaint()
        {
            fldName.LabelText = Translations.GetValue("T132", "Name");
            fldMail.LabelText = Translations.GetValue("T133", "Mail");
            fldCompany.LabelText = Translations.GetValue("T134", "Company");
            fldTelephone.LabelText = Translations.GetValue("T135", "Telephone");
            fldLanguage.LabelText = Translations.GetValue("T137", "Language");
        }

        /// <summary>
        /// All five values go into Vault before Vault.Save persists them; the Ok result reports the
        /// save, and Finish then reapplies the just-stored language.
        /// </summary>
        private void Save()
        {
            Vault.SetValue("name", fldName.FieldText);
            Vault.SetValue("mail", fldMail.FieldText);
            Vault.SetValue("company", fldCompany.FieldText);
            Vault.SetValue("telephone", fldTelephone.FieldText);
            Vault.SetValue("language", fldLanguage.SelectedOptionValue);
            Vault.Save();
            this.SetResult(Result.Ok);
            this.Finish();
        }

        /// <summary>
        /// Runs on every Finish call, including the one from Save, and restores
        /// Translations.Language from Vault, defaulting to "en" when none is stored. Example: pick
        /// another language in the spinner, then leave by a path that finishes without Save, and
        /// the labels return to the saved language.
        /// </summary>
        public override void Finish()
        {
            base.Finish();
            Translations.Language = Vault.GetStringValue("language", "en");
        }
    }
}
