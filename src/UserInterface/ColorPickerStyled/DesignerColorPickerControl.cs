/*
 * The body of the colour popup: the list of named colours, and a button that opens the standard
 * colour dialog. Setting SelectedColor selects the matching entry; clicking an entry, or Enter on
 * the selected one, picks it and raises SelectedColorChanged. ColorDialogLaunched is raised before
 * the colour dialog opens, and a colour chosen there is reported the same way.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Renlerix.Enterprise.Infrastructure.Extensions;

    public class DesignerColorPickerControl : UserControl
    {
        /// <summary>
        /// The named colours, in KnownColor order, without the system colours.
        /// </summary>
        private static readonly Color[] colors = Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>()
            .Select(Color.FromKnownColor).Where(color => !color.IsSystemColor).ToArray();

        private readonly ColorListView colorListView;
        private readonly Button moreColorsButton;
        private Color selectedColor;

        public event Action<Color> SelectedColorChanged;
        public event Action ColorDialogLaunched;

        public DesignerColorPickerControl()
        {
            colorListView = new ColorListView { Dock = DockStyle.Fill, MultiSelect = false, HideSelection = false };
            colorListView.Columns[0].Width = 260;
            foreach (Color color in colors)
            {
                colorListView.Items.Add(new ListViewItem(color.Name) { Tag = color });
            }
            colorListView.MouseClick += colorListView_MouseClick;
            colorListView.KeyDown += colorListView_KeyDown;
            colorListView.KeyUp += (sender, e) => OnKeyUp(e);

            moreColorsButton = new Button { Dock = DockStyle.Bottom, Text = Properties.Resources.MoreColorsText };
            moreColorsButton.Click += moreColorsButton_Click;

            Controls.Add(colorListView);
            Controls.Add(moreColorsButton);
            Size = new Size(284, 300);
        }

        public Color SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                if (colorListView.SelectColor(value) && colorListView.SelectedIndices.Count > 0)
                {
                    colorListView.EnsureVisible(colorListView.SelectedIndices[0]);
                }
            }
        }

        /// <summary>
        /// Compares two colours by their ARGB values alone, or also by name.
        /// </summary>
        public static bool Equals(Color color1, Color color2, bool ignoreName)
        {
            return ignoreName ? color1.ToArgb() == color2.ToArgb() : color1 == color2;
        }

        /// <summary>
        /// Gets the named colour with the given values.
        /// </summary>
        public static bool TryGetColor(int r, int g, int b, int a, ref Color color)
        {
            int argb = Color.FromArgb(a, r, g, b).ToArgb();
            int index = Array.FindIndex(colors, item => item.ToArgb() == argb);
            if (index < 0)
            {
                return false;
            }
            color = colors[index];
            return true;
        }

        /// <summary>
        /// Gets the named colour with the given name, in any case.
        /// </summary>
        public static bool TryGetColor(string name, ref Color color)
        {
            int index = Array.FindIndex(colors, item => item.Name.EqualsIgnoreCase(name.Trim()));
            if (index < 0)
            {
                return false;
            }
            color = colors[index];
            return true;
        }

        /// <summary>
        /// Gets the colour after the given one in the list, wrapping round; a colour that isn't in
        /// the list gives the first.
        /// </summary>
        public static Color GetNextColor(Color color)
        {
            int index = Array.FindIndex(colors, item => Equals(item, color, false));
            if (index < 0)
            {
                index = Array.FindIndex(colors, item => Equals(item, color, true));
            }
            return colors[(index + 1) % colors.Length];
        }

        private void PickColor(Color color)
        {
            selectedColor = color;
            if (SelectedColorChanged != null)
            {
                SelectedColorChanged(color);
            }
        }

        private void colorListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewItem item = colorListView.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                PickColor((Color)item.Tag);
            }
        }

        private void colorListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && colorListView.SelectedItems.Count > 0)
            {
                PickColor((Color)colorListView.SelectedItems[0].Tag);
            }
        }

        private void moreColorsButton_Click(object sender, EventArgs e)
        {
            if (ColorDialogLaunched != null)
            {
                ColorDialogLaunched();
            }

            using (var dialog = new ColorDialog { Color = selectedColor, FullOpen = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    PickColor(dialog.Color);
                }
            }
        }
    }
}
