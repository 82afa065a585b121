/*
 * Shows a portrait form for the project title, customer name, customer telephone and remarks, each
 * prefilled from the shared Framework held by the application object. OnCreate builds the top bar,
 * a scrolling form and a bottom bar, in that order. Both bar handlers call Save, which copies the
 * four field texts back into Framework before the screen closes. The bottom bar also stores the
 * project in the Database when an outdoor model is set, then shows a confirmation dialog. The top
 * bar's extra Done button is visible only while the remarks field has focus, and pressing it
 * dismisses the keyboard.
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
	[Activity(Label = "PDF screen", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class PDFScreen : Activity
	{
		// screen stuff
		private RelativeLayout screen;
		private ScrollView scroll;
		private RelativeLayout background;
		private TopBackToHome top;
		private BottomPDF bottom;
		
		// custom stuff
		private StringField fldProject;
		private StringField fldCustomer;
		private StringField fldCustomerTel;
		private StringField fldRemarks;
		
		/// <summary>
		/// Shared application state, set in OnCreate; every field takes its initial text from it
		/// and Save writes the edited text back into it.
		/// </summary>
		public Framework Framework { get; set; }
		
		protected override void OnCreate(Bundle savedInstanceState)
		{

			base.OnCreate(savedInstanceState);

			// Must be assigned before the Paint methods run, since they read its values and pass
			// it to the bars.
			Framework = ((MyApplication)Application).Framework;
			
			screen = new RelativeLayout(this) { LayoutParameters = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent)};	
			screen.SetBackgroundColor(Defaults.BackColor);
			SetContentView (screen);
			
			// Order matters: PaintBody anchors the scroll view below top.Id, so PaintTop must run
			// first, and the bottom bar is added last so it is drawn over the scroll view.
			PaintTop();
			PaintBody();
			PaintBottom();
			Repaint();
		}
		
		/** repaint the display **/
		private void Repaint()
		{			
			// Only the top bar is repainted; it reflects the IsHiddenExtraButton flag that the
			// remarks focus handler toggles.
			top.Repaint();
		}
		
		
		/** paint the top line **/
		private void PaintTop()
		{
			// Each Paint method checks for null, so a second call reuses the existing view instead
			// of adding a duplicate.
			if (top == null) {
				top = new TopBackToHome(this, Framework);
				var topPar = (top.LayoutParameters as RelativeLayout.LayoutParams);
				topPar.AddRule(LayoutRules.AlignParentTop);
				top.LayoutParameters = topPar;
				// Key 0 is the back button and key 1 the extra Done button; any other key is
				// ignored.
				top.Clicked += delegate(int key, string value) {
					switch(key) {
					
					// back
					case 0:                                    
						// go
                        Save();
						// Save has already run at this point, so the edits are kept in Framework
						// after the activity closes.
						this.Finish();
						break;
						
					// extra
					case 1:
						// Done only hides the soft keyboard opened for remarks and hides itself
						// again; nothing is saved here.
						var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
						imm.HideSoftInputFromWindow(fldRemarks.WindowToken, HideSoftInputFlags.None);
						top.IsHiddenExtraButton = true;
						top.Repaint();

						break;
					}
					
				};
				
				top.Focusable = true;
				top.ExtraButtonText = Translations.GetValue ("T1131", "Done");
				
				screen.AddView(top);
			}
		}

		/** paint the orientation **/
		private void PaintBody()
		{
			if (scroll == null) {
				scroll = new ScrollView(this) { LayoutParameters = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent) };
				(scroll.LayoutParameters as RelativeLayout.LayoutParams).AddRule(LayoutRules.Below, top.Id);
				scroll.SetBackgroundColor(Defaults.BackColor);
				screen.AddView(scroll);
			}
			
			if (background == null) {
				background = new RelativeLayout(this) { LayoutParameters = new RelativeLayout.LayoutParams (RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent) };				
				// The 50 dp bottom padding lets the remarks field scroll clear of the bottom bar,
				// which is aligned to the parent bottom over the scroll view.
				background.SetPadding(0, 0, 0, Utils.Dps(50));
				background.SetBackgroundColor(Defaults.BackColor);
				scroll.AddView(background);
			}
			
			// get all the font properties
			Color color = Defaults.BorderColor;
			// Shared styling for all four fields: 16 is passed through Defaults.FontSize, rows are
			// 40 dp high (remarks overrides this with 100 dp), and margins are 10 dp.
			float labelFontSize = Defaults.FontSize(16f);
			float fieldFontSize = Defaults.FontSize(16f);
			int height = Utils.Dps(40);
			int space = Utils.Dps(10);
			
			
			// project field
			if (fldProject == null) {
				// The first field has no Below rule, so it sits at the top of background; each
				// later field is placed below the previous field's Id, forming a vertical chain.
				fldProject = new StringField(this, Translations.GetValue ("T128", "Project title"), Framework.Project, "");
				var par = (fldProject.LayoutParameters as RelativeLayout.LayoutParams);	
				par.SetMargins(space, space, space, 0);	
				fldProject.LayoutParameters = par;
				fldProject.LabelWidth = -1;
				fldProject.LabelTextColor = color;
				fldProject.LabelFontSize = labelFontSize;
				fldProject.FieldWidth = -1;
				fldProject.FieldFontSize = fieldFontSize;
				fldProject.SuffixWidth = 0;
				fldProject.FieldHeight = height;
				
				background.AddView(fldProject);
			
			}
			
			// customer
			if (fldCustomer == null) {
				fldCustomer = new StringField(this, Translations.GetValue ("T129", "Customer name"), Framework.CustomerName, "");
				var par = (fldCustomer.LayoutParameters as RelativeLayout.LayoutParams);
				par.AddRule(LayoutRules.Below, fldProject.Id);	
				par.SetMargins(space, space, space, 0);	
				fldCustomer.LayoutParameters = par;
				fldCustomer.LabelWidth = -1;
				fldCustomer.LabelTextColor = color;
				fldCustomer.LabelFontSize = labelFontSize;
				fldCustomer.FieldWidth = -1;
				fldCustomer.FieldHeight = height;
				fldCustomer.FieldFontSize = fieldFontSize;
				fldCustomer.SuffixWidth = 0;
				
				background.AddView(fldCustomer);
			
			}
			
			// customerTel
			if (fldCustomerTel == null) {
				fldCustomerTel = new StringField(this, Translations.GetValue ("T130", "Customer telephone"), Framework.CustomerTel, "");
				var par = (fldCustomerTel.LayoutParameters as RelativeLayout.LayoutParams);
				par.AddRule(LayoutRules.Below, fldCustomer.Id);	
				par.SetMargins(space, space, space, 0);	
				fldCustomerTel.LayoutParameters = par;
				fldCustomerTel.LabelWidth = -1;
				fldCustomerTel.LabelTextColor = color;
				fldCustomerTel.LabelFontSize = labelFontSize;
				fldCustomerTel.FieldWidth = -1;
				fldCustomerTel.FieldFontSize = fieldFontSize;
				fldCustomerTel.FieldHeight = height;
				fldCustomerTel.SuffixWidth = 0;
				
				background.AddView(fldCustomerTel);
			
			}
			
	
			// remarks
			if (fldRemarks == null) {
				// Remarks is created as an InputField and given a taller, 100 dp field, unlike the
				// single-row fields above.
				fldRemarks = new InputField(this, Translations.GetValue ("T125", "Type your remarks here"), Framework.Remarks, "");
				var par = (fldRemarks.LayoutParameters as RelativeLayout.LayoutParams);
				par.AddRule(LayoutRules.Below, fldCustomerTel.Id);	
				par.SetMargins(space, space, space, 0);	
				fldRemarks.LayoutParameters = par;
				fldRemarks.LabelWidth = -1;
				fldRemarks.LabelTextColor = color;
				fldRemarks.LabelFontSize = labelFontSize;
				fldRemarks.FieldWidth = -1;
				fldRemarks.FieldFontSize = fieldFontSize;
				fldRemarks.SuffixWidth = 0;
				fldRemarks.FieldLines = false;
				fldRemarks.FieldHeight = Utils.Dps(100);
                // Gaining focus shows the Done button and losing focus hides it, so the button is
                // tied to editing the remarks.
                fldRemarks.FieldFocusChange += delegate(object sender, View.FocusChangeEventArgs e)
                {
					if(e.HasFocus) {
						this.top.IsHiddenExtraButton = false;
						this.top.Repaint();
					} else {
						this.top.IsHiddenExtraButton = true;
						this.top.Repaint();
					}
                };
				background.AddView(fldRemarks);
			}
		}
		
		
		
				
		/** paint the buttons **/
		private void PaintBottom()
		{
			if (bottom == null) {
				bottom = new BottomPDF(this, Framework);
				var bottomPar = (bottom.LayoutParameters as RelativeLayout.LayoutParams);
				bottomPar.AddRule(LayoutRules.AlignParentBottom);
				bottom.LayoutParameters = bottomPar;
				// The handler ignores key and value, so every bottom-bar press saves the fields,
				// stores the project and then shows the confirmation.
				bottom.Clicked += delegate(int key, string value) {
							
						Save();
						
						
						
						// SelectedOutdoorModel takes precedence over CalculatedOutdoorModel; if
						// both are null, nothing is written to the Database, but the dialog still
						// appears.
						if (Framework.SelectedOutdoorModel != null) {
							Database.SaveProject(Framework.SelectedOutdoorModel, Framework.Rooms, Framework.Project, Framework.Remarks, Framework.CustomerName, Framework.CustomerTel );
						} else if (Framework.CalculatedOutdoorModel != null) {
							Database.SaveProject(Framework.CalculatedOutdoorModel, Framework.Rooms, Framework.Project, Framework.Remarks, Framework.CustomerName, Framework.CustomerTel );
						}
						
						AlertDialog.Builder alert = new AlertDialog.Builder(this);
						alert.SetTitle(Translations.GetValue ("T147", "PDF send"));
						alert.SetMessage(Translations.GetValue ("T148", "A PDF is send to your email address\n"));
						// The screen closes only when the dialog's Ok button is pressed, not when
						// the dialog is shown.
						alert.SetPositiveButton(Translations.GetValue ("T102", "Ok"), delegate(object sender, DialogClickEventArgs e) {
        					this.Finish();
    					});
						alert.Show();
						
					
					};		

				screen.AddView(bottom);
			} 
		}
		
		/** save things **/
		private void Save()
		{
			// Overwrites the four Framework values with the current field texts; persisting them
			// to the Database is left to the bottom bar handler.
			Framework.Project = fldProject.FieldText;
			Framework.CustomerName = fldCustomer.FieldText;
			Framework.CustomerTel = fldCustomerTel.FieldText;
			Framework.Remarks = fldRemarks.FieldText;
		}
    }
}
