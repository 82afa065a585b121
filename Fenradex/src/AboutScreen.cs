/*
 * Builds a static, scrollable page of five translated text blocks under a back bar, and closes the
 * activity when that bar is clicked. OnCreate sets the root layout as the content view, takes the
 * shared Framework from the application object, then calls PaintTop before PaintBody. That order
 * is required because the scroll view in PaintBody is placed below the bar's id, and the bar only
 * exists once PaintTop has run.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
	[Activity (Label = "Outdoor screen" , Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class AboutScreen : Activity
	{
		/// <summary>
		/// Root container for the whole screen; the bar and the scroll view are both added to it.
		/// </summary>
		RelativeLayout background;
		public Framework Framework { get; set; }
		TopBackToHome top;

		protected override void OnCreate (Bundle savedInstanceState) {
			base.OnCreate (savedInstanceState);
			background = new RelativeLayout(this);
			// Making the root focusable, including in touch mode, lets it hold focus itself rather
			// than one of its child views.
			background.Focusable = true;
			background.FocusableInTouchMode = true;
			RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			background.LayoutParameters = layoutParams;
			// The transparent colour is then replaced by the drawable set on the next line, which
			// becomes the visible background.
			background.SetBackgroundColor(Color.Transparent);
			background.SetBackgroundResource(Resource.Drawable.everyscreen);
			SetContentView (background);
			// The Framework instance comes from the application object, so every activity that
			// reads it this way shares the same state.
			Framework = ((MyApplication)Application).Framework;
			PaintTop ();
			PaintBody ();
		}

		/// <summary>
		/// Creates the bar only once; the top null check guards against a second call adding a
		/// duplicate view.
		/// </summary>
		private void PaintTop()
		{
			// Falls back to a fresh Framework when none was provided, so the bar is never built
			// with a null Framework.
			if (Framework == null) {				
				Framework = new Framework ();
			}

			if (top == null) {
				top = new TopBackToHome (this, Framework);
				RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams)top.LayoutParameters;
				top.Focusable = true;
				// This id is the anchor that PaintBody's scroll view refers to with its Below
				// rule.
				top.Id = Utils.Id;
				param.AddRule (LayoutRules.AlignParentTop);
				top.LayoutParameters = param;
				// Clicking the bar only finishes the activity and sets no result, so a caller
				// started for a result receives a non-Ok code.
				top.Clicked += (key, value) => {
					Finish ();
				};
				background.AddView (top);
			}
		}

		/// <summary>
		/// Stacks the text views inside a RelativeLayout in a ScrollView, with each view anchored
		/// below the previous one by id. The ids must therefore be assigned before the next view's
		/// rule uses them.
		/// </summary>
		private void PaintBody()
		{			
			// GetPixels converts 10 dp into this shared margin in device pixels.
			int margin = GetPixels (10);
			
			ScrollView scrollView = new ScrollView (this);
			RelativeLayout.LayoutParams scrollLayout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			// The 80 dp bottom margin keeps the end of the scrolled text clear of the bottom edge.
			scrollLayout.SetMargins (0,0,0,GetPixels(80));
			scrollLayout.AddRule (LayoutRules.Below, top.Id);
			scrollView.LayoutParameters = scrollLayout;
			background.AddView (scrollView);
			
			RelativeLayout layout = new RelativeLayout (this);
			RelativeLayout.LayoutParams relativeLayout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			layout.LayoutParameters = relativeLayout;
			// A ScrollView holds one direct child, so every text view goes into this inner layout
			// rather than into the scroll view itself.
			scrollView.AddView (layout);
			
			TextView title1 = new TextView (this);				
			RelativeLayout.LayoutParams title1Layout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			title1Layout.RightMargin = margin;
			title1Layout.LeftMargin = margin;
			title1Layout.BottomMargin = margin;
			title1Layout.TopMargin = margin;
			title1.SetBackgroundColor (Color.Transparent);
			title1.SetTextColor (Defaults.ShadowColor);
			title1.TextSize = Defaults.Font16;
			title1.LayoutParameters = title1Layout;
			title1.Id = Utils.Id;
			// Each block's text is looked up by key through Translations, with "text" as the
			// fallback value.
			title1.Text = Translations.GetValue ("T138F", "text");
			layout.AddView (title1);
			
			TextView text1 = new TextView (this);
			// The title1Layout variable is reused, but a new LayoutParams object is created each
			// time so that views never share rules or margins.
			title1Layout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			title1Layout.AddRule (LayoutRules.Below, title1.Id);
			title1Layout.RightMargin = margin;
			title1Layout.LeftMargin = margin;
			title1Layout.BottomMargin = margin;
			text1.SetBackgroundColor (Color.Transparent);
			text1.SetTextColor (Defaults.ShadowColor);
			text1.TextSize = Defaults.Font16;
			text1.LayoutParameters = title1Layout;
			text1.Id = Utils.Id;
			text1.Text = Translations.GetValue ("T139F", "text");
			layout.AddView (text1);
			
			TextView title2 = new TextView (this);				
			title1Layout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			title1Layout.AddRule (LayoutRules.Below, text1.Id);
			title1Layout.RightMargin = margin;
			title1Layout.LeftMargin = margin;
			title1Layout.BottomMargin = margin;
			title2.SetBackgroundColor (Color.Transparent);
			title2.SetTextColor (Defaults.ShadowColor);
			title2.TextSize = Defaults.Font16;
			title2.LayoutParameters = title1Layout;
			title2.Id = Utils.Id;
			title2.Text = Translations.GetValue ("T140F", "text");
			layout.AddView (title2);
			
			TextView text2 = new TextView (this);
			title1Layout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			title1Layout.AddRule (LayoutRules.Below, title2.Id);
			title1Layout.RightMargin = margin;
			title1Layout.LeftMargin = margin;
			// Unlike the blocks above it, no bottom margin is set here, so the last coloured line
			// sits directly under this text.
			text2.SetBackgroundColor (Color.Transparent);
			text2.SetTextColor (Defaults.ShadowColor);
			text2.TextSize = Defaults.Font16;
			text2.LayoutParameters = title1Layout;
			text2.Id = Utils.Id;
			text2.Text = Translations.GetValue ("T141F", "text");
			layout.AddView (text2);							

			TextView title3 = new TextView (this);
			title1Layout = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			title1Layout.AddRule (LayoutRules.Below, text2.Id);           
			// The final line is also aligned right with text2 and drawn in the brand colour rather
			// than the shadow colour.
			title1Layout.AddRule (LayoutRules.AlignRight, text2.Id);
           	title1Layout.RightMargin = margin;
			title1Layout.LeftMargin = margin;
			title1Layout.BottomMargin = margin;
			title3.SetBackgroundColor (Color.Transparent);
			title3.SetTextColor (Defaults.FenradexColor);
			title3.TextSize = Defaults.Font16;
			title3.LayoutParameters = title1Layout;
			title3.Id = Utils.Id;
			title3.Text = Translations.GetValue ("T142F", "text");
			layout.AddView (title3);
		}

		/// <summary>
		/// Converts dp to pixels by multiplying by the display density and adding 0.5 before
		/// truncating, which rounds to the nearest pixel. For example, 10 dp at density 1.5 gives
		/// 15.5, which truncates to 15; at density 2.625 it gives 26.75, which truncates to 26.
		/// </summary>
		private int GetPixels (int dps)
		{
			float scale = Resources.DisplayMetrics.Density;
			return (int)(dps * scale + 0.5f);
		}

		private int CalcHeight (int pixels)
		{
			var width = Resources.DisplayMetrics.WidthPixels;
			width -= GetPixels(10);
			float newHeight = (float)pixels * width / 465f;
			return (int)newHeight;
		}
	}
}
