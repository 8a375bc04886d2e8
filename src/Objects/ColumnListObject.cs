/*
 * Holds the names and widths of a Windows Forms ListView's columns and copies widths between this
 * list and the view's headers, matching by header text rather than by position. It also names its
 * entries for XML writing and rebuilds them from XML nodes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Renlerix.Enterprise.Infrastructure.Xml;

namespace Renlerix.Enterprise.Infrastructure.Objects
{
    public class ColumnListObject : List<ColumnObject>, IXmlPropertyNameConverter, IXmlPropertyReader
    {
        public void UpdateFromListView(ListView listView)
        {
            // Clearing first rebuilds the list from scratch, so it mirrors the view's current
            // headers in their collection order.
            Clear();
            ColumnObject column;

            foreach (ColumnHeader columnHeader in listView.Columns)
            {
                column = new ColumnObject { Name = columnHeader.Text, Width = columnHeader.Width };
                Add(column);
            }
        }

        public void UpdateListView(ListView listView)
        {
            var columnHeaders = listView.Columns.Cast<ColumnHeader>();
            ColumnHeader columnHeader;

            foreach (ColumnObject column in this)
            {
                // With duplicate header texts only the first header gets the width, and saved
                // columns with no matching header are skipped.
                columnHeader = columnHeaders.FirstOrDefault(item => item.Text == column.Name);
                if (columnHeader != null)
                    columnHeader.Width = column.Width;
            }
        }

        public void ColumnWidthChanged(ListView listView, ColumnWidthChangedEventArgs e)
        {
            // e.ColumnIndex indexes the view's Columns collection; the saved entry is then found
            // by that header's text, so a column that was never saved changes nothing.
            ColumnHeader columnHeader = listView.Columns[e.ColumnIndex];
            ColumnObject column = this.FirstOrDefault(item => item.Name == columnHeader.Text);
            if (column != null)
                column.Width = columnHeader.Width;
        }

        #region IXmlPropertyNameConverter Members
        public string GetXmlPropertyName(string name, object value)
        {
            if (value is ColumnObject)
            {
                var item = value as ColumnObject;
                // EncodeLocalName turns a name that is not a valid XML name into one, for example
                // "First Name" becomes "First_x0020_Name"; ReadProperties reverses this with
                // DecodeName.
                return XmlConvert.EncodeLocalName(item.Name);
            }
            else
            {
                return name;
            }
        }

        public void SetXmlPropertyName(XmlTypeNode child)
        {
            child.Name = "Item";
        }
        #endregion

        #region IXmlPropertyReader Members
        public void ReadProperties(XmlType type, XmlTypeNode node)
        {
            XmlTypeNode widthNode;
            int width;
            ColumnObject columnObject;

            // Entries are appended without clearing first; each child must hold a Width node with
            // integer text, otherwise First or int.Parse throws.
            foreach (var columnNode in node.ChildNodes)
            {
                widthNode = columnNode.ChildNodes.First(item => item.Name == "Width");
                width = int.Parse(widthNode.Text);

                columnObject = new ColumnObject()
                {
                    Name = XmlConvert.DecodeName(columnNode.Name),
                    Width = width
                };

                Add(columnObject);
            }
        }
        #endregion
    }
}
