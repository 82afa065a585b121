/*
 * A ListView that lists Framework.OutdoorUnits through OutdoorAdapter, with one OutdoorUnitCell
 * per entry. Tapping a cell closes the hosting activity with Result.Ok. Repaint makes the list
 * rebuild its rows from the current unit count.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RalviLin.Share;
using RalviLin.Mobile;

namespace Fenradex
{
	public class TableView : ListView
	{
		OutdoorAdapter outdoorAdapter;
		public Framework Framework { get; set; }

		public TableView (Context context, Framework framework) : base (context)
		{
			Framework = framework;
			// The list has a fixed id rather than one taken from Utils.
			Id = 1400;
			Paint ();
		}

		public void Repaint()
		{
			// Invalidating makes the list query Count and GetView again, so the rows follow
			// changes in Framework.OutdoorUnits.
			outdoorAdapter.NotifyDataSetInvalidated ();
		}

		private void Paint()
		{
			SetBackgroundColor (Color.Transparent);
			RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams (LayoutParams.MatchParent, LayoutParams.WrapContent);
			layout.TopMargin = GetPixels (10);
			layout.RightMargin = GetPixels (10);
			LayoutParameters = layout;
			// The context is cast to Activity, so this view must be created by an activity.
			outdoorAdapter = new OutdoorAdapter ((Activity)Context, Framework);
			Adapter = outdoorAdapter;
			ItemClick += (sender, e) => {
				//do nothing
			};
		}

		private int GetPixels (int dps)
		{
			float scale = Resources.DisplayMetrics.Density;
			return (int)(dps * scale + 0.5f);
		}
	}

	public class OutdoorAdapter : BaseAdapter
	{
		private readonly Android.App.Activity _activity;
		public Framework Framework { get; set; }

		public OutdoorAdapter (Android.App.Activity activity, Framework framework)
		{
			_activity = activity;
			Framework = framework;
		}

		public override int Count
		{
			// The row count is read live from Framework, so it is always the current list length.
			get { return Framework.OutdoorUnits.Count; }
		}

		public override Java.Lang.Object GetItem (int position)
		{
			// No Java object is returned; callers reach entries through GetSelectedOutdoor
			// instead.
			return null;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public Entry GetSelectedOutdoor (int position)
		{
			// Indexes straight into OutdoorUnits, so position must be within 0 to Count - 1.
			return Framework.OutdoorUnits [position];
		}

		public void SetSelectedOutdoor (int position)
		{
			Framework.SelectedOutdoorModel = Framework.OutdoorUnits [position];
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			OutdoorUnitCell outdoor;
			if (convertView == null) {
				outdoor = new OutdoorUnitCell (_activity, Framework);
				// The handler is attached only when a new cell is created, so a recycled cell
				// never gets a second handler. When it fires, it sets Result.Ok and finishes the
				// activity.
				outdoor.Clicked += unit => {
					_activity.SetResult (Result.Ok);
					_activity.Finish ();
				};
			} else {
				outdoor = (OutdoorUnitCell)convertView;
			}
			// UnitID is set on every call because a recycled cell may have shown a different
			// position before.
			outdoor.UnitID = position;
			return outdoor;
		}
	}
}
