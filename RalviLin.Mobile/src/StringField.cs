/*
 * Labeled input row: a RelativeLayout holding a label, an EditText, a suffix text and a small info
 * button, placed relative to one another by the width properties. The constructor calls
 * Initialize, which registers empty event handlers, builds the views through the virtual Paint
 * methods and then writes the starting text. Subclasses override PaintField, FieldText and
 * Validate to change input handling. Text changes raise Validate and FieldChange, focus changes
 * raise FieldFocusChange, and the info button raises ClickInfo with InfoKey. FavoriteField is a
 * separate row of a text view and an image.
 */
using System;
using System.Timers;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;

namespace RalviLin.Mobile
{
	public class StringField : RelativeLayout
	{
		// Views related
		protected TextView txtlabel;
		/// <summary>
		/// Created by PaintField. Subclasses restyle it after calling base.PaintField.
		/// </summary>
		protected EditText editfield;
		protected TextView txtsuffix;
		protected Button btnInfo;

		protected Color labelTextColor;
		protected Color labelBackgroundColor;
		protected Color fieldTextColor;
		protected Color fieldBackgroundColor;
		protected Color suffixTextColor;
		protected Color suffixBackgroundColor;

		protected bool fieldLines;

		/// <summary>
		/// Widths in pixels. -1 (MatchParent) puts the view on a full-width line, 0 wraps content,
		/// and a positive value fixes the width. Initialize rescales these defaults with Utils.Dps.
		/// </summary>
		private int labelWidth = 100;
		private int fieldWidth = 100;
		private int suffixWidth = 100;

		private int margin = 5;

		public delegate void OnFieldChange(object value);
		public delegate void OnFieldFocusChange(object sender, View.FocusChangeEventArgs e);
		public delegate void OnInfoClick(string key);

		public event OnFieldChange FieldChange;
		public event OnInfoClick ClickInfo;
		public event OnFieldFocusChange FieldFocusChange;

		private static OnFieldChange EVFieldChange;
		private static OnFieldFocusChange EVFieldFocusChange;
		private static OnInfoClick EVOnInfoClick;

		public StringField(Context context, string label, string field, string suffix)
			: base(context)
		{
			if (Id <= 0)
			{
				Id = Utils.Id;
			}

			Initialize(label, field, suffix);
		}

		#region Properties

