using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace RalviLin.Mobile
{
}
