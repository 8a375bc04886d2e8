namespace Renlerix.Enterprise.Infrastructure.Objects
{
    /// <summary>
    /// The remembered width of a ListView column, found by its header text.
    /// </summary>
    public class ColumnObject
    {
        public string Name { get; set; }

        public int Width { get; set; }
    }
}
