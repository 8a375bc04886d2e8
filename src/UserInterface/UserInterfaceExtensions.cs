/*
 * Paints the look of common Windows controls (text boxes, push, toolbar and split drop-down
 * buttons, check boxes, combo boxes, list view items) onto a Graphics, as extension methods, and
 * tests whether a mouse move has gone far enough to start a drag. The static constructor runs once
 * and fills the shared static fields: sizes, the drag threshold and, when visual styles are
 * supported, one VisualStyleRenderer per control part and state. Each drawing method turns its
 * flags into one state and paints with the matching cached renderer. When visual styles are not
 * supported, most of them fall back to SystemBrushes fills and ControlPaint borders and buttons.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    using Renlerix.Enterprise.Infrastructure.Drawing;
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    public static class UserInterfaceExtensions
    {
        /// <summary>
        /// Width of the arrow area at the right of a combo box, in pixels. It is set once from the
        /// vertical scroll bar width and read by DrawComboBox and DrawComboBoxList.
        /// </summary>
        private static int comboBoxDropDownWidth;
        /// <summary>
        /// Movement threshold for ShouldBeginDragDrop. It is set once from
        /// GraphicsExtensions.MultiplyDpi(4).
        /// </summary>
        private static int dragDistance;
        /// <summary>
        /// Cached renderers, one per control part and state. They are assigned only when
        /// VisualStyleRenderer.IsSupported is true at type initialization, and any of them is null
        /// if its GetRenderer call failed.
        /// </summary>
        private static VisualStyleRenderer textBackground;
        private static VisualStyleRenderer buttonNormal;
        private static VisualStyleRenderer buttonHot;
        private static VisualStyleRenderer buttonPressed;
        private static VisualStyleRenderer buttonDisabled;
        private static VisualStyleRenderer toolBarButtonNormal;
        private static VisualStyleRenderer toolBarButtonHot;
        private static VisualStyleRenderer toolBarButtonPressed;
        private static VisualStyleRenderer toolBarButtonChecked;
        private static VisualStyleRenderer toolBarButtonHotChecked;
        private static VisualStyleRenderer toolBarButtonDisabled;
        private static VisualStyleRenderer dropDownButtonNormal;
        private static VisualStyleRenderer dropDownButtonHot;
        private static VisualStyleRenderer dropDownButtonPressed;
        private static VisualStyleRenderer dropDownButtonChecked;
        private static VisualStyleRenderer dropDownButtonHotChecked;
        private static VisualStyleRenderer dropDownButtonDisabled;
        private static VisualStyleRenderer textNormal;
        private static VisualStyleRenderer textHot;
        private static VisualStyleRenderer textFocused;
        private static VisualStyleRenderer textDisabled;
        private static VisualStyleRenderer checkBoxNormal;
        private static VisualStyleRenderer checkBoxHot;
        private static VisualStyleRenderer checkBoxPressed;
        private static VisualStyleRenderer checkBoxDisabled;
        private static VisualStyleRenderer checkBoxCheckedNormal;
        private static VisualStyleRenderer checkBoxCheckedHot;
        private static VisualStyleRenderer checkBoxCheckedPressed;
        private static VisualStyleRenderer checkBoxCheckedDisabled;
        private static VisualStyleRenderer comboBoxNormal;
        private static VisualStyleRenderer comboBoxHot;
        private static VisualStyleRenderer comboBoxFocused;
        private static VisualStyleRenderer comboBoxDisabled;
        private static VisualStyleRenderer comboBoxListNormal;
        private static VisualStyleRenderer comboBoxListHot;
        private static VisualStyleRenderer comboBoxListPressed;
        private static VisualStyleRenderer comboBoxListDisabled;
        private static VisualStyleRenderer comboBoxDropDownNormal;
        private static VisualStyleRenderer comboBoxDropDownHot;
        private static VisualStyleRenderer comboBoxDropDownPressed;
        private static VisualStyleRenderer comboBoxDropDownDisabled;
        private static VisualStyleRenderer listViewItemHot;
        private static VisualStyleRenderer listViewItemSelected;
        private static VisualStyleRenderer listViewItemHotSelected;
        private static VisualStyleRenderer listViewItemSelectedNoFocus;

        /// <summary>
        /// Runs once, before the first use of any member, so every drawing method can rely on the
        /// sizes and renderers already being in place.
        /// </summary>
        static UserInterfaceExtensions()
        {
            // The combo box arrow area takes the width of a system vertical scroll bar.
            comboBoxDropDownWidth = SystemInformation.VerticalScrollBarWidth;
            dragDistance = GraphicsExtensions.MultiplyDpi(4);

            // A small scratch bitmap only provides a Graphics for measuring the check box glyph,
            // so CheckBoxSize is known without a control or paint event; both objects are disposed
            // right after.
            using (Bitmap bitmap = new Bitmap(0x40, 0x40))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    CheckBoxSize = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
                }
            }

            // Without visual styles no renderer is created, and the fields stay null; the drawing
            // methods that use them test IsSupported first and take their ControlPaint branch
            // instead.
            if (VisualStyleRenderer.IsSupported)
            {
                textBackground = GetRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
                buttonNormal = GetRenderer(VisualStyleElement.Button.PushButton.Normal);
                buttonHot = GetRenderer(VisualStyleElement.Button.PushButton.Hot);
                buttonPressed = GetRenderer(VisualStyleElement.Button.PushButton.Pressed);
                buttonDisabled = GetRenderer(VisualStyleElement.Button.PushButton.Disabled);
                toolBarButtonNormal = GetRenderer(VisualStyleElement.ToolBar.Button.Normal);
                toolBarButtonHot = GetRenderer(VisualStyleElement.ToolBar.Button.Hot);
                toolBarButtonPressed = GetRenderer(VisualStyleElement.ToolBar.Button.Pressed);
                toolBarButtonChecked = GetRenderer(VisualStyleElement.ToolBar.Button.Checked);
                toolBarButtonHotChecked = GetRenderer(VisualStyleElement.ToolBar.Button.HotChecked);
                toolBarButtonDisabled = GetRenderer(VisualStyleElement.ToolBar.Button.Disabled);
                dropDownButtonNormal = GetRenderer(VisualStyleElement.ToolBar.SplitButtonDropDown.Normal);
                dropDownButtonHot = GetRenderer(VisualStyleElement.ToolBar.SplitButtonDropDown.Hot);
                dropDownButtonPressed = GetRenderer(VisualStyleElement.ToolBar.SplitButtonDropDown.Pressed);
                dropDownButtonChecked = GetRenderer(VisualStyleElement.ToolBar.SplitButtonDropDown.Checked);
                dropDownButtonHotChecked = GetRenderer(VisualStyleElement.ToolBar.SplitButtonDropDown.HotChecked);
                dropDownButtonDisabled = GetRenderer(VisualStyleElement.ToolBar.SplitButtonDropDown.Disabled);
                checkBoxNormal = GetRenderer(VisualStyleElement.Button.CheckBox.UncheckedNormal);
                checkBoxHot = GetRenderer(VisualStyleElement.Button.CheckBox.UncheckedHot);
                checkBoxPressed = GetRenderer(VisualStyleElement.Button.CheckBox.UncheckedPressed);
                checkBoxDisabled = GetRenderer(VisualStyleElement.Button.CheckBox.UncheckedDisabled);
                checkBoxCheckedNormal = GetRenderer(VisualStyleElement.Button.CheckBox.CheckedNormal);
                checkBoxCheckedHot = GetRenderer(VisualStyleElement.Button.CheckBox.CheckedHot);
                checkBoxCheckedPressed = GetRenderer(VisualStyleElement.Button.CheckBox.CheckedPressed);
                checkBoxCheckedDisabled = GetRenderer(VisualStyleElement.Button.CheckBox.CheckedDisabled);

                // With a major OS version of 6 or higher, the text box, combo box and list view
                // renderers come from the "Explorer::" theme classes by class name, part and
                // state. Otherwise they come from the standard VisualStyleElement set.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    // Each call passes the theme class name, part number and state number straight
                    // to the VisualStyleRenderer constructor.
                    textNormal = GetRenderer("Explorer::Edit", 6, 1);
                    textHot = GetRenderer("Explorer::Edit", 6, 2);
                    textFocused = GetRenderer("Explorer::Edit", 6, 3);
                    textDisabled = GetRenderer("Explorer::Edit", 6, 4);
                    comboBoxNormal = GetRenderer("Explorer::ComboBox", 4, 1);
                    comboBoxHot = GetRenderer("Explorer::ComboBox", 4, 2);
                    comboBoxFocused = GetRenderer("Explorer::ComboBox", 4, 3);
                    comboBoxDisabled = GetRenderer("Explorer::ComboBox", 4, 4);
                    comboBoxListNormal = GetRenderer("Explorer::ComboBox", 5, 1);
                    comboBoxListHot = GetRenderer("Explorer::ComboBox", 5, 2);
                    comboBoxListPressed = GetRenderer("Explorer::ComboBox", 5, 3);
                    comboBoxListDisabled = GetRenderer("Explorer::ComboBox", 5, 4);
                    comboBoxDropDownNormal = GetRenderer("Explorer::ComboBox", 6, 1);
                    comboBoxDropDownHot = GetRenderer("Explorer::ComboBox", 6, 2);
                    comboBoxDropDownPressed = GetRenderer("Explorer::ComboBox", 6, 3);
                    comboBoxDropDownDisabled = GetRenderer("Explorer::ComboBox", 6, 4);
                    listViewItemHot = GetRenderer("Explorer::ListView", 1, 2);
                    listViewItemSelected = GetRenderer("Explorer::ListView", 1, 3);
                    listViewItemHotSelected = GetRenderer("Explorer::ListView", 1, 6);
                    listViewItemSelectedNoFocus = GetRenderer("Explorer::ListView", 1, 5);
                }
                else
                {
                    // Standard-element branch: the text renderers use the TextBox.TextEdit states.
                    textNormal = GetRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
                    textHot = GetRenderer(VisualStyleElement.TextBox.TextEdit.Hot);
                    textFocused = GetRenderer(VisualStyleElement.TextBox.TextEdit.Focused);
                    textDisabled = GetRenderer(VisualStyleElement.TextBox.TextEdit.Disabled);
                    // Here the combo box body reuses the TextBox.TextEdit states, so a combo box
                    // is painted with the same frame as a text box.
                    comboBoxNormal = GetRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
                    comboBoxHot = GetRenderer(VisualStyleElement.TextBox.TextEdit.Hot);
                    comboBoxFocused = GetRenderer(VisualStyleElement.TextBox.TextEdit.Focused);
                    comboBoxDisabled = GetRenderer(VisualStyleElement.TextBox.TextEdit.Disabled);
                    // The combo box list style is painted as a push button in this branch.
                    comboBoxListNormal = GetRenderer(VisualStyleElement.Button.PushButton.Normal);
                    comboBoxListHot = GetRenderer(VisualStyleElement.Button.PushButton.Hot);
                    comboBoxListPressed = GetRenderer(VisualStyleElement.Button.PushButton.Pressed);
                    comboBoxListDisabled = GetRenderer(VisualStyleElement.Button.PushButton.Disabled);
                    comboBoxDropDownNormal = GetRenderer(VisualStyleElement.ComboBox.DropDownButton.Normal);
                    comboBoxDropDownHot = GetRenderer(VisualStyleElement.ComboBox.DropDownButton.Hot);
                    comboBoxDropDownPressed = GetRenderer(VisualStyleElement.ComboBox.DropDownButton.Pressed);
                    comboBoxDropDownDisabled = GetRenderer(VisualStyleElement.ComboBox.DropDownButton.Disabled);
                    listViewItemHot = GetRenderer(VisualStyleElement.ListView.Item.Hot);
                    listViewItemSelected = GetRenderer(VisualStyleElement.ListView.Item.Selected);
                    // No hot-and-selected list item element is used in this branch, so
                    // hot-selected items are painted with the plain Hot element, the same one as
                    // listViewItemHot.
                    listViewItemHotSelected = GetRenderer(VisualStyleElement.ListView.Item.Hot);
                    listViewItemSelectedNoFocus = GetRenderer(VisualStyleElement.ListView.Item.SelectedNotFocus);
                }
            }
        }

        /// <summary>
        /// Builds a renderer for a standard element. If the VisualStyleRenderer constructor throws
        /// (for example, an element the current theme does not define), the exception is swallowed
        /// and null is returned instead.
        /// </summary>
        private static VisualStyleRenderer GetRenderer(VisualStyleElement element)
        {
            VisualStyleRenderer renderer;

            try
            {
                renderer = new VisualStyleRenderer(element);
            }
            catch (Exception)
            {
                // A failed element becomes a null field rather than an exception out of the static
                // constructor.
                renderer = null;
            }

            return renderer;
        }

        /// <summary>
        /// Same as the element overload, but it looks the element up by theme class name, part and
        /// state. Any exception from the constructor yields null.
        /// </summary>
        private static VisualStyleRenderer GetRenderer(string className, int part, int state)
        {
            VisualStyleRenderer renderer;

            try
            {
                renderer = new VisualStyleRenderer(className, part, state);
            }
            catch (Exception)
            {
                renderer = null;
            }

            return renderer;
        }

        /// <summary>
        /// Size of the unchecked normal check box glyph. It is measured once in the static
        /// constructor and used by DrawCheckBox to centre the glyph vertically and to advance the x
        /// offset.
        /// </summary>
        public static Size CheckBoxSize { get; private set; }

        /// <summary>
        /// Paints a plain edit-field background: the themed TextEdit normal element, or else a
        /// window-coloured fill with a sunken 3D border.
        /// </summary>
        public static void DrawTextBackground(this Graphics graphics, Rectangle bounds)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                textBackground.DrawBackground(graphics, bounds);
                return;
            }

            // The fill comes first so the border drawn next stays visible on top of it.
            graphics.FillRectangle(SystemBrushes.Window, bounds);
            ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);
        }

        /// <summary>
        /// Paints a push button in the given state. With visual styles, a state not in the switch
        /// (such as Default) draws nothing.
        /// </summary>
        public static void DrawButton(this Graphics graphics, Rectangle bounds, PushButtonState state)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                switch (state)
                {
                    case PushButtonState.Normal:
                        buttonNormal.DrawBackground(graphics, bounds);
                        return;

                    case PushButtonState.Hot:
                        buttonHot.DrawBackground(graphics, bounds);
                        return;

                    case PushButtonState.Pressed:
                        buttonPressed.DrawBackground(graphics, bounds);
                        return;

                    case PushButtonState.Disabled:
                        buttonDisabled.DrawBackground(graphics, bounds);
                        return;
                }

                // Visual styles are active, so the ControlPaint path below is skipped whatever the
                // state.
                return;
            }

            // Classic fallback: Hot has no separate look and is drawn like Normal.
            switch (state)
            {
                case PushButtonState.Normal:
                case PushButtonState.Hot:
                    ControlPaint.DrawButton(graphics, bounds, ButtonState.Normal);
                    break;

                case PushButtonState.Pressed:
                    ControlPaint.DrawButton(graphics, bounds, ButtonState.Pushed);
                    break;

                case PushButtonState.Disabled:
                    ControlPaint.DrawButton(graphics, bounds, ButtonState.Inactive);
                    break;
            }
        }

        /// <summary>
        /// Maps flags to one PushButtonState with a fixed precedence: disabled wins, then pressed,
        /// then hot, then normal. Example: enabled=true, mouseOver=true, mouseDown=true draws
        /// Pressed.
        /// </summary>
        public static void DrawButton(this Graphics graphics, Rectangle bounds, bool enabled, bool mouseOver, bool mouseDown)
        {
            if (!enabled)
            {
                graphics.DrawButton(bounds, PushButtonState.Disabled);
            }
            else if (mouseDown)
            {
                graphics.DrawButton(bounds, PushButtonState.Pressed);
            }
            else if (mouseOver)
            {
                graphics.DrawButton(bounds, PushButtonState.Hot);
            }
            else
            {
                graphics.DrawButton(bounds, PushButtonState.Normal);
            }
        }

        /// <summary>
        /// Paints a toolbar button background. Themed precedence: disabled, then pressed, then
        /// checked (hot-checked when the mouse is over), then hot, then normal. Without visual
        /// styles a disabled or idle unchecked button draws nothing, so the toolbar background
        /// shows through.
        /// </summary>
        public static void DrawToolBarButton(this Graphics graphics, Rectangle bounds, bool enabled, bool mouseOver, bool mouseDown, bool _checked = false)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                if (!enabled)
                {
                    toolBarButtonDisabled.DrawBackground(graphics, bounds);
                }
                else if (mouseDown)
                {
                    toolBarButtonPressed.DrawBackground(graphics, bounds);
                }
                else if (_checked)
                {
                    if (mouseOver)
                    {
                        toolBarButtonHotChecked.DrawBackground(graphics, bounds);
                    }
                    else
                    {
                        toolBarButtonChecked.DrawBackground(graphics, bounds);
                    }
                }
                else if (mouseOver)
                {
                    toolBarButtonHot.DrawBackground(graphics, bounds);
                }
                else
                {
                    toolBarButtonNormal.DrawBackground(graphics, bounds);
                }
            }
            else if (enabled)
            {
                if (mouseDown)
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenOuter);
                }
                else if (mouseOver)
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.RaisedInner);
                }
                else if (_checked)
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenInner);
                }
            }
        }

        /// <summary>
        /// Same state logic as DrawToolBarButton, but for the drop-down part of a split button,
        /// with the SplitButtonDropDown renderers in the themed branch.
        /// </summary>
        public static void DrawSplitDropDownButton(this Graphics graphics, Rectangle bounds, bool enabled, bool mouseOver, bool mouseDown, bool _checked = false)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                if (!enabled)
                {
                    dropDownButtonDisabled.DrawBackground(graphics, bounds);
                }
                else if (mouseDown)
                {
                    dropDownButtonPressed.DrawBackground(graphics, bounds);
                }
                else if (_checked)
                {
                    if (mouseOver)
                    {
                        dropDownButtonHotChecked.DrawBackground(graphics, bounds);
                    }
                    else
                    {
                        dropDownButtonChecked.DrawBackground(graphics, bounds);
                    }
                }
                else if (mouseOver)
                {
                    dropDownButtonHot.DrawBackground(graphics, bounds);
                }
                else
                {
                    dropDownButtonNormal.DrawBackground(graphics, bounds);
                }
            }
            else if (enabled)
            {
                if (mouseDown)
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenOuter);
                }
                else if (mouseOver)
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.RaisedInner);
                }
                else if (_checked)
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenInner);
                }
            }
        }

        /// <summary>
        /// Draws the glyph at the left edge of bounds (offset 0). The advanced offset is thrown
        /// away.
        /// </summary>
        public static void DrawCheckBox(this Graphics graphics, Rectangle bounds, bool enabled, bool mouseOver, bool mouseDown, bool _checked)
        {
            int offset = 0;
            graphics.DrawCheckBox(bounds, enabled, mouseOver, mouseDown, _checked, ref offset);
        }

        /// <summary>
        /// Offset overload: x is taken by value, so the caller's variable is not changed by the
        /// advance done in the ref overload.
        /// </summary>
        public static void DrawCheckBox(this Graphics graphics, Rectangle bounds, bool enabled, bool mouseOver, bool mouseDown, bool _checked, int x)
        {
            graphics.DrawCheckBox(bounds, enabled, mouseOver, mouseDown, _checked, ref x);
        }

        /// <summary>
        /// Draws a check box glyph x pixels right of bounds.Left, centred vertically in bounds,
        /// then adds the glyph width to x so the caller can place following content after it.
        /// Unlike the other methods it does not test IsSupported or use the cached renderers;
        /// CheckBoxRenderer picks the look itself.
        /// </summary>
        public static void DrawCheckBox(this Graphics graphics, Rectangle bounds, bool enabled, bool mouseOver, bool mouseDown, bool _checked, ref int x)
        {
            // The vertical position comes from GetCenterOffset of the bounds height and the glyph
            // height. Example: with bounds.Left 20 and x 3, the glyph's left edge is at 23.
            Point location = new Point(bounds.Left + x, bounds.Top + bounds.Height.GetCenterOffset(UserInterfaceExtensions.CheckBoxSize.Height));

            // Checked and unchecked each use the same precedence: disabled, then pressed, then
            // hot, then normal.
            if (_checked)
            {
                if (!enabled)
                {
                    CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.CheckedDisabled);
                }
                else if (mouseDown)
                {
                    CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.CheckedPressed);
                }
                else if (mouseOver)
                {
                    CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.CheckedHot);
                }
                else
                {
                    CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.CheckedNormal);
                }
            }
            else if (!enabled)
            {
                CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.UncheckedDisabled);
            }
            else if (mouseDown)
            {
                CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.UncheckedPressed);
            }
            else if (mouseOver)
            {
                CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.UncheckedHot);
            }
            else
            {
                CheckBoxRenderer.DrawCheckBox(graphics, location, CheckBoxState.UncheckedNormal);
            }

            // Advances the caller's offset past the glyph. Example: x 3 with a glyph 13 wide
            // becomes 16.
            x += UserInterfaceExtensions.CheckBoxSize.Width;
        }

        /// <summary>
        /// Paints a text box frame. Themed precedence: disabled, then focused, then hot, then
        /// normal. The classic fallback ignores all three flags and always draws the sunken
        /// window-coloured box.
        /// </summary>
        public static void DrawTextBox(this Graphics graphics, Rectangle bounds, bool enabled, bool hot, bool focused)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                if (!enabled)
                {
                    textDisabled.DrawBackground(graphics, bounds);
                }
                else if (focused)
                {
                    textFocused.DrawBackground(graphics, bounds);
                }
                else if (hot)
                {
                    textHot.DrawBackground(graphics, bounds);
                }
                else
                {
                    textNormal.DrawBackground(graphics, bounds);
                }
            }
            else
            {
                graphics.FillRectangle(SystemBrushes.Window, bounds);
                ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);
            }
        }

        /// <summary>
        /// Paints an editable combo box in two layers: the body over the whole of bounds, then the
        /// arrow button over a strip at the right edge. The body follows enabled/focused/hot and
        /// the arrow follows enabled/dropDownPressed/dropDownHot, each with its own precedence.
        /// </summary>
        public static void DrawComboBox(this Graphics graphics, Rectangle bounds, bool enabled, bool hot, bool focused, bool dropDownHot, bool dropDownPressed)
        {
            // The arrow strip is bounds narrowed to comboBoxDropDownWidth and moved right, so it
            // ends flush with the body's right edge. Example: X 10, Width 120 and a strip width of
            // 17 gives X 113, Width 17, ending at 130.
            Rectangle dropDownBounds = bounds.Clone();
            dropDownBounds.Width = comboBoxDropDownWidth;
            dropDownBounds.X += bounds.Width - comboBoxDropDownWidth;

            if (VisualStyleRenderer.IsSupported)
            {
                if (!enabled)
                {
                    comboBoxDisabled.DrawBackground(graphics, bounds);
                }
                else if (focused)
                {
                    comboBoxFocused.DrawBackground(graphics, bounds);
                }
                else if (hot)
                {
                    comboBoxHot.DrawBackground(graphics, bounds);
                }
                else
                {
                    comboBoxNormal.DrawBackground(graphics, bounds);
                }

                // The arrow is drawn after the body so it sits on top of the body's right end.
                if (!enabled)
                {
                    comboBoxDropDownDisabled.DrawBackground(graphics, dropDownBounds);
                }
                else if (dropDownPressed)
                {
                    comboBoxDropDownPressed.DrawBackground(graphics, dropDownBounds);
                }
                else if (dropDownHot)
                {
                    comboBoxDropDownHot.DrawBackground(graphics, dropDownBounds);
                }
                else
                {
                    comboBoxDropDownNormal.DrawBackground(graphics, dropDownBounds);
                }
            }
            else
            {
                graphics.FillRectangle(SystemBrushes.Window, bounds);
                ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);

                // Classic fallback: only dropDownPressed matters for the arrow; enabled, hot,
                // focused and dropDownHot are ignored.
                if (dropDownPressed)
                {
                    ControlPaint.DrawComboButton(graphics, dropDownBounds, ButtonState.Pushed);
                }
                else
                {
                    ControlPaint.DrawComboButton(graphics, dropDownBounds, ButtonState.Normal);
                }
            }
        }

        /// <summary>
        /// Paints a drop-down-list combo box: the body follows enabled, pressed and hot, and the
        /// arrow strip is placed as in DrawComboBox.
        /// </summary>
        public static void DrawComboBoxList(this Graphics graphics, Rectangle bounds, bool enabled, bool hot, bool pressed)
        {
            Rectangle dropDownBounds = bounds.Clone();
            dropDownBounds.Width = comboBoxDropDownWidth;
            dropDownBounds.X += bounds.Width - comboBoxDropDownWidth;

            if (VisualStyleRenderer.IsSupported)
            {
                if (!enabled)
                {
                    comboBoxListDisabled.DrawBackground(graphics, bounds);
                }
                else if (pressed)
                {
                    comboBoxListPressed.DrawBackground(graphics, bounds);
                }
                else if (hot)
                {
                    comboBoxListHot.DrawBackground(graphics, bounds);
                }
                else
                {
                    comboBoxListNormal.DrawBackground(graphics, bounds);
                }

                // With visual styles the arrow here has only two looks, disabled or normal; hot
                // and pressed change only the body.
                if (!enabled)
                {
                    comboBoxDropDownDisabled.DrawBackground(graphics, dropDownBounds);
                }
                else
                {
                    comboBoxDropDownNormal.DrawBackground(graphics, dropDownBounds);
                }
            }
            else
            {
                graphics.FillRectangle(SystemBrushes.Window, bounds);
                ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);

                // Classic fallback: pressed pushes the arrow button; enabled and hot are ignored.
                if (pressed)
                {
                    ControlPaint.DrawComboButton(graphics, dropDownBounds, ButtonState.Pushed);
                }
                else
                {
                    ControlPaint.DrawComboButton(graphics, dropDownBounds, ButtonState.Normal);
                }
            }
        }

        /// <summary>
        /// Paints only a combo box arrow button over the full bounds. Themed precedence: disabled,
        /// then pressed, then hot, then normal. The classic fallback uses pressed alone.
        /// </summary>
        public static void DrawComboBoxButton(this Graphics graphics, Rectangle bounds, bool enabled, bool hot, bool pressed)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                if (!enabled)
                {
                    comboBoxDropDownDisabled.DrawBackground(graphics, bounds);
                }
                else if (pressed)
                {
                    comboBoxDropDownPressed.DrawBackground(graphics, bounds);
                }
                else if (hot)
                {
                    comboBoxDropDownHot.DrawBackground(graphics, bounds);
                }
                else
                {
                    comboBoxDropDownNormal.DrawBackground(graphics, bounds);
                }
            }
            else
            {
                if (pressed)
                {
                    ControlPaint.DrawComboButton(graphics, bounds, ButtonState.Pushed);
                }
                else
                {
                    ControlPaint.DrawComboButton(graphics, bounds, ButtonState.Normal);
                }
            }
        }

        /// <summary>
        /// Paints a list view item background for one DrawState. A state not listed in either
        /// switch paints nothing.
        /// </summary>
        public static void DrawListViewItemBackground(this Graphics graphics, Rectangle bounds, DrawState state)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                switch (state)
                {
                    // A focused item gets no themed background; the method returns without
                    // drawing.
                    case DrawState.Focused:
                    {
                        return;
                    }

                    case DrawState.HotSelected:
                    {
                        listViewItemHotSelected.DrawBackground(graphics, bounds);
                        return;
                    }

                    case DrawState.SelectedNotFocused:
                    {
                        listViewItemSelectedNoFocus.DrawBackground(graphics, bounds);
                        return;
                    }

                    case DrawState.Selected:
                    {
                        listViewItemSelected.DrawBackground(graphics, bounds);
                        return;
                    }

                    case DrawState.Hot:
                    {
                        listViewItemHot.DrawBackground(graphics, bounds);
                        return;
                    }
                }
            }
            else
            {
                // Classic fallback: Selected and HotSelected share the highlight fill,
                // SelectedNotFocused uses the control colour, and Focused draws nothing.
                switch (state)
                {
                    case DrawState.Selected:
                    case DrawState.HotSelected:
                    {
                        graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                        break;
                    }

                    case DrawState.SelectedNotFocused:
                    {
                        graphics.FillRectangle(SystemBrushes.Control, bounds);
                        break;
                    }

                    case DrawState.Hot:
                    {
                        // Hot is drawn as the highlight colour at alpha 128 of 255, so about half
                        // of the item's existing background shows through. The brush is created
                        // per call and disposed here.
                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(128, SystemColors.Highlight)))
                        {
                            graphics.FillRectangle(brush, bounds);
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Flag overload of the list item background. A selected item takes priority: hot-selected
        /// if hot, else selected-no-focus if not focused, else selected. An unselected item is
        /// painted only when hot. Nothing is drawn when both selected and hot are false.
        /// </summary>
        public static void DrawListViewItemBackground(this Graphics graphics, Rectangle bounds, bool hot, bool selected, bool focused)
        {
            if (VisualStyleRenderer.IsSupported)
            {
                if (selected)
                {
                    if (hot)
                    {
                        listViewItemHotSelected.DrawBackground(graphics, bounds);
                    }
                    else if (!focused)
                    {
                        listViewItemSelectedNoFocus.DrawBackground(graphics, bounds);
                    }
                    else
                    {
                        listViewItemSelected.DrawBackground(graphics, bounds);
                    }
                }
                else if (hot)
                {
                    listViewItemHot.DrawBackground(graphics, bounds);
                }
            }
            else if (selected)
            {
                if (!focused)
                {
                    graphics.FillRectangle(SystemBrushes.Control, bounds);
                }
                else
                {
                    graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                }
            }
        }

        /// <summary>
        /// Returns true once the pointer has moved more than dragDistance from start along either
        /// axis; the axes are tested separately, not by diagonal distance. Example with a
        /// dragDistance of 4 from (10,10): (14,13) gives false because 4 is not greater than 4,
        /// while (15,10) gives true.
        /// </summary>
        public static bool ShouldBeginDragDrop(this Point start, Point location)
        {
            return (Math.Abs(location.X - start.X) > dragDistance) || (Math.Abs(location.Y - start.Y) > dragDistance);
        }
    }
}
