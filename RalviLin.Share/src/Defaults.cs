/*
 * Supplies the app's shared colours and text sizes as static members. Every colour is a fixed
 * value except FenradexColor, which is chosen from the stored brand each time it is read. The Font
 * sizes stay 0 until InitFonts measures the screen, sets IsTablet and fills them, so InitFonts has
 * to run before views such as RoomTitle and TypeView read a size.
 */
using System;
using RalviLin.Mobile;

namespace RalviLin.Share
{
    public static class Defaults
    {
        /// <summary>
        /// Red at alpha 80 of 255, so what lies beneath shows through.
        /// </summary>
        public static Android.Graphics.Color MeterRed
        {
            get { return Android.Graphics.Color.Argb(80, 255, 0, 0); }
        }

        /// <summary>
        /// The same green as GreenColor, at alpha 80 of 255.
        /// </summary>
        public static Android.Graphics.Color MeterGreen
        {
            get { return Android.Graphics.Color.Argb(80, 125, 151, 47); }
        }

        public static Android.Graphics.Color BackColor
        {
            get { return Android.Graphics.Color.Rgb(252, 251, 251); }
        }

        public static Android.Graphics.Color HeatingColor
        {
            get { return Android.Graphics.Color.Red; }
        }

        public static Android.Graphics.Color ShadowColor
        {
            get { return Android.Graphics.Color.Rgb(124, 124, 124); }
        }

        public static Android.Graphics.Color CoolingColor
        {
            get { return Android.Graphics.Color.Rgb(62, 169, 245); }
        }

        public static Android.Graphics.Color YellowColor
        {
            get { return Android.Graphics.Color.Rgb(255, 165, 0); }
        }

        /// <summary>
        /// Same value as ShadowColor; RoomTitle uses it for its title text.
        /// </summary>
        public static Android.Graphics.Color BorderColor
        {
            get { return Android.Graphics.Color.Rgb(124, 124, 124); }
        }

        public static Android.Graphics.Color GreenColor
        {
            get { return Android.Graphics.Color.Rgb(125, 151, 47); }
        }

        /// <summary>
        /// Worked out on every read from the stored "brand" value. "pelvitia" in any letter case
        /// gives Rgb(196, 33, 26), and any other brand gives the same green as GreenColor.
        /// TypeView.SetSelected uses it to mark a tile.
        /// </summary>
        public static Android.Graphics.Color FenradexColor
        {
            get 
            {
                if (Vault.GetStringValue("brand").ToLower().Equals("pelvitia"))
                    return Android.Graphics.Color.Rgb(196, 33, 26);
                else
                    return Android.Graphics.Color.Rgb(125, 151, 47);
            }
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public static float FontSize(float fontSize)
        {
            return fontSize;
        }

        public static bool IsTablet { get; set; }

        /// <summary>
        /// Each Font value is 0 until InitFonts sets it.
        /// </summary>
        public static int Font8 { get; set; }
        public static int Font12 { get; set; }
        public static int Font13 { get; set; }
        public static int Font14 { get; set; }
        public static int Font16 { get; set; }
        public static int Font18 { get; set; }
        public static int Font22 { get; set; }

        /// <summary>
        /// Physical size is pixels over dots per inch on each axis. For example, 1080 x 1920 at 440
        /// dpi gives about 2.45 by 4.36 inches, a 5.0 inch diagonal, so the device counts as a
        /// phone. 1600 x 2560 at 320 dpi gives 5 by 8 inches, about 9.4 inches, so it counts as a
        /// tablet.
        /// </summary>
        public static void InitFonts(Android.Content.Context context)
        {
            try
            {
                Android.Util.DisplayMetrics metrics = context.Resources.DisplayMetrics;
                float widthInInches = metrics.WidthPixels / metrics.Xdpi;
                float heightInInches = metrics.HeightPixels / metrics.Ydpi;
                Double diagonalInInches = Math.Sqrt((widthInInches * widthInInches) + (heightInInches * heightInInches));

                IsTablet = diagonalInInches >= 6d;
            }
            catch (Exception)
            {
                // If the metrics cannot be read, the phone sizes are used.
                IsTablet = false;
            }

            // Tablets get every size 2 larger, and phones use the size the name states.
            if (IsTablet)
            {
                Font8 = 10;
                Font12 = 14;
                Font13 = 15;
                Font14 = 16;
                Font16 = 18;
                Font18 = 20;
                Font22 = 24;
            }
            else
            {
                Font8 = 8;
                Font12 = 12;
                Font13 = 13;
                Font14 = 14;
                Font16 = 16;
                Font18 = 18;
                Font22 = 22;
            }
        }
    }
}
