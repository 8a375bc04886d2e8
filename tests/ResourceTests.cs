/*
 * Exercises the resource layer: attributes on enums, properties and types supply display text,
 * tooltips, images and exception titles, with fallbacks when a key or resource set cannot be read.
 * The later tests check two things. ColumnListObject must keep ListView column widths through an
 * XML round trip. SynchronizedList must take concurrent writes and give queries and enumerations a
 * fixed view of its items.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Exceptions;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.Resources;
using Renlerix.Enterprise.Infrastructure.UserInterface.Attributes;
using Renlerix.Enterprise.Infrastructure.Xml;
using Xunit;
using WarningException = Renlerix.Enterprise.Infrastructure.Exceptions.WarningException;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    /// <summary>
    /// ToAll has no ResourceName, so its expected text "Yes To All" rests on UseEnumClassName, and
    /// the text starts with the enum's own name.
    /// </summary>
    [ResourceType(typeof(Properties.Resources)), ResourceEnumOptions(UseEnumClassName = true)]
    public enum Yes
    {
        ToAll,
        /// <summary>
        /// Not is the only member with both a resource name and an image, so it backs the "No" text
        /// and the non-null image checks.
        /// </summary>
        [ResourceName("NoText"), ResourceImageName("help")] Not,
        Missing,
    }

    [ResourceType(typeof(Properties.Resources))]
    public enum Failure
    {
        [ResourceTitle("ColorErrorText"), ResourceMessage("InvalidColorText")] BadColour,
    }

    public class MissingResources
    {
        /// <summary>
        /// This base name is expected to match no resource set in the assembly, so reads through it
        /// fail and Lost.Message falls back to its Description.
        /// </summary>
        public static System.Resources.ResourceManager ResourceManager { get; } = new System.Resources.ResourceManager("No.Such.Resources", typeof(MissingResources).Assembly);
    }

    [ResourceType(typeof(MissingResources))]
    public enum Lost
    {
        [Description("Nothing could be read"), ResourceTitle("ColorErrorText"), ResourceMessage("InvalidColorText")] Message,
    }

    [ResourceType(typeof(Properties.Resources)), ResourceName("ValueText"), ResourceImageName("help")]
    public class Form1
    {
        public int Type { get; set; }
        [ResourceName("EditText"), ToolTipResourceName("AbortText")] public int Mode { get; set; }
        [ResourceDisplayName("CancelText", "fallback", typeof(Form1))] public int Cancel { get; set; }
        /// <summary>
        /// NoSuchText has no entry, so the attribute's second argument, "fallback", becomes the
        /// display name.
        /// </summary>
        [ResourceDisplayName("NoSuchText", "fallback", typeof(Form1))] public int Other { get; set; }
    }

    public class ResourceTests
    {
        [Fact]
        public void EnumValuesConvertToTheirResourceTextAndBack()
        {
            TypeConverter converter = typeof(Yes).GetTypeConverter();

            Assert.Equal("Yes To All", Yes.ToAll.GetName());
            Assert.Equal("No", converter.ConvertToString(Yes.Not));
            Assert.Equal("Missing", converter.ConvertToString(Yes.Missing));
            Assert.Equal(Yes.Not, converter.ConvertFromString("No"));
            // The member's identifier is accepted as well as its resource text, so both "No" and
            // "Not" parse to Yes.Not.
            Assert.Equal(Yes.Not, converter.ConvertFromString("Not"));
            // Unmatched text comes back as ToAll, the member whose value is zero.
            Assert.Equal(Yes.ToAll, converter.ConvertFromString("nothing like it"));
        }

        [Fact]
        public void NamesToolTipsAndImagesComeFromTheResources()
        {
            var type = typeof(Form1);

            Assert.Equal("Type", type.GetProperty("Type").GetResourceName());
            Assert.Equal("Edit", type.GetProperty("Mode").GetResourceName());
            Assert.Equal("Abort", type.GetProperty("Mode").GetResourceToolTip());
            Assert.Equal("", type.GetProperty("Type").GetResourceToolTip());
            Assert.Equal("Value", type.GetResourceName());
            Assert.Equal("ResourceTests", typeof(ResourceTests).GetResourceName());
            Assert.NotNull(new Form1().GetImage());
            // Asking for size 32 returns null, unlike the default-size request just above for the
            // same help image.
            Assert.Null(new Form1().GetImage(32));
            Assert.NotNull(Yes.Not.GetImage());
            Assert.Null(Yes.ToAll.GetImage());
            Assert.Equal("Cancel", type.GetProperty("Cancel").GetCustomAttributes(false).OfType<DisplayNameAttribute>().Single().DisplayName);
            Assert.Equal("fallback", type.GetProperty("Other").GetCustomAttributes(false).OfType<DisplayNameAttribute>().Single().DisplayName);
        }

        [Fact]
        public void MessageExceptionTakesItsTitleAndMessageFromTheResources()
        {
            var exception = new MessageException(Failure.BadColour);
            var warning = new WarningException(Failure.BadColour);

            Assert.Equal("Invalid Color", exception.Title);
            // StartsWith is used because only the opening of the resource message is pinned down.
            Assert.StartsWith("The entered color is not valid", exception.Message);
            Assert.Equal(MessageBoxIcon.Information, exception.Icon);
            Assert.Equal(MessageBoxIcon.Warning, warning.Icon);
            Assert.Equal("Nothing could be read", new MessageException(Lost.Message).Message);
        }

        [Fact]
        public void ColumnWidthsAreRestoredAndRoundTripThroughXml()
        {
            using (var listView = new ListView { View = View.Details })
            {
                listView.Columns.Add("First", 50);
                listView.Columns.Add("Date Modified", 70);
                var columns = new ColumnListObject();
                columns.UpdateFromListView(listView);
                listView.Columns[1].Width = 90;
                columns.ColumnWidthChanged(listView, new ColumnWidthChangedEventArgs(1));

                var stream = new System.IO.MemoryStream();
                stream.WriteObject(columns, "Columns", typeof(ColumnListObject), true);
                stream.Position = 0;
                ColumnListObject back = stream.ReadObject<ColumnListObject>();
                // Both widths are shrunk so the assertions below prove UpdateListView restored 50
                // and 90 from the read-back copy; 90 reached the snapshot only through
                // ColumnWidthChanged on column 1.
                listView.Columns[0].Width = 10;
                listView.Columns[1].Width = 10;
                back.UpdateListView(listView);

                Assert.Equal(new[] { "First", "Date Modified" }, back.Select(c => c.Name));
                Assert.Equal(50, listView.Columns[0].Width);
                Assert.Equal(90, listView.Columns[1].Width);
            }
        }

        [Fact]
        public void SynchronizedListTakesConcurrentWrites()
        {
            var list = new SynchronizedList<int>();

            Parallel.For(0, 1000, i => list.Add(i));

            Assert.Equal(1000, list.Count);
            // 5 is already present, so TryAdd refuses the duplicate; 1000 is new.
            Assert.False(list.TryAdd(5));
            Assert.True(list.TryAdd(1000));
            // 0 through 999 sum to 999 × 1000 / 2 = 499500, plus the 1000 added by TryAdd.
            Assert.Equal(499500 + 1000, list.Sum());
            Assert.True(list.Remove(3));
            Assert.False(list.Contains(3));
        }

        [Fact]
        public void SynchronizedQueriesAreTakenWhenMade()
        {
            var list = new SynchronizedList<int>(new[] { 1, 2 });
            // Each query is built before the Add below and is expected to yield only 1 and 2, so
            // the items are fixed when the query is made, not when it is walked.
            var queries = new[] { list.Select(v => v), list.Select((v, i) => v), list.Where(v => true), list.Where((v, i) => true) };

            list.Add(3);

            Assert.All(queries, query => Assert.Equal(new[] { 1, 2 }, query));

            var big = new SynchronizedList<int>(Enumerable.Range(0, 1000));
            bool done = false;
            int writes = 0;
            var writer = Task.Run(() => { while (!done) { big.Add(4); big.RemoveAt(big.Count - 1); writes++; } });
            try
            {
                // Waiting for a first write makes the walks overlap real changes; the test passes
                // only if no enumeration throws while the writer adds and removes.
                System.Threading.SpinWait.SpinUntil(() => writes > 0);
                for (int walk = 0; walk < 200; walk++)
                    foreach (int value in big) { }
            }
            finally
            {
                // This is set in finally so the writer stops and is awaited even if a walk throws.
                done = true;
                writer.Wait();
            }
        }
    }
}
