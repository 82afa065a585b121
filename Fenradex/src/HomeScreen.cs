/*
 * The main activity. It shows the outdoor unit, a scrolling grid of eight indoor unit tiles and a
 * bottom action bar, and opens the outdoor, room and settings screens with request codes 300, 200
 * and 400. The paint methods must run in the order shown: the rooms' scroll view is anchored below
 * outdoor.Id, and CheckDatabase repaints views that must already exist. When any of those screens
 * returns Result.Ok, both the tiles and the outdoor unit are repainted from the shared Framework.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;

namespace Fenradex
{
	[Activity (Label = "Multi Selector", Theme = "@android:style/Theme.NoTitleBar", Icon="@drawable/app_icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class HomeScreen : Activity
	{
		RelativeLayout background;
		public Framework Framework { get; set; }
		/// <summary>
		/// Holds one tile per slot; PaintRooms fixes the count at eight.
		/// </summary>
		IndoorUnitSmall[] units;
		OutdoorUnit outdoor;
		BottomHome bottom;

		protected override void OnCreate (Bundle savedInstanceState) {
			base.OnCreate (savedInstanceState);
			background = new RelativeLayout(this);
			RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
			background.LayoutParameters = layoutParams;
			background.SetBackgroundColor (Defaults.BackColor);
			SetContentView (background);	
			Framework = ((MyApplication)Application).Framework;		
			PaintOutdoorUnit ();
			PaintRooms ();
			PaintBottom ();
			CheckDatabase ();
		}

		private void PaintOutdoorUnit ()
		{
			if (Framework == null) {				
				Framework = new Framework ();
			}

			if (outdoor == null) {
				outdoor = new OutdoorUnit (this, Framework);
				outdoor.IsShowEdit = true;
				// Tapping the outdoor unit logs the clicked value and opens OutdoorScreen with
				// request code 300.
				outdoor.Clicked += ((int r) => {
					System.Console.WriteLine (r);
					Intent i = new Intent ();
					i.SetClass(this, typeof(OutdoorScreen));
					StartActivityForResult (i, 300);
				});
				background.AddView (outdoor);
			}
		}

		private void RePaintOutdoorUnit()
		{
			outdoor.Repaint ();
		}

		private void PaintRooms ()
		{
			if (Framework == null) {				
				Framework = new Framework ();
			}

			if (units == null) {
				// Eight tiles are created, with indexes 0 to 7; each index is passed to its tile's
				// constructor.
				units = new IndoorUnitSmall[8];
			}

			ScrollView scrollView = new ScrollView (this);
			RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			layoutParams.AddRule (LayoutRules.Below, outdoor.Id);
			layoutParams.BottomMargin = GetPixels (60);
			scrollView.LayoutParameters = layoutParams;
			background.AddView (scrollView);

			RelativeLayout layout = new RelativeLayout (this);
			layoutParams = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
			layout.LayoutParameters = layoutParams;
			scrollView.AddView (layout);
			
			for (int i = 0; i < units.Length; i++) {
				units[i] = new IndoorUnitSmall (this, Framework, i);
				// The value the tile reports is sent to RoomScreen as a string extra named
				// "roomID" under request code 200.
				units[i].Clicked += room => {
					Intent j = new Intent ();
					j.SetClass(this, typeof(RoomScreen));
					j.PutExtra("roomID", room.ToString());
					StartActivityForResult (j, 200);
				};
				// Only the first two tiles receive an extra Below rule, which points at view id
				// 300.
				if (i < 2) {
					var below = (RelativeLayout.LayoutParams)units[i].LayoutParameters;
					below.AddRule (LayoutRules.Below, 300);
					units[i].LayoutParameters = below;
				}
				layout.AddView (units[i]);
			}
		}

		/// <summary>
		/// Repaints each tile in place without rebuilding it, so units must already be filled by
		/// PaintRooms.
		/// </summary>
		private void RePaintRooms ()
		{
			for (int i = 0; i < units.Length; i++) {				
				units[i].Repaint ();
			}
		}

		private void PaintBottom()
		{
			if (Framework == null) {
				Framework = new Framework();
			}
			if (bottom == null) {
				bottom = new BottomHome(this, Framework);
				RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams) bottom.LayoutParameters;
				param.AddRule(LayoutRules.AlignParentBottom);
				bottom.LayoutParameters = param;
				// Key 0 resets the whole selection. It clears every room, drops the chosen outdoor
				// model and recalculates before repainting, so the views show the recalculated
				// state. Key 1 opens the help overlay, key 3 opens settings, and any other key
				// does nothing.
				bottom.Clicked += (key, value) => {
					switch (key)
					{
					default:
						break;
					case 0:
						for (int i = 0; i < Framework.Rooms.Length; i++) {
							Framework.Rooms[i].Clear();
						}
						Framework.SelectedOutdoorModel = null;
						Framework.Calculate();
						RePaintOutdoorUnit();
						RePaintRooms();
						break;
					case 1:
						HelpCoordinates helpCoordinates = new HelpCoordinates();
						// The coordinates are measured relative to the root layout and gathered
						// from the outdoor unit and the first tile, so the overlay can point at
						// them.
						helpCoordinates.SetOffset(background);
						this.outdoor.AddHelpCoordinates(helpCoordinates);
						units[0].AddHelpCoordinates(helpCoordinates);
						HelpHome help = new HelpHome(this, helpCoordinates);
						// Tapping the overlay removes it from the root and repaints the bottom
						// bar.
						help.Clicked += (object sender) => {
							background.RemoveView(help);
							help = null;
							bottom.Repaint();
						};
						background.AddView(help);
						break;
					case 2:
						break;
					case 3:
						Intent intent = new Intent ();
						intent.SetClass(this, typeof(SettingScreen));
						StartActivityForResult (intent, 400);
						break;
					}
				};
				background.AddView(bottom);
			}
		}

		/// <summary>
		/// Sets the translation language from the stored "language" value, defaulting to "en",
		/// before Framework.Init. Both views are then repainted with the initialised data.
		/// </summary>
		private void CheckDatabase()
		{								
			RalviLin.Mobile.Translations.Language = RalviLin.Mobile.Vault.GetStringValue("language", "en");
			Framework.Init ();
			RePaintOutdoorUnit();
			RePaintRooms ();
		}

		protected override void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			// A screen closed without SetResult(Result.Ok) leaves the home screen unrepainted.
			if (resultCode == Result.Ok) {
				switch (requestCode) {
					case 200:
					case 300:
					case 400:
						RePaintRooms();
						RePaintOutdoorUnit();
						break;
					default:
						break;
				}
			}
		}

		private int GetPixels (int dps)
		{
			float scale = Resources.DisplayMetrics.Density;
			return (int)(dps * scale + 0.5f);
		}
	}
}
