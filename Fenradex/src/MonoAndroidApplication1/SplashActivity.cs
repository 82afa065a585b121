/*
 * Launcher activity shown with the splash theme: it starts HomeScreen, blocks the UI thread for
 * 300 ms and finishes, and NoHistory keeps it off the back stack so going back from HomeScreen
 * does not return here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using RalviLin.Mobile;
using RalviLin.Share;
using System.Threading;

namespace Fenradex.MonoAndroidApplication1
{
    [Activity(Label = "Multi Selector", MainLauncher = true, Icon = "@drawable/app_icon", ScreenOrientation=ScreenOrientation.Portrait, NoHistory=true, Theme="@style/Theme.Splash")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(HomeScreen));
            Thread.Sleep(300);
            Finish();
        }
    }
}
