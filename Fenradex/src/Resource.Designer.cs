#pragma warning disable 1591

namespace Fenradex
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues()
		{
		}
		
		public partial class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int ab = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int ab01 = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int abf = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int abf01 = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int aboutscreen = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int app_icon = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int ar = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int ar01 = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int @as = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int as01 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int as02 = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int asd = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int asd01 = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int au = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int au01 = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int bgsettings = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int bottombar = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int delete = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int fieldbg = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int fieldbgactive = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int help = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int home = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int info = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int kwmin = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int kwplus = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int msa14_2 = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int msa18_2 = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int msa18_24_3 = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int msa30_4 = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int msa45_8 = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int needle = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int nextroom = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int outdoorsel = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int pdf = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int previousroom = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int settings = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int splash = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int utr = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int bottombackground = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int home_screen = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int everyscreen = 2130837544;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f060003
			public const int btnHome = 2131099651;
			
			// aapt resource value: 0x7f060000
			public const int linearLayout1 = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int relativeLayout1 = 2131099650;
			
			// aapt resource value: 0x7f060001
			public const int textView1 = 2131099649;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int OutdoorUnitView = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int TopHome = 2130903041;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f040001
			public const int app_name = 2130968577;
			
			// aapt resource value: 0x7f040000
			public const int hello = 2130968576;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f050000
			public const int Theme_Splash = 2131034112;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
