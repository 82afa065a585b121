/*
 * Date entry field built on StringField. It keeps a DateTime in date, shows it as dd/MM/yyyy in
 * the edit box, and exchanges it through FieldText as yyyyMMdd. Each text change is parsed back
 * into date, and an impossible month or day is clamped. When clamping happens, the text is
 * rewritten and the cursor is placed after the clamped part. On losing focus the text is replaced
 * by the formatted date.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace RalviLin.Mobile
{
    public class DateField : StringField
    {
        /// <summary>
        /// Stands for an empty field. Both formatters return "" for it, and empty text or an empty
        /// FieldText sets date to it.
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
            // This runs in addition to the base focus handler. On blur it normalizes the text. For
            // example, a partly typed 15/03/20 becomes 15/03 followed by the current year.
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
            // The text is rewritten only when a value was clamped. The rewritten text parses
            // without clamping, so the change event it triggers returns -1 and the rewrite does
            // not repeat.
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
        /// Parses d/m/y text into this.date. Returns a cursor position when the month or day had to
        /// be clamped, otherwise -1. A year outside 1801..2100, including an unfinished one,
        /// becomes the current year. Example: 15/13/2020 sets 15 Dec 2020 and returns 5, which is
        /// after 15/12. Example: 31/02/2021 sets 28 Feb 2021 and returns 2, which is after 28.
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

            // With no slash all the defaults stand. With one slash only the day is read, so 15/3
            // gives 15 January of the current year.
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
            // This is computed after the month clamp, so DaysInMonth gets a valid month. The
            // month's cursor position (5) wins over the day's (2).
            int daysInMonth = DateTime.DaysInMonth(year, month);
            if (day > daysInMonth)
            {
                day = daysInMonth;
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
            this.date = new DateTime(year, month, day);

            return res;
        }

        private string FormatedDateString(DateTime date)
        {
            if (date.Equals(ZeroDate))
            {
                return "";
            }
            return date.Day.ToString().PadLeft(2, '0') + "/" + date.Month.ToString().PadLeft(2, '0') + "/" + date.Year.ToString();
        }

        private string DateToString(DateTime date)
        {
            if (date.Equals(ZeroDate))
            {
                return "";
            }
            // Storage form yyyyMMdd, read back by StringToDate. For example, 5 March 2021 gives
            // 20210305.
            return date.Year.ToString() + date.Month.ToString().PadLeft(2, '0') + date.Day.ToString().PadLeft(2, '0');
        }

        private DateTime StringToDate(string date)
        {
            // Any length other than eight gives ZeroDate. Eight characters whose numbers form no
            // valid date make the DateTime constructor throw.
            if (date.Length != 8)
            {
                return ZeroDate;
            }
            return new DateTime(Utils.GetInteger(date.Substring(0, 4)), Utils.GetInteger(date.Substring(4, 2)), Utils.GetInteger(date.Substring(6, 2)));
        }

    }
}
