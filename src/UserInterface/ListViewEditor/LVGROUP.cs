/*
 * The Win32 LVGROUP structure (commctrl.h) with the group state and mask values that
 * ListViewEditorGroupCollection sends with LVM_SETGROUPINFO.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LVGROUP
    {
        public uint cbSize;
        public uint mask;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszHeader;
        public int cchHeader;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pszFooter;
        public int cchFooter;
        public int iGroupId;
        public uint stateMask;
        public uint state;
        public uint uAlign;
        public IntPtr pszSubtitle;
        public uint cchSubtitle;
        public IntPtr pszTask;
        public uint cchTask;
        public IntPtr pszDescriptionTop;
        public uint cchDescriptionTop;
        public IntPtr pszDescriptionBottom;
        public uint cchDescriptionBottom;
        public int iTitleImage;
        public int iExtendedImage;
        public int iFirstItem;
        public uint cItems;
        public IntPtr pszSubsetTitle;
        public uint cchSubsetTitle;
    }

    /// <summary>
    /// The LVGS_ states of a list view group.
    /// </summary>
    public enum GroupState : uint
    {
        EXPANDED = 0x00000000,
        COLLAPSED = 0x00000001,
        COLLAPSIBLE = 0x00000008,
    }

    /// <summary>
    /// The LVGF_ flags that tell which LVGROUP fields carry values.
    /// </summary>
    [Flags]
    public enum ListViewGroupMask : uint
    {
        State = 0x00000004,
        Align = 0x00000008,
    }
}
