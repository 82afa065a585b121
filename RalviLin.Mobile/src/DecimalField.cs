/*
 * Numeric field with right-aligned decimal keyboard entry. It exposes its text as a decimal
 * through Utils.GetDecimal and drops a redundant leading zero after each text change.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace RalviLin.Mobile
{
    public class DecimalField : StringField
    {
        public decimal FieldValue
        {
            get
            {
                return Utils.GetDecimal(FieldText);
            }
            set
            {
                // decimal.ToString follows the current culture, so the separator written into the
                // text depends on it.
                FieldText = value.ToString();
            }
        }

        public DecimalField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public DecimalField(Context context, string label, decimal value, string suffix)
            : base(context, label, value.ToString(), suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();

            editfield.SetRawInputType(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);
            editfield.Gravity = GravityFlags.Right;
        }

        protected override void Validate()
        {
            base.Validate();

            string txt = editfield.Text.ToString();

			Console.WriteLine("*******************" + txt);

            // Strips one leading zero unless a separator follows it, leaving the cursor just after
            // the first kept digit. For example, 05 becomes 5 and -05 becomes -5, while 0.5 and
            // -0,5 stay as they are. Setting Text fires this again, so 007 shrinks step by step to
            // 7.
            if (txt.Length >= 2)
            {
                if (txt[0] == '0' && txt[1] != '.' && txt[1] != ',')
                {
                    editfield.Text = txt.Substring(1);
                    editfield.SetSelection(1);
                }
				else if (txt.Length >= 3)
				{
					if (txt[0] == '-' && txt[1] == '0' && txt[2] != '.' && txt[2] != ',')
					{
						editfield.Text = "-" + txt.Substring(2);
						editfield.SetSelection(2);
					}
				}
            }
        }
    }
}