		/// <summary>
		/// The key is kept in the button's Tag. A null or empty key hides the button; any other key
		/// shows it.
		/// </summary>
		public string InfoKey
		{
			get
			{
				return (string)btnInfo.Tag;
			}
			set
			{
				btnInfo.Tag = value;
				btnInfo.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		public bool IsMandatory { get; set; }

		public bool IsValidated { get; set; }

		public bool FieldFocusable
		{
			get
			{
				return editfield.Focusable;
			}
			set
			{
				editfield.Focusable = value;
			}
		}

		public bool FieldEnabled
		{
			get
			{
				return editfield.Enabled;
			}
			set
			{
				editfield.Enabled = value;
			}
		}

		public string LabelText
		{
			get
			{ return txtlabel.Text; }
			set
			{ txtlabel.Text = value; }
		}

		public string SuffixText
		{
			get
			{ return txtsuffix.Text; }
			set
			{ txtsuffix.Text = value; }
		}

		/// <summary>
		/// The getter returns the label's laid-out width, not the stored value, so it reads 0 until
		/// the view has been measured.
		/// </summary>
		public int LabelWidth
		{
			get
			{ return txtlabel.Width; }
			set
			{
				labelWidth = value;
				// Anything below MatchParent (-1) is raised to it, so WrapContent (-2) also gives
				// the label a full-width line of its own.
				if (labelWidth < LayoutParams.MatchParent)
				{
					labelWidth = LayoutParams.MatchParent;
				}

				LayoutParams par;

				switch (labelWidth)
				{
					// Full-width label on top. Because labelWidth is then negative, FieldWidth
					// places the field below it.
					case LayoutParams.MatchParent:
						par = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
						par.AddRule(LayoutRules.AlignParentTop);
						par.BottomMargin = margin;
						txtlabel.LayoutParameters = par;
						break;

					case 0:
						par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
						par.AddRule(LayoutRules.AlignParentTop);
						par.BottomMargin = margin;
						txtlabel.LayoutParameters = par;
						break;

					default:
						par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
						par.SetMargins(0, margin, 0, 0);
						par.AddRule(LayoutRules.AlignParentTop);
						txtlabel.LayoutParameters = par;

						txtlabel.SetWidth(labelWidth);
						break;
				}
			}
		}

		public int Labelheight
		{
			get
			{
				return txtlabel.Height;
			}
			set
			{
				txtlabel.SetHeight(value);
			}
		}

		public float LabelFontSize
		{
			get
			{ return txtlabel.TextSize; }
			set
			{ txtlabel.TextSize = value; }
		}

		public float SuffixFontSize
		{
			get
			{ return txtsuffix.TextSize; }
			set
			{ txtsuffix.TextSize = value; }
		}

		public float FieldFontSize
		{
			get
			{ return editfield.TextSize; }
			set
			{ editfield.TextSize = value; }
		}

		public float FontSize
		{
			get
			{ return editfield.TextSize; }
			set
			{
				LabelFontSize = value;
				FieldFontSize = value;
				SuffixFontSize = value;
			}
		}

		public Color LabelTextColor
		{
			get { return labelTextColor; }
			set
			{
				labelTextColor = value;
				txtlabel.SetTextColor(value);
			}
		}

		public Color LabelBackgroundColor
		{
			get { return labelBackgroundColor; }
			set
			{
				labelBackgroundColor = value;
				txtlabel.SetBackgroundColor(value);
			}
		}

		/// <summary>
		/// Placement reads the stored labelWidth, so set LabelWidth first; changing LabelWidth
		/// later does not move the field. MatchParent always puts the field below the label. A
		/// width of 0 or a positive width puts it right of the label on the same baseline, unless
		/// the label is full width.
		/// </summary>
		public int FieldWidth
		{
			get { return fieldWidth; }
			set
			{
				fieldWidth = value;

				if (fieldWidth < LayoutParams.MatchParent)
				{
					fieldWidth = LayoutParams.MatchParent;
				}

				LayoutParams par;

				switch (fieldWidth)
				{
					case LayoutParams.MatchParent:
						par = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
						par.AddRule(LayoutRules.Below, txtlabel.Id);
						editfield.LayoutParameters = par;
						break;
					
					case 0:
						if (labelWidth >= 0)
						{
							par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
							par.AddRule(LayoutRules.RightOf, txtlabel.Id);
							par.AddRule(LayoutRules.AlignBaseline, txtlabel.Id);
							editfield.LayoutParameters = par;
						}
						else
						{
							par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
							par.AddRule(LayoutRules.Below, txtlabel.Id);
							editfield.LayoutParameters = par;
						}
						break;
					
					default:
						if (labelWidth >= 0)
						{
							par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
							par.AddRule(LayoutRules.RightOf, txtlabel.Id);
							par.AddRule(LayoutRules.AlignBaseline, txtlabel.Id);
							editfield.LayoutParameters = par;

							editfield.SetWidth(fieldWidth);
						}
						else
						{
							par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
							par.AddRule(LayoutRules.Below, txtlabel.Id);
							editfield.LayoutParameters = par;
							editfield.SetWidth(fieldWidth);
						}
						break;
				}
			}
		}

		public int FieldHeight
		{
			get
			{
				return editfield.Height;
			}
			set
			{
				editfield.SetHeight(value);
			}
		}

		/// <summary>
		/// The value goes straight to SetSingleLine, so true keeps the field to one line.
		/// </summary>
		public bool FieldLines
		{
			get { return fieldLines; }
			set
			{
				fieldLines = value;
				editfield.SetSingleLine(value);
			}
		}

		public Color FieldTextColor
		{
			get { return fieldTextColor; }
			set
			{
				fieldTextColor = value;
				editfield.SetTextColor(value);
			}
		}

		public Color FieldBackgroundColor
		{
			get { return fieldBackgroundColor; }
			set
			{
				fieldBackgroundColor = value;
				editfield.SetBackgroundColor(value);
			}
		}

		/// <summary>
		/// MatchParent puts the suffix below the field and hides the info button. A width of 0 puts
		/// it right of the field. A positive width goes right of the field unless the stored field
		/// width is MatchParent, in which case it goes below. Outside the full-width case, the
		/// button shows only when InfoKey is set.
		/// </summary>
		public int SuffixWidth
		{
			get { return suffixWidth; }
			set
			{
				suffixWidth = value;

				if (suffixWidth < LayoutParams.MatchParent)
				{
					suffixWidth = LayoutParams.MatchParent;
				}
				LayoutParams par;
				switch (suffixWidth)
				{
					case LayoutParams.MatchParent:
						par = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
						par.AddRule(LayoutRules.Below, editfield.Id);
						txtsuffix.LayoutParameters = par;
						btnInfo.Visibility = ViewStates.Gone;
						break;
					
					case 0:
						par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
						par.AddRule(LayoutRules.RightOf, editfield.Id);
						par.AddRule(LayoutRules.AlignBaseline, editfield.Id);
						txtsuffix.LayoutParameters = par;
						if (!string.IsNullOrEmpty(InfoKey))
						{
							btnInfo.Visibility = ViewStates.Visible;
						}
						else
						{
							btnInfo.Visibility = ViewStates.Gone;
						}
						break;
					
					default:
						if (FieldWidth >= 0)
						{
							par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
							par.AddRule(LayoutRules.RightOf, editfield.Id);
							par.AddRule(LayoutRules.AlignBaseline, editfield.Id);
							txtsuffix.LayoutParameters = par;

							txtsuffix.SetWidth(suffixWidth);
							if (!string.IsNullOrEmpty(InfoKey))
							{
								btnInfo.Visibility = ViewStates.Visible;
							}
							else
							{
								btnInfo.Visibility = ViewStates.Gone;
							}
						}
						else
						{
							par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
							par.AddRule(LayoutRules.Below, editfield.Id);
							txtsuffix.LayoutParameters = par;

							txtsuffix.SetWidth(suffixWidth);
							if (!string.IsNullOrEmpty(InfoKey))
							{
								btnInfo.Visibility = ViewStates.Visible;
							}
							else
							{
								btnInfo.Visibility = ViewStates.Gone;
							}
						}
						break;
				}
			}
		}

		public int Suffixheight
		{
			get
			{
				return txtsuffix.Height;
			}
			set
			{
				txtsuffix.SetHeight(value);
			}
		}
		public Color SuffixTextColor
		{
			get { return suffixTextColor; }
			set
			{
				suffixTextColor = value;
				txtsuffix.SetTextColor(value);
			}
		}

		public Color SuffixBackgroundColor
		{
			get { return suffixBackgroundColor; }
			set
			{
				suffixBackgroundColor = value;
				txtsuffix.SetBackgroundColor(value);
			}
		}

		/// <summary>
		/// Virtual so a subclass can store the value in another form than the shown text, as
		/// DateField does. The base setter writes editfield, which fires the text-change handlers.
		/// </summary>
		public virtual string FieldText
		{
			get
			{ return editfield.Text; }
			set
			{ editfield.Text = value; }
		}
		#endregion

		public virtual void Initialize(string labelText, string fieldValue, string suffixText)
		{
			labelWidth = Utils.Dps(100);
			fieldWidth = Utils.Dps(100);
			suffixWidth = Utils.Dps(100);

			margin = Utils.Dps(5);

			LayoutParams par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
			LayoutParameters = par;
			Id = Utils.Id;

			// These empty handlers keep the three events non-null, so the unguarded invocations in
			// the view handlers never hit a null delegate. They must be in place before FieldText
			// is written below, because that write already reaches FieldChange.
			FieldChange += x =>
			{ };

			FieldFocusChange += (sender, e) =>
			{ };

			ClickInfo += key =>
			{ };

			// PaintInfo anchors the button to txtsuffix.Id, so PaintSuffix must run before it.
			PaintLabel();
			PaintField();
			PaintSuffix();
			PaintInfo();

			// Goes through the virtual FieldText, so a subclass setter can convert fieldValue;
			// DateField expects yyyyMMdd here.
			FieldText = fieldValue;
			txtlabel.Text = labelText + " ";
			txtsuffix.Text = suffixText;
		}

		/// <summary>
		/// Each Paint method builds its view only once, guarded by the null check. This lets a
		/// subclass call the base version and then restyle the view.
		/// </summary>
		public virtual void PaintLabel()
		{
			if (txtlabel == null)
			{
				txtlabel = new TextView(Context);
				LabelTextColor = Color.Black;
				LabelBackgroundColor = Color.Transparent;

				txtlabel.SetBackgroundColor(LabelBackgroundColor);
				txtlabel.SetTextColor(LabelTextColor);
				txtlabel.Typeface = Typeface.DefaultBold;
				txtlabel.Id = Utils.Id;
				AddView(txtlabel);
			}
		}

		public virtual void PaintField()
		{
			if (editfield == null)
			{
				editfield = new EditText(Context);
				FieldTextColor = Color.Black;
				FieldBackgroundColor = Color.Transparent;

				editfield.Id = Utils.Id;
				editfield.SetRawInputType(Android.Text.InputTypes.ClassText);
				editfield.SetBackgroundColor(FieldBackgroundColor);
				editfield.SetTextColor(FieldTextColor);
				// The drawable background replaces the transparent color set above. The focus
				// handler swaps it for fieldbgactive and back.
				editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbg", null, Context.PackageName));
				editfield.SetPadding(margin, margin, margin, margin);

				// FieldText is virtual, so a subclass getter supplies this text (DateField's gives
				// today as yyyyMMdd). The handlers are attached only afterwards, so this write
				// raises nothing, and Initialize overwrites it later.
				editfield.Text = FieldText;

				editfield.SetSingleLine(true);
				// AfterTextChanged passes the new text to FieldChange subscribers. TextChanged
				// below runs the Validate hook, which DecimalField uses to rewrite the text.
				editfield.AfterTextChanged += delegate
				{
					FieldChange(editfield.Text);
				};

				editfield.TextChanged += delegate
				{
					Validate();
				};

				AddView(editfield);

				editfield.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
				{
					if (e.HasFocus)
					{
						// On focus the cursor moves to the end and the background switches to the
						// active drawable. The event is then forwarded to FieldFocusChange.
						editfield.SetSelection(editfield.Text.Length);
						editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbgactive", null, Context.PackageName));
					}
					else
					{
						editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbg", null, Context.PackageName));
					}

					FieldFocusChange(sender, e);
				};
			}
		}

		/// <summary>
		/// Hook run on every text change; it is empty here.
		/// </summary>
		protected virtual void Validate()
		{
			
		}

		public virtual void PaintSuffix()
		{
			if (txtsuffix == null)
			{
				txtsuffix = new TextView(Context);
				SuffixTextColor = Color.Black;
				SuffixBackgroundColor = Color.Transparent;

				txtsuffix.SetBackgroundColor(SuffixBackgroundColor);
				txtsuffix.SetTextColor(SuffixTextColor);

				// Left padding of two margins separates the suffix from the field.
				txtsuffix.SetPadding(margin * 2, 0, 0, 0);
				txtsuffix.Typeface = Typeface.DefaultBold;
				txtsuffix.Id = Utils.Id;
				AddView(txtsuffix);
			}
		}

		/// <summary>
		/// Builds a Utils.Dps(20) square button right of the suffix. It stays hidden until InfoKey
		/// or SuffixWidth shows it, and a click raises ClickInfo with the current InfoKey.
		/// </summary>
		public virtual void PaintInfo()
		{
			if (btnInfo == null)
			{
				btnInfo = new Button(Context);
				LayoutParams par = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
				par.AddRule(LayoutRules.RightOf, txtsuffix.Id);
				par.AddRule(LayoutRules.AlignBaseline, txtsuffix.Id);
				par.LeftMargin = margin;
				btnInfo.SetBackgroundResource(Resources.GetIdentifier("drawable/info", null, Context.PackageName));

				btnInfo.Click += delegate
				{
					ClickInfo(InfoKey);
				};

				par.Width = Utils.Dps(20);
				par.Height = Utils.Dps(20);
				btnInfo.LayoutParameters = par;
				btnInfo.Text = "";
				btnInfo.Visibility = ViewStates.Gone;
				btnInfo.Id = Utils.Id;
				AddView(btnInfo);
			}
		}
	}

	/// <summary>
	/// Row of a black 16-size text view followed by an image view of at least 150 pixels square.
	/// PaintField builds each of them once.
	/// </summary>
	internal class FavoriteField : RelativeLayout
	{
		// Views related
		private TextView txtFavorite;
		private ImageView imgFavorite;

		public FavoriteField(Context context, string label, ImageView image)
			: base(context)
		{
			Initialize(label, image);

			if (Id <= 0)
			{
				Id = Utils.Id;
			}
		}

		public virtual void Initialize(string labelText, ImageView imageImage)
		{
			PaintField();
		}

		public void PaintField()
		{
            if (txtFavorite == null)
            {
                LayoutParams par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                txtFavorite = new TextView(Context);

                txtFavorite.SetBackgroundColor(Color.Transparent);
                txtFavorite.SetTextColor(Color.Black);
                txtFavorite.TextSize = 16;
                txtFavorite.LayoutParameters = par;
                txtFavorite.Id = Utils.Id;
                txtFavorite.Text = "title";
                AddView(txtFavorite);
            }

            // Created after txtFavorite, whose Id anchors the image to its right.
            if (imgFavorite == null)
            {
                LayoutParams par2 = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                par2.AddRule(LayoutRules.RightOf, txtFavorite.Id);
                imgFavorite = new ImageView(Context);

                imgFavorite.LayoutParameters = par2;
                imgFavorite.Id = Utils.Id;
                imgFavorite.SetMinimumWidth(150);
                imgFavorite.SetMinimumHeight(150);
                AddView(imgFavorite);
            }
		}
	}
}
