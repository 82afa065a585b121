using Android.Content;
using Android.Graphics;
using Android.Content.Res;
using Android.Widget;
using Android.Views;

namespace RalviLin.Mobile{
	/// <summary>
	/// Widget che permette di raggruppare elementi tramite una view di testata
	/// </summary>
	public class LegendView:RelativeLayout{
		/// <summary>
		/// The label text.
		/// </summary>
		private TextView txtLabel;
		private RelativeLayout background;
		/// <summary>
		/// The margin.
		/// </summary>
		private int margin = 5;
		/// <summary>
		/// Protected so subclasses can read colors set before the child views exist.
		/// </summary>
		protected Color labelTextColor,labelBackgroundColor,backgroundColor;
		protected int backgroundResource;

		public LegendView (Context context, string label) : base (context)
		{
			Initialize (label);
		}
		#region Proprietà
		/// <summary>
		/// Label testo
		/// </summary>
		/// <value>The text of the label.</value>
		public string LabelText{
			get{return txtLabel.Text;}
			set{txtLabel.Text = value;}
		}
		/// <summary>
		/// Label altezza
		/// </summary>
		/// <value>The height of the label.</value>
		public int LabelHeight{
			get{return txtLabel.Height;}
			set{txtLabel.SetHeight(value);}
		}
		/// <summary>
		/// Label - set the font size.
		/// </summary>
		/// <value>The size of the label font.</value>
		public float LabelFontSize{
			get{return txtLabel.TextSize;}
			set{txtLabel.TextSize = value;}
		}
		/// <summary>
		/// Colore del testo della Label
		/// </summary>
		/// <value>The color of the label text.</value>
		public Color LabelTextColor{
			get{return labelTextColor;}
			set{
				labelTextColor = value;
				// The null check lets this run from Initialize before PaintLabel creates the
				// label.
				if(txtLabel!=null) txtLabel.SetTextColor(value);
			}
		}
		/// <summary>
		/// Colore di sfondo della Label
		/// </summary>
		/// <value>The color of the label background.</value>
		public Color LabelBackgroundColor{
			get{return labelBackgroundColor;}
			set{
				labelBackgroundColor = value;
				if(txtLabel!=null)
					txtLabel.SetBackgroundColor(value);
			}
		}
		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		/// <value>The color of the background.</value>
		public Color BackgroundColor{
			get{return backgroundColor;}
			set{
				backgroundColor = value;
				// Also called from Initialize before PaintBackground has created the container.
				if(background!=null)
					background.SetBackgroundColor(value);
			}
		}
		/// <summary>
		/// Gets or sets the background resource.
		/// </summary>
		/// <value>The background resource.</value>
		public int BackgroundResource{
			get{return backgroundResource;}
			set{
				backgroundResource = value;
				if(background!=null)
					background.SetBackgroundResource(value);
			}
		}
		#endregion
		private void Initialize(string label){
			// Depends on Utils.Scale already being set; otherwise every margin is 0.
			this.margin = Utils.Dps (5);
			// Colors are assigned before painting so the creation code picks them up.
			BackgroundColor = Color.Transparent;
			LabelBackgroundColor = Color.Transparent;
			labelTextColor = Color.Black;
			LayoutParams rl = new LayoutParams (LayoutParams.FillParent, LayoutParams.WrapContent);
			this.LayoutParameters = rl;
			// The view gets a shared counter id so RelativeLayout rules can refer to it.
			this.Id = Utils.Id;

			// The background is added before the label, so the label draws on top of it.
			PaintBackground();

			PaintLabel();
			txtLabel.Text = label;
		}
		public virtual void AddContent(View child){
			// Children go inside the inner container, not directly into this view.
			background.AddView (child);
		}
		/// <summary>
		/// Paints the background and  app the layout to the control(If re)centers, sets padding, sets background,
		/// sets background resource and BackId.
		/// </summary>
		public virtual void PaintBackground(){
			if (background == null) {
				background = new RelativeLayout (this.Context);
				LayoutParams rl = new LayoutParams (LayoutParams.WrapContent,LayoutParams.WrapContent);
				// The extra 4 dp of top margin leaves room for the label to overlap the
				// container's upper border.
				rl.SetMargins (0, margin+Utils.Dps(4), 0, margin);
				rl.AddRule (LayoutRules.AlignParentTop);
				background.SetPadding(margin,margin,margin,margin);
				background.LayoutParameters = rl;
				background.SetBackgroundColor(BackgroundColor);
				// Looks up the drawable by name at run time; if none exists the id is 0.
				BackgroundResource = this.Resources.GetIdentifier("drawable/legendbg", null, this.Context.PackageName);
				background.Id = Utils.Id;
				this.AddView (background);
			}
		}
		/// <summary>
		/// Paints the label adds the layout to the control (If re)centers, sets padding, sets background and BackId
		/// </summary>
		public virtual void PaintLabel(){
			// Creates the label only once, so repeated calls do nothing.
			if (txtLabel == null) {
				this.txtLabel = new TextView (this.Context);
				LayoutParams rl = new LayoutParams (LayoutParams.WrapContent,LayoutParams.WrapContent);
				rl.AddRule (LayoutRules.AlignParentTop);
				rl.SetMargins (margin, 0, 0, 0);
				this.txtLabel.LayoutParameters = rl;
				this.txtLabel.SetPadding (margin,0,margin,0);
				this.txtLabel.SetBackgroundColor (LabelBackgroundColor);
				this.txtLabel.SetTextColor (LabelTextColor);
				this.txtLabel.Typeface = Typeface.DefaultBold;
				txtLabel.Id = Utils.Id;
				this.AddView (txtLabel);
			}
		}
	}
}
