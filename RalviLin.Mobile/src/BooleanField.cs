using System;
using Android.Content;

using Android.Database;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Content.Res;

namespace RalviLin.Mobile{
	/// <summary>
	/// Boolean field.
	/// </summary>
	public class BooleanField: RelativeLayout{
		protected CheckBox chkBox;
		protected TextView txtlabel;
		/// <summary>
		/// Sets the width of the label.
		/// </summary>
		/// <value>The width of the label.</value>
		protected int labelWidth = 100;
		/// <summary>
		/// Sets the width of the field.
		/// </summary>
		/// <value>The width of the field.</value>
		protected int fieldWidth = 100;
		/// <summary>
		/// The margin.
		/// </summary>
		int margin = 5;
		protected Color labelTextColor,labelBackgroundColor,fieldTextColor,fieldBackgroundColor;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RalviLin.Mobile.BooleanField"></see> class.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="labelText">Label text.</param>
		/// <param name="fieldValue">Field value.</param>
		public BooleanField(Context context,string labelText, string fieldValue):base(context){
			Initialize(labelText, fieldValue);
		}
		
		///	<summary>
		///	Initialize the specified labelText and fieldValue. Setup the widget control.
		///	</summary>
		///	<param name="labelText">Label text.</param>
		///	<param name="fieldValue">Field value.</param>
		public virtual void Initialize(string labelText, string fieldValue){
			labelWidth = Utils.Dps (100);
			fieldWidth = Utils.Dps (100);
			margin = Utils.Dps (5);
			RelativeLayout.LayoutParams rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
			this.LayoutParameters = rl;
			// Keeps an id already assigned, for example by a subclass, and otherwise takes the
			// next shared one.
			if(this.Id<=0)this.Id = Utils.Id;
			// An empty handler guarantees Checked is never null when the checkbox fires.
			Checked += delegate(object value) {};
			// The label must exist before the field, because the field layout refers to
			// txtlabel.Id.
			PaintLabel();
			PaintField();
			// Throws on a null fieldValue; any text other than "true" in any case means unchecked.
			FieldChecked = fieldValue.ToLower().Equals("true");
			// A trailing space separates the label from the checkbox.
			txtlabel.Text = labelText+" ";
		}
		
		/// <summary>
		/// Occurs when the checked state changes.
		/// </summary>
		public event OnCheck Checked;
		#region Контролы-характеристики (ВСЕ пропертя=характеристики)
		/// <summary>
		/// False or True values.
		/// </summary>
		/// <value>The field checked.</value>
		public bool FieldChecked{
			get{return chkBox.Checked;}
			set{chkBox.Checked = value;}
		}
		
		/// <summary>
		/// Control. Returns or sets the caption associated with the control.
		/// </summary>
		/// <value>The text of the label.</value>
		public string LabelText{
			get{return txtlabel.Text;}
			set{txtlabel.Text = value;}
		}
		/// <summary>
		/// Gets or sets the size of the font.
		/// </summary>
		/// <value>The size of the font.</value>
		public float FontSize{
			get{return txtlabel.TextSize;}
			set{
					txtlabel.TextSize = value;
				}
		}
		/// <summary>
		/// Colore del testo del valore
		/// </summary>
		/// <value>The color of the field text.</value>
		public Color FieldTextColor{
			get{return fieldTextColor;}
			set{
				fieldTextColor = value;
				chkBox.SetTextColor(value);
			}
		}
		/// <summary>
		/// Colore di sfondo del valore
		/// </summary>
		/// <value>The color of the field background.</value>
		public Color FieldBackgroundColor{
			get{return fieldBackgroundColor;}
			set{
				fieldBackgroundColor = value;
				chkBox.SetBackgroundColor(value);
			}
		}

		/// <summary>
		/// Usata per vedere la dimensione della label
		/// </summary>
		/// <value>The width of the label.</value>
		public int LabelWidth{
			get{return txtlabel.Width;}
			set{
				labelWidth = value;
				// Any value below -1 is treated as -1, full width.
				if(labelWidth<-1)labelWidth=-1;
				switch(labelWidth){
				case -1: // dimensione orizzontale settata a piena larghezza del campo sottostante
					RelativeLayout.LayoutParams rly = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent,RelativeLayout.LayoutParams.WrapContent);
					rly.AddRule (LayoutRules.AlignParentTop);
					rly.BottomMargin = margin;
					txtlabel.LayoutParameters = rly;
					break;
				case 0: //setta automaticamente la dimensione
					rly = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
					rly.AddRule (LayoutRules.AlignParentTop);
					rly.BottomMargin = margin;
					txtlabel.LayoutParameters = rly;
					break;
					
				default://setta la larghezza usando il valore rappresentato da labelWidth
					rly = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
					rly.AddRule (LayoutRules.AlignParentTop);
					// The margin is set after the params are assigned; because it is the same
					// object, it still applies at the next layout.
					txtlabel.LayoutParameters = rly;
					rly.BottomMargin = margin;
					// Width is in pixels, so pass values through Utils.Dps.
					txtlabel.SetWidth(labelWidth);
					break;
				}
			}
		}
		
