/*
 * Lists outdoor units for selection beneath a back bar and a view of the outdoor unit. The back
 * bar returns Result.Ok so that HomeScreen repaints. The bar's extra button clears the chosen
 * model, returning to automatic choice. Repaint calls all three views, so it must only run after
 * PaintTop, PaintOutdoorUnit and PaintTable have created them, in that order, because each view is
 * anchored below the one before it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
	[Activity (Label = "Outdoor screen" , Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class OutdoorScreen : Activity
	{		
		RelativeLayout background;
		public Framework Framework { get; set; }
		TopBackToHome top;
		OutdoorUnit outdoor;
		TableView table;

		protected override void OnCreate (Bundle savedInstanceState) {
			base.OnCreate (savedInstanceState);
			background = new RelativeLayout(this);
			RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
			background.LayoutParameters = layoutParams;
			background.SetBackgroundColor (Defaults.BackColor);
			SetContentView (background);
			Framework = ((MyApplication)Application).Framework;
			PaintTop ();
			PaintOutdoorUnit ();
			PaintTable ();
			Repaint ();
		}

		private void Repaint()
		{
			outdoor.Repaint ();
			table.Repaint ();
			top.Repaint ();
		}

		private void PaintTop()
		{
			if (Framework == null) {				
				Framework = new Framework ();
			}

			if (top == null) {
				top = new TopBackToHome(this, Framework);
				RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams)top.LayoutParameters;
				param.AddRule(LayoutRules.AlignParentTop);
				top.LayoutParameters = param;
				// Key 0 closes the screen with Result.Ok. Key 1 clears SelectedOutdoorModel, hides
				// the extra button and repaints, so the screen returns to automatic selection.
				top.Clicked += (key, value) => {
					switch (key)
					{
					default:
						break;
					case 0:
						SetResult(Result.Ok);
						Finish();
						break;
					case 1:						
						Framework.SelectedOutdoorModel = null;
						top.IsHiddenExtraButton = true;
						Repaint();
						break;
					}
				};
				top.ExtraButtonText = Translations.GetValue("T127", "Reset to automatic");
				// If a model is already selected, this makes the button visible. With no
				// selection, the button keeps its existing hidden state.
				top.IsHiddenExtraButton &= Framework.SelectedOutdoorModel == null;
				background.AddView(top);
			}
		}

		private void PaintOutdoorUnit()
		{
			if (Framework == null) {				
				Framework = new Framework ();
			}
			if (outdoor == null) {				
				outdoor = new OutdoorUnit (this, Framework);
				RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams)outdoor.LayoutParameters;
				param.AddRule (LayoutRules.Below, top.Id);
				outdoor.LayoutParameters = param;
				background.AddView (outdoor);
			}
		}

		private void PaintTable() {
			if(Framework == null){
				Framework = new Framework();
			}
			if(table == null) {
				table = new TableView(this, Framework);
				RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams)table.LayoutParameters;
				// The table is anchored below the outdoor view, which therefore has to be created
				// first.
				param.AddRule(LayoutRules.Below, outdoor.Id);
				table.LayoutParameters = param;
				background.AddView(table);
			}
		}
	}
}
