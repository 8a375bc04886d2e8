/*
 * Converts among plain frame-rate numbers, FrameRateType values and FrameRate entries, and falls
 * back to a fixed default when nothing matches.
 */
using System;
using System.Linq;
using Renlerix.Enterprise.Infrastructure.Extensions;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
	public static class FrameRateExtensions
	{
		public static FrameRateType ToFrameRateType(this double frameRate)
		{
			foreach (var field in Enum.GetValues(typeof(FrameRateType)))
			{
				var tempFrameRate = ((FrameRateType)field).GetAttribute<FrameRateAttribute, double>();
				// Exact double equality, so a rate matches only a FrameRateAttribute holding the
				// identical value; any unmatched input returns _29_97.
				if (tempFrameRate == frameRate)
				{
					return (FrameRateType)field;
				}
			}

			return FrameRateType._29_97;
		}

		public static FrameRate ToFrameRate(this FrameRateType type)
		{
			var rate = FrameRate.Values.FirstOrDefault(item => item.Type == type);
			// FirstOrDefault yields the default FrameRate when no entry matches, and that is
			// swapped for FrameRate.Default.
			return rate.Equals(new FrameRate()) ? FrameRate.Default : rate;
		}

		public static FrameRate ToFrameRate(this double rate)
		{
			// A bare rate is looked up as progressive, with interlaced false.
			return ToFrameRate(rate,false);
		}

		public static FrameRate ToFrameRate(this double fieldRate, bool interlaced)
		{
			var rate = FrameRate.Values.FirstOrDefault(item => item.FieldRate == fieldRate && item.Interlaced == interlaced);
			return rate.Equals(default(FrameRate)) ? FrameRate.Default : rate;
		}

		public static double ToFrameRateValue(this FrameRateType frameRateType)
		{
			return frameRateType.GetAttribute<FrameRateAttribute, double>();
		}
	}
}
