// Stand-in for Mono.Android: Android.Widget, Android.Text and Android.Resource. The widgets keep
// their state and raise their events as Android does; nothing is laid out or drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android
{
	/// <summary>
	/// Events fire at once inside the setter or call that causes them; nothing waits for a layout
	/// pass as on Android.
	/// </summary>
	public sealed class Resource
	{
		public sealed class Layout
		{
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 1,
		ClassNumber = 2,
		TextVariationEmailAddress = 32,
		TextVariationPassword = 128,
		NumberFlagDecimal = 8192,
	}

	public class TextChangedEventArgs : EventArgs
	{
		internal TextChangedEventArgs()
		{
		}
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod
	{
	}

	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
	}
}

namespace Android.Widget
{
	public enum LayoutRules
	{
		RightOf = 1,
		Below = 3,
		AlignBaseline = 4,
		AlignTop = 6,
		AlignRight = 7,
		AlignBottom = 8,
		AlignParentLeft = 9,
		AlignParentTop = 10,
		AlignParentRight = 11,
		AlignParentBottom = 12,
		CenterInParent = 13,
		CenterHorizontal = 14,
		CenterVertical = 15,
	}

	public class TextView : View
	{
		string text = "";
		internal int selection;

		public TextView(Context context) : base(context)
		{
		}

		/// <summary>Setting the text puts the caret after it, then raises TextChanged and AfterTextChanged.</summary>
		public string Text
		{
			get { return text; }
			set {
				text = value ?? "";
				selection = text.Length;
				if (TextChanged != null)
					TextChanged(this, new TextChangedEventArgs());
				if (AfterTextChanged != null)
					AfterTextChanged(this, new AfterTextChangedEventArgs());
			}
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public float TextSize { get; set; } = 14f;
		public Typeface Typeface { get; set; }
		public GravityFlags Gravity { get; set; }
		public Text.Method.ITransformationMethod TransformationMethod { get; set; }

		public void SetTextColor(Color color)
		{
		}

		public void SetWidth(int pixels)
		{
		}

		public void SetHeight(int pixels)
		{
		}

		public void SetSingleLine(bool singleLine)
		{
		}

		public void SetMaxLines(int maxlines)
		{
		}

		public void SetCursorVisible(bool visible)
		{
		}

		public void SetRawInputType(InputTypes type)
		{
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
			Focusable = true;
			FocusableInTouchMode = true;
		}

		public void SetSelection(int index)
		{
			// Android throws Java.Lang.IndexOutOfBoundsException here, so a catch for
			// ArgumentOutOfRangeException would not match there.
			if (index < 0 || index > Text.Length)
				throw new ArgumentOutOfRangeException("index", "setSelection " + index + " out of bounds");
			selection = index;
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
			Focusable = true;
		}
	}

	public abstract class CompoundButton : Button
	{
		bool isChecked;

		protected CompoundButton(Context context) : base(context)
		{
		}

		public bool Checked
		{
			get { return isChecked; }
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				if (CheckedChange != null)
					CheckedChange(this, new CheckedChangeEventArgs());
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		/// <summary>A tap toggles the button, then raises Click.</summary>
		public override bool PerformClick()
		{
			Checked = !Checked;
			return base.PerformClick();
		}

		public class CheckedChangeEventArgs : EventArgs
		{
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context)
		{
		}
	}

	public class ImageView : View
	{
		internal int image;

		public ImageView(Context context) : base(context)
		{
		}

		public void SetImageResource(int resId)
		{
			image = resId;
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : MarginLayoutParams
		{
			internal readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

			public LayoutParams(int w, int h) : base(w, h)
			{
			}

			public void AddRule(LayoutRules verb)
			{
				rules[verb] = -1;
			}

			public void AddRule(LayoutRules verb, int subject)
			{
				rules[verb] = subject;
			}
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context)
		{
		}
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		internal event Action Invalidated;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);

		public virtual void NotifyDataSetInvalidated()
		{
			if (Invalidated != null)
				Invalidated();
		}
	}

	public class ArrayAdapter : BaseAdapter
	{
		readonly Context context;
		readonly IList objects;

		public ArrayAdapter(Context context, int textViewResourceId, IList objects)
		{
			this.context = context;
			this.objects = objects;
		}

		public override int Count
		{
			get { return objects.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return objects[position] == null ? null : objects[position].ToString();
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// The row is a bare TextView: textViewResourceId is dropped, where Android inflates that
		/// layout for each row.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView as TextView ?? new TextView(context);
			view.Text = (string)GetItem(position);
			return view;
		}

		public void SetDropDownViewResource(int resource)
		{
		}
	}

	/// <summary>
	/// AddView is inherited as is, so app code can add children here; Android's AdapterView throws
	/// UnsupportedOperationException from AddView.
	/// </summary>
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context)
		{
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;

		internal bool PerformItemClick(int position)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(position));
			return true;
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			internal ItemSelectedEventArgs(int position)
			{
				Position = position;
			}

			public int Position { get; }
		}

		public class ItemClickEventArgs : ItemSelectedEventArgs
		{
			internal ItemClickEventArgs(int position) : base(position)
			{
			}
		}
	}

	public class Spinner : AdapterView
	{
		internal int position;

		public Spinner(Context context) : base(context)
		{
		}

		public BaseAdapter Adapter { get; set; }
		public string Prompt { get; set; }

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		/// <summary>Raises ItemSelected when the position changes.</summary>
		public void SetSelection(int position)
		{
			// Android also raises ItemSelected for the initial position once the spinner is laid
			// out; here position starts at 0 and setting the adapter raises nothing, so selecting
			// 0 first is silent.
			if (this.position == position)
				return;
			this.position = position;
			if (ItemSelected != null)
				ItemSelected(this, new ItemSelectedEventArgs(position));
		}
	}

	/// <summary>Its rows are its children: one per adapter item, built when the adapter is set and
	/// again when the adapter's data is invalidated.</summary>
	public class ListView : AdapterView
	{
		BaseAdapter adapter;

		public ListView(Context context) : base(context)
		{
		}

		public BaseAdapter Adapter
		{
			get { return adapter; }
			set {
				if (adapter != null)
					adapter.Invalidated -= BuildRows;
				adapter = value;
				if (adapter != null)
					adapter.Invalidated += BuildRows;
				BuildRows();
			}
		}

		void BuildRows()
		{
			RemoveAllViews();
			// convertView is always null, so each row is new: Android builds only visible rows and
			// passes old ones back for reuse.
			for (int i = 0; adapter != null && i < adapter.Count; i++)
				AddView(adapter.GetView(i, null, this));
		}
	}
}
