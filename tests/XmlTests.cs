/*
 * Round-trip tests for a stream-based XML serializer and for a file comparer. Record holds one
 * property of each kind the serializer is expected to handle. Write serializes into a memory
 * stream and decodes the bytes as UTF-8, and Read does the reverse; each test then checks the
 * text, the read-back object, or both. Record implements IXmlInvalidPropertyReader, so rejected
 * children end up in Unknown, which two tests inspect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Renlerix.Enterprise.Infrastructure.Xml;
using Xunit;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    public enum Mood { Calm, Busy }

    public class Animal
    {
        public string Name { get; set; }
    }

    public class Dog : Animal
    {
        public int Legs { get; set; }
    }

    /// <summary>
    /// Point3 has no parameterless constructor and only private setters, yet the first test expects
    /// Corner to read back as 1, 2, 3.
    /// </summary>
    public class Point3
    {
        public Point3(int x, int y, int z) { X = x; Y = y; Z = z; }
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Z { get; private set; }
    }

    public class Record : IXmlInvalidPropertyReader
    {
        [XmlAttribute] public int Id { get; set; }
        public string Title { get; set; }
        public double Ratio { get; set; }
        public bool Flag { get; set; }
        public List<string> Tags { get; set; } = new List<string>();
        public int[] Numbers { get; set; }
        public string[] Words { get; set; }
        public Color Colour { get; set; }
        public Size Area { get; set; }
        public Font Font { get; set; }
        public Guid Key { get; set; }
        public TimeSpan Span { get; set; }
        public Mood Mood { get; set; }
        public byte[] Data { get; set; }
        /// <summary>
        /// The first test expects Script as a CDATA section placed before the Title element.
        /// </summary>
        [XmlCharacterData, XmlFirst] public string Script { get; set; }
        public Animal Pet { get; set; }
        /// <summary>
        /// The first test leaves Retries at 7, the ignored default, and expects no Retries text;
        /// the read-back 7 therefore comes from this initializer.
        /// </summary>
        [XmlIgnoreDefault(7)] public int Retries { get; set; } = 7;
        public Point3 Corner { get; set; }

        /// <summary>
        /// XmlIgnore keeps this list out of the output; it gathers, in call order, the child names
        /// passed to ReadInvalidProperty.
        /// </summary>
        [XmlIgnore] public List<string> Unknown { get; } = new List<string>();

        /// <summary>
        /// Only the child's name is kept; type and node are not used.
        /// </summary>
        public void ReadInvalidProperty(XmlType type, XmlTypeNode node, XmlTypeNode child)
        {
            Unknown.Add(child.Name);
        }
    }

    public class XmlTests
    {
        /// <summary>
        /// Encoding.UTF8.GetString keeps a byte-order mark as a leading character, so the first
        /// test's check that xml[0] is '&lt;' also means the stream must start directly with
        /// markup.
        /// </summary>
        private static string Write(object value)
        {
            using (var stream = new MemoryStream())
            {
                stream.WriteObject(value, "Record", typeof(Record), true);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// GetBytes emits no byte-order mark, so the reader gets the markup straight away.
        /// </summary>
        private static T Read<T>(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                return stream.ReadObject<T>();
            }
        }

        [Fact]
        public void AnObjectGraphWritesAndReadsBack()
        {
            // The values probe escaping ("A & B"), exact double round-trip (0.1 + 0.2 is
            // 0.30000000000000004), the top byte value 255, markup inside CDATA, and a Dog stored
            // in an Animal-typed property.
            var record = new Record
            {
                Id = 42, Title = "A & B", Ratio = 0.1 + 0.2, Flag = true, Tags = { "x", "y" },
                Numbers = new[] { 7, 8, 9 }, Words = new[] { "p", "q" }, Colour = Color.FromArgb(10, 20, 30, 40),
                Area = new Size(3, 4), Font = new Font("DejaVu Sans", 9.5f, FontStyle.Bold), Key = Guid.NewGuid(),
                Span = TimeSpan.FromSeconds(90), Mood = Mood.Busy, Data = new byte[] { 1, 2, 255 },
                Script = "<b>x</b>", Pet = new Dog { Name = "Rex", Legs = 4 }, Corner = new Point3(1, 2, 3),
            };

            string xml = Write(record);
            Record back = Read<Record>(xml);

            Assert.Equal('<', xml[0]);
            Assert.Contains("Id=\"42\"", xml);
            Assert.Contains("<![CDATA[<b>x</b>]]>", xml);
            Assert.True(xml.IndexOf("<Script>") < xml.IndexOf("<Title>"));
            // The Dog held in Pet is expected to carry a TypeName attribute, so the subclass can
            // be restored on reading.
            Assert.Contains("TypeName=", xml);
            Assert.DoesNotContain("Retries", xml);
            Assert.Equal(42, back.Id);
            Assert.Equal("A & B", back.Title);
            Assert.Equal(0.1 + 0.2, back.Ratio);
            Assert.True(back.Flag);
            Assert.Equal(new[] { "x", "y" }, back.Tags);
            Assert.Equal(new[] { 7, 8, 9 }, back.Numbers);
            Assert.Equal(new[] { "p", "q" }, back.Words);
            Assert.Equal(record.Colour.ToArgb(), back.Colour.ToArgb());
            Assert.Equal(new Size(3, 4), back.Area);
            // Only size and boldness are compared; the font family is never checked.
            Assert.Equal(9.5f, back.Font.Size);
            Assert.True(back.Font.Bold);
            Assert.Equal(record.Key, back.Key);
            Assert.Equal(record.Span, back.Span);
            Assert.Equal(Mood.Busy, back.Mood);
            Assert.Equal(new byte[] { 1, 2, 255 }, back.Data);
            Assert.Equal("<b>x</b>", back.Script);
            var dog = Assert.IsType<Dog>(back.Pet);
            Assert.Equal("Rex", dog.Name);
            Assert.Equal(4, dog.Legs);
            Assert.Equal(7, back.Retries);
            Assert.Equal(new[] { 1, 2, 3 }, new[] { back.Corner.X, back.Corner.Y, back.Corner.Z });
        }

        [Fact]
        public void IndentedXmlReadsTheSameAndUnknownChildrenReachTheReader()
        {
            // The input mixes a comment, indentation, an unknown Extra child, an array written as
            // Length plus Item children, and a Retries value other than the default 7.
            string xml = "<Record Id=\"5\">\n  <!-- note -->\n  <Title>T</Title>\n  <Extra>1</Extra>\n  <Numbers>\n    <Length>2</Length>\n    <Item>4</Item>\n    <Item>6</Item>\n  </Numbers>\n  <Retries>3</Retries>\n</Record>";

            Record back = Read<Record>(xml);

            Assert.Equal(5, back.Id);
            Assert.Equal("T", back.Title);
            Assert.Equal(new[] { 4, 6 }, back.Numbers);
            Assert.Equal(3, back.Retries);
            // Only Extra reaches the reader; the comment and the whitespace do not.
            Assert.Equal(new[] { "Extra" }, back.Unknown);
        }

        [Fact]
        public void ATypeNameThatDoesNotFitThePropertyIsRefused()
        {
            // The TypeName names a type that is not an Animal, so Pet is expected to stay null, be
            // reported as invalid, and not stop Title from being read.
            string xml = "<Record><Pet TypeName=\"System.String\"><Name>x</Name></Pet><Title>T</Title></Record>";

            Record back = Read<Record>(xml);

            Assert.Null(back.Pet);
            Assert.Equal("T", back.Title);
            Assert.Contains("Pet", back.Unknown);
        }

        [Fact]
        public void XmlComparerComparesFiles()
        {
            // A fresh GUID folder keeps runs apart; nothing removes it afterwards.
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            string first = Path.Combine(directory, "a.xml");
            string second = Path.Combine(directory, "b.xml");
            File.WriteAllText(first, "<Root><Name>a</Name><Stamp>1</Stamp></Root>");
            File.WriteAllText(second, "<Root><Name>a</Name><Stamp>2</Stamp></Root>");

            Assert.True(XmlComparer.Equals(first, first));
            Assert.False(XmlComparer.Equals(first, second));
            // An empty third list plus Stamp in the fourth is expected to make files that differ
            // only in Stamp compare equal.
            Assert.True(XmlComparer.Equals(first, second, new string[0], new[] { "Stamp" }));
            // Naming only Name in the third list is also expected to make the files equal despite
            // their different Stamp values.
            Assert.True(XmlComparer.Equals(first, second, new[] { "Name" }));
            // A missing file is expected to give false; an exception would fail the test instead.
            Assert.False(XmlComparer.Equals(first, Path.Combine(directory, "missing.xml")));
        }

        [Fact]
        public void XmlComparerMatchesAttributesByNameAndEmptyElements()
        {
            // Each call writes its snippet to a new temporary file and returns the path; the files
            // are left in place.
            Func<string, string> file = xml =>
            {
                string path = Path.GetTempFileName();
                File.WriteAllText(path, xml);
                return path;
            };
            string flag = file("<Root><Flag on=\"1\"/><Name>a</Name></Root>");

            // The same value under different attribute names counts as different.
            Assert.False(XmlComparer.Equals(file("<E lang=\"en\"/>"), file("<E locale=\"en\"/>")));
            // Attribute order does not matter when the names and values match.
            Assert.True(XmlComparer.Equals(file("<Book id=\"1\" lang=\"en\"/>"), file("<Book lang=\"en\" id=\"1\"/>")));
            Assert.True(XmlComparer.Equals(flag, flag, new[] { "Flag" }));
        }
    }
}
