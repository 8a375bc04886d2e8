/*
 * Shows a list of objects as rows of an owner-drawn details list, with one column per public
 * property of the item type, and lets the user edit cell values in place. SetList works out the
 * item type, and SetType rebuilds the columns through AddProperty, which hosts a hidden editor
 * control for each column. UpdateItem then fills each row and stores a renderer in each subitem's
 * Tag. WndProc sends left-button messages to those renderers first. A change from a renderer or a
 * shown editor goes through UpdatePropertyOnSelectedItems, which writes the value to the target
 * objects, redraws them and raises ObjectChanged and UpdateComplete. A property marked with
 * EnabledPropertyAttribute becomes the row checkbox instead of a column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers;
using System.Reflection;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors;
using System.Drawing;
using Renlerix.Enterprise.Infrastructure.UserInterface.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
    public class ListViewEditor : ListView
    {
        #region Win32 Constants
        /// <summary>
        /// Win32 message codes checked in WndProc: left button down and up go to the renderers
        /// before the base list view handles them, and a horizontal scroll makes editors refresh
        /// afterwards.
        /// </summary>
        private const int LeftButtonDownMessage = 0x201;
        private const int LeftButtonUpMessage = 0x202;
        private const int HorizontalScrollMessage = 0x0114;
        #endregion

        #region Form Designer Variables

        /// <summary>
        /// Owns toolTip and imageList, so Dispose releases both together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private ImageList imageList;

        #endregion

        /// <summary>
        /// Property marked with EnabledPropertyAttribute; when set it drives the row checkboxes and
        /// gets no column; SetType resets it to null.
        /// </summary>
        protected ColumnProperty enabledProperty;
        /// <summary>
        /// Keyed by ColumnProperty.Index, which UpdateItem also uses as the subitem position of
        /// that column.
        /// </summary>
        protected Dictionary<int, ColumnProperty> properties;
        /// <summary>
        /// Every renderer created by UpdateItem; mouse up and focus leave scan all of them, and
        /// SetType unsubscribes and clears them.
        /// </summary>
        protected List<SubItemRenderer> subItemRenderers;
        /// <summary>
        /// Renderers the pointer has passed over that have not yet reported IsDefaultState; each
        /// keeps getting mouse moves until it does.
        /// </summary>
        protected List<SubItemRenderer> pendingUpdateRenderers;
        protected Dictionary<int, IPropertyValueFilter> propertyValueFilters;

        /// <summary>
        /// Item under the last left-button press, set even when no renderer was hit; cleared once
        /// any item becomes selected.
        /// </summary>
        protected ListViewItem futureSelectedItem;

        public event ObjectChangedDelegate ObjectChanged;
        public event Action UpdateComplete;

        #region Form Designer Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OwnerDraw makes OnDrawSubItem paint the cells, and the Details view is what shows the
        /// property columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ListViewEditor
            // 
            this.FullRowSelect = true;
            this.OwnerDraw = true;
            this.SmallImageList = this.imageList;
            this.View = System.Windows.Forms.View.Details;
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructor

        public ListViewEditor()
            : base()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;

            this.properties = new Dictionary<int, ColumnProperty>();
            this.subItemRenderers = new List<SubItemRenderer>();
            this.pendingUpdateRenderers = new List<SubItemRenderer>();
            // This dictionary contains property value filters for each property used as a column of the ListView. 
            this.propertyValueFilters = new Dictionary<int, IPropertyValueFilter>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// PropertyFilter is read in AddProperty, ObjectFilter in SetList and FilterContext when a
        /// combo editor gets a value filter, so they must be set before SetList to take effect.
        /// </summary>
        public IPropertyFilter PropertyFilter { get; set; }
        public IObjectFilter ObjectFilter { get; set; }
        public object FilterContext { get; set; }

        #endregion

        #region Focus

        /// <summary>
        /// True if either the list or any column editor control has focus, so ControlLeave can tell
        /// focus moving between editors apart from focus leaving the whole editor.
        /// </summary>
        public override bool Focused
        {
            get
            {
                if (base.Focused) return true;
                foreach (ColumnProperty property in properties.Values)
                {
                    if (property.Editor != null && property.Editor.Control.Focused)
                        return true;
                }

                return false;
            }
        }

        #endregion

        #region Drawing

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Only the cells are custom-drawn; headers use the system look.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            // Only UpdateItem sets subitem tags, and it always stores a renderer, which then
            // paints the cell.
            if (e.SubItem.Tag != null)
            {
                SubItemRenderer renderer = e.SubItem.Tag as SubItemRenderer;
                renderer.DrawSubItem(e.Graphics, e.Bounds, true);
            }
        }

        #endregion

        /// <summary>
        /// When several rows are selected, a check change is cancelled unless the pointer is over
        /// the checkbox area of the row under it. With one or no row selected, the change passes
        /// unchanged.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            base.OnItemCheck(e);

            if (this.SelectedItems.Count <= 1)
                return;

            CheckState newState = e.NewValue;
            // Reset to the old value first, so each early return below cancels the toggle.
            e.NewValue = e.CurrentValue;

            Point point = this.PointToClient(Cursor.Position);
            ListViewItem item = this.GetItemAt(point.X, point.Y);
            if (item == null)
                return;

            Rectangle bounds = item.Bounds;
            Size size = CheckBoxSubItemRenderer.CheckBoxSize;
            // CheckBox positions itself 4 pixels in from the left border

            Rectangle itemRect = new Rectangle(bounds.X + 5, bounds.Y, size.Width, bounds.Height);
            if (!itemRect.Contains(point))
                return;
            e.NewValue = newState;
        }

        /// <summary>
        /// Returns null when the point hits no row, no subitem or a subitem without a renderer.
        /// </summary>
        protected SubItemRenderer GetSubItemRendererAt(int x, int y)
        {
            ListViewItem item = this.GetItemAt(x, y);
            if (item == null)
                return null;
            ListViewItem.ListViewSubItem subItem = item.GetSubItemAt(x, y);
            if (subItem == null)
                return null;
            if (subItem.Tag == null)
                return null;
            return subItem.Tag as SubItemRenderer;
        }

        #region Mouse Processing

        /// <summary>
        /// Returns true only when the hit renderer handled the press, and WndProc then swallows the
        /// message. A press on the enabled property's renderer is always passed on to the base list
        /// view.
        /// </summary>
        protected bool ProcessMouseDown(int x, int y)
        {
            this.futureSelectedItem = this.GetItemAt(x, y);

            SubItemRenderer renderer = GetSubItemRendererAt(x, y);
            if (renderer == null)
                return false;

            // Carries the buttons held right now, with a click count of 0.
            MouseEventArgs args = new MouseEventArgs(Control.MouseButtons, 0, x, y, 0);
            bool blockEvent = renderer.OnMouseDown(args);
            if (blockEvent && renderer.Property == this.enabledProperty)
                blockEvent = false;

            return blockEvent;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            SubItemRenderer renderer = GetSubItemRendererAt(e.X, e.Y);
            // The Contains check keeps each renderer queued once.
            if (renderer != null && !this.pendingUpdateRenderers.Contains(renderer))
                this.pendingUpdateRenderers.Add(renderer);

            UpdatePendingRenderers(e);
        }

        /// <summary>
        /// Sends the release to every visible renderer in creation order, not just the one under
        /// the pointer; the first that returns true stops the loop and blocks the message.
        /// </summary>
        protected bool ProcessMouseUp(int x, int y)
        {
            MouseEventArgs args = new MouseEventArgs(Control.MouseButtons, 0, x, y, 0);
            foreach (SubItemRenderer renderer in subItemRenderers)
            {
                if (!renderer.Visible)
                    continue;
                if (renderer.OnMouseUp(args))
                    return true;
            }

            return false;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Coordinates of -1,-1 put the pointer outside every cell, so queued renderers can
            // return to their default state and leave the queue.
            MouseEventArgs args = new MouseEventArgs(Control.MouseButtons, 0, -1, -1, 0);
            this.UpdatePendingRenderers(args);
        }

        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            base.OnItemSelectionChanged(e);
            if (this.futureSelectedItem == e.Item && !e.IsSelected)
            {
                return;
            }
            if (e.IsSelected)
                this.futureSelectedItem = null;
        }

        #endregion

        protected override void WndProc(ref Message m)
        {
            bool blockEvent = false;
            if (m.Msg == LeftButtonDownMessage)
            {
                // lParam packs the client coordinates, with x in the low 16 bits and y in the high
                // bits; 0x00320064 gives x 100 and y 50.
                blockEvent = ProcessMouseDown(m.LParam.ToInt32() & 0xFFFF, m.LParam.ToInt32() >> 16);
            }
            else if (m.Msg == LeftButtonUpMessage)
            {
                blockEvent = ProcessMouseUp(m.LParam.ToInt32() & 0xFFFF, m.LParam.ToInt32() >> 16);
            }

            if (blockEvent)
                return;

            base.WndProc(ref m);
           
            // Runs after the base has scrolled, so editors whose ShouldUpdate is true refresh
            // against the new column positions.
            if (m.Msg == HorizontalScrollMessage)
            {
                foreach (ColumnProperty col in this.properties.Values)
                {
                    if (col.Editor != null && col.Editor.ShouldUpdate())
                        col.Editor.UpdateEditor();
                }
            }
        }

        #region Item/Editor Routines

        /// <summary>
        /// Handlers are removed from the old renderers and editor controls before the lists are
        /// cleared, so they stop calling into this list.
        /// </summary>
        protected void SetType(Type type)
        {
            foreach (SubItemRenderer renderer in subItemRenderers)
            {
                renderer.Changed -= SubItemRendererChanged;
                if (renderer.Editor != null)
                    renderer.Editor.Control.Leave -= ControlLeave;
            }

            this.Controls.Clear();
            this.Columns.Clear();
            this.properties.Clear();
            this.subItemRenderers.Clear();
            this.pendingUpdateRenderers.Clear();
            this.propertyValueFilters.Clear();
            this.enabledProperty = null;
            this.CheckBoxes = false;

            PropertyInfo[] props = type.GetProperties();

            PropertyOrderAttribute orderAttr = type.GetAttribute<PropertyOrderAttribute>();

            // When the order attribute is present, only the properties it names are kept, in its
            // order; unknown names are skipped and unlisted properties are dropped.
            if (orderAttr != null)
            {
                List<PropertyInfo> propList = new List<PropertyInfo>();
                foreach (String propertyName in orderAttr.Properties)
                {
                    PropertyInfo prop = props.FirstOrDefault(item => item.Name == propertyName);
                    if (prop != null)
                        propList.Add(prop);
                }

                props = propList.ToArray();
            }

            foreach (PropertyInfo property in props)
            {               
                // A list-typed property becomes ArrayCountAttribute columns, one for each element
                // index; a count of 3 gives columns for indices {0}, {1} and {2}, and a count of 0
                // gives none.
                if (typeof(IList).IsAssignableFrom(property.PropertyType))
                {                    
                    int arrayCount = property.GetAttribute<ArrayCountAttribute, int>();
                    for (int x = 0; x < arrayCount; ++x)
                    {
                        ColumnProperty columnProperty = new ColumnProperty(property, new int[] { x });
                        AddProperty(columnProperty);
                    }
                }
                else
                {
                    ColumnProperty columnProperty = new ColumnProperty(property, null);
                    AddProperty(columnProperty);
                }
            }
        }

        /// <summary>
        /// Checks run in this order: browsable, then PropertyFilter, then the enabled marker. If
        /// several properties are marked enabled, the last one wins. The dictionary entry is
        /// overwritten on a duplicate Index.
        /// </summary>
        protected void AddProperty(ColumnProperty property)
        {
            if (!property.IsBrowsable())
            {
                return;
            }

            if (PropertyFilter != null)
            {
                // ... find whether a property should be filtered
                if (!PropertyFilter.AllowProperty(property))
                    return;
            }
            // Skip adding attribute if it is marked with [Enabled] attribute
            if (property.GetAttribute<EnabledPropertyAttribute,bool>())
            {
                   enabledProperty = property;
                    this.CheckBoxes = true;
                    return;
            }
            this.Columns.Add(property.Column);  
              properties[property.Index] = property;
            // ... load a editor that should be used to edit the item
            if (property.Editor == null)
                return;
            SubItemEditor editor = property.Editor;
            // Editor controls are hosted by the list and stay hidden until shown.
            this.Controls.Add(editor.Control);
            editor.Control.Visible = false;
            editor.Control.Leave += ControlLeave;
            editor.VisibleChanged += SubItemEditorVisibleChanged;
            if (property.ToolTip != "")
                editor.SetToolTip(this.toolTip);
           
            // ... load a property value filter that should be used to filter property values of the current property.
            Type propertyValueFilterType = property.GetAttribute<PropertyValueFilterAttribute, Type>();
            // IsAssignableFrom returns false for a null type, so columns without the attribute get
            // no filter; a duplicate Index makes Add throw.
            if (typeof(IPropertyValueFilter).IsAssignableFrom(propertyValueFilterType))
            {
                IPropertyValueFilter filter = (Activator.CreateInstance(propertyValueFilterType) as IPropertyValueFilter);
                propertyValueFilters.Add(property.Index, filter);
                // ... if a property is of ComboBoxSubItemEditor type then set up a property value filter to it.
                if (editor is ComboBoxSubItemEditor)
                {
                    ComboBoxSubItemEditor comboBoxEditor = editor as ComboBoxSubItemEditor;
                    comboBoxEditor.Filter = filter;
                    // FilterContext is copied at this moment, so a later change reaches only
                    // columns added afterwards.
                    property.FilterContext = FilterContext;
                    if (property.Property.HasAttribute<DropDownAttribute>())
                    {
                        (comboBoxEditor.Control as ComboBox).DropDownStyle = ComboBoxStyle.DropDown;
                    }
                }
            }
        }

        /// <summary>
        /// item.Tag must hold the data object, and the enabled property must return a bool for the
        /// cast. Values become text through their TypeDescriptor converter, and null becomes an
        /// empty string.
        /// </summary>
        protected void UpdateItem(ListViewItem item)
        {
            object data = item.Tag;

            // set checkbox state
            if (this.CheckBoxes)
                item.Checked = (bool)enabledProperty.GetValue(data);

            // set state for each property
            foreach (ColumnProperty col in this.properties.Values)
            {
                string value = "";
                object propValue = col.GetValue(data);
                if (propValue != null)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(propValue);
                    value = converter.ConvertToString(propValue);
                }

                // The first subitem exists from item creation and gets a renderer only once,
                // because the Tag check skips it on later refreshes; with an enabled property it
                // gets a checkbox renderer without an editor.
                if (col.Index == 0 && item.SubItems[0].Tag == null)
                {
                    ListViewItem.ListViewSubItem subItem = item.SubItems[0];

                    SubItemRenderer renderer = null;
                    if (this.enabledProperty != null)
                        renderer = new CheckBoxSubItemRenderer(item, col, true);
                    else
                    {
                        Type defaultRendererType = typeof(TextSubItemRenderer);
                        Type rendererType = col.GetAttribute<SubItemRendererAttribute, Type>(defaultRendererType);
                        // The renderer type must have a constructor taking the item and the column
                        // property.
                        renderer = Activator.CreateInstance(rendererType, new object[] { item, col }) as SubItemRenderer;
                        renderer.Editor = col.Editor;
                    }
                    renderer.EnabledProperty = this.enabledProperty;
                    renderer.Changed += SubItemRendererChanged;
                    this.subItemRenderers.Add(renderer);
                    subItem.Tag = renderer;
                }

                // A new subitem is appended at the end, so it lands at col.Index only when columns
                // are visited in index order without gaps.
                if (col.Index >= item.SubItems.Count)
                {
                    // for all the rest of sub items use predefined or default renderer
                    ListViewItem.ListViewSubItem subItem = item.SubItems.Add(value);
                    Type defaultRendererType = typeof(TextSubItemRenderer);
                    Type rendererType = col.GetAttribute<SubItemRendererAttribute, Type>(defaultRendererType);
                    if (rendererType != null)
                    {
                        SubItemEditor editor = col.Editor;
                        SubItemRenderer renderer = Activator.CreateInstance(rendererType, new object[] { item, col }) as SubItemRenderer;
                        renderer.EnabledProperty = this.enabledProperty;
                        renderer.Editor = editor;
                        renderer.Changed += SubItemRendererChanged;
                        this.subItemRenderers.Add(renderer);
                        subItem.Tag = renderer;
                    }
                }
                else
                {
                    item.SubItems[col.Index].Text = value;
                }
            }
        }

        protected void UpdatePendingRenderers(MouseEventArgs e)
        {
            // The loop runs backwards so that removing an entry does not skip the next one.
            for (int x = this.pendingUpdateRenderers.Count - 1; x >= 0; --x)
            {
                SubItemRenderer renderer = this.pendingUpdateRenderers[x];
                renderer.OnMouseMove(e);
                if (renderer.IsDefaultState)
                    this.pendingUpdateRenderers.Remove(renderer);
            }
        }

        /// <summary>
        /// If defaultItem is given and not selected, only that row changes; otherwise every
        /// selected row changes. With rows 1 and 2 selected, a renderer change in row 5 updates
        /// only row 5, while one in row 1 updates rows 1 and 2.
        /// </summary>
        protected void UpdatePropertyOnSelectedItems(ColumnProperty property, object value, ListViewItem defaultItem)
        {
            List<ListViewItem> actualSelectedItems = new List<ListViewItem>();
            if (defaultItem == null && this.SelectedItems.Count > 0)
                defaultItem = this.SelectedItems[0];

            if (defaultItem != null && !defaultItem.Selected)
                actualSelectedItems.Add(defaultItem);
            else
                actualSelectedItems.AddRange(this.SelectedItems.Cast<ListViewItem>());

            // Nothing to write, so UpdateComplete is not raised.
            if (actualSelectedItems.Count == 0)
                return;

            foreach (ListViewItem item in actualSelectedItems)
            {
                // do not update items which are not enabled
                if (ListViewExtensions.IsEnabled(item))
                {
                    property.SetValue(item.Tag, value);
                    RefreshItem(item);

                    if (ObjectChanged != null)
                        ObjectChanged(item.Tag, property.Name);
                }
            }

            if (UpdateComplete != null)
                UpdateComplete();
        }

        /// <summary>
        /// Redraws only the renderers whose TextValue differs from their DisplayedValue.
        /// </summary>
        public void RefreshItem(ListViewItem item)
        {
            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
                SubItemRenderer renderer = subItem.Tag as SubItemRenderer;
                if (renderer != null && renderer.TextValue != renderer.DisplayedValue)
                {
                    renderer.DrawSubItem();
                }
            }
        }
     
        #endregion

        #region Subitem Event Handlers

        private void ControlLeave(object sender, EventArgs e)
        {
            // Focus is still inside the list or one of its editors.
            if (Focused)
                return;

            foreach (SubItemRenderer renderer in this.subItemRenderers)
            {
                if (!renderer.Visible)
                    continue;

                renderer.DrawSubItem();
            }
        }

        /// <summary>
        /// ValueChanged is handled only while the editor is shown, so value changes on a hidden
        /// editor write nothing.
        /// </summary>
        protected void SubItemEditorVisibleChanged(SubItemEditor editor)
        {
            if (editor.Control.Visible)
                editor.ValueChanged += SubItemEditorValueChanged;
            else
                editor.ValueChanged -= SubItemEditorValueChanged;
        }

        protected void SubItemEditorValueChanged(SubItemEditor editor)
        {
            UpdatePropertyOnSelectedItems(editor.Property, editor.Value, null);
        }

        protected void SubItemRendererChanged(SubItemRenderer renderer)
        {
            UpdatePropertyOnSelectedItems(renderer.Property, renderer.Value, renderer.Item);
        }

        #endregion

        /// <summary>
        /// Writes the checkbox state back to the enabled property of the row's object.
        /// </summary>
        protected void ListViewEditor_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item == null || e.Item.Tag == null)
                return;

            object data = e.Item.Tag;

            enabledProperty.SetValue(data, e.Item.Checked);

            if (ObjectChanged != null)
                ObjectChanged(data, enabledProperty.Name);
        }

        /// <summary>
        /// Tries in order: ListTypeAttribute, array element type, first generic argument
        /// (Dictionary&lt;K,V&gt; gives K), then the runtime type of the first element. A null
        /// list, or an empty list with none of these, gives null.
        /// </summary>
        protected Type GetListType(IEnumerable list)
        {
            if (list == null) return null;
            Type type = list.GetType();
            ListTypeAttribute listType = type.GetAttribute<ListTypeAttribute>();
            if (listType != null)
            {
                return listType.Type;
            }

            if (type.IsArray)
                return type.GetElementType();

            Type[] genericTypes = type.GetGenericArguments();
            if (genericTypes.Length > 0)
                return genericTypes.First();

            IEnumerator enumerator = list.GetEnumerator();

            return enumerator.MoveNext() ?
                enumerator.Current.GetType() : null;            
        }

        /// <summary>
        /// If no item type can be found, the list is left as it was.
        /// </summary>
        public void SetList(IEnumerable list)
        {
            Type type = GetListType(list);
            SetList(list, type);           
        }

        public void SetList(IEnumerable list, Type itemType)
        {
            if (itemType == null)
                return;
            // Rows are cleared before SetType, so if every property is filtered out the list stays
            // empty.
            this.Items.Clear();
            this.SetType(itemType);
            if (this.properties.Count == 0)
                return;
            // Detached while rows are filled, because UpdateItem sets Checked and would otherwise
            // write each value back and raise ObjectChanged.
            this.ItemChecked -= ListViewEditor_ItemChecked;
            foreach (Object item in list)
            {
                // do not add empty items in the list
                if (item == null)
                    continue;
                if (ObjectFilter != null)
                {
                    // ... if item hasn't been allowed to be add then skip it.
                    if (!ObjectFilter.AllowObject(item))
                        continue;
                }
                // The row text comes from the first entry in the properties dictionary, and
                // UpdateItem then fills the rest.
                ColumnProperty firstProperty = this.properties.First().Value;
                object value = firstProperty.GetValue(item);
                string val = "";
                if (value != null)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(value);
                    val = converter.ConvertToString(value);
                }
                ListViewItem listItem = this.Items.Add(val);
                listItem.Tag = item;

                this.UpdateItem(listItem);
            }

            this.ItemChecked += ListViewEditor_ItemChecked;
        }

        public void RefreshItems()
        {
            foreach (ListViewItem item in Items)
                RefreshItem(item);
        }

        /// <summary>
        /// Clears the selection and selects only the first row whose Tag equals the value; if no
        /// row matches, nothing stays selected.
        /// </summary>
        public void Select(object value)
        {
            SelectedItems.Clear();
            foreach (ListViewItem item in Items)
            {
                if (item.Tag.Equals(value))
                {
                    item.Selected = true;
                    break;
                }
            }
            return;
        }
    }
}
