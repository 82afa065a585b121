/*
 * A StringField for decimal numbers. PaintField switches the keyboard to numeric input with
 * decimals and right-aligns the text. FieldValue converts through Utils.GetDecimal, and Validate
 * drops a redundant leading zero.
 */
using Android.Content;

namespace RalviLin.Mobile
{
	public class NumericField : StringField
	{
		public decimal FieldValue {
			get {
				return Utils.GetDecimal (FieldText);
			}
			set {
				FieldText = value.ToString ();
			}
		}

		public NumericField (Context context, string label, string field, string suffix) : base (context, label, field, suffix)
		{
		}

		public override void PaintField ()
		{
			base.PaintField ();
			editfield.SetRawInputType (Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);
			editfield.Gravity = Android.Views.GravityFlags.Right;
		}

		protected override void Validate ()
		{
			base.Validate ();
			var str = editfield.Text.ToString ();
			System.Console.WriteLine ("*******************" + str);
			if (str.Length >= 2) {
				// For example, "05" becomes "5" and "-07" becomes "-7". "0.5" and "0,5" stay
				// unchanged, and at most one zero is removed per call.
				if ((str [0] == '0') && (str [1] != '.') && (str [1] != ',')) {
					editfield.Text = str.Substring (1);
					editfield.SetSelection (1);
				} else if (str.Length >= 3) {
					if ((str [0] == '-') && (str [1] == '0') && (str [2] != '.') && (str [2] != ',')) {
						editfield.Text = "-" + str.Substring (2);
						editfield.SetSelection (2);
					}

				}
			}
		}
	}
}
