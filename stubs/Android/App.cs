// Stand-in for Mono.Android: Android.App (activities, the application, dialogs).
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool NoHistory { get; set; }
		public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
	}

	public class Application : Context
	{
		public Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
			Device.App = this;
		}

		public static Context Context
		{
			get { return Device.App; }
		}
	}

	public class Activity : Context
	{
		internal Activity caller;
		internal int requestCode = -1;
		internal Result resultCode = Result.Canceled;
		internal Intent resultData;
		internal View content;
		internal AlertDialog dialog;
		internal View focus;

		public Intent Intent { get; set; }
		public Application Application
		{
			get { return Device.App; }
		}
		public Window Window { get; } = new Window();

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
		}

		internal void CallCreate()
		{
			OnCreate(null);
		}

		internal void CallActivityResult(int code, Result result, Intent data)
		{
			OnActivityResult(code, result, data);
		}

		public void SetContentView(View view)
		{
			content = view;
		}

		public void StartActivityForResult(Intent intent, int requestCode)
		{
			Device.Start(intent, this, requestCode);
		}

		public void SetResult(Result resultCode)
		{
			SetResult(resultCode, null);
		}

		public void SetResult(Result resultCode, Intent data)
		{
			this.resultCode = resultCode;
			resultData = data;
		}

		public virtual void Finish()
		{
			Device.Finish(this);
		}

		/// <summary>
		/// Internal and not virtual in this stub, so an activity cannot override it. On Android,
		/// OnBackPressed is public and can be overridden; here it only calls Finish.
		/// </summary>
		internal void OnBackPressed()
		{
			Finish();
		}
	}

	/// <summary>Show() puts the dialog on the screen of its activity until a button is pressed.</summary>
	public class AlertDialog : Java.Lang.Object
	{
		internal Activity owner;
		internal string title = "", message = "", positiveText, negativeText;
		internal EventHandler<DialogClickEventArgs> positive, negative;
		internal bool cancelable = true;

		/// <summary>-1 is Android's positive button, -2 its negative one.</summary>
		internal void Press(int which)
		{
			owner.dialog = null;
			var handler = which == -1 ? positive : negative;
			if (handler != null)
				handler(this, new DialogClickEventArgs());
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog = new AlertDialog();

			public Builder(Context context)
			{
				dialog.owner = context as Activity ?? Device.Top;
			}

			public Builder SetTitle(string title)
			{
				dialog.title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.message = message;
				return this;
			}

			public Builder SetCancelable(bool cancelable)
			{
				dialog.cancelable = cancelable;
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.positiveText = text;
				dialog.positive = handler;
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.negativeText = text;
				dialog.negative = handler;
				return this;
			}

			/// <summary>
			/// Every Show call returns the one AlertDialog this Builder holds, whereas Android's
			/// Builder creates a new dialog on each Show. Here it only records the dialog on its
			/// owner activity.
			/// </summary>
			public AlertDialog Show()
			{
				dialog.owner.dialog = dialog;
				return dialog;
			}
		}
	}
}
