// Stand-in for Mono.Android: Android.Runtime, Android.OS, Android.Util, Android.Net and the
// namespaces that the project imports without calling (one small type each, for `using`).
using System;
using System.Net.NetworkInformation;

namespace Android.Runtime
{
	/// <summary>
	/// Most types here are empty markers; the rest give fixed values or this host machine's state
	/// instead of the device's.
	/// </summary>
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		/// <summary>
		/// Does nothing here, whereas Xamarin.Android's version refreshes the app's Resource id
		/// fields.
		/// </summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.OS
{
	public sealed class Bundle : Java.Lang.Object
	{
	}

	public interface IBinder
	{
	}

	public class Build : Java.Lang.Object
	{
		public class VERSION : Java.Lang.Object
		{
			/// <summary>The stand-in device runs API level 19.</summary>
			public static string Sdk
			{
				get { return "19"; }
			}
		}
	}
}

namespace Android.Util
{
	/// <summary>The stand-in device: a 720 x 1280 px phone at density 2 (320 dpi).</summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; } = 2f;
		public int WidthPixels { get; } = 720;
		public int HeightPixels { get; } = 1280;
		public float Xdpi { get; } = 320f;
		public float Ydpi { get; } = 320f;
	}
}

namespace Android.Net
{
	/// <summary>Reports this machine's network state.</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? new NetworkInfo() : null; }
		}
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected
		{
			get { return NetworkInterface.GetIsNetworkAvailable(); }
		}
	}
}

namespace Android.Net.Wifi
{
	public sealed class WifiManager : Java.Lang.Object
	{
	}
}

namespace Android.Database
{
	public abstract class DataSetObserver : Java.Lang.Object
	{
	}
}

namespace Android.Provider
{
	public sealed class Settings : Java.Lang.Object
	{
	}
}

namespace Android.Media
{
	public class MediaPlayer : Java.Lang.Object
	{
	}
}

namespace Android.Webkit
{
	public class WebView : Java.Lang.Object
	{
	}
}

namespace Android.Animation
{
	public class ValueAnimator : Java.Lang.Object
	{
	}
}

namespace Android.Views.Animations
{
	public abstract class Animation : Java.Lang.Object
	{
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public abstract class Shape : Java.Lang.Object
	{
	}
}

namespace Android.Text.Style
{
	public class StyleSpan : Java.Lang.Object
	{
	}
}

namespace Android.Text.Util
{
	public class Linkify : Java.Lang.Object
	{
	}
}
