/*
 * A colour as hue, saturation and luminosity, so a colour can be lightened or darkened; it
 * converts back to an RGB Color implicitly.
 */
using System;
using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class HSLColor
    {
        private readonly int alpha;
        private readonly double hue;
        private readonly double saturation;
        private double luminosity;

        public HSLColor(Color color)
        {
            alpha = color.A;
            // GetHue returns degrees from 0 to 360. Scaling to 0 to 1 makes the one-third offsets
            // in HueToRgb work.
            hue = color.GetHue() / 360.0;
            saturation = color.GetSaturation();
            luminosity = color.GetBrightness();
        }

        /// <summary>
        /// Luminosity from 0 (black) to 1 (white).
        /// </summary>
        public double Luminosity
        {
            get { return luminosity; }
            // Clamps out-of-range values. For example, 1.3 becomes 1 and -0.2 becomes 0.
            set { luminosity = Math.Min(1.0, Math.Max(0.0, value)); }
        }

        public static implicit operator Color(HSLColor hslColor)
        {
            double l = hslColor.luminosity;
            double s = hslColor.saturation;
            double r = l, g = l, b = l;
            // With zero saturation the colour is grey, so all channels equal the luminosity. For
            // example, 0.5 gives 128 for each.
            if (s > 0)
            {
                // For l 0.25 and s 1, q is 0.5 and p is 0.
                double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
                double p = 2 * l - q;
                r = HueToRgb(p, q, hslColor.hue + 1.0 / 3);
                g = HueToRgb(p, q, hslColor.hue);
                b = HueToRgb(p, q, hslColor.hue - 1.0 / 3);
            }
            return Color.FromArgb(hslColor.alpha, (int)Math.Round(r * 255), (int)Math.Round(g * 255), (int)Math.Round(b * 255));
        }

        private static double HueToRgb(double p, double q, double t)
        {
            // Wraps t back into 0 to 1, because hue plus or minus a third can fall outside that
            // range.
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1.0 / 6) return p + (q - p) * 6 * t;
            if (t < 1.0 / 2) return q;
            if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
            return p;
        }
    }
}
