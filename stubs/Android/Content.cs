// Stand-in for Mono.Android: Android.Content, Android.Content.Res and Android.Content.PM.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string ConnectivityService = "connectivity";

		static readonly Res.Resources resources = new Res.Resources();
		static readonly Res.AssetManager assets = new Res.AssetManager();

		public Res.Resources Resources
		{
			get { return resources; }
		}

		public Res.AssetManager Assets
		{
			get { return assets; }
		}

		public string PackageName
		{
			get { return Device.PackageName; }
		}

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name) {
				case InputMethodService:
					return new Views.InputMethods.InputMethodManager();
				case ConnectivityService:
					return new Net.ConnectivityManager();
				default:
					return null;
			}
		}

		public virtual void StartActivity(Intent intent)
		{
			Device.Start(intent, null, -1);
		}

		public virtual void StartActivity(Type type)
		{
			StartActivity(new Intent().SetClass(this, type));
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 268435456,
	}

	public class Intent : Java.Lang.Object
	{
		readonly Dictionary<string, string> extras = new Dictionary<string, string>();

		internal Type Component { get; private set; }

		public Intent SetClass(Context packageContext, Type type)
		{
			Component = type;
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			extras[name] = value;
			return this;
		}

		public string GetStringExtra(string name)
		{
			string value;
			return extras.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>
		/// The flags are dropped in this stub. Android stores them on the intent and applies them
		/// when the activity starts.
		/// </summary>
		public Intent AddFlags(ActivityFlags flags)
		{
			return this;
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Portrait = 1,
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
		public Configuration Configuration { get; } = new Configuration();

		/// <summary>"drawable/x" gives the app's Resource.Drawable.x, 0 when there is none.</summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			int id;
			string[] parts = (name ?? "").Split('/');
			if (parts.Length == 2 && parts[0] == "drawable" && Device.Drawables.TryGetValue(parts[1], out id))
				return id;
			return 0;
		}

		public Graphics.Drawables.Drawable GetDrawable(int id)
		{
			// An unknown id throws InvalidOperationException here, where Android throws
			// Resources.NotFoundException.
			if (!Device.Drawables.ContainsValue(id))
				throw new InvalidOperationException("Resource ID #0x" + id.ToString("x") + " not found");
			return new Graphics.Drawables.Drawable(id);
		}
	}

	public class Configuration : Java.Lang.Object
	{
		/// <summary>The machine's culture.</summary>
		public Java.Util.Locale Locale
		{
			get {
				string country = "";
				try {
					country = new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
				} catch (ArgumentException) {
				}
				return new Java.Util.Locale(country);
			}
		}
	}

	/// <summary>Assets are the files in the Assets folder beside the app assembly.</summary>
	public class AssetManager : Java.Lang.Object
	{
		public Stream Open(string fileName)
		{
			return File.OpenRead(Path.Combine(Device.AppDirectory, "Assets", fileName));
		}
	}
}
