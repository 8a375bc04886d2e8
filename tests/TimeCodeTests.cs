/*
 * Tests time code arithmetic and formatting, frame-rate lookup, and the TimeCodeObject, canvas and
 * editor built on them. Text in hh:mm:ss.ff form is parsed into a frame count at a given
 * FrameRate, and interlaced rates count two fields per frame. Some tests round-trip TimeCodeObject
 * through XML, including under a culture that writes decimals with a comma. The UI tests drive the
 * canvas by key presses and the editor through its spinner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.TimeCode;
using Renlerix.Enterprise.Infrastructure.Xml;
using Xunit;
using TC = Renlerix.Enterprise.Infrastructure.TimeCode.TimeCode;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    /// <summary>
    /// This subclass exists only to reach the protected OnKeyDown.
    /// </summary>
    public class KeyCanvas : TimeCodeCanvas
    {
        public void Press(Keys key)
        {
            OnKeyDown(new KeyEventArgs(key));
        }
    }

    public class TimeCodeTests
    {
        private static readonly FrameRate P25 = FrameRateType._25.ToFrameRate();
        /// <summary>
        /// 50 fields per second interlaced, which the tests expect to be a 25 frame rate.
        /// </summary>
        private static readonly FrameRate I50 = 50.0.ToFrameRate(true);

        [Fact]
        public void TimeCodeParsesFormatsAndComputes()
        {
            var time = new TC(P25, "01:14:53.20");
            var negative = new TC(P25, "-00:00:01.05");
            var interlaced = new TC(I50, "00:00:01.05");
            var sum = new TC(P25, "00:00:01.05") + new TC(P25, "00:00:00.20");

            // One hour, 14 minutes and 53 seconds is 4493 s; at 25 fps that is 112325 frames, plus
            // 20 gives 112345.
            Assert.Equal(112345, time.TotalFrames);
            Assert.Equal("01:14:53.20", time.ToString());
            // The sign applies to the whole value: -(1 × 25 + 5) = -30.
            Assert.Equal(-30, negative.TotalFrames);
            Assert.True(negative.Signed);
            Assert.Equal("- 00:00:01.05", negative.Text);
            Assert.Equal(30, interlaced.TotalFrames);
            // At I50 each of the 30 frames holds two fields, giving 60.
            Assert.Equal(60, interlaced.TotalFields);
            // 30 + 20 = 50 frames, exactly 2 s at 25 fps.
            Assert.Equal("00:00:02.00", sum.ToString());
            Assert.True(sum > time - time);
            Assert.Equal(TimeSpan.FromSeconds(1.2), interlaced.TimeSpan);
        }

        [Fact]
        public void ConvertKeepsTheTime()
        {
            FrameRate ntsc = FrameRateType._29_97.ToFrameRate();
            var time = new TC(P25, "00:00:10.00");

            TC converted = time.Convert(ntsc);

            // After conversion to 29.97 the display still reads ten seconds, and converting back
            // gives an equal value.
            Assert.Equal("00:00:10.00", converted.ToString());
            Assert.Equal(ntsc, converted.FrameRate);
            Assert.Equal(time, converted.Convert(P25));
        }

        [Fact]
        public void FrameRateCatalogueAndConversions()
        {
            Assert.False(P25.Interlaced);
            Assert.Equal(25, P25.Rate);
            Assert.True(I50.Interlaced);
            Assert.Equal(25, I50.Rate);
            Assert.Equal(50, I50.RoundedFieldRate);
            Assert.Equal(FrameRateType._25, I50.Type);
            Assert.NotEqual(P25, I50);
            // The FrameRate catalogue excludes the default struct value.
            Assert.DoesNotContain(default(FrameRate), FrameRate.Values);
            Assert.Equal(FrameRateType._23.ToFrameRateValue(), FrameRateType._23.ToFrameRate().Rate);
            Assert.Equal(FrameRateType._23, 23.0.ToFrameRate().Type);
            // A rate outside the catalogue, such as 77, maps to FrameRate.Default.
            Assert.Equal(FrameRate.Default, 77.0.ToFrameRate());
            Assert.Equal(FrameRateType._59_94, 59.94.ToFrameRateType());
            // An unlisted value such as 1.0 is expected to map to _29_97.
            Assert.Equal(FrameRateType._29_97, 1.0.ToFrameRateType());
            Assert.Equal(59.94, FrameRateType._59_94.ToFrameRateValue());
        }

        [Fact]
        public void TimeCodeObjectCarriesUnitsAndClones()
        {
            var time = new TimeCodeObject(0, P25);
            int changes = 0;
            time.Changed += () => changes++;

            time.Seconds = 70;
            TimeCodeObject clone = time.Clone();

            Assert.Equal("00:01:10.00", time.ToString());
            Assert.True(changes > 0);
            Assert.Equal("00:01:10.00", clone.ToString());
            // Setting Seconds to 70 carried a minute, so Seconds now reads the remaining 10.
            Assert.Equal(10, clone.Seconds);
            Assert.Equal(time, clone);
            // 30 frames divided by 29.97 is 1.001001 s, which is 10010010 ticks of 100 ns.
            Assert.Equal(10010010, new TimeCodeObject(30, FrameRateType._29_97).TimeSpan.Ticks);
        }

        [Fact]
        public void TimeCodeObjectKeepsAnInterlacedRateInXml()
        {
            var stream = new System.IO.MemoryStream();
            stream.WriteObject(new TimeCodeObject(30, I50), "Time", typeof(TimeCodeObject), true);
            stream.Position = 0;

            TimeCodeObject back = stream.ReadObject<TimeCodeObject>();

            // An interlaced rate is written as its field count followed by i.
            Assert.Contains("FrameRate=\"50i\"", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            Assert.Equal(I50, back.FrameRate);
            Assert.Equal(30, back.TotalFrames);
        }

        [Fact]
        public void AFractionalRateReadsBackUnderACommaDecimalCulture()
        {
            FrameRate rate = FrameRateType._59_94.ToFrameRate();
            var stream = new System.IO.MemoryStream();
            stream.WriteObject(new TimeCodeObject(30, rate), "Time", typeof(TimeCodeObject), true);
            stream.Position = 0;
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so reading 59.94 back must not depend
            // on the current culture; the original culture is restored in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(rate, stream.ReadObject<TimeCodeObject>().FrameRate);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EqualTimeCodesFindEachOtherInASet()
        {
            // A leading + parses to the same value and hash as no sign.
            Assert.Contains(new TC(P25, "+00:00:02.00"), new HashSet<TC> { new TC(P25, "00:00:02.00") });
            Assert.Contains(new TimeCodeObject(50, P25), new HashSet<TimeCodeObject> { new TimeCodeObject(50, P25) });
        }

        [Fact]
        public void TimeCodeObjectClampsUnlessSigned()
        {
            var time = new TimeCodeObject(0, P25);

            time.TotalFrames = -5;
            // Without Signed, a negative count is clamped to 0.
            Assert.Equal(0, time.TotalFrames);

            time.Signed = true;
            time.TotalFrames = -5;
            Assert.Equal("- 00:00:00.05", time.ToString());
        }

        [Fact]
        public void SignedTextIsAppliedFromZeroAndClonesKeepTheSign()
        {
            var time = new TimeCodeObject(-30, P25) { Signed = true };

            Assert.Equal("- 00:00:01.05", time.Clone().ToString());
            time.Text = "- 00:00:01.05";
            Assert.Equal(-30, time.TotalFrames);
            time.Text = "+ 00:00:02.00";
            // An explicit + gives 2 × 25 = 50 frames.
            Assert.Equal(50, time.TotalFrames);
        }

        [Fact]
        public void TimeCodeCanvasStepsTheSelectedUnitAndTakesDigits()
        {
            using (var canvas = new KeyCanvas())
            {
                canvas.TimeCode.TimeCode = new TC(P25, "00:00:10.00");
                canvas.SelectedUnit = TimeCodeUnitType.Seconds;

                canvas.Press(Keys.Up);
                Assert.Equal("00:00:11.00", canvas.TimeCode.ToString());

                // Left moves the selection from seconds to minutes, where the digits 4 and 2 are
                // typed in that order.
                canvas.Press(Keys.Left);
                canvas.Press(Keys.D4);
                canvas.Press(Keys.D2);
                Assert.Equal(TimeCodeUnitType.Minutes, canvas.SelectedUnit);
                Assert.Equal("00:42:11.00", canvas.TimeCode.ToString());
            }
        }

        [Fact]
        public void TimeCodeEditorRaisesChangesAndStepsWithItsSpinner()
        {
            using (var editor = new TimeCodeEditor())
            {
                int changes = 0;
                editor.TimeCodeChanged += (sender, e) => changes++;

                editor.TimeCode = new TC(P25, "00:00:01.00");
                NumericUpDown spinner = editor.Controls.OfType<NumericUpDown>().Single();
                spinner.UpButton();
                spinner.UpButton();
                spinner.DownButton();

                Assert.True(editor.Height > 0);
                // Setting TimeCode raises one change and each of the three spinner clicks raises
                // one more; up, up, down from 01.00 leaves one frame.
                Assert.Equal(4, changes);
                Assert.Equal("00:00:01.01", editor.TimeCode.ToString());
            }
        }
    }
}
