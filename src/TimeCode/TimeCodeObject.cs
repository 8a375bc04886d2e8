/*
 * Keeps a timecode as one signed frame count plus a frame rate, and works out hours, minutes,
 * seconds and frames from that count on every read instead of storing them. Unit writes add the
 * difference from the current component back into the count, so all the views stay consistent. The
 * rate's rounded whole value drives the unit split, while the time span uses the exact rate.
 * Setters clamp negative counts to zero unless Signed is set, then raise Changed. The text form
 * carries the sign through XML, since Signed itself is not serialized.
 */
using System;
using System.Xml.Serialization;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
    public class TimeCodeObject
    {
        #region Fields and Props

        FrameRate frameRate;
        /// <summary>
        /// Whole-number rate rounded from frameRate.Rate, e.g. 23.976 becomes 24; it is the divisor
        /// for every unit split, so it must be refreshed whenever frameRate changes, as the
        /// FrameRate and TimeCode setters do.
        /// </summary>
        int frameRateValue;
        /// <summary>
        /// A negative value survives the setters only while Signed is true.
        /// </summary>
        int totalFrames;
        /// <summary>
        /// TimeSpan ticks are 100 nanoseconds, so one second is 10,000,000 ticks.
        /// </summary>
        readonly double ticksPerSecond = Math.Pow(10, 7);
        public event Action Changed;

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the TimeCodeObject class.
        /// </summary>
        public TimeCodeObject()
        {
            // Goes through the property so frameRateValue is computed along with the rate.
            FrameRate = FrameRate.Default;
            totalFrames = 0;
        }

        /// <summary>
        /// Initializes a new instance of the TimeCodeObject class.
        /// This method copies values from another timecode
        /// </summary>
        public TimeCodeObject(TimeCodeObject timeCode)
        {
            // Copies the fields directly rather than through the FrameRate setter, so no Changed
            // event is raised.
            frameRate = timeCode.frameRate;
            frameRateValue = timeCode.frameRateValue;
            totalFrames = timeCode.totalFrames;
            Signed = timeCode.Signed;
        }

        /// <summary>
        /// Initializes a new instance of the TimeCodeObject class.
        /// </summary>
        /// <param name="totalFrames">The number of frames to count.</param>
        public TimeCodeObject(int totalFrames, FrameRate frameRate)
        {
            FrameRate = frameRate;
            // Written to the field, not the TotalFrames property, so a negative count is kept here
            // without the clamp and without Changed.
            this.totalFrames = totalFrames;
        }

        /// <summary>
        /// Initializes a new instance of the TimeCodeObject class.
        /// </summary>
        /// <param name="totalFrames">The number of frames to count.</param>
        public TimeCodeObject(int totalFrames, FrameRateType frameRateType)
        {
            FrameRate = frameRateType.ToFrameRate();
            this.totalFrames = totalFrames;
        }

        #endregion

        /// <summary>
        /// Gets or sets the framerate.
        /// </summary>
        [XmlAttribute]
        public FrameRate FrameRate
        {
            get { return frameRate; }
            set
            {
                frameRate = value;
                frameRateValue = (int)Math.Round(frameRate.Rate);
                if (Changed != null)
                    Changed();
            }
        }

        [XmlIgnore]
        public FrameRateType FrameRateType
        {
            get { return frameRate.Type; }
            // Routed through FrameRate so frameRateValue and Changed stay in step.
            set { FrameRate = value.ToFrameRate(); }
        }

        [XmlIgnore]
        public int TotalFrames
        {
            get
            {
                return totalFrames;
            }
            set
            {
                totalFrames = value;
                // Keeps an unsigned timecode at zero or above, e.g. setting -5 while Signed is
                // false stores 0; Changed fires even if the value is unchanged.
                if (totalFrames < 0 && !Signed)
                    totalFrames = 0;
                if (Changed != null)
                    Changed();
            }
        }

        /// <summary>
        /// Gets or sets an input unit of type Hour, Minute, Second or Frame.
        /// </summary>
        /// <param name="type">The unit that has to be outputted/inputted.</param>
        public int this[TimeCodeUnitType type]
        {
            get
            {
                // Worked example at 25 fps with 112345 frames: Hours 112345 / 90000 = 1, total
                // minutes 74 so Minutes 14, total seconds 4493 so Seconds 53, Frames 112345 % 25 =
                // 20, giving 01:14:53.20.
                switch (type)
                {
                    case TimeCodeUnitType.Hours:
                        // Hours are not taken modulo 24, so they keep growing past a day.
                        return totalFrames / (frameRateValue * 60 * 60);
                    case TimeCodeUnitType.Minutes:
                    case TimeCodeUnitType.Seconds:
                        return (int)GetTotalUnits(type) % 60;
                    case TimeCodeUnitType.Frames:
                        // Integer division and remainder truncate toward zero, so a negative count
                        // yields negative components, e.g. -31 at 30 fps gives Seconds -1 and
                        // Frames -1; the formatters apply Math.Abs for this reason.
                        return totalFrames % frameRateValue;
                }

                return totalFrames % frameRateValue;
            }
            set
            {
                int currentValue = this[type];
                // Works by difference: the change from the current component is scaled to frames
                // and added, so out-of-range values carry into higher units, e.g. at 25 fps
                // raising Seconds from 53 to 70 adds 17 × 25 = 425 frames and moves the minute on.
                int diff = value - currentValue;

                switch (type)
                {
                    case TimeCodeUnitType.Frames:
                        totalFrames += diff;
                        break;
                    case TimeCodeUnitType.Seconds:
                        totalFrames += diff * frameRateValue;
                        break;
                    case TimeCodeUnitType.Minutes:
                        totalFrames += diff * frameRateValue * 60;
                        break;
                    case TimeCodeUnitType.Hours:
                        totalFrames += diff * frameRateValue * 60 * 60;
                        break;
                }

                // Same clamp as TotalFrames; an unlisted unit type leaves the count untouched, yet
                // Changed still fires below.
                if (totalFrames < 0 && !Signed)
                    totalFrames = 0;

                if (Changed != null)
                    Changed();
            }
        }

        /// <summary>
        /// Gets or sets the number of Frames. Equals to this[TimeCodeUnitType.Frames].
        /// </summary>
        [XmlIgnore]
        public int Frames
        {
            get { return this[TimeCodeUnitType.Frames]; }
            set { this[TimeCodeUnitType.Frames] = value; }
        }

        /// <summary>
        /// Gets or sets the number of Seconds. Equals to this[TimeCodeUnitType.Seconds].
        /// </summary>
        [XmlIgnore]
        public int Seconds
        {
            get { return this[TimeCodeUnitType.Seconds]; }
            set { this[TimeCodeUnitType.Seconds] = value; }
        }

        /// <summary>
        /// Gets or sets the number of Minutes. Equals to this[TimeCodeUnitType.Minutes].
        /// </summary>
        [XmlIgnore]
        public int Minutes
        {
            get { return this[TimeCodeUnitType.Minutes]; }
            set { this[TimeCodeUnitType.Minutes] = value; }
        }

        /// <summary>
        /// Gets or sets the number of Hours. Equals to this[TimeCodeUnitType.Hours].
        /// </summary>
        [XmlIgnore]
        public int Hours
        {
            get { return this[TimeCodeUnitType.Hours]; }
            set { this[TimeCodeUnitType.Hours] = value; }
        }

        public double Rate
        {
            get { return frameRate.Rate; }
        }

        /// <summary>
        /// Sign plus or minus. Default is Unsigned (no sign).
        /// </summary>
        [XmlIgnore]
        public bool Signed { get; set; }

        /// <summary>
        /// Gets or sets the text output.
        /// </summary>
        [XmlText]
        public string Text
        {
            get
            {
                // The sign is shown once as a prefix, so components are absolute; the 0# format
                // pads each to at least two digits, and hours of 100 or more print in full, unlike
                // ToString.
                int h = Math.Abs(Hours);
                int m = Math.Abs(Minutes);
                int s = Math.Abs(Seconds);
                int f = Math.Abs(Frames);

                string text = string.Format("{0:0#}:{1:0#}:{2:0#}.{3:0#}", h, m, s, f);

                // The prefix includes a space, e.g. "- 00:00:01.01" for -31 frames at 30 fps.
                if (Signed)
                {
                    if (totalFrames >= 0)
                    {
                        text = "+ " + text;
                    }
                    else if (totalFrames < 0)
                    {
                        text = "- " + text;
                    }
                }

                return text;
            }
            set
            {
                string text = value;
                // An empty string makes Substring throw ArgumentOutOfRangeException; a leading
                // sign turns Signed on, but its absence never turns it off.
                string sign = text.Substring(0, 1);

                if (sign == "+" || sign == "-")
                    Signed = true;

                // Removes the sign and the space after it, so the getter's own "+ " and "- " forms
                // parse back.
                if (sign == "+" || sign == "-")
                    text = text.Substring(1, text.Length - 1).Trim();

                string[] components = text.Split(new char[] { ':', '.' });

                // Only exactly four parts are applied, hours first, from a count of zero and
                // through the difference-based unit setters; any other count leaves the frame
                // count as it was, and a non-numeric part makes Int32.Parse throw FormatException.
                if (components.Length == 4)
                {
                    totalFrames = 0;
                    Hours = Int32.Parse(components[0]);
                    Minutes = Int32.Parse(components[1]);
                    Seconds = Int32.Parse(components[2]);
                    Frames = Int32.Parse(components[3]);
                }

                // The parts are applied as a positive value and negated last by writing the field
                // directly, so no clamp runs and no extra Changed is raised.
                if (sign == "-")
                    totalFrames = -totalFrames;
            }
        }

        /// <summary>
        /// Gets or sets the timecode.
        /// </summary>
        public TimeCode TimeCode
        {
            get { return new TimeCode(totalFrames, frameRate, Signed); }
            set
            {
                // Fields are written directly so the whole state changes together and Changed
                // fires once; the count is not clamped here.
                totalFrames = value.TotalFrames;
                frameRate = value.FrameRate;
                frameRateValue = (int)Math.Round(frameRate.Rate);
                Signed = value.Signed;
                if (Changed != null)
                    Changed();
            }
        }

        /// <summary>
        /// Gets the equivalent timespan
        /// </summary>
        public TimeSpan TimeSpan
        {
            get
            {
                // Uses the exact rate rather than frameRateValue, so at 29.97 fps 30 frames gives
                // 10,010,010 ticks, about 1.001 s, while Seconds reports 1.
                var seconds = totalFrames / FrameRate.Rate;
                var ticks = (long)Math.Round(seconds * ticksPerSecond);
                return new TimeSpan(ticks);
            }
        }

        /// <summary>
        /// Helper method that gets the total of an input unit.
        /// </summary>
        /// <param name="type">The unit. Hours, Minutes, Seconds or Frames.</param>
        /// <returns>A System.Int64 value that represents the total of the inputted unit type.</returns>
        public Int64 GetTotalUnits(TimeCodeUnitType type)
        {
            // Whole units are truncated by integer division on the rounded rate, e.g. 4493 seconds
            // for 112345 frames at 25 fps; the arithmetic is done in int and only widened on
            // return.
            switch (type)
            {
                case TimeCodeUnitType.Hours:
                    return totalFrames / (frameRateValue * 60 * 60);
                case TimeCodeUnitType.Minutes:
                    return (totalFrames / (frameRateValue * 60));
                case TimeCodeUnitType.Seconds:
                    return (totalFrames / frameRateValue);
                case TimeCodeUnitType.Frames:
                    return totalFrames;
            }
            return totalFrames;
        }

        /// <summary>
        /// Clones the current timecode.
        /// </summary>
        /// <returns>A new TimeCodeObject instance.</returns>
        public TimeCodeObject Clone()
        {
            return new TimeCodeObject(this);
        }

        public override bool Equals(object obj)
        {
            // Two timecodes are equal when count and rate match; Signed is not compared.
            if (obj is TimeCodeObject)
            {
                var equal = obj as TimeCodeObject;
                return totalFrames == equal.totalFrames && this.frameRate.Equals(equal.frameRate);
            }
            else
            {
                // Here obj is not a TimeCodeObject, or is null, so the reference comparison always
                // returns false.
                return base.Equals(obj);
            }
        }

        public override int GetHashCode()
        {
            return totalFrames ^ frameRate.GetHashCode();
        }

        public override string ToString()
        {
            int h = Math.Abs(Hours);
            int m = Math.Abs(Minutes);
            int s = Math.Abs(Seconds);
            int f = Math.Abs(Frames);

            // Hours wrap at 100 to keep two digits, e.g. 123 hours prints as 23, so unlike Text
            // this output cannot be parsed back to the same count past 99 hours.
            if (h >= 100)
                h %= 100;

            string text = string.Format("{0:0#}:{1:0#}:{2:0#}.{3:0#}", h, m, s, f);

            if (Signed)
            {
                if (totalFrames >= 0)
                {
                    text = "+ " + text;
                }
                else if (totalFrames < 0)
                {
                    text = "- " + text;
                }
            }

            return text;
        }

    }
}
