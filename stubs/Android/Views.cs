// Stand-in for Mono.Android: Android.Views and Android.Views.InputMethods. Views keep their state
// and raise their events as Android does; nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
	/// <summary>
	/// Focus is kept in the activity's focus field, so only a view whose Context is an Activity can
	/// hold it; sizes, padding, minimums and background colors are kept nowhere.
	/// </summary>
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	[Flags]
	public enum GravityFlags
	{
		CenterVertical = 16,
		Center = 17,
		Right = 5,
		Top = 48,
		Bottom = 80,
	}

	public enum Keycode
	{
		Enter = 66,
	}

	[Flags]
	public enum SoftInput
	{
		AdjustUnspecified = 0,
		StateAlwaysHidden = 3,
	}

	public class Window : Java.Lang.Object
	{
		public void SetSoftInputMode(SoftInput mode)
		{
		}
	}

	public class View : Java.Lang.Object
	{
		internal ViewGroup parent;
		internal int backgroundResource;

		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }
		public Content.Res.Resources Resources
		{
			get { return Context.Resources; }
		}
		public virtual int Id { get; set; } = -1;
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public Java.Lang.Object Tag { get; set; }
		public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }

		/// <summary>Measured sizes: nothing is laid out, so they stay 0.</summary>
		public int Width
		{
			get { return 0; }
		}

		public int Height
		{
			get { return 0; }
		}

		public IBinder WindowToken
		{
			// Always null here; Android gives the window's token once the view is attached.
			get { return null; }
		}

		internal bool IsFocused
		{
			get { return Activity != null && Activity.focus == this; }
		}

		internal Activity Activity
		{
			get { return Context as Activity; }
		}

		public event EventHandler Click;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<KeyEventArgs> KeyPress;

		internal bool HasClickHandler
		{
			get { return Click != null; }
		}

		public virtual bool PerformClick()
		{
			if (Click == null)
				return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Moves the focus of its activity here: the old view hears false, this one true.</summary>
		public bool RequestFocus()
		{
			var activity = Activity;
			// Only Focusable and an Activity context are checked: Android also refuses a view that
			// is not visible, and in touch mode one without FocusableInTouchMode.
			if (!Focusable || activity == null)
				return false;
			var old = activity.focus;
			if (old == this)
				return true;
			activity.focus = this;
			if (old != null && old.FocusChange != null)
				old.FocusChange(old, new FocusChangeEventArgs(false));
			if (FocusChange != null)
				FocusChange(this, new FocusChangeEventArgs(true));
			return true;
		}

		internal bool RaiseKey(Keycode code)
		{
			var e = new KeyEventArgs(true, code);
			if (KeyPress == null)
				return false;
			KeyPress(this, e);
			return e.Handled;
		}

		/// <summary>
		/// The color is dropped and backgroundResource stays, while on Android it replaces any
		/// background set by resource or drawable.
		/// </summary>
		public void SetBackgroundColor(Color color)
		{
		}

		public void SetBackgroundResource(int resid)
		{
			backgroundResource = resid;
		}

		public void SetBackgroundDrawable(Drawable d)
		{
			backgroundResource = d == null ? 0 : d.Id;
		}

		public virtual void SetPadding(int left, int top, int right, int bottom)
		{
		}

		public void SetMinimumWidth(int minWidth)
		{
		}

		public void SetMinimumHeight(int minHeight)
		{
		}

		/// <summary>The host draws every shown view for each screen it prints: nothing is skipped.</summary>
		public virtual void SetWillNotDraw(bool willNotDraw)
		{
		}

		/// <summary>There is no screen position without layout: the location is 0, 0.</summary>
		public void GetLocationOnScreen(int[] location)
		{
			location[0] = 0;
			location[1] = 0;
		}

		/// <summary>The host draws every shown view for each screen it prints: nothing to schedule.</summary>
		public void Invalidate()
		{
		}

		internal void Draw(Canvas canvas)
		{
			OnDraw(canvas);
		}

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus)
			{
				HasFocus = hasFocus;
			}

			public bool HasFocus { get; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode)
			{
				Handled = handled;
				KeyCode = keyCode;
			}

			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
		}
	}

	public abstract class ViewGroup : View
	{
		internal readonly List<View> children = new List<View>();

		protected ViewGroup(Context context) : base(context)
		{
		}

		public virtual void AddView(View child)
		{
			if (child.parent != null)
				throw new InvalidOperationException("The specified child already has a parent.");
			child.parent = this;
			children.Add(child);
		}

		public virtual void RemoveView(View view)
		{
			if (children.Remove(view))
				view.parent = null;
		}

		internal void RemoveAllViews()
		{
			foreach (var child in children)
				child.parent = null;
			children.Clear();
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1;
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
				RightMargin = right;
				BottomMargin = bottom;
			}
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags
	{
		None = 0,
	}

	public enum ShowFlags
	{
		Forced = 2,
	}

	/// <summary>There is no keyboard: nothing is shown or hidden.</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			return false;
		}

		public bool ShowSoftInput(View view, ShowFlags flags)
		{
			return false;
		}
	}
}
