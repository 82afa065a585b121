/*
 * Screen for picking an indoor unit type for one room, whose index arrives as the "roomID" string
 * extra. It builds a back bar and one TypeView per entry in Framework.IndoorUnitTypes, marking the
 * one that matches the room's selected model. Tapping a type finishes the screen, returning Ok
 * with the type only when it differs from the room's current SelectedType; the back bar returns
 * Canceled.
 */
using System;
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

namespace Fenradex
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar", Label = "Indoortype screen")]
    public class TypeScreen : Activity
    {
        private RelativeLayout background;
        private TopBack top;
        /// <summary>
        /// Fixed at six slots and filled by index in PaintTypes.
        /// </summary>
        private TypeView[] types;
        private int roomID;
        
        // Framework
        public Framework Framework { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The room index arrives as text and is converted here; it indexes Framework.Rooms in
            // every check below.
            roomID = Utils.GetInteger(Intent.GetStringExtra("roomID"));

            background = new RelativeLayout(this);
            RelativeLayout.LayoutParams param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.FillParent, RelativeLayout.LayoutParams.FillParent);
            background.LayoutParameters = param;
            background.SetBackgroundColor(Defaults.BackColor);
            SetContentView(background);
            Framework = ((MyApplication)this.Application).Framework;
            PaintTop();
            PaintTypes();
        }

        private void PaintTop()
        {
            if (Framework == null)
                Framework = new Framework();

            if (top == null) {
                top = new TopBack(this, Framework);
                RelativeLayout.LayoutParams topParam = (RelativeLayout.LayoutParams)top.LayoutParameters;
                topParam.AddRule(LayoutRules.AlignParentTop);
                top.LayoutParameters = topParam;
                top.Clicked += (sender) => { SetResult(Result.Canceled); Finish(); };
                background.AddView(top);
            }
        }

        private void PaintTypes()
        {
            Console.WriteLine(background.Width + " - " + background.Height);
            if (Framework == null)
                Framework = new Framework();

            if (types == null)
                types = new TypeView[6];

            // One view per indoor unit type; the index i is also passed to TypeView.
            for (int i = 0; i < Framework.IndoorUnitTypes.Count; i++)
            {
                types[i] = new TypeView(this, Framework, i);
                // Marks the view whose Title equals the "type" value of the room's selected model,
                // when the room has one.
                if (Framework.Rooms[roomID].SelectedModel != null && Framework.Rooms[roomID].SelectedModel.GetStringValue("type").Equals(types[i].Title))
                    types[i].SetSelected();
                types[i].Clicked += (type) => {
                    // Choosing the type already set returns Canceled with no data; a new choice is
                    // stored on the room and also returned in the "type" extra.
                    if (!Framework.Rooms[roomID].SelectedType.Equals(type))
                    {
                        Framework.Rooms[roomID].SelectedType = type;
                        Intent data = new Intent();
                        data.PutExtra("type", type);
                        SetResult(Result.Ok, data);
                    }
                    else
                    {
                        SetResult(Result.Canceled);
                    }
                    Finish();
                };

                // Only the first two views get a rule placing them below the top bar here; the
                // rest keep the layout params TypeView gave them.
                if (i < 2)
                {
                    RelativeLayout.LayoutParams typeParam = (RelativeLayout.LayoutParams)types[i].LayoutParameters;
                    typeParam.AddRule(LayoutRules.Below, top.Id);
                    types[i].LayoutParameters = typeParam;
                }


                background.AddView(types[i]);
            }
        }
    }
}
