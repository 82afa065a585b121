/*
 * Turns StringField into a right-aligned number entry. FieldValue converts between int and the
 * field text through Utils.GetInteger and ToString. Validate runs on each text change, because the
 * base class calls it from TextChanged, and it trims leading zeros.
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
    public class IntegerField : StringField
    {
        public int FieldValue
        {
            get
            {
                return Utils.GetInteger(FieldText);
            }
            set
            {
                FieldText = value.ToString();
            }
        }

        public IntegerField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public IntegerField(Context context, string label, int value, string suffix)
            : base(context, label, value.ToString(), suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();

            // This replaces the ClassText type set in the base PaintField, which must run first so
            // that editfield exists.
            editfield.SetRawInputType(Android.Text.InputTypes.ClassNumber);
            editfield.Gravity = GravityFlags.Right;
        }

        protected override void Validate()
        {
            base.Validate();

            string txt = editfield.Text.ToString();

            // A lone "0" is kept, because only texts of two or more characters are checked.
            if (txt.Length >= 2)
            {
                // This strips one leading zero per pass, so "05" becomes "5". Setting Text
                // re-enters Validate until no leading zero remains.
                if (txt[0] == '0' && txt[1] != '.' && txt[1] != ',')
                {
                    editfield.Text = txt.Substring(1);
                    // For "05", the text becomes "5" and the caret goes to index 1, which is its
                    // end.
                    editfield.SetSelection(1);
                }
            }
        }
    }
}
