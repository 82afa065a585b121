/*
 * Offers plain text entry that adds nothing to StringField, so it keeps the base label, text
 * input, suffix and info button.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace RalviLin.Mobile
{
    public class InputField : StringField
    {
        public InputField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }
    }
}
