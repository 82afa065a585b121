/*
 * Pairs a stored Value with display Text, both empty by default. SpinnerOptions is simply a list
 * of these.
 */
namespace RalviLin.Mobile
{
	public class SpinnerOption
	{
		public SpinnerOption ()
		{
			Value = "";
			Text = "";
		}
		public SpinnerOption (string value, string text)
		{
			Value = value;
			Text = text;
		}
		public string Value { get; set; }

		public	string Text { get; set; }
		
	}

	public class SpinnerOptions : System.Collections.Generic.List<SpinnerOption>
	{
		public SpinnerOptions () : base()
		{
		}
	}
}
