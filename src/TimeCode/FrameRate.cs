/*
 * A video frame rate: frames per second, and whether each frame is two interlaced fields. The
 * catalogue in Values holds every rate of FrameRateType, the progressive entry of a type first.
 */
using System;
using System.Collections.Generic;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
    public struct FrameRate : IEquatable<FrameRate>
    {
        /// <summary>
        /// Order matters: Default reads index 4, the progressive 29.97 entry. The 25, 29.97 and 30
        /// types each have a progressive and an interlaced entry.
        /// </summary>
        private static readonly FrameRate[] values =
        {
            new FrameRate(FrameRateType._23, 23, false),
            new FrameRate(FrameRateType._24, 24, false),
            new FrameRate(FrameRateType._25, 25, false),
            new FrameRate(FrameRateType._25, 25, true),
            new FrameRate(FrameRateType._29_97, 29.97, false),
            new FrameRate(FrameRateType._29_97, 29.97, true),
            new FrameRate(FrameRateType._30, 30, false),
            new FrameRate(FrameRateType._30, 30, true),
            new FrameRate(FrameRateType._48, 48, false),
            new FrameRate(FrameRateType._50, 50, false),
            new FrameRate(FrameRateType._59_94, 59.94, false),
            new FrameRate(FrameRateType._60, 60, false),
            new FrameRate(FrameRateType._100, 100, false),
        };

        private readonly FrameRateType type;
        private readonly double rate;
        private readonly bool interlaced;

        /// <summary>
        /// Private, so code outside this struct gets rates from Values or Default, apart from
        /// default(FrameRate), whose rate is 0.
        /// </summary>
        private FrameRate(FrameRateType type, double rate, bool interlaced)
        {
            this.type = type;
            this.rate = rate;
            this.interlaced = interlaced;
        }

        public static FrameRate Default
        {
            // Index 4 is 29.97 progressive.
            get { return values[4]; }
        }

        public static IEnumerable<FrameRate> Values
        {
            get { return values; }
        }

        public FrameRateType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Frames per second, for an interlaced rate too.
        /// </summary>
        public double Rate
        {
            get { return rate; }
        }

        public bool Interlaced
        {
            get { return interlaced; }
        }

        /// <summary>
        /// Fields per second: twice the frame rate when interlaced.
        /// </summary>
        public double FieldRate
        {
            // For example, 25 interlaced gives 50 fields per second.
            get { return interlaced ? rate * 2 : rate; }
        }

        public int RoundedFieldRate
        {
            // 29.97 interlaced gives 59.94, which rounds to 60. 29.97 progressive rounds to 30.
            get { return (int)Math.Round(FieldRate); }
        }

        public bool Equals(FrameRate other)
        {
            return type == other.type && rate == other.rate && interlaced == other.interlaced;
        }

        public override bool Equals(object obj)
        {
            // Null, or a boxed value of any other type, gives false.
            return obj is FrameRate && Equals((FrameRate)obj);
        }

        public override int GetHashCode()
        {
            // The type is left out of the hash. Equal rates still share rate and interlaced, so
            // they still get equal hashes.
            return rate.GetHashCode() ^ (interlaced ? 1 : 0);
        }

        public static bool operator ==(FrameRate left, FrameRate right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FrameRate left, FrameRate right)
        {
            return !left.Equals(right);
        }
    }
}
