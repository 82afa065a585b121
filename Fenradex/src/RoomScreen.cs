/*
 * Shows one room of a shared Framework: a top bar, the outdoor unit summary, the room title, a
 * large indoor unit panel, a remarks panel and a bottom bar, stacked with RelativeLayout Below
 * rules. The starting room comes from the "roomID" string extra. The title's arrows step through
 * rooms 0 to 7 with wrap-around, and Repaint pushes the current roomID into the indoor and remarks
 * panels. The indoor type is changed either through TypeScreen and OnActivityResult or by plus/min
 * steps through Framework.IndoorUnits. Both paths recalculate Framework before repainting. The
 * Paint methods must run in OnCreate's order, because each view is placed below one created
 * earlier.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;
using Java.IO;

using RalviLin.Share;
using RalviLin.Mobile;

namespace Fenradex
{
	[Activity(Label = "Indoor screen", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]

	public class RoomScreen : Activity
	{
		/// <summary>
		/// Request code for TypeScreen; OutdoorScreen is started with the literal 300, and
		/// OnActivityResult dispatches on both codes.
		/// </summary>
		private const int SELECT_TYPE = 100;
		
		// screen stuff
		private RelativeLayout background;
		
		private TopBackToHome top;
		
		private OutdoorUnit outdoor;
		
		private RoomTitle roomTitle;
		
		private IndoorUnitBig indoor;
		
		private BottomRoom bottom;
		
		private RoomRemarks remarks;
		
		/// <summary>
		/// Index into Framework.Rooms for the room on display; ShowRoom wraps it into 0..7 when
		/// stepping.
		/// </summary>
		private int roomID;
		
		public Framework Framework { get; set; }
		
		protected override void OnCreate(Bundle savedInstanceState)
		{

			base.OnCreate(savedInstanceState);
			
			// StateAlwaysHidden keeps the soft keyboard closed when the screen is entered.
			this.Window.SetSoftInputMode(SoftInput.AdjustUnspecified | SoftInput.StateAlwaysHidden);
			
			// The ID arrives as a string and is parsed by Utils.GetInteger; it is 0-based, so room
			// 0 is titled with 1.
			roomID = Utils.GetInteger(Intent.GetStringExtra("roomID"));
			
			background = new RelativeLayout(this) { LayoutParameters = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent)};
			background.SetBackgroundColor(Defaults.BackColor);
			SetContentView (background);
			
			Framework = ((MyApplication)Application).Framework;
		
			// Each view is anchored below one created earlier (outdoor below top, title below
			// outdoor, indoor below title, remarks below indoor), so this order must be kept.
			PaintTop();
			PaintOutdoorUnit();
			PaintTitle();
			PaintIndoorUnit();
			PaintBottom();
			PaintRemarks();
			Repaint();
		}
		
		/** repaint the display **/
		private void Repaint()
		{			
			// The title is rebuilt from roomID on every repaint, for example roomID 2 gives "Room
			// 3", and the indoor panel receives the same text.
			roomTitle.Title = Translations.GetValue("T119", "Room") + " " + (roomID+1);
			indoor.Title = roomTitle.Title;

			outdoor.Repaint();
			// RoomID is set before each Repaint so the panels draw the room chosen by ShowRoom,
			// not the one passed to their constructors.
			indoor.RoomID = roomID;
			indoor.Repaint();
			remarks.RoomID = roomID;
			remarks.Repaint();
		}
		
		
		/** paint the top line **/
		private void PaintTop()
		{
			// Fallback for when the application holds no Framework; every Paint method repeats
			// this check because each can be called on its own.
			if (Framework == null) {
				Framework = new Framework();
			}
			
			if (top == null) {
				top = new TopBackToHome(this, Framework);
				var topPar = (top.LayoutParameters as RelativeLayout.LayoutParams);
				topPar.AddRule(LayoutRules.AlignParentTop);
				top.LayoutParameters = topPar;
				top.Clicked += delegate(int key, string value) {
					switch(key) {
					
					// back
					case 0:
						// go
						SetResult(Result.Ok);
						// Result.Ok has just been set, so the activity that started this one
						// receives Ok when the screen closes.
						this.Finish();
						break;
					
					// extra
					case 1:
						// Done hides the keyboard and anchors remarks back below the indoor panel,
						// undoing the remarks "edit" handler, which moves it below the outdoor
						// unit.
						var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
						imm.HideSoftInputFromWindow(remarks.WindowToken, HideSoftInputFlags.None);
						var par = (remarks.LayoutParameters as RelativeLayout.LayoutParams);	
						par.AddRule(LayoutRules.Below, indoor.Id);
						remarks.LayoutParameters = par;
						top.IsHiddenExtraButton = true;
						top.Repaint();
						remarks.Repaint();
						

						break;
					}
					
				};
				top.ExtraButtonText = Translations.GetValue ("T131", "Done");		

				background.AddView(top);
			}
		}
		
		/** go to next / previous room **/
		private void ShowRoom(int i)
		{
			// Wraps around eight rooms: from room 0, i = -1 gives 7; from room 7, i = 1 gives 0.
			int newroomID = roomID + i;
			if (newroomID < 0) {
				newroomID = 7;
			} else if (newroomID > 7) {
				newroomID = 0;
			}
			roomID = newroomID;
			
			// repaint
			Repaint();
		}
		
				
		/** paint the orientation **/
		private void PaintOutdoorUnit()
		{
			if (Framework == null) {
				Framework = new Framework();
			}
			
			if (outdoor == null) {
				outdoor = new OutdoorUnit(this, Framework);
				var outdoorPar = (outdoor.LayoutParameters as RelativeLayout.LayoutParams);
				outdoorPar.AddRule(LayoutRules.Below, top.Id);
				outdoor.LayoutParameters = outdoorPar;
		
				outdoor.Clicked += delegate(int r) {
					System.Console.WriteLine(r);                                    
					// go
					Intent outdoorIntent = new Intent();
					outdoorIntent.SetClass(this, typeof(OutdoorScreen));
					// Request code 300 makes OnActivityResult repaint when OutdoorScreen returns
					// Ok.
					StartActivityForResult(outdoorIntent, 300); 
				};
				background.AddView(outdoor);
			}
		}
		
		/** paint the roomTitle **/
		private void PaintTitle()
		{
			if (Framework == null) {
				Framework = new Framework();
			}
			
			if (roomTitle == null) {
				roomTitle = new RoomTitle(this, Framework);
				var titlePar = (roomTitle.LayoutParameters as RelativeLayout.LayoutParams);
				titlePar.AddRule(LayoutRules.Below, outdoor.Id);
				roomTitle.LayoutParameters = titlePar;
				
				roomTitle.Title = Translations.GetValue("T119", "Room") + " " + (roomID+1);
		
				roomTitle.Clicked += delegate(int code) {
					
					// Code 0 edits the title, -1 and 1 step to the previous or next room, and 2 is
					// accepted but does nothing.
					switch(code) {
					
					// edit title
					case 0:
						indoor.EditTitle();
						break;
						
					// go to previous / next room
					case -1:
					case 1:
						ShowRoom(code);break;
						
					case 2:
						break;
						
					}
									
				};
				background.AddView(roomTitle);
			}
		}
		
		/** paint the indoor **/
		private void PaintIndoorUnit()
		{
			if (Framework == null) {
				Framework = new Framework();
			}
			
			if (indoor == null) {
				// Built with the starting roomID; later room changes reach the panel through
				// indoor.RoomID in Repaint.
				indoor = new IndoorUnitBig(this, Framework, roomID);
				
				indoor.Clicked += delegate(string code, int val) {
					
					// do type
					if (code == "room") {
						Intent typeIntent = new Intent();
						typeIntent.SetClass(this, typeof(TypeScreen));
						typeIntent.PutExtra("roomID", val.ToString());
						StartActivityForResult(typeIntent, SELECT_TYPE);
					}
					
					// do plus/min type
					else if (code == "plus"  || code == "min") {
						// val becomes the plus argument of ChangeType, where it is compared
						// directly with a CompareTo result.
						ChangeTypePlus(val);
						// Recalculates after the model change so that Repaint shows figures
						// computed from the new model.
						Framework.Calculate();
						Repaint();	
					}
					
					// namify
					else if (code == "edit") {
						indoor.EditTitle();
					}
		
				};
				var par = (indoor.LayoutParameters as RelativeLayout.LayoutParams);
				par.AddRule(LayoutRules.Below, roomTitle.Id);
				indoor.LayoutParameters = par;
				background.AddView(indoor);
			}
		}
		
		/** paint the remarks **/
		private void PaintRemarks()
		{
			if (Framework == null) {
				Framework = new Framework();
			}
			
			if (remarks == null) {
				remarks = new RoomRemarks(this, Framework, roomID);
				var par = (remarks.LayoutParameters as RelativeLayout.LayoutParams);
				// Default position; the "edit" handler moves remarks below the outdoor unit, and
				// the top bar's Done button moves it back here.
				par.AddRule(LayoutRules.Below, indoor.Id);
				remarks.LayoutParameters = par;
				remarks.Clicked += delegate(string code, int room) {
					var par2 = (remarks.LayoutParameters as RelativeLayout.LayoutParams);
					// edit remarks
					if (code == "edit") {
						// AddRule with the Below verb replaces the earlier indoor anchor rather
						// than adding a second one.
						par2.AddRule(LayoutRules.Below, outdoor.Id);
						remarks.LayoutParameters = par2;

						top.IsHiddenExtraButton = false;
						top.Repaint();

					}
				};

				background.AddView(remarks);
			}
		}
		
		/** paint the buttons **/
		private void PaintBottom()
		{
			if (Framework == null) {
				Framework = new Framework();
			}
			
			if (bottom == null) {
				bottom = new BottomRoom(this, Framework);
				var bottomPar = (bottom.LayoutParameters as RelativeLayout.LayoutParams);
				bottomPar.AddRule(LayoutRules.AlignParentBottom);
				bottom.LayoutParameters = bottomPar;
				bottom.Clicked += delegate(int key, string value) {
					switch(key) {
						
					// reset room
					case 0:
						// Clears only the current room, then recalculates Framework before
						// repainting.
						Framework.Rooms[roomID].Clear();
						Framework.Calculate();
						

						Repaint();
						
						break;
						
					// help overlay
					case 1:
						// Collects the positions of the outdoor, indoor and remarks views,
						// relative to background, for the HelpRoom overlay added on top of them.
						var help = new HelpCoordinates();
						help.SetOffset(background);
						outdoor.AddHelpCoordinates(help);
						indoor.AddHelpCoordinates(help);
						remarks.AddHelpCoordinates(help);
						
						var helpRoom = new HelpRoom(this, help);
						// Tapping the overlay removes it and repaints the bottom bar.
						helpRoom.Clicked += (object sender) => {
							background.RemoveView(helpRoom);
							helpRoom = null;
							bottom.Repaint();
						};
						background.AddView(helpRoom); 
						break;
					}
					
				};			
				
				background.AddView(bottom);
			}
		}
		
		// hadle incoming interesting activities
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			// Only Ok results are handled; other results from TypeScreen or OutdoorScreen leave
			// the room unchanged.
			base.OnActivityResult(requestCode, resultCode, data);
			// if someone selected something
			if (resultCode == Result.Ok) {
			
				switch (requestCode) {
				
				// he selected the type
				case SELECT_TYPE:
					if (data != null) {
						string type = data.GetStringExtra("type");
						// With an empty power and plus -1, the first indoor unit of the chosen
						// type with a non-empty power string is selected; choosing the type that
						// is already selected returns early with no change.
						ChangeType(type, "", -1);
						Framework.Calculate();
						Repaint();
					}
					break;
					
					
				// refresh cos outdoor selected a new model
				case 300:
					Repaint();
					break;
				}
			}
			
			
		}
		
		/** change the type of the selected indoor model **/
		private void ChangeType(string type, string power, int plus)
		{
			// This guard applies only to a fresh type choice (empty power); plus/min steps always
			// go through the loop.
			if (power.Equals("") && Framework.Rooms[roomID].SelectedModel != null && Framework.Rooms[roomID].SelectedModel.GetStringValue("type").Equals(type)) {
				return;
			}
			
			
			var indoors = Framework.IndoorUnits;
			for (int i=0;i < indoors.Count;i++) {
				System.Console.WriteLine(indoors[i].GetStringValue("id"));
				// check type
				if (indoors[i].GetStringValue("type").Equals(type)) {
					// check power
					
					if (power.CompareTo(indoors[i].GetStringValue("power")) == plus) {
						// Powers are compared as strings. Example with units "09", "10", "12" and
						// "14" of one type and current power "12": plus 1 assigns "09", then "10",
						// then stops at "12", leaving "10" selected; plus -1 skips up to "14" and
						// selects it.
						Framework.Rooms[roomID].SelectedModel = indoors[i];		
						
						// plus (-1) takes the first one bigger than the current power				
						if (plus == -1 || power.Equals("")) { 
							
							return;			        
						}
					// minus (1) stops at the current power, keeping the last smaller one
					} else if (power.CompareTo(indoors[i].GetStringValue("power")) == 0 && plus == 1) {
							return;
						
					}

                    
					
					
				}
				
			}
			
		}
		
		/** change type according to plus or min **/
		private void ChangeTypePlus(int plus)
		{
			// With no selected model, power stays empty, which ChangeType treats like a fresh type
			// selection.
			var type = Framework.Rooms[roomID].SelectedType;
			string power = "";
			if (Framework.Rooms[roomID].SelectedModel != null) {
				power = Framework.Rooms[roomID].SelectedModel.GetStringValue("power");
			}
		
			ChangeType(type, power, plus);
			
			return;
		}
		
    }
}
