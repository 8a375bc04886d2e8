/*
 * Holds a video time position or duration as whole frames and fields at a given frame rate; for
 * interlaced rates the field count is twice the frame count. Every constructor sets rate to the
 * frame rate rounded to an integer and keeps totalFrames and totalFields in step. Comparison,
 * equality and same-rate arithmetic work on totalFields. Mixed-rate arithmetic goes through
 * seconds from TimeSpan. Hours, minutes, seconds and frames are split out of totalFrames by
 * integer division by rate, and Text and ToString format them as HH:MM:SS.FF with an optional
 * sign.
 */
using System;
using System.Xml.Serialization;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
	public struct TimeCode
	{
		private FrameRate frameRate;
		/// <summary>
		/// Integer frames per second used by every unit split and by parsing; a fractional rate
		/// such as 29.97 becomes 30 here.
		/// </summary>
		private int rate;
		/// <summary>
		/// Equals totalFrames, or twice it when the rate is interlaced; equality and ordering
		/// compare this value.
		/// </summary>
		private int totalFields;
		private int totalFrames;

		/// <summary>
		/// Affects only the text forms: when set, they prefix "+ " or "- ".
		/// </summary>
		private bool signed;

		/// <summary>
		/// TimeSpan ticks are 100 ns, so there are 10^7 per second.
		/// </summary>
		private static double ticksPerSecond = Math.Pow(10, 7);

		public TimeCode(FrameRate frameRate, string text)
		{
			this.frameRate = frameRate;

			rate = (int)Math.Round(frameRate.Rate);

			totalFrames = 0;
			totalFields = 0;

			signed = false;

			// The Text setter adds each parsed part into totalFrames, so the zeroing above must
			// come first.
			Text = text;
		}

		public TimeCode(int totalFrames, FrameRate frameRate)
		{
			this.frameRate = frameRate;
			
			rate = (int)Math.Round(frameRate.Rate);

			this.totalFrames = totalFrames;
			this.totalFields = totalFrames;

			if (frameRate.Interlaced == true)
			{
				totalFields *= 2;
			}

			signed = false;
		}

		public TimeCode(double totalSeconds, FrameRate frameRate)
		{
			this.frameRate = frameRate;

			rate = (int)Math.Round(frameRate.Rate);

			// Seconds times the rounded rate, then rounded to a frame; e.g. 2.5 s at 25 gives
			// 62.5, which Math.Round takes to the even value 62.
			totalFrames = (int)Math.Round((rate * totalSeconds));
			totalFields = totalFrames;

			if (frameRate.Interlaced == true)
			{
				totalFields *= 2;
			}

			signed = false;
		}

		public TimeCode(int totalFrames, FrameRate frameRate, bool signed)
		{
			this.frameRate = frameRate;
			
			rate = (int)Math.Round(frameRate.Rate);

			this.totalFrames = totalFrames;
			this.signed = signed;

			totalFields = totalFrames;

			if (frameRate.Interlaced == true)
			{
				totalFields *= 2;
			}
		}

		/// <summary>
		/// The frameRate-first parameter order is what separates this field-count constructor from
		/// the (int, FrameRate) frame-count one; for interlaced rates an odd count truncates, e.g.
		/// 51 fields become 25 frames.
		/// </summary>
		public TimeCode(FrameRate frameRate, int totalFields)
		{
			this.frameRate = frameRate;

			rate = (int)Math.Round(frameRate.Rate);

			this.totalFields = totalFields;
			totalFrames = totalFields;

			if (frameRate.Interlaced == true)
			{
				totalFrames /= 2;
			}

			signed = false;
		}

		public static bool operator ==(TimeCode left, TimeCode right)
		{
			// Both rate and field count must match, so the same duration at two different rates is
			// unequal.
			return (left.totalFields == right.totalFields &&
				left.frameRate == right.frameRate);
		}

		public static bool operator !=(TimeCode left, TimeCode right)
		{
			return (left.totalFields != right.totalFields ||
				left.frameRate != right.frameRate);
		}

		/// <summary>
		/// Only raw field counts are compared, even when the two rates differ.
		/// </summary>
		public static bool operator <(TimeCode left, TimeCode right)
		{
			return (left.totalFields < right.totalFields);
		}

		public static bool operator >(TimeCode left, TimeCode right)
		{
			return (left.totalFields > right.totalFields);
		}

		public static bool operator <=(TimeCode left, TimeCode right)
		{
			return (left.totalFields <= right.totalFields);
		}

		public static bool operator >=(TimeCode left, TimeCode right)
		{
			return (left.totalFields >= right.totalFields);
		}

		public static TimeCode operator +(TimeCode left, TimeCode right)
		{
			if (left.frameRate == right.frameRate)
			{
				return new TimeCode(left.frameRate, left.totalFields + right.totalFields);
			}
			else
			{
				// With different rates, both sides go to seconds and the result is rebuilt at the
				// left rate, rounded to whole frames.
				return new TimeCode(
					left.TimeSpan.TotalSeconds + right.TimeSpan.TotalSeconds,
					left.frameRate);
			}
		}

		public static TimeCode operator +(TimeCode left, int right)
		{
			// The right operand counts whole frames; the result is always unsigned.
			return new TimeCode(left.totalFrames + right, left.frameRate);
		}

		public static TimeCode operator -(TimeCode left, TimeCode right)
		{
			if (left.frameRate == right.frameRate)
			{
				return new TimeCode(left.frameRate, left.totalFields - right.totalFields);
			}
			else
			{
				return new TimeCode(
					left.TimeSpan.TotalSeconds - right.TimeSpan.TotalSeconds,
					left.frameRate);
			}
		}

		public static TimeCode operator -(TimeCode left, int right)
		{
			return new TimeCode(left.totalFrames - right, left.frameRate);
		}

		public static TimeCode Zero
		{
			get
			{
				return new TimeCode(0, FrameRate.Default);
			}
		}

		[XmlAttribute]
		public FrameRate FrameRate
		{
			get
			{
				return frameRate;
			}
		}

		[XmlIgnore]
		public int TotalFrames
		{
			get
			{
				return totalFrames;
			}
		}

		[XmlIgnore]
		public int TotalFields
		{
			get
			{
				return totalFields;
			}
		}

		public int this[TimeCodeUnitType type]
		{
			get
			{
				switch (type)
				{
					case TimeCodeUnitType.Hours:
						{
							return Hours;
						}
					case TimeCodeUnitType.Minutes:
						{
							return Minutes;
						}
					case TimeCodeUnitType.Seconds:
						{
							return Seconds;
						}
					case TimeCodeUnitType.Frames:
					default:
						{
							return Frames;
						}
				}
			}
		}

		public int Fields
		{
			get
			{
				if (frameRate.Interlaced == true)
				{
					// Field index within the current second, e.g. 50 fields per second for an
					// interlaced rate of 25.
					return totalFields % (rate * 2);
				}
				else
				{
					return totalFields % rate;
				}
			}
		}

		public int Frames
		{
			get
			{
				// C# remainder keeps the sign of totalFrames, so negative times give negative
				// parts; the text forms take their absolute value.
				return totalFrames % rate;
			}
		}

		public int Seconds
		{
			get
			{
				return GetTotalUnits(TimeCodeUnitType.Seconds) % 60;
			}
		}

		public int Minutes
		{
			get
			{
				return GetTotalUnits(TimeCodeUnitType.Minutes) % 60;
			}
		}

		public int Hours
		{
			get
			{
				// Hours are not wrapped here; only ToString limits them to two digits.
				return GetTotalUnits(TimeCodeUnitType.Hours);
			}
		}

		public double Rate
		{
			get
			{
				return frameRate.Rate;
			}
		}

		public bool Signed
		{
			get
			{
				return signed;
			}
		}

		[XmlText]
		public string Text
		{
			get
			{
				int hours = Math.Abs(Hours);
				int minutes = Math.Abs(Minutes);
				int seconds = Math.Abs(Seconds);
				int frames = Math.Abs(Frames);

				string text = String.Format("{0:0#}:{1:0#}:{2:0#}.{3:0#}", hours, minutes, seconds, frames);

				if (Signed == true)
				{
					// The sign shown comes from totalFrames, not from the sign that was parsed.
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
			private set 
			{
				string text = value;

				// An empty string throws here. The space left after "+ " or "- " is accepted by
				// int.Parse, so signed output parses back.
				string sign = text.Substring(0, 1);

				if (sign == "+" || sign == "-")
				{
					signed = true;

					text = text.Substring(1, text.Length - 1);
				}

				string[] timeValues = text.Split(new char[] { ':', '.' });

				for (int index = 0; index < timeValues.Length; ++index)
				{
					// Parts are aligned from the right: the last part gets unit value 4, the one
					// before it 3, and so on. "10.05" therefore reads as seconds and frames, and a
					// part mapped to a value with no case adds nothing.
					TimeCodeUnitType type = (TimeCodeUnitType)(index + 5 - timeValues.Length);

					int timeValue = int.Parse(timeValues[index]);

					switch (type)
					{
						case TimeCodeUnitType.Hours:
							{
								// E.g. "01:00:00.00" at 25 adds 1 * 60 * 60 * 25 = 90000 frames.
								totalFrames += timeValue * 60 * 60 * rate;
								break;
							}
						case TimeCodeUnitType.Minutes:
							{
								totalFrames += timeValue * 60 * rate;
								break;
							}
						case TimeCodeUnitType.Seconds:
							{
								totalFrames += timeValue * rate;
								break;
							}
						case TimeCodeUnitType.Frames:
							{
								totalFrames += timeValue;
								break;
							}
					}
				}

				if (sign == "-")
				{
					// The negation is applied after summing, so each part adds to the magnitude
					// and "-00:00:01.05" at 25 gives -30.
					totalFrames = -totalFrames;
				}

				totalFields = totalFrames;

				if (frameRate.Interlaced == true)
				{
					totalFields *= 2;
				}
			}
		}

		public TimeSpan TimeSpan
		{
			get
			{
				// Seconds come from the field count over the field rate, and are then rounded to
				// whole ticks.
				double seconds = (double)totalFields / (double)frameRate.RoundedFieldRate;
				long ticks = (long)Math.Round(seconds * ticksPerSecond);

				return new TimeSpan(ticks);
			}
		}

		public int GetTotalUnits(TimeCodeUnitType type)
		{
			switch (type)
			{
				case TimeCodeUnitType.Hours:
					{
						// Integer division truncates toward zero, so -30 frames at 25 gives 0
						// seconds rather than -1.
						return totalFrames / (rate * 60 * 60);
					}
				case TimeCodeUnitType.Minutes:
					{
						return totalFrames / (rate * 60);
					}
				case TimeCodeUnitType.Seconds:
					{
						return totalFrames / rate;
					}
				case TimeCodeUnitType.Frames:
				default:
					{
						return totalFrames;
					}
			}
		}

		public TimeCode Convert(FrameRate frameRate)
		{
			// Goes through seconds and rounds to whole frames of the target rate, so the
			// conversion can lose a fraction of a frame.
			double seconds = (double)totalFields / (double)this.frameRate.RoundedFieldRate;			

			return new TimeCode(seconds, frameRate);
		}

		public override bool Equals(object obj)
		{
			if(obj is TimeCode)
			{
				TimeCode timeCode = (TimeCode)obj;

				return (totalFields == timeCode.totalFields && frameRate.Equals(timeCode.frameRate));
			}

			// Any other object is left to the base ValueType.Equals, which returns false for a
			// non-TimeCode.
			return base.Equals(obj);
		}

		public override string ToString()
		{
			int hours = Math.Abs(Hours);
			int minutes = Math.Abs(Minutes);
			int seconds = Math.Abs(Seconds);
			int frames = Math.Abs(Frames);

			if (hours >= 100)
			{
				// Only two hour digits are kept here, e.g. 123 hours shows as 23; the Text
				// property does not wrap.
				hours %= 100;
			}

			string text = String.Format("{0:0#}:{1:0#}:{2:0#}.{3:0#}", hours, minutes, seconds, frames);

			if (Signed == true)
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

		public override int GetHashCode()
		{
			// Mixes the field count and the rate's hash; Signed is left out, as Equals leaves it out.
			return totalFields ^ frameRate.GetHashCode();
		}
	}
}
