/*
 * A RelativeLayout row made of a bold label, a Spinner and a suffix TextView, built from a
 * SpinnerOptions list. The constructor copies each option's Text into descriptions, which feed the
 * ArrayAdapter, and Initialize then creates the three views through the Paint methods. The width
 * properties place the field beside or below the label, and the suffix beside or below the field,
 * using RelativeLayout rules. The selection lives in selectedIndex, which both the setters and the
 * Spinner's ItemSelected handler update; the handler raises FieldChange when the index changes.
 * After SpinnerOptions changes, Refresh rebuilds the adapter.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
namespace RalviLin.Mobile
{
	public class SpinnerField : RelativeLayout
	{
		private TextView label;
		private Spinner field;
		private TextView suffix;
		
		/// <summary>
		/// Index into SpinnerOptions, shared by SelectedOptionIndex, FieldClicked and spnSelected.
		/// It starts at 0.
		/// </summary>
		private int selectedIndex;
		
		protected Color labelTextColor;
		protected Color labelBackgroundColor;
	
		protected Color fieldTextColor;
		protected Color fieldBackgroundColor;
	
		protected Color suffixTextColor;
		protected Color suffixBackgroundColor;
		protected int fieldHeight;
		
		private int margin = 5;

		/// <summary>
		/// Display texts in the same order as SpinnerOptions. The adapter reads this array, so it
		/// must be filled before PaintField runs.
		/// </summary>
		private string[] descriptions;
		
		/// <summary>
		/// Stored layout choices: -1 means full width, 0 wrap content, and a positive value a pixel
		/// width. FieldWidth reads labelWidth and SuffixWidth reads fieldWidth, so set the widths
		/// label first, then field, then suffix.
		/// </summary>
		private int labelWidth;
		private int fieldWidth;
		private int suffixWidth;

		public SpinnerField (Context context, string labelText, SpinnerOptions spinnerOptions, string suffix) : base (context)
		{
			SpinnerOptions = spinnerOptions;
			descriptions = new string[SpinnerOptions.Count];
			for (int i = 0; i < SpinnerOptions.Count; i++) {
				descriptions [i] = SpinnerOptions [i].Text;
			}
			Initialize (labelText, suffix);
		}
		
		#region properties

		public string LabelText {
			get {
				return label.Text;
			}
			set {
				label.Text = value;
			}
		}

		public string SuffixText {
			get {
				return suffix.Text;
			}
			set {
				suffix.Text = value;
			}
		}

		public Color LabelTextColor {
			get {
				return labelTextColor;
			}
			set {
				labelTextColor = value;
				label.SetTextColor  (value);
			}
		}

		/// <summary>
		/// Clamps values below -1 to -1. With -1 the label is full width, with 0 it wraps, and a
		/// positive value fixes the TextView width. The field is not moved, so set FieldWidth
		/// afterwards.
		/// </summary>
		public int LabelWidth {
			get{
				return label.Width;
			}
			set {
				labelWidth = value;
				if (labelWidth < -1)
					labelWidth = -1;
				var lp = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
				switch (labelWidth) {
				case -1:
					lp.AddRule (LayoutRules.AlignParentTop);
					lp.BottomMargin = margin;
					label.LayoutParameters = lp;
					break;
				case 0:
					lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
					lp.AddRule (LayoutRules.AlignParentTop);
					lp.BottomMargin = margin;
					label.LayoutParameters = lp;
					break;
				default:
					lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
					lp.AddRule (LayoutRules.AlignParentTop);
					label.LayoutParameters = lp;
					lp.BottomMargin = margin;
					label.SetWidth (labelWidth);
					break;
				}
			}
		}

		public Color LabelBackgroundColor {
			get {
				return labelBackgroundColor;
			}
			set {
				labelBackgroundColor = value;
				label.SetBackgroundColor  (value); 
			}
		}

		public float LabelFontSize {
			get {
				return label.TextSize;
			}
			set {
				label.TextSize = value;
			}
		}

		public float SuffixFontSize {
			get {
				return suffix.TextSize;
			}
			set {
				suffix.TextSize = value;
			}
		}

		/// <summary>
		/// Sets the label and suffix sizes and leaves the Spinner untouched. The getter reports the
		/// label size.
		/// </summary>
		public float FontSize {
			get {
				return label.TextSize;
			}
			set {
				LabelFontSize = value;
				SuffixFontSize = value;
			}
		}
		/// <summary>
		/// With -1 the suffix sits full width below the field, and with 0 it wraps to the right of
		/// the field, aligned to its top. A positive value, e.g. 40, gives width 40 to the right of
		/// the field when fieldWidth is 0 or more, otherwise below it. Unlike the other width
		/// getters, this one returns the stored value.
		/// </summary>
		public int SuffixWidth {
			get {
				return suffixWidth;
			}
			set {
				suffixWidth = value;
				if (suffixWidth < -1)
					suffixWidth = -1;
				RelativeLayout.LayoutParams lp;
				switch (suffixWidth) {
				case -1:
					lp = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
					lp.AddRule (LayoutRules.Below, field.Id);
					suffix.LayoutParameters = lp;
					break;
				case 0:
					lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
					lp.AddRule (LayoutRules.RightOf, field.Id);
					lp.AddRule (LayoutRules.AlignTop, field.Id);
					suffix.LayoutParameters = lp;
					break;
				default:
					if (fieldWidth >= 0) {
						lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
						lp.AddRule (LayoutRules.RightOf, field.Id);
						lp.AddRule (LayoutRules.AlignTop, field.Id);
						suffix.LayoutParameters = lp;
						suffix.SetWidth (suffixWidth);
					} else {						
						lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
						lp.AddRule (LayoutRules.Below, field.Id);
						suffix.LayoutParameters = lp;
						suffix.SetWidth (suffixWidth);
					}
					break;
				}
			}
		}
		public int Suffixheight {
			get {
				return suffix.Height;
			}
			set {
				suffix.SetHeight (value);
			}
		}

		public Color SuffixTextColor {
			get {
				return suffixTextColor;
			}
			set {
				suffixTextColor = value;
				suffix.SetTextColor (value);
			}
		}

		public Color SuffixBackgroundColor {
			get {
				return suffixBackgroundColor;
			}
			set {
				suffixBackgroundColor = value;
				suffix.SetBackgroundColor (value);
			}
		}

		public Color FieldBackgroundColor {
			get {
				return fieldBackgroundColor;
			}
			set {
				fieldBackgroundColor = value;
				field.SetBackgroundColor (value);
			}
		}

		/// <summary>
		/// Reads and writes selectedIndex without moving the Spinner, whereas SelectedOptionIndex
		/// also calls SetSelection.
		/// </summary>
		public int FieldClicked {
			get {
				return selectedIndex;
			}
			set {
				selectedIndex = value;
			}
		}

		
		/// <summary>
		/// With -1 the field sits full width below the label. With 0 it wraps, to the right of the
		/// label when labelWidth is 0 or more, otherwise below it. A positive value gives that
		/// exact width to the right of the label, but only a minimum width below a full-width
		/// label.
		/// </summary>
		public int FieldWidth {
			get {
				return field.Width;
			}
			set {
				fieldWidth = value;
				if (fieldWidth < -1)
					fieldWidth = -1;
				switch (fieldWidth) {
				case -1:
					RelativeLayout.LayoutParams lp = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
					lp.AddRule (LayoutRules.Below, label.Id);
					field.LayoutParameters = lp;
					break;
				case 0:
					if (labelWidth >= 0) {
						lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
						lp.AddRule (LayoutRules.RightOf, label.Id);
						field.LayoutParameters = lp;
					} else {
						lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
						lp.AddRule (LayoutRules.Below, label.Id);
						field.LayoutParameters = lp;
					}
					break;
				default:
					if (labelWidth >= 0) {
						var lp2 = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
						lp2.AddRule (LayoutRules.RightOf, label.Id);
						lp2.Width = fieldWidth;
						field.LayoutParameters = lp2;
					} else {
						lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
						lp.AddRule (LayoutRules.Below, label.Id);
						field.LayoutParameters = lp;
						field.SetMinimumWidth (fieldWidth);
					}
					break;
				}
			}
		}

		public int FieldHeight {
			get {
				return fieldHeight;
			}
			set {
				fieldHeight = value;
				field.SetMinimumHeight (value);
			}
		}

			/// <summary>
			/// Changes to this list do not reach the Spinner until Refresh runs.
			/// </summary>
			public SpinnerOptions SpinnerOptions { get; set; }

			/// <summary>
			/// Reallocates descriptions only when the count has changed, refills it in list order
			/// and installs a new adapter.
			/// </summary>
			public void Refresh ()
			{
				int i;
				if (descriptions.Length != SpinnerOptions.Count)
					descriptions = new string[SpinnerOptions.Count];
				for (i = 0; i < SpinnerOptions.Count; i++) {
					descriptions [i] = SpinnerOptions [i].Text;
				}
				var adapter = new ArrayAdapter (Context, Android.Resource.Layout.SimpleSpinnerItem, descriptions);
				adapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
				field.Adapter = adapter;
			}

			public int SelectedOptionIndex {
				get {
					return selectedIndex;
				}
				set {
					selectedIndex = value;
					field.SetSelection (selectedIndex);
				}
			}

			/// <summary>
			/// The setter selects the first option whose Value equals the given string and ends the
			/// loop by setting i to Count. With no match, the selection stays as it was.
			/// </summary>
			public string SelectedOptionValue {
				get {
					return SelectedSpinnerOption.Value;
				}
				set {
					for (int i = 0; i < SpinnerOptions.Count; i++) {
						if (SpinnerOptions [i].Value.Equals (value)) {
							selectedIndex = i;
							field.SetSelection (selectedIndex);
							i = SpinnerOptions.Count;
						}
					}
				}
			}

		public	SpinnerOption SelectedSpinnerOption {
				get {
					return SpinnerOptions [SelectedOptionIndex];
				}
			}

		#endregion

		#region building

		public	delegate void OnFieldChange (SpinnerOption value);

		public event OnFieldChange FieldChange;


		/// <summary>
		/// The widths and margin are set before PaintField and PaintSuffix read margin for padding.
		/// All three views must exist before their texts and the prompt are assigned.
		/// </summary>
		public void Initialize (string labelText, string suffix)
		{
			
			//making sure we have an id;
			if ((base.Id) <= 0) {
				base.Id = Utils.Id;
				
			}
			labelWidth = Utils.Dps (100);
			fieldWidth = Utils.Dps (100);
			suffixWidth = Utils.Dps (100);
			margin = Utils.Dps (5);
			
			var lp = new RelativeLayout.LayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent);
			this.LayoutParameters = lp;
			// This empty handler keeps FieldChange non-null, so spnSelected can call Invoke
			// without a null check.
			FieldChange += delegate(SpinnerOption value) {
			
			};
			PaintLabel ();
			PaintField ();
			PaintSuffix ();
			label.Text = labelText + " ";
			this.suffix.Text = suffix;
			field.Prompt = labelText;
			
		}

		#endregion

		#region painting

		public virtual void PaintLabel ()
		{
			if (label == null) {
				label = new TextView (Context);
				LabelTextColor = Color.Black;
				LabelBackgroundColor = Color.Transparent;
				label.SetBackgroundColor (LabelBackgroundColor);
				label.SetTextColor (LabelTextColor);
				label.Typeface = Typeface.DefaultBold;
				label.Id = Utils.Id;
				AddView (label);
			}
		}

		/// <summary>
		/// Creates the Spinner once. The later SetBackgroundResource with the fieldbg drawable,
		/// looked up by name in the app package, replaces the background color set just before it.
		/// ItemSelected is wired here so that selection changes reach spnSelected.
		/// </summary>
		public void PaintField ()
		{
			if (field == null) {
				field = new Spinner (Context);
				field.Id = Utils.Id;
				field.SetPadding (margin, margin, margin, margin);
				field.SetBackgroundColor (fieldBackgroundColor);
				//I know this resources is here, I copied them in
				field.SetBackgroundResource (Resources.GetIdentifier ("drawable/fieldbg", null, Context.PackageName));
				field.ItemSelected += spnSelected;
				var adapter = new ArrayAdapter (Context, Android.Resource.Layout.SimpleSpinnerItem, descriptions);
				adapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
				field.Adapter = adapter;
				AddView (field);
			}
		}

		/// <summary>
		/// Raises FieldChange only when the reported position differs from selectedIndex. A
		/// selection made through SelectedOptionIndex, which stores the index first, raises
		/// nothing, and neither does the first report of position 0 after creation.
		/// </summary>
		void spnSelected (object sender, AdapterView.ItemSelectedEventArgs e)		
		{	
			if (selectedIndex != e.Position) {
				selectedIndex = e.Position;
				FieldChange.Invoke (SelectedSpinnerOption);
			}
		}

		/// <summary>
		/// Creates the suffix once, with left padding of twice the margin to separate it from the
		/// Spinner.
		/// </summary>
		public virtual void PaintSuffix ()
		{
			if (suffix == null) {
				suffix = new TextView (Context);
				SuffixTextColor = Color.Black;
				SuffixBackgroundColor = Color.Transparent;
				suffix.SetBackgroundColor (SuffixBackgroundColor);
				suffix.SetTextColor (SuffixTextColor);
				suffix.Typeface = Typeface.DefaultBold;
				suffix.SetPadding (margin * 2, 0, 0, 0);
				suffix.Id = Utils.Id;
				AddView (suffix);
			}
		}


		#endregion
	}
}
