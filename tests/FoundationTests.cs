/*
 * Checks the infrastructure's smaller helpers: attribute readers on enums, types and properties,
 * the description and image converters, text drawing under left-to-right and right-to-left UI
 * cultures, thread creation, event raising, serialization, and colour and geometry helpers. The
 * enum and classes at the top carry the attributes and fields that the tests read back.
 * WithUICulture is shared by the drawing and thread tests, and it puts the thread's previous UI
 * culture back after its one call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using Renlerix.Enterprise.Infrastructure.Attributes;
using Renlerix.Enterprise.Infrastructure.Converters;
using Renlerix.Enterprise.Infrastructure.Drawing;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Threading;
using Xunit;
using ImageConverter = Renlerix.Enterprise.Infrastructure.Converters.ImageConverter;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    /// <summary>
    /// The Name attribute is on the type only, so a lookup made from a member value has to reach
    /// the type to find it.
    /// </summary>
    [Name("Shape type")]
    public enum Shape
    {
        /// <summary>
        /// Circle has both attributes, while Square has neither and exercises the defaults.
        /// </summary>
        [Description("Round one"), Maximum(5)] Circle,
        Square,
    }

    public class Box
    {
        [Maximum(9)] public int Size { get; set; }
        [DisplayName("Label text"), Browsable(false)] public string Label { get; set; }
    }

    [Serializable]
    public class Payload
    {
        public string Text;
        public int[] Numbers;
    }

    public class FoundationTests
    {
        /// <summary>
        /// The finally block restores the previous culture even when action throws, so a failed
        /// assertion cannot leave the culture changed.
        /// </summary>
        internal static T WithUICulture<T>(string name, Func<T> action)
        {
            CultureInfo previous = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
            try { return action(); }
            finally { Thread.CurrentThread.CurrentUICulture = previous; }
        }

        /// <summary>
        /// Draws "WWW" from x = 20 under the given UI culture. Returns the x that DrawText passes
        /// back, plus the leftmost and rightmost columns that hold a pixel with red below 128.
        /// </summary>
        private static (int x, int left, int right) DrawAt20(string culture)
        {
            return WithUICulture(culture, () =>
            {
                using (var bitmap = new Bitmap(200, 20))
                using (var graphics = Graphics.FromImage(bitmap))
                using (var font = new Font("DejaVu Sans", 10))
                {
                    graphics.Clear(Color.White);
                    int x = 20;
                    graphics.DrawText("WWW", font, new Rectangle(0, 0, 200, 20), ref x, Color.Black, Color.White);
                    // These start values survive only if nothing dark is drawn, and they lie
                    // outside the ranges the test checks.
                    int left = 200, right = -1;
                    for (int px = 0; px < 200; px++)
                        for (int py = 0; py < 20; py++)
                            if (bitmap.GetPixel(px, py).R < 128) { left = Math.Min(left, px); right = Math.Max(right, px); }
                    return (x, left, right);
                }
            });
        }

        [Fact]
        public void DrawTextAdvancesAndMirrorsForRightToLeft()
        {
            var leftToRight = DrawAt20("en-US");
            var rightToLeft = DrawAt20("ar-SA");

            Assert.True(leftToRight.x > 20);
            // The advance is the same either way. Under ar-SA the ink is expected near the right
            // edge, as if the start of 20 were counted from the rectangle's right side.
            Assert.Equal(leftToRight.x, rightToLeft.x);
            Assert.InRange(leftToRight.left, 20, 30);
            Assert.InRange(rightToLeft.right, 160, 180);
        }

        [Fact]
        public void AttributeValuesAreReadOffEnumsTypesAndProperties()
        {
            Assert.Equal(5, Shape.Circle.GetIntAttribute<MaximumAttribute>());
            Assert.Equal(0, Shape.Square.GetIntAttribute<MaximumAttribute>());
            Assert.Equal("Round one", Shape.Circle.GetDescription());
            Assert.Equal("Square", Shape.Square.GetDescription());
            // 7 is not a Shape member, so its description falls back to its numeric text.
            Assert.Equal("7", ((Shape)7).GetDescription());
            Assert.Equal(0, ((Shape)7).GetIntAttribute<MaximumAttribute>());
            Assert.Equal("Shape type", Shape.Square.GetAttribute<NameAttribute>().Value);
            Assert.Equal("Shape type", typeof(Shape).GetStringAttribute<NameAttribute>());
            // The second argument is the value returned when the type lacks the attribute.
            Assert.Equal("none", typeof(Box).GetStringAttribute<NameAttribute>("none"));

            var size = typeof(Box).GetProperty("Size");
            var label = typeof(Box).GetProperty("Label");
            Assert.Equal(9, size.GetAttribute<MaximumAttribute, int>());
            Assert.Equal(-1, label.GetAttribute<MaximumAttribute, int>(-1));
            Assert.Equal("Label text", label.GetDisplayName());
            Assert.Equal("Size", size.GetDisplayName());
            Assert.False(label.IsBrowsable());
            Assert.True(size.IsBrowsable());
        }

        [Fact]
        public void DescriptionConverterShowsAndParsesDescriptions()
        {
            var converter = new DescriptionConverter(typeof(Shape));

            Assert.Equal("Round one", converter.ConvertTo(null, null, Shape.Circle, typeof(string)));
            Assert.Equal(Shape.Circle, converter.ConvertFrom(null, null, "Round one"));
            Assert.Equal(Shape.Square, converter.ConvertFrom(null, null, "Square"));
            // Text that matches nothing yields Shape.Circle, which is both the zero value and the
            // first member.
            Assert.Equal(Shape.Circle, converter.ConvertFrom(null, null, "no such"));
        }

        [Fact]
        public void ImageConverterRoundTripsAndFailsQuietly()
        {
            using (var image = Color.Red.DrawImage(new Size(4, 3)))
            {
                byte[] bytes = ImageConverter.ConvertToBytes(image);
                using (var back = ImageConverter.ConvertToImage(bytes))
                {
                    Assert.Equal(new Size(4, 3), back.Size);
                    Assert.Equal(Color.Red.ToArgb(), ((Bitmap)back).GetPixel(1, 1).ToArgb());
                }
            }
            // Empty bytes and non-image bytes give null rather than an exception.
            Assert.Null(ImageConverter.ConvertToImage(new byte[0]));
            Assert.Null(ImageConverter.ConvertToImage(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void ThreadFactoryThreadsCarryTheUICulture()
        {
            string seen = WithUICulture("fr-FR", () =>
            {
                // Runs ThreadFactory's static constructor inside the fr-FR scope, before Create is
                // called.
                RuntimeHelpers.RunClassConstructor(typeof(ThreadFactory).TypeHandle);
                string name = null;
                Thread thread = ThreadFactory.Create(() => name = Thread.CurrentThread.CurrentUICulture.Name, "worker");
                Assert.True(thread.IsBackground);
                thread.Start();
                thread.Join();
                return name;
            });
            Assert.Equal("fr-FR", seen);
        }

        [Fact]
        public void DynamicRaiseGoesOnPastAFailingHandler()
        {
            int calls = 0;
            Action<int> handler = value => throw new InvalidOperationException();
            handler += value => calls += value;

            // The first handler throws, yet the second still adds 2. Raising on a null delegate
            // neither throws nor adds anything.
            handler.DynamicRaise(2);
            ((Action<int>)null).DynamicRaise(1);

            Assert.Equal(2, calls);
        }

        [Fact]
        public void SerializationClonesAndRoundTripsThroughAString()
        {
            var payload = new Payload { Text = "abc", Numbers = new[] { 1, 2 } };

            Payload clone = payload.CloneThroughSerialization();
            Payload back = payload.SerializeToString().DeserializeFromString<Payload>();

            Assert.NotSame(payload, clone);
            Assert.Equal("abc", clone.Text);
            Assert.Equal(new[] { 1, 2 }, back.Numbers);
            using (var stream = new System.IO.MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, payload);
                // The string is expected to hold one character per byte of the BinaryFormatter
                // output.
                Assert.Equal(stream.Length, payload.SerializeToString().Length);
            }
        }

        [Fact]
        public void ColourRectangleAndPointHelpers()
        {
            // 197121 is 1 + 2 × 256 + 3 × 65536: red is in the low byte, green next, blue above
            // it, and the alpha of 9 is dropped.
            Assert.Equal(197121, Color.FromArgb(9, 1, 2, 3).ToInteger());
            // The 4 by 2 size is centred: x = 10 + (10 − 4) / 2 = 13 and y = 20 + (10 − 2) / 2 =
            // 24.
            Assert.Equal(new Rectangle(13, 24, 4, 2), new Rectangle(10, 20, 10, 10).GetCenterOffset(new Size(4, 2)));
            Assert.Equal(new Point(15, 25), new Rectangle(10, 20, 10, 10).GetCenter());
            Assert.Equal(new Rectangle(5, 10, 15, 20), new Rectangle(10, 20, 30, 40).Scale(0.5));
            // Two points span a rectangle placed at the smaller x and y, 2 and 1, with the gaps 3
            // and 4 as its size.
            Assert.Equal(new Rectangle(2, 1, 3, 4), new Point(5, 1).Intersect(new Point(2, 5)));
        }
    }
}
