/*
 * A 44 dp bottom bar with a single button on the right. Clicking the button raises the Clicked
 * event with key 0 and value "save", which an owning screen can subscribe to.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
	public class BottomPDF : RelativeLayout
	{
		public Framework Framework { get; set; }
		Button btnSend;

		/// <summary>
		/// Subscribers receive an integer key and a string value. This bar only ever sends (0,
		/// "save").
		/// </summary>
		public event OnClick Clicked;
		public delegate void OnClick (int key, string value);

		public BottomPDF (Context context, Framework framework) : base (context)
		{
			Framework = framework;
			// The empty handler keeps Clicked from being null, so the unguarded Invoke in the
			// button's click handler cannot throw when nobody has subscribed.
			Clicked += (key, value) => {
			};
			Paint ();
		}

		private void Paint ()
		{
			SetBackgroundDrawable (Resources.GetDrawable (Resource.Drawable.bottombackground));
			LayoutParams parent = new LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
			// The height is fixed at 44 dp even though the LayoutParams were created with
			// WrapContent.
			parent.Height = Utils.Dps (44);
			LayoutParameters = parent;
			// The null check means the button is added only once, even if Paint runs again.
			if (btnSend == null) {
				btnSend = new Button (Context);
				LayoutParams param = new LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
				param.AddRule (LayoutRules.CenterVertical);
				param.AddRule (LayoutRules.AlignParentRight);
				param.RightMargin = Utils.Dps (10);
				btnSend.SetBackgroundColor (Defaults.FenradexColor);
				btnSend.SetTextColor (Color.White);
				btnSend.SetHeight (Utils.Dps (36));
				btnSend.LayoutParameters = param;
				btnSend.Gravity = GravityFlags.Center;
				btnSend.TextSize = Defaults.FontSize (14);
				btnSend.Id = Utils.Id;
				btnSend.Text = Translations.GetValue ("T104", "Create PDF");
				btnSend.Click += (sender, e) => {
					Clicked.Invoke(0, "save");
				};
				AddView (btnSend);
			}
		}
	}
}
