/*
 * Wraps a ListView's group collection and pushes a collapsible or expanded state to the native
 * control with LVM_SETGROUPINFO. Each group added through Add gets a ListViewGroupInfo in its Tag,
 * whose Id is the group id used in those messages; UpdateGroup can copy a native iGroupId into it.
 * The EnableCollapsibleGroups setter and every VisibleChanged of the list view resend the current
 * state to all groups, and Add sends it for the new group. Add, Remove and RemoveAt raise
 * GroupAdded or GroupRemoved only when the collection actually changes. Disposing removes all
 * groups from the native control once.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class ListViewEditorGroupCollection : IEnumerable<ListViewGroup>, IDisposable
    {
        private const uint LVGS_COLLAPSIBLE = 0x00000008;
        private const uint LVGS_COLLAPSED = 0x00000001;
        private const uint LVGS_EXPANDED = 0x00000000;

        private const uint LVM_FIRST = 0x1000;
        private const uint LVM_INSERTGROUP = LVM_FIRST + 145;
        private const uint LVM_SETGROUPINFO = LVM_FIRST + 147;
        private const uint LVM_REMOVEALLGROUPS = LVM_FIRST + 160;
        private const uint LVM_GETGROUPINFOBYINDEX = LVM_FIRST + 153;
        private const uint LVM_GETGROUPINFO = LVM_FIRST + 149;

        public event Action GroupAdded;
        public event Action GroupRemoved;

        /// <summary>
        /// Starts false and is read through GroupState; assign it only through the
        /// EnableCollapsibleGroups setter, because assigning the field alone does not update the
        /// control.
        /// </summary>
        private bool enableCollapsibleGroups;
        private readonly ListView listView;
        /// <summary>
        /// Guards Dispose so that LVM_REMOVEALLGROUPS is sent at most once.
        /// </summary>
        private bool m_disposed;

        public ListViewEditorGroupCollection(ListView listView)
        {
            this.listView = listView;
            // Reapplies the current state to every group each time the list view is shown or
            // hidden, using the Id stored in each group's Tag.
            this.listView.VisibleChanged += (sender, args) => {
                this.SetGroupInfo(this.GroupState);
            };
            this.enableCollapsibleGroups = false;
        }

        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        private static extern uint GetLastError();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, ref LVGROUP lParam);

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does any work. Reading listView.Handle creates the native window
        /// if it does not exist yet.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!this.m_disposed)
                {
                    ListViewEditorGroupCollection.SendMessage(this.listView.Handle, ListViewEditorGroupCollection.LVM_REMOVEALLGROUPS, IntPtr.Zero, IntPtr.Zero);
                }
                this.m_disposed = true;
            }
        }

        #endregion IDisposable Members

        #region Public Methods

        /// <summary>
        /// Maps the flag to the state that is sent to the control: COLLAPSIBLE when it is enabled,
        /// otherwise EXPANDED.
        /// </summary>
        private GroupState GroupState
        {
            get
            {
                return this.EnableCollapsibleGroups ? GroupState.COLLAPSIBLE : GroupState.EXPANDED;
            }
        }

        /// <summary>
        /// Enable or disable collapsible on the list view groups.
        /// </summary>
        public bool EnableCollapsibleGroups
        {
            get
            {
                return this.enableCollapsibleGroups;
            }
            set
            {
                // Every assignment resends the state to all groups, even when the value is
                // unchanged.
                this.enableCollapsibleGroups = value;
                this.SetGroupInfo(this.GroupState);
            }
        }

        public ListViewGroup this[int index]
        {
            get
            {
                return this.listView.Groups[index];
            }
        }

        public ListViewGroup this[string name]
        {
            get
            {
                return this.listView.Groups[name];
            }
        }

        public void Clear()
        {
            this.listView.Groups.Clear();
        }

        System.Collections.IEnumerator GetEnumerator1()
        {
            return this.listView.Groups.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator1();
        }

        public IEnumerator<ListViewGroup> GetEnumerator()
        {
            return this.listView.Groups.Cast<ListViewGroup>().GetEnumerator();
        }

        public int IndexOf(ListViewGroup group)
        {
            return this.listView.Groups.IndexOf(group);
        }

        /// <summary>
        /// Looks the group up by its Name key, as the string indexer does. It returns false and a
        /// null group when no group has that key.
        /// </summary>
        public bool TryGetGroup(string name, out ListViewGroup group)
        {
            group = this[name];
            return group != null;
        }

        /// <summary>
        /// Matches by header text, because pszHeader is used as the Name key; it only finds groups
        /// whose Name equals their header. The found group's Tag must be the ListViewGroupInfo that
        /// Add set, and its Id becomes the native group id used by later state messages.
        /// </summary>
        public void UpdateGroup(int index, LVGROUP lvGroup)
        {
            ListViewGroup group;
            if (this.TryGetGroup(lvGroup.pszHeader, out group))
            {
                (group.Tag as ListViewGroupInfo).Id = lvGroup.iGroupId;
            }
        }

        /// <summary>
        /// Returns -1 and changes nothing if the same instance is already present; otherwise it
        /// returns the index from Groups.Add. Any existing Tag is replaced by a fresh
        /// ListViewGroupInfo whose Id stays 0 until UpdateGroup sets it.
        /// </summary>
        public int Add(ListViewGroup group)
        {
            if (this.Contains(group))
            {
                return -1;
            }
            group.Tag = new ListViewGroupInfo(GroupState.EXPANDED);
            var success = this.listView.Groups.Add(group);

            this.SendGroupInfo(0, this.EnableCollapsibleGroups ? GroupState.COLLAPSIBLE : GroupState.EXPANDED);

            if (success > -1)
            {
                // Sends the state again using the Id from the Tag just created, then raises
                // GroupAdded.
                this.SendGroupInfo((group.Tag as ListViewGroupInfo).Id, this.EnableCollapsibleGroups ? GroupState.COLLAPSIBLE : GroupState.EXPANDED);

                if (this.GroupAdded != null)
                {
                    this.GroupAdded();
                }
            }
            return success;
        }

        /// <summary>
        /// Does nothing and raises no event when this instance is not in the collection.
        /// </summary>
        public void Remove(ListViewGroup group)
        {
            if (this.Contains(group))
            {
                this.listView.Groups.Remove(group);
                if (this.GroupRemoved != null)
                {
                    this.GroupRemoved();
                }
            }
        }

        /// <summary>
        /// Out-of-range indexes, negative ones included, are ignored silently instead of throwing,
        /// and no event is raised.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index >= 0 && index < this.Count)
            {
                this.listView.Groups.RemoveAt(index);
                if (this.GroupRemoved != null)
                {
                    this.GroupRemoved();
                }
            }
        }

        /// <summary>
        /// Each group goes through Add, so duplicates are skipped and GroupAdded fires once for
        /// each group actually added.
        /// </summary>
        public void AddRange(IEnumerable<ListViewGroup> collection)
        {
            foreach (ListViewGroup group in collection)
            {
                this.Add(group);
            }
        }

        /// <summary>
        /// Matches on Name, while the overload that takes a group matches on the instance.
        /// </summary>
        public bool Contains(string name)
        {
            return this.listView.Groups.Cast<ListViewGroup>().Any(group => group.Name == name);
        }

        public bool Contains(ListViewGroup group)
        {
            return this.listView.Groups.Contains(group);
        }

        public int Count
        {
            get
            {
                return this.listView.Groups.Count;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Sets the specified list view group state.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="state">The state.</param>
        private void SendGroupInfo(int index, GroupState state)
        {
            LVGROUP lvGroup = new LVGROUP();
            // cbSize must hold the marshalled struct size so that the control knows which LVGROUP
            // layout it is receiving.
            lvGroup.cbSize = (uint)Marshal.SizeOf(lvGroup);

            lvGroup.state = (uint)state;
            lvGroup.stateMask = LVGS_COLLAPSIBLE | LVGS_COLLAPSED;
            // The mask tells the control that only the state and alignment fields carry values; it
            // ignores the other fields.
            lvGroup.mask = (uint)(ListViewGroupMask.State | ListViewGroupMask.Align);
            lvGroup.iGroupId = index;
            lvGroup.uAlign = 1;

            // LVM_SETGROUPINFO takes the group id in wParam, and the same value is also placed in
            // iGroupId.
            IntPtr groupIndexPtr = new IntPtr(index);
            ListViewEditorGroupCollection.SendMessage(this.listView.Handle, ListViewEditorGroupCollection.LVM_SETGROUPINFO, groupIndexPtr, ref lvGroup);


        }
        /// <summary>
        /// Sets the specified state to all the groups.
        /// </summary>
        /// <param name="state">The state.</param>
        private void SetGroupInfo(GroupState state)
        {
            // Uses each group's Tag Id, so every group must have been added through Add.
            for (int index = 0; index < this.Count; index++)
            {
                var group = this[index];
                this.SendGroupInfo((group.Tag as ListViewGroupInfo).Id, state);
            }
        }

        #endregion Private Methods

        #region ListViewGroupInfo class

        /// <summary>
        /// Per-group data kept in ListViewGroup.Tag. Add sets State to EXPANDED, and Id holds the
        /// native group id.
        /// </summary>
        public class ListViewGroupInfo
        {
            public ListViewGroupInfo(GroupState state)
            {
                this.State = state;
            }
            public GroupState State { get; set; }
            public int Id { get; set; }
        }

        #endregion ListViewGroupInfo class
    }
}
