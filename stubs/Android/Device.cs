// Stand-in for Mono.Android: the device state that Android keeps for an app (activity stack,
// pending starts and finishes, the dialog on screen, focus). Internal: only the text host
// in stubs/AndroidHost drives it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;

[assembly: InternalsVisibleTo("AndroidHost")]

namespace Android
{
	internal static class Device
	{
		internal static Application App;
		internal static string AppDirectory = ".";
		internal static string PackageName = "";
		internal static Dictionary<string, int> Drawables = new Dictionary<string, int>();
		internal static readonly List<Activity> Stack = new List<Activity>();
		internal static readonly Queue<Action> Pending = new Queue<Action>();

		internal static Activity Top
		{
			get { return Stack.Count > 0 ? Stack[Stack.Count - 1] : null; }
		}

		/// <summary>As Android does, the new activity is created after the current callback returns.</summary>
		internal static void Start(Intent intent, Activity caller, int requestCode)
		{
			Pending.Enqueue(() => {
				var activity = (Activity)Activator.CreateInstance(intent.Component);
				activity.Intent = intent;
				activity.caller = caller;
				activity.requestCode = requestCode;
				Stack.Add(activity);
				activity.CallCreate();
			});
		}

		internal static void Finish(Activity activity)
		{
			Pending.Enqueue(() => {
				if (!Stack.Remove(activity))
					return;
				if (activity.caller != null && activity.requestCode >= 0)
					activity.caller.CallActivityResult(activity.requestCode, activity.resultCode, activity.resultData);
			});
		}

		/// <summary>Runs every pending start and finish, including those they cause.</summary>
		internal static void Pump()
		{
			while (Pending.Count > 0)
				Pending.Dequeue()();
		}
	}
}
