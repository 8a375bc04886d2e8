/*
 * Wraps a fixed position index in an object that starts with enabled set to false; the index can't
 * change after construction and is hidden from property grids.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Renlerix.Enterprise.Infrastructure.Objects
{
    [System.Serializable]
    public class ListItemObject : EnabledObject
    {
        protected int index;

        public ListItemObject(int index)
        {
            this.index = index;
            this.enabled = false;
        }

        [Browsable(false)]
        public int Index { get { return index; } }
    }
}
