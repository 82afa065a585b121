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
		/// The key is kept in the button's Tag and passed to ClickInfo on tap. An empty or null key
		/// hides the button.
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

		public int LabelWidth
		{
			get
			{ return txtlabel.Width; }
			set
			{
				labelWidth = value;
				// Any value below MatchParent (-1) is clamped to -1. This includes WrapContent
				// (-2), which therefore puts the label on its own full-width row. A value of 0
				// sizes the label to its text beside the field. A positive value is a fixed width
				// in pixels.
				if (labelWidth < (int)LayoutParams.MatchParent)
				{
					labelWidth = (int)LayoutParams.MatchParent;
				}

				LayoutParams par;

				switch (labelWidth)
				{
					case (int)LayoutParams.MatchParent:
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

		/// <summary>
		/// The getter reports only the field's size. The setter applies one size to the label, the
		/// field and the suffix.
		/// </summary>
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
		/// The layout chosen depends on the current labelWidth. Set LabelWidth before FieldWidth,
		/// or the field stays placed for the old label mode.
		/// </summary>
		public int FieldWidth
		{
			get { return fieldWidth; }
			set
			{
				fieldWidth = value;

				if (fieldWidth < (int)LayoutParams.MatchParent)
				{
					fieldWidth = (int)LayoutParams.MatchParent;
				}

				LayoutParams par;

				switch (fieldWidth)
				{
					case (int)LayoutParams.MatchParent:
						par = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
						par.AddRule(LayoutRules.Below, txtlabel.Id);
						editfield.LayoutParameters = par;
						break;
					
					case 0:
						// A negative labelWidth means the label fills its row, so the field goes
						// below it instead of to its right.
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
		/// This reads FieldWidth and InfoKey, so set it after those. A full-width suffix always
		/// hides the info button.
		/// </summary>
		public int SuffixWidth
		{
			get { return suffixWidth; }
			set
			{
				suffixWidth = value;

				if (suffixWidth < (int)LayoutParams.MatchParent)
				{
					suffixWidth = (int)LayoutParams.MatchParent;
				}
				LayoutParams par;
				switch (suffixWidth)
				{
					case (int)LayoutParams.MatchParent:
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
						// A negative FieldWidth means the field fills its row, so the suffix goes
						// below it.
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

		public virtual string FieldText
		{
			get
			{ return editfield.Text; }
			set
			{ editfield.Text = value; }
		}
		#endregion

		/// <summary>
		/// Widths and margin are converted from dp before any view is created, because the Paint
		/// methods read margin. The empty handlers let the events be raised without a null check.
		/// </summary>
		public virtual void Initialize(string labelText, string fieldValue, string suffixText)
		{
			labelWidth = Utils.Dps(100);
			fieldWidth = Utils.Dps(100);
			suffixWidth = Utils.Dps(100);

			margin = Utils.Dps(5);

			LayoutParams par = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
			LayoutParameters = par;
			Id = Utils.Id;

			FieldChange += x =>
			{ };

			FieldFocusChange += (sender, e) =>
			{ };

			ClickInfo += key =>
			{ };

			// The child views must exist before FieldText, LabelText and SuffixText are assigned
			// below, because those setters write straight to the views.
			PaintLabel();
			PaintField();
			PaintSuffix();
			PaintInfo();

			FieldText = fieldValue;
			// A trailing space separates the caption from the field when they sit side by side.
			txtlabel.Text = labelText + " ";
			txtsuffix.Text = suffixText;
		}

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
				// Each child needs an Id of its own, because the RelativeLayout rules refer to
				// siblings by Id.
				editfield = new EditText(Context);
				FieldTextColor = Color.Black;
				FieldBackgroundColor = Color.Transparent;

				editfield.Id = Utils.Id;
				editfield.SetRawInputType(Android.Text.InputTypes.ClassText);
				editfield.SetBackgroundColor(FieldBackgroundColor);
				editfield.SetTextColor(FieldTextColor);
				// The background is swapped between "fieldbg" and "fieldbgactive" as focus
				// changes.
				editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbg", null, Context.PackageName));
				editfield.SetPadding(margin, margin, margin, margin);

				editfield.Text = FieldText;

				editfield.SetSingleLine(true);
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
					// On focus, the caret moves to the end of the text, and the active background
					// is shown.
					if (e.HasFocus)
					{
						editfield.SetSelection(editfield.Text.Length);
						editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbgactive", null, Context.PackageName));
					}
					else
					{
						editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbg", null, Context.PackageName));
					}

					// The focus event is forwarded to subscribers after the background has been
					// updated.
					FieldFocusChange(sender, e);
				};
			}
		}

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

				txtsuffix.SetPadding(margin * 2, 0, 0, 0);
				txtsuffix.Typeface = Typeface.DefaultBold;
				txtsuffix.Id = Utils.Id;
				AddView(txtsuffix);
			}
		}

		public virtual void PaintInfo()
		{
			if (btnInfo == null)
			{
				btnInfo = new Button(Context);
				// The button is placed to the right of the suffix, so PaintSuffix must run first.
				// It is fixed at 20 by 20 dp and hidden until an InfoKey is set.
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

    public class DateField : StringField
    {
        /// <summary>
        /// This is a sentinel for "no date". It is formatted as an empty string both for display
        /// and for FieldText.
        /// </summary>
        public static DateTime ZeroDate = new DateTime(1800, 1, 1);
        private DateTime date = DateTime.Now;

        public DateField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();

            editfield.SetRawInputType(Android.Text.InputTypes.ClassNumber);
            // This runs in addition to the base focus handler. On blur, the text is rewritten from
            // the parsed date, so a partial entry shows as a full dd/mm/yyyy.
            editfield.FocusChange += (object sender, View.FocusChangeEventArgs e) =>
            {
                if (e.HasFocus)
                {
                    editfield.SetSelection(editfield.Text.Length);
                    editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbgactive", null, Context.PackageName));
                }
                else
                {
                    editfield.SetBackgroundResource(Resources.GetIdentifier("drawable/fieldbg", null, Context.PackageName));
                    editfield.Text = FormatedDateString(date);
                }
            };
            // After each edit, the text is normalized to a valid date whenever a part had to be
            // clamped, and the caret is placed on the corrected part.
            FieldChange += value =>
            {
                int pos = FormatedStringToDate(editfield.Text);
                if (pos > -1)
                {
                    editfield.Text = FormatedDateString(date);
                    editfield.SetSelection(pos);
                    Console.WriteLine(pos);
                }
            };
        }

        /// <summary>
        /// FieldText uses the compact yyyyMMdd form while the field shows dd/mm/yyyy. For example,
        /// 5 March 2024 is "20240305" here and "05/03/2024" on screen.
        /// </summary>
        public override string FieldText
        {
            get
            {
                return DateToString(date);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    editfield.Text = "";
                    date = ZeroDate;
                }
                else
                {
                    date = StringToDate(value);
                    editfield.Text = FormatedDateString(date);
                }
            }
        }

        public DateTime FieldValue
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
                editfield.Text = FormatedDateString(date);
            }
        }

        /// <summary>
        /// Parses the "dd/mm/yyyy" display text into this.date and clamps each part into range. It
        /// returns where to put the caret after the text is rewritten: 5 (the month) if the month
        /// was clamped, otherwise 2 (the day) if only the day was clamped, otherwise -1. For
        /// example, "31/02/2023" becomes 28/02/2023 and returns 2, and "10/14/2023" becomes
        /// 10/12/2023 and returns 5.
        /// </summary>
        private int FormatedStringToDate(string date)
        {
            int res = -1;
            int day = 1;
            int month = 1;
            int year = 1800;

            // Empty text means no date.
            if (date.Length == 0)
            {
                this.date = ZeroDate;
                return res;
            }

            // Without a slash, the defaults stand: day 1, month 1, and a year of 1800, which the
            // check below replaces with the current year.
            int p = date.IndexOf("/");
            if (p >= 0)
            {
                day = Utils.GetInteger(date.Substring(0, p));
                date = date.Substring(p + 1);
                p = date.IndexOf("/");
                if (p >= 0)
                {
                    month = Utils.GetInteger(date.Substring(0, p));
                    year = Utils.GetInteger(date.Substring(p + 1));
                }
            }

            // A year outside 1801..2100, including a missing or partly typed one such as "20", is
            // replaced by the current year.
            if (year < 1801)
            {
                DateTime d = DateTime.Now;
                year = d.Year;
            }
            if (year > 2100)
            {
                year = DateTime.Now.Year;
            }

            if (month < 1)
            {
                month = 1;
            }
            if (month > 12)
            {
                month = 12;
                res = 5;
            }
            // This runs after the month has been clamped, so DaysInMonth always gets a month from
            // 1 to 12.
            int daysInMonth = DateTime.DaysInMonth(year, month);
            if (day > daysInMonth)
            {
                day = daysInMonth;
                // A month correction takes priority, so the caret goes to the month rather than
                // the day.
                if (res < 0)
                {
                    res = 2;
                }
            }
            if (day < 1)
            {
                day = 1;
            }

            Console.WriteLine(res);
            // This writes this.date as a side effect. The parameter shadows the field, so "this."
            // is needed.
            this.date = new DateTime(year, month, day);

            return res;
        }

        private string FormatedDateString(DateTime date)
        {
            if (date.Equals(ZeroDate))
            {
                return "";
            }
            // Day and month are padded to two digits so that the parser's slash positions stay at
            // 2 and 5.
            return date.Day.ToString().PadLeft(2, '0') + "/" + date.Month.ToString().PadLeft(2, '0') + "/" + date.Year.ToString();
        }

        private string DateToString(DateTime date)
        {
            if (date.Equals(ZeroDate))
            {
                return "";
            }
            return date.Year.ToString() + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0');
        }

        private DateTime StringToDate(string date)
        {
            // Any string that is not exactly 8 characters maps to ZeroDate, which then displays as
            // empty.
            if (date.Length != 8)
            {
                return ZeroDate;
            }
            return new DateTime(Utils.GetInteger(date.Substring(0, 4)), Utils.GetInteger(date.Substring(4, 2)), Utils.GetInteger(date.Substring(6, 2)));
        }

    }

    public class DecimalField : StringField
    {
        public decimal FieldValue
        {
            get
            {
                return Utils.GetDecimal(FieldText);
            }
            set
            {
                FieldText = value.ToString();
            }
        }

        public DecimalField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public DecimalField(Context context, string label, decimal value, string suffix)
            : base(context, label, value.ToString(), suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();

            editfield.SetRawInputType(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);
            editfield.Gravity = GravityFlags.Right;
        }

        protected override void Validate()
        {
            base.Validate();

            string txt = editfield.Text.ToString();

			Console.WriteLine("*******************" + txt);

            // This strips one leading zero on each change. "05" becomes "5", and "-05" becomes
            // "-5". "0.5", "0,5" and "-0.5" are kept, because a separator follows the zero.
            if (txt.Length >= 2)
            {
                if (txt[0] == '0' && txt[1] != '.' && txt[1] != ',')
                {
                    // Setting Text raises TextChanged again, and so Validate runs again. This
                    // repeats until no removable leading zero is left. For example, "007" becomes
                    // "07" and then "7".
                    editfield.Text = txt.Substring(1);
                    editfield.SetSelection(1);
                }
				else if (txt.Length >= 3)
				{
					if (txt[0] == '-' && txt[1] == '0' && txt[2] != '.' && txt[2] != ',')
					{
						editfield.Text = "-" + txt.Substring(2);
						editfield.SetSelection(2);
					}
				}
            }
        }
    }

    public class InputField : StringField
    {
        public InputField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }
    }

    public class IntegerField : StringField
    {
        public int FieldValue
        {
            get
            {
                return Utils.GetInteger(FieldText);
            }
            set
            {
                FieldText = value.ToString();
            }
        }

        public IntegerField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public IntegerField(Context context, string label, int value, string suffix)
            : base(context, label, value.ToString(), suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();

            editfield.SetRawInputType(Android.Text.InputTypes.ClassNumber);
            editfield.Gravity = GravityFlags.Right;
        }

        protected override void Validate()
        {
            base.Validate();

            string txt = editfield.Text.ToString();

            if (txt.Length >= 2)
            {
                // This strips one leading zero per pass, so "05" becomes "5". Setting Text
                // re-enters Validate until no leading zero remains.
                if (txt[0] == '0' && txt[1] != '.' && txt[1] != ',')
                {
                    editfield.Text = txt.Substring(1);
                    editfield.SetSelection(1);
                }
            }
        }
    }

    public class MailField : StringField
    {
        public MailField(Context context, string label, string field, string suffix)
            : base(context, label, field, suffix)
        { }

        public override void PaintField()
        {
            base.PaintField();
            editfield.SetRawInputType(Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress);
        }
    }

	/// <summary>
	/// This is a caption with an image to its right. The image has a minimum size of 150 by 150
	/// pixels.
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

            if (imgFavorite == null)
            {
                LayoutParams par2 = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                // The image is positioned by the caption's Id, so the caption must be created and
                // given its Id first.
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
