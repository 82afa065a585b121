// The text host, a stand-in for Android's part in running the app: it creates the app's
// [Application] class, starts its MainLauncher activity, and is the device's screen and touch in
// text. Screen() lists the top activity's shown views, numbered in tree order; Run() takes one
// command: tap N, type N text, enter N, pick N I, ok, cancel, back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
	/// <summary>A command the device cannot carry out, such as a number that no view has.</summary>
	public class CommandException : Exception
	{
		public CommandException(string message) : base(message)
		{
		}
	}

	public class Host
	{
		public Application App
		{
			get { return Device.App; }
		}

		public Activity Top
		{
			get { return Device.Top; }
		}

		/// <summary>Loads the app assembly and starts it as Android does, on a cleared device.</summary>
		public static Host Start(string appAssembly)
		{
			string path = Path.GetFullPath(appAssembly);
			Assembly app = Assembly.LoadFrom(path);
			Device.Stack.Clear();
			Device.Pending.Clear();
			Device.AppDirectory = Path.GetDirectoryName(path);
			Device.PackageName = XDocument.Load(Path.Combine(Device.AppDirectory, "Properties", "AndroidManifest.xml"))
				.Root.Attribute("package").Value;
			Type[] types = app.GetTypes();
			Device.Drawables = types.Where(t => t.Name == "Drawable" && t.DeclaringType != null && t.DeclaringType.Name == "Resource")
				.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
				.Where(f => f.IsLiteral && f.FieldType == typeof(int))
				.ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
			Type appType = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false)) ?? typeof(Application);
			Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
			Type main = types.First(t => t.IsDefined(typeof(ActivityAttribute), false) && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
			Device.Start(new Intent().SetClass(Device.App, main), null, -1);
			Device.Pump();
			return new Host();
		}

		/// <summary>Carries out one command, lets the app react, and returns the new screen.</summary>
		public string Run(string command)
		{
			string[] words = command.Trim().Split(new[] { ' ' }, 3);
			Activity top = Device.Top;
			if (top == null)
				throw new CommandException("the app has closed");
			AlertDialog dialog = top.dialog;
			switch (words[0]) {
				case "ok":
				case "cancel":
					if (dialog == null)
						throw new CommandException("no dialog is open");
					dialog.Press(words[0] == "ok" ? -1 : -2);
					break;
				case "back":
					if (dialog == null)
						top.OnBackPressed();
					else if (dialog.cancelable)
						top.dialog = null;
					break;
				case "tap":
				case "type":
				case "enter":
				case "pick":
					if (dialog != null)
						throw new CommandException("a dialog is open: ok or cancel");
					Touch(words);
					break;
				default:
					throw new CommandException("unknown command: " + command);
			}
			Device.Pump();
			return Screen();
		}

		void Touch(string[] words)
		{
			View view = Find(words.Length > 1 ? words[1] : "");
			switch (words[0]) {
				case "tap":
					Tap(view);
					break;
				case "type":
					var text = view as TextView;
					if (text == null || !view.RequestFocus())
						throw new CommandException("view " + words[1] + " takes no text");
					text.Text = words.Length > 2 ? words[2] : "";
					break;
				case "enter":
					view.RaiseKey(Keycode.Enter);
					break;
				case "pick":
					var spinner = view as Spinner;
					int item;
					if (spinner == null || words.Length < 3 || !int.TryParse(words[2], out item) || item < 0 || item >= spinner.Adapter.Count)
						throw new CommandException("pick takes a spinner and one of its items");
					spinner.SetSelection(item);
					break;
			}
		}

		/// <summary>As a touch on Android: a view that takes focus in touch mode gets it, and the click
		/// goes to the view or the nearest parent that handles it; a list row tells its list.</summary>
		static void Tap(View view)
		{
			if (view.FocusableInTouchMode && view.Enabled)
				view.RequestFocus();
			for (View v = view; v != null; v = v.parent) {
				if (v.HasClickHandler || v is CompoundButton) {
					if (v.Enabled)
						v.PerformClick();
					return;
				}
				var list = v.parent as AdapterView;
				if (list != null) {
					list.PerformItemClick(list.children.IndexOf(v));
					return;
				}
			}
		}

		View Find(string number)
		{
			int n;
			List<View> views = Shown();
			if (!int.TryParse(number, out n) || n < 1 || n > views.Count)
				throw new CommandException("no view numbered " + number);
			return views[n - 1];
		}

		List<View> Shown()
		{
			var views = new List<View>();
			Collect(Device.Top.content, views);
			return views;
		}

		static void Collect(View view, List<View> views)
		{
			if (view == null || view.Visibility != ViewStates.Visible)
				return;
			views.Add(view);
			var group = view as ViewGroup;
			if (group != null)
				foreach (View child in group.children.ToList())
					Collect(child, views);
		}

		/// <summary>The top activity's shown views in tree order, then its open dialog.</summary>
		public string Screen()
		{
			Activity top = Device.Top;
			if (top == null)
				return "(the app has closed)\n";
			var screen = new StringBuilder("== " + top.GetType().Name + " ==\n");
			List<View> views = Shown();
			for (int i = 0; i < views.Count; i++)
				screen.Append((i + 1).ToString().PadLeft(3)).Append(new string(' ', Depth(views[i]) + 1))
					.Append(Describe(views[i])).Append('\n');
			AlertDialog dialog = top.dialog;
			if (dialog != null)
				screen.Append("[dialog] ").Append(Quote(dialog.title)).Append(' ').Append(Quote(dialog.message))
					.Append(dialog.positiveText == null ? "" : "  ok: " + Quote(dialog.positiveText))
					.Append(dialog.negativeText == null ? "" : "  cancel: " + Quote(dialog.negativeText)).Append('\n');
			return screen.ToString();
		}

		static int Depth(View view)
		{
			int depth = 0;
			for (View v = view.parent; v != null; v = v.parent)
				depth++;
			return depth;
		}

		static string Describe(View view)
		{
			var line = new StringBuilder(view.GetType().Name);
			var text = view as TextView;
			if (text != null)
				line.Append(' ').Append(Quote(text.TransformationMethod is PasswordTransformationMethod ? new string('*', text.Text.Length) : text.Text));
			if (view.IsFocused)
				line.Append(text == null ? " (focused)" : " (focused, caret " + text.selection + ")");
			var image = view as ImageView;
			if (image != null && image.image != 0)
				line.Append(" image ").Append(Drawable(image.image));
			if (view.backgroundResource != 0)
				line.Append(" background ").Append(Drawable(view.backgroundResource));
			var check = view as CompoundButton;
			if (check != null)
				line.Append(check.Checked ? " [x]" : " [ ]");
			var spinner = view as Spinner;
			if (spinner != null && spinner.Adapter != null && spinner.Adapter.Count > 0) {
				var items = Enumerable.Range(0, spinner.Adapter.Count).Select(i => (string)spinner.Adapter.GetItem(i));
				line.Append(' ').Append(Quote((string)spinner.Adapter.GetItem(spinner.position)))
					.Append(" of ").Append(string.Join("|", items));
			}
			if (!view.Enabled)
				line.Append(" (disabled)");
			var canvas = new Canvas();
			view.Draw(canvas);
			if (canvas.Texts.Count > 0)
				line.Append(" drew ").Append(string.Join(" | ", canvas.Texts.Select(Quote)));
			return line.ToString();
		}

		static string Drawable(int id)
		{
			return "@drawable/" + (Device.Drawables.FirstOrDefault(d => d.Value == id).Key ?? id.ToString());
		}

		static string Quote(string text)
		{
			return "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
		}
	}
}
