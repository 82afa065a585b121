/*
 * A StringField whose edit box uses password input and shows each character masked by
 * PasswordTransformationMethod.
 */
using Android.Content;

namespace RalviLin.Mobile
{
	public class PasswordField : StringField
	{
		public PasswordField (Context context, string label, string field, string suffix) : base (context, label, field, suffix)
		{
		}

		public override void PaintField ()
		{
			base.PaintField ();
			editfield.SetRawInputType (Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword);
			editfield.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
		}
	}
}
