/*
 * Holds a color as hue, saturation and luminance, with every property setter clamping or wrapping
 * its input so the stored fields stay in range. The three-argument constructor assigns through
 * those setters, so it applies the same rules.
 */
using System;

namespace TelviRen
{
    /// <summary>
    /// HSL颜色描述
    /// </summary>
    public class HSL
    {
        private int _hue;
        /// <summary>
        /// 色相
        /// </summary>
        public int Hue
        {
            get { return this._hue; }
            // Negative hues become 0, values from 0 through 360 are kept (360 included), and
            // larger values wrap modulo 360: 370 becomes 10 and 720 becomes 0.
            set
            {
                if (value < 0)
                {
                    this._hue = 0;
                }
                else if (value <= 360)
                {
                    this._hue = value;
                }
                else
                {
                    this._hue = value % 360;
                }
            }
        }


        private double _saturation;
        /// <summary>
        /// 饱和度
        /// </summary>
        public double Saturation
        {
            get { return this._saturation; }
            // Clamped to the range 0 to 1: -0.2 is stored as 0 and 1.5 as 1.
            set
            {
                if (value < 0)
                {
                    this._saturation = 0;
                }
                else
                {
                    this._saturation = Math.Min(value, 1);
                }
            }
        }

        private double _luminance;
        /// <summary>
        /// 亮度(0-1)
        /// </summary>
        public double Luminance
        {
            get { return this._luminance; }
            set
            {
                if (value < 0)
                {
                    this._luminance = 0;
                }
                else
                {
                    this._luminance = Math.Min(value, 1);
                }
            }
        }

        public HSL() { }

        public HSL(int hue, double saturation, double luminance)
        {
            this.Hue = hue;
            this.Saturation = saturation;
            this.Luminance = luminance;
        }

        public override string ToString()
        {
            // Prints the stored values after clamping, not the ones originally passed in.
            return string.Format("HSL [H={0}, S={1}, L={2}]", this._hue, this._saturation, this._luminance);
        }
    }
}
