/*
 * Asks the keyboard for email-address input and otherwise behaves as StringField, with no check of
 * the address format.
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
    public class MailField : StringField
    {
        public MailField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();
            // This must follow base.PaintField, which creates editfield and sets ClassText first.
            editfield.SetRawInputType(Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress);
        }
    }
}