		/// <summary>
		/// Usata per vedere la dimensione della label
		/// </summary>
		/// <value>The height of the label.</value>
		public int Labelheight{
			get{return txtlabel.Height;}
			set{txtlabel.SetHeight(value);}
		}
		/// <summary>
		/// Colore del testo della label
		/// </summary>
		/// <value>The color of the label text.</value>
		public Color LabelTextColor{
			get{return labelTextColor;}
			set{
				labelTextColor = value;
				txtlabel.SetTextColor(value);
			}
		}
		/// <summary>
		/// Colore di sfondo della label
		/// </summary>
		/// <value>The color of the label background.</value>
		public Color LabelBackgroundColor{
			get{return labelBackgroundColor;}
			set{
				labelBackgroundColor = value;
				txtlabel.SetBackgroundColor(value);
			}
		}
		/// <summary>
		/// Dimensione del campo di editazione in larghezza, se la larghezza è -1 il campo occuperà l'intera riga
		/// </summary>
		/// <value>The width of the field.</value>
		public int FieldWidth{
			get{return fieldWidth;}
			set{
				fieldWidth = value;
				// Values below -1 clamp to -1 (full width below the label).
				if(fieldWidth<-1)fieldWidth=-1;
				switch(fieldWidth){
				case -1: //settato in modo da utilizzare tutto lo spazio orizzontale e ogni elemento è settato sotto all'altro
					RelativeLayout.LayoutParams rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent,RelativeLayout.LayoutParams.WrapContent);
					rl.AddRule( LayoutRules.Below,txtlabel.Id);
					chkBox.LayoutParameters = rl;
					break;
				case 0: //setta la dimensione automaticamente
					// With a full-width label there is no room to its right, so the checkbox goes
					// below.
					if(labelWidth < 0){//in caso di label a piena larghezza il campo viene posizionato sotto
						rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
						rl.AddRule( LayoutRules.Below,txtlabel.Id);
						chkBox.LayoutParameters = rl;
					}else{
						rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
						rl.AddRule( LayoutRules.RightOf, txtlabel.Id);
						chkBox.LayoutParameters = rl;
					}
					break;
				default://setta la larghezza in base al valore numerico specificato
					if(labelWidth < 0){//in caso di label a piena larghezza il campo viene posizionato sotto
						rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
						rl.AddRule( LayoutRules.Below,txtlabel.Id);
						chkBox.LayoutParameters = rl;
						chkBox.SetWidth(fieldWidth);
					}else{
						rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent,RelativeLayout.LayoutParams.WrapContent);
						rl.AddRule( LayoutRules.RightOf, txtlabel.Id);
						chkBox.LayoutParameters = rl;
						chkBox.SetWidth(fieldWidth);
					}
					break;
				}
			}
		}
		/// <summary>
		/// Dimensione del campo di editazione in altezza
		/// </summary>
		/// <value>The height of the field.</value>
		public int FieldHeigth{
			get{return chkBox.Height;}
			set{chkBox.SetHeight(value);}
		}
		#endregion
		
		#region Paints views
		/// <summary>
		/// Добавление Label
		/// </summary>
		public virtual void PaintLabel(){
			if(txtlabel==null){
				txtlabel = new TextView (this.Context);
				// The properties store the colors in fields that PaintField and getters read back.
				LabelTextColor = Color.Black;
				LabelBackgroundColor = Color.Transparent;
				txtlabel.SetBackgroundColor(LabelBackgroundColor);
				txtlabel.SetTextColor(LabelTextColor);
				txtlabel.Typeface = Android.Graphics.Typeface.DefaultBold;
				// Ids come from the shared counter, unique across every widget built with
				// Utils.Id.
				txtlabel.Id = Utils .Id;
				this.AddView(txtlabel);
			}
		}

		/// <summary>
		/// Добавление Field
		/// </summary>
		public void PaintField(){
			if(chkBox==null){
				chkBox = new CheckBox(this.Context);
				// Set before the CheckBox is configured, so the later SetBackgroundColor reuses
				// this value.
				FieldBackgroundColor = Color.Transparent;
				RelativeLayout.LayoutParams rl = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
				chkBox.LayoutParameters = rl;
				chkBox.SetPadding (margin,margin,margin,margin);
				// fieldWidth is already scaled by Initialize before this call.
				chkBox.SetWidth(fieldWidth);
				chkBox.Id = Utils .Id;
				chkBox.SetBackgroundColor(fieldBackgroundColor);
				chkBox.SetTextColor(fieldTextColor);
				chkBox.Focusable = true;
				chkBox.SetSingleLine (true);
				chkBox.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) => {
					// Reports the new state to subscribers, including when FieldChecked is set in
					// code.
					Checked(chkBox.Checked);
				};

				this.AddView (chkBox);
			}
		}
		
		/// <summary>
		/// Делегируем событие
		/// </summary>
		public delegate void OnCheck(object item);
		#endregion
	}
}
