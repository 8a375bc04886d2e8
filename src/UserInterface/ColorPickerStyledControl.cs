/*
 * Shows and edits one color in one of three looks: a combo-box-like field with a swatch, a name
 * and a drop-down button; a toolbar button with a color bar; or a flat button. OnPaint sends each
 * paint to the renderer for the current style, and every renderer reads the hover, pressed and
 * highlight flags that the mouse and keyboard handlers set. Typed keys collect in a text buffer,
 * which SetNewColor parses on Enter or when focus leaves. A click opens a shared ColorPickerForm
 * below or above the control. The form's choice comes back through SelectedColor, which repaints
 * and raises SelectedColorChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Renlerix.Enterprise.Infrastructure.Drawing;
using Renlerix.Enterprise.Infrastructure.Properties;
using Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public sealed class ColorPickerStyledControl : UserControl
    {
        /// <summary>
        /// Selects the renderer that OnPaint calls and which mouse handlers act. Combo style gets
        /// double-click cycling and the drop-down hit test, while the two button styles get hover
        /// and press tracking.
        /// </summary>
        public enum ColorControlStyles
        {
            ComboBoxStyle,
            ToolBarButtonStyle,
            FlatButtonStyle
        }

        /// <summary>
        /// Raised with the new color on every assignment to SelectedColor, even when the value is
        /// unchanged, as happens on Escape.
        /// </summary>
        public event Action<Color> SelectedColorChanged;

        ColorPickerStyledControl.ColorControlStyles style;
        /// <summary>
        /// One popup serves the whole life of the control. It is subscribed in the constructor and
        /// disposed in Dispose.
        /// </summary>
        readonly ColorPickerForm colorPicker = new ColorPickerForm();
        /// <summary>
        /// Starts as White, but the constructor sets it to Transparent through SelectedColor at
        /// once.
        /// </summary>
        Color color = Color.White;
        /// <summary>
        /// A left click sets this and leaving the control clears it. In combo style it decides
        /// whether the drop-down button is drawn and hit-tested, and in the button styles it
        /// decides whether mouse up opens the picker.
        /// </summary>
        bool colorPickerButtonVisible;
        /// <summary>
        /// Text the user has typed but not yet applied. While it is non-empty, the combo renderer
        /// shows it in place of the color's name.
        /// </summary>
        readonly StringBuilder colorName = new StringBuilder();
        /// <summary>
        /// When set, the combo text is painted in system highlight colors. Key presses, double
        /// clicks and leaving the control clear it.
        /// </summary>
        bool highlightSelectedText;
        /// <summary>
        /// Fill for the toolbar color bar while the selected color is Transparent. This field is
        /// separate from the BackColor property.
        /// </summary>
        Color backColor;
        /// <summary>
        /// ResizeControl recomputes this, and so does RenderComboBox on each paint. OnMouseUp
        /// hit-tests clicks against the last value stored here.
        /// </summary>
        Rectangle dropDownButtonRectangle;
        Rectangle colorSwatchRectangle;
        /// <summary>
        /// Starts false and toggles on each Caps Lock key release this control receives.
        /// </summary>
        bool capsLock;
        /// <summary>
        /// The hover and press flags are shared by all renderers. Where both are set, the pressed
        /// look takes priority over the hover look.
        /// </summary>
        bool buttonHighlighted;
        bool buttonDepressed;
        IContainer components;
        ToolTip toolTip;

        /// <summary>
        /// Initializes a new instance of the ColorPickerStyledControl class.
        /// </summary>
        public ColorPickerStyledControl()
        {
            // Runs first so that components and toolTip exist. The font it sets is then replaced
            // by ApplicationFonts.ControlFont.
            InitializeComponent();
            Font = ApplicationFonts.ControlFont;
            AllowDoubleClickColorSpinning = true;
            BackColor = Color.Transparent;
            // Goes through the property rather than the field, so it repaints and raises
            // SelectedColorChanged; there are no subscribers yet at this point.
            SelectedColor = Color.Transparent;
            BorderStyle = BorderStyle.None;
            UseVisualStylesIfPossible = true;
            ButtonBorderColor = Color.Transparent;
            // The toolbar renderer uses this field as the bar fill while the selected color is
            // Transparent.
            backColor = Color.White;

            // The picker pushes its choice back through SelectedColor. When it hides, the button
            // press state is reset.
            colorPicker.SelectedColorChanged += colorPicker_SelectedColorChanged;
            colorPicker.VisibleChanged += colorPicker_VisibleChanged;
        }

        /// <summary>
        /// Gets or sets the control style which determines the visual affect.
        /// </summary>
        [Description("Gets or sets the control style which determines the visual affect.")]
        public ColorPickerStyledControl.ColorControlStyles ControlStyle
        {
            get
            {
                return style;
            }
            set
            {
                var oldStyle = style;

                style = value;

                // Only a real change rebuilds the rectangles and repaints. Toolbar style forces a
                // transparent background, and the BackColor override keeps it transparent from
                // then on.
                if (oldStyle != style)
                {
                    if (style == ColorControlStyles.ToolBarButtonStyle)
                    {
                        BackColor = Color.Transparent;
                    }

                    ResizeControl();

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Border color of the button styles; transparent draws no border.
        /// </summary>
        public Color ButtonBorderColor { get; set; }

        /// <summary>
        /// In toolbar style any value assigned here is stored as Transparent, so that style can
        /// never get an opaque background. For example, setting Red while the style is
        /// ToolBarButtonStyle stores Transparent.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = style == ColorControlStyles.ToolBarButtonStyle ? Color.Transparent : value;
            }
        }

        /// <summary>
        /// Builds a new toolbar-button renderer on every read. The state is chosen in priority
        /// order: disabled, then pressed, then hot, then normal. The renderers read it only after
        /// IsVisualStyleRenderSupported is true.
        /// </summary>
        VisualStyleRenderer Renderer
        {
            get
            {
                if (!Enabled)
                {
                    return new VisualStyleRenderer(VisualStyleElement.ToolBar.Button.Disabled);
                }

                if (buttonDepressed)
                {
                    return new VisualStyleRenderer(VisualStyleElement.ToolBar.Button.Pressed);
                }
                if (buttonHighlighted)
                {
                    return new VisualStyleRenderer(VisualStyleElement.ToolBar.Button.Hot);
                }
                return new VisualStyleRenderer(VisualStyleElement.ToolBar.Button.Normal);
            }
        }

        [Browsable(false)]
        bool IsVisualStyleRenderSupported
        {
            get
            {
                // Both the user setting and operating-system support must hold. If either is
                // false, the renderers draw everything by hand.
                return UseVisualStylesIfPossible && VisualStyleRenderer.IsSupported;
            }
        }

        /// <summary>
        /// Sets or gets flag indicating that this control will use visual styles if possible.
        /// Visual styles look better if supported.
        /// </summary>
        [Description("Sets or gets flag indicating that this control will use visual styles if possible.")]
        public bool UseVisualStylesIfPossible { get; set; }

        /// <summary>
        /// Sets or gets the tool tip text for this control.
        /// </summary>
        [Description("Sets or gets the tool tip text for this control.")]
        public string ToolTipText { get { return toolTip.GetToolTip(this); } set { toolTip.SetToolTip(this, value); } }

        /// <summary>
        /// Sets or gets flag indicating double clicking the color will cycle through the different values.
        /// </summary>
        public bool AllowDoubleClickColorSpinning { get; set; }

        /// <summary>
        /// Sets or gets the selected color.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return color;
            }
            set
            {
                // Every assignment repaints and raises the event, even when the value is
                // unchanged. In flat style the background follows the color, so the button face
                // shows it.
                color = value;

                if (style == ColorControlStyles.FlatButtonStyle)
                    BackColor = value;

                Invalidate();
                OnSelectedColorChanged(color);
            }
        }

        /// <summary>
        /// These auto properties hide the inherited members of the same names and keep them out of
        /// the property grid. Code that uses this type gets these plain values, not the base
        /// control's.
        /// </summary>
        [Browsable(false)]
        public string Text { get; set; }

        [Browsable(false)]
        public BorderStyle BorderStyle { get; set; }

        [Browsable(false)]
        public Image BackgroundImage { get; set; }

        [Browsable(false)]
        public ImageLayout BackgroundImageLayout { get; set; }

        [Browsable(false)]
        public ContextMenu ContextMenu { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Copies this control's font to the popup once loading is done, so both use the same
            // font.
            colorPicker.Font = Font;
        }

        /// <summary>
        /// The null check covers the case where nothing has subscribed.
        /// </summary>
        void OnSelectedColorChanged(Color color)
        {
            if (SelectedColorChanged != null)
                SelectedColorChanged(color);
        }

        /// <summary>
        /// Rounds the corners on an image.
        /// </summary>
        /// <param name="StartImage">Image to be operated on.</param>
        /// <param name="CornerRadius">Radius of corners to be smoothed.</param>
        /// <param name="BackgroundColor">Color transparent areas (optional).</param>
        /// <returns>Desired image</returns>
        Image RoundCorners(Image StartImage, int CornerRadius, Color BackgroundColor)
        {
            // The radius is doubled because AddArc takes the bounding box of a full ellipse, which
            // is twice the radius wide. With CornerRadius 2, each corner arc lies in a 4 by 4 box.
            CornerRadius *= 2;
            // The new bitmap belongs to the caller; RenderComboBox disposes it after drawing.
            var RoundedImage = new Bitmap(StartImage.Width, StartImage.Height);
            using (Graphics g = Graphics.FromImage(RoundedImage))
            using (Brush brush = new TextureBrush(StartImage))
            using (var gp = new GraphicsPath())
            {
                // The bitmap is cleared first, so pixels outside the rounded path keep the
                // background color.
                g.Clear(BackgroundColor);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                gp.AddArc(0, 0, CornerRadius, CornerRadius, 180, 90);
                gp.AddArc(RoundedImage.Width - CornerRadius, 0, CornerRadius, CornerRadius, 270, 90);
                gp.AddArc(RoundedImage.Width - CornerRadius, RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gp.AddArc(0, RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                // The texture brush copies the source image only where the path is filled.
                // FillPath treats the open four-arc figure as closed.
                g.FillPath(brush, gp);
            }
            return RoundedImage;
        }

        /// <summary>
        /// Fills and then outlines a rounded rectangle inside Bounds. Unlike RoundCorners, this
        /// method passes CornerRadius straight through as the size of the arc box.
        /// </summary>
        void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Brush brush)
        {
            /* Adjust rectangle size. */
            int VertOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
            // Shrinks the bounds on each side by the pen width rounded up, so the outline stays
            // inside. With a 1-pixel pen, a 25 by 21 rectangle becomes 23 by 19 at offset 1,1.
            Bounds = Rectangle.Inflate(Bounds, -VertOffset, -VertOffset);
            // This changes the caps on the pen object the caller passed in.
            DrawPen.StartCap = DrawPen.EndCap = LineCap.Round;

            GraphicsPath gfxPath;

            gfxPath = new GraphicsPath();

            gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
            gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y
                , CornerRadius, CornerRadius, 270, 90);
            gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y
                + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
            gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius,
                CornerRadius, CornerRadius, 90, 90);
            // AddArc joins the arcs with straight segments inside one figure; closing the figure
            // adds the last, left edge.
            gfxPath.CloseAllFigures();

            // The fill comes before the outline so the border is drawn on top.
            gfx.FillPath(brush, gfxPath);
            gfx.DrawPath(DrawPen,gfxPath);
            gfxPath.Dispose();
        }

        /// <summary>
        /// Known colors keep their name. Other colors become comma-separated decimal components,
        /// with alpha added only when it is not 255. For example, ARGB 128,10,20,30 gives
        /// "10,20,30,128", and opaque 10,20,30 gives "10,20,30". This is the R,G,B then optional A
        /// order that SetNewColor parses.
        /// </summary>
        string GetColorName(Color color)
        {
            string name = color.Name;
            if (!color.IsKnownColor)
            {
                if (color.A == 255)
                {
                    name = string.Format("{0},{1},{2}", color.R, color.G, color.B);
                }
                else
                {
                    name = string.Format("{0},{1},{2},{3}", color.R, color.G, color.B, color.A);
                }
            }
            return name;
        }

        /// <summary>
        /// Draws the outer frame, the color swatch on the left, then the color name or the typed
        /// text. Once a click has set colorPickerButtonVisible, or in the designer, it also draws
        /// the drop-down button on the right.
        /// </summary>
        void RenderComboBox(PaintEventArgs e)
        {
            Color textColor = ForeColor;
            Color backgroundColor = BackColor;
            // Highlight mode swaps the text and background colors for the system selection colors.
            if (highlightSelectedText)
            {
                textColor = SystemColors.HighlightText;
                backgroundColor = SystemColors.Highlight;
            }

            using (var pen = new Pen(Color.DarkGray))
            using (var brush = new SolidBrush(BackColor))
                DrawRoundedRectangle(e.Graphics, ClientRectangle, 2, pen, brush);

            // In highlight state the swatch gets a gray frame and the color box is drawn 2 pixels
            // in from each edge. A 25 by 21 swatch therefore holds a 21 by 17 color box.
            if (buttonHighlighted)
            {
                using (var pen = new Pen(Color.DarkGray))
                    DrawRoundedRectangle(e.Graphics, colorSwatchRectangle, 2, pen, Brushes.Transparent);
                var smallColorSwatchRectangle = new Rectangle(colorSwatchRectangle.X + 2, colorSwatchRectangle.Y + 2,
                                                              colorSwatchRectangle.Width - 4,
                                                              colorSwatchRectangle.Height - 4);
                using (var pen = new Pen(Color.Black))
                using (var brush = new SolidBrush(color))
                    DrawRoundedRectangle(e.Graphics, smallColorSwatchRectangle, 2, pen, brush);
            }
            else
            {
                using (var pen = new Pen(Color.Black))
                using (var brush = new SolidBrush(color))
                    DrawRoundedRectangle(e.Graphics, colorSwatchRectangle, 2, pen, brush);
            }

            // Typed text takes priority over the color's own name while editing is in progress.
            string text = colorName.Length > 0 ? colorName.ToString() : GetColorName(color);

            var textClipRectangle = new Rectangle(ClientRectangle.Left + colorSwatchRectangle.Width, ClientRectangle.Top,
                                                  ClientRectangle.Width - (colorSwatchRectangle.Width + dropDownButtonRectangle.Width),
                                                  ClientRectangle.Height);
            var textSize = TextRenderer.MeasureText(e.Graphics, text, Font);
            // The text starts 3 pixels right of the swatch and is centred vertically. For example,
            // a height of 21 and a text height of 13 put it at y 4.
            var textLocation = new PointF(ClientRectangle.X + colorSwatchRectangle.Width + 3,
                                          (ClientRectangle.Height - textSize.Height) / 2);

            // The background fill is exactly the measured text size, so highlight colors cover
            // only the text.
            using (var brush = new SolidBrush(backgroundColor))
                e.Graphics.FillRectangle(brush, new Rectangle(
                    new Point((int)textLocation.X,(int)textLocation.Y), textSize));

            using (var brush = new SolidBrush(textColor))
                e.Graphics.DrawString(text, Font, brush, textLocation);

            if (colorPickerButtonVisible || DesignMode)
            {
                // The button is anchored to the current right edge on every paint and keeps its
                // width. With a client width of 269 and a button width of 20, it starts at x 248.
                dropDownButtonRectangle = new Rectangle(ClientRectangle.X + ClientRectangle.Width - (dropDownButtonRectangle.Width + 1),
                    ClientRectangle.Top, dropDownButtonRectangle.Width, ClientRectangle.Height - 1);
                using (var pen = new Pen(Color.DarkGray))
                    DrawRoundedRectangle(e.Graphics, dropDownButtonRectangle, 2, pen, Brushes.LightGray);
                
                // A rounded copy of the arrow image is made on every paint and disposed after
                // drawing.
                Image downImage = RoundCorners(Properties.Resources.down, 2, Color.Transparent);
                int x = dropDownButtonRectangle.X + ((dropDownButtonRectangle.Width - downImage.Width) / 2);
                int y = dropDownButtonRectangle.Y + ((dropDownButtonRectangle.Height - downImage.Height) / 2);

                // When the image is larger than the button, the offsets go negative, and they are
                // clamped to the button's top-left corner.
                e.Graphics.DrawImage(downImage, new Point((x < 0 ? dropDownButtonRectangle.X : x),
                                                          (y < 0 ? dropDownButtonRectangle.Y : y)));
                downImage.Dispose();
            }
        }

        void RenderFlatButton(PaintEventArgs e)
        {

            // Skips painting when fewer than 3 pixels remain in either direction, because the
            // inner area is inset by 1 pixel on each side.
            if (ClientRectangle.Height - 2 <= 0 || ClientRectangle.Width - 2 <= 0)
                return;

            // With visual styles, the themed toolbar-button background replaces all of the manual
            // drawing below.
            if (IsVisualStyleRenderSupported)
            {
                Renderer.DrawBackground(e.Graphics, ClientRectangle, e.ClipRectangle);                
                return;
            }

            var customColor = new Pen(Color.FromArgb(91, 178, 255));
            var fillColor = Color.FromArgb(216, 235, 255);
            var drawArea = new Rectangle(ClientRectangle.X + 1, ClientRectangle.Y + 1, ClientRectangle.Width - 2, ClientRectangle.Height - 2);
            // The face color falls back in order: the selected color, then BackColor, then the
            // system control color, each skipped when it is Transparent.
            Color fillerColor = SelectedColor == Color.Transparent ? (BackColor == Color.Transparent ? SystemColors.Control : BackColor) : SelectedColor;

            // Pressed draws a sunken border and a blended fill darkened to 0.9 of its luminosity.
            // Hovered draws a raised border and the plain blend. Otherwise nothing is drawn here
            // beyond the border from OnPaint.
            if (buttonDepressed)
            {
                // If UseVisualStylesIfPossible is true at this point, the operating system lacks
                // visual-style support. The two branches differ only in the border they draw.
                if (!UseVisualStylesIfPossible)
                    e.Graphics.DrawRectangle(customColor, new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1));
                else
                    ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);

                using (var brush = new SolidBrush(Darken(Blend(fillerColor, fillColor), .9)))
                    e.Graphics.FillRectangle(brush, drawArea);
            }
            else
            {
                if (buttonHighlighted)
                {
                    if (!UseVisualStylesIfPossible)
                        e.Graphics.DrawRectangle(customColor, new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1));
                    else
                        ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.RaisedInner);

                    using (var brush = new SolidBrush(Blend(fillerColor, fillColor)))
                        e.Graphics.FillRectangle(brush, drawArea);
                }
            }
            customColor.Dispose();
        }

        void RenderToolbarButton(PaintEventArgs e)
        {
            // Needs room for a frame inset 5 pixels on the left, top and right and 4 pixels at the
            // bottom.
            if (ClientRectangle.Height - 9 <= 0 || ClientRectangle.Width - 10 <= 0)
                return;

            int frameX = ClientRectangle.X + 5;
            int frameY = ClientRectangle.Y + 5;
            var frameRectangle = new Rectangle(frameX, frameY, ClientRectangle.Width - 10, ClientRectangle.Height - 9);
            // The color bar sits 1 pixel inside the frame. For example, a 32 by 28 client area
            // gives a 22 by 19 frame at 5,5 and a 20 by 17 bar at 6,6.
            var bottomRectangle = new Rectangle(frameRectangle.X + 1, frameRectangle.Y + 1, frameRectangle.Width - 2, frameRectangle.Height - 2);
            Color color = SelectedColor == Color.Transparent ? backColor : SelectedColor;

            // The themed background is drawn first; the frames and the bar are painted on top of
            // it.
            if(IsVisualStyleRenderSupported)
                Renderer.DrawBackground(e.Graphics, ClientRectangle, e.ClipRectangle);
     
            if (buttonDepressed)
            {
                // Without themes, the pressed background is a vertical gradient from a darkened
                // BackColor at the top to BackColor at the bottom.
                int half = ClientRectangle.Width / 2;
                var p1 = new Point(ClientRectangle.X + half, ClientRectangle.Y);
                var p2 = new Point(ClientRectangle.X + half, ClientRectangle.Y + ClientRectangle.Height);

                if (!IsVisualStyleRenderSupported)
                    using (var pen = new Pen(Color.DimGray))
                    using (var brush = new LinearGradientBrush(p1, p2, Darken(BackColor, .7), BackColor))
                        DrawRoundedRectangle(e.Graphics, ClientRectangle, 5, pen, brush);
                
                // Clears the bar area to the control color before the final color fill.
                e.Graphics.FillRectangle(SystemBrushes.Control, bottomRectangle);
                ControlPaint.DrawBorder3D(e.Graphics, frameRectangle, Border3DStyle.SunkenOuter);
            }
            else if (buttonHighlighted)
            {
                if (!IsVisualStyleRenderSupported)
                    using (var pen = new Pen(Color.DarkGray))
                    using (var brush = new SolidBrush(BackColor))
                        DrawRoundedRectangle(e.Graphics, ClientRectangle, 5, pen, brush);

                ControlPaint.DrawBorder3D(e.Graphics, frameRectangle, Border3DStyle.SunkenInner);
            }
            else
            {
                ControlPaint.DrawBorder3D(e.Graphics, frameRectangle, Border3DStyle.Sunken);
            }
            // The bar fill comes last in every state, over whatever the frame steps drew.
            using (var brush = new SolidBrush(color))
                e.Graphics.FillRectangle(brush, bottomRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Combo style draws everything itself and skips the border step. The button styles get
            // a flat border when a border color is set or in the designer, with gray used when the
            // border color is Transparent.
            if (style == ColorControlStyles.ComboBoxStyle)
            {
                RenderComboBox(e);
                return;
            }

            if(DesignMode || (ButtonBorderColor != Color.Transparent))
            {
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Flat);                
                using (var pen = new Pen(ButtonBorderColor == Color.Transparent ? Color.Gray : ButtonBorderColor))
                    e.Graphics.DrawRectangle(pen, new Rectangle(ClientRectangle.X, ClientRectangle.Y,ClientRectangle.Width - 1, ClientRectangle.Height - 1));                
            }

            if (style == ColorControlStyles.FlatButtonStyle)
            {
                RenderFlatButton(e);
                return;
            }

            RenderToolbarButton(e);            
        }

        /// <summary>
        /// Combines each channel as the larger normalized component times the smaller raw
        /// component, capped at 255, and the result is opaque. With red channels 255 and 216:
        /// max(1.0, 0.847) × 216 = 216. With 100 and 216: 0.847 × 100 ≈ 84.
        /// </summary>
        public Color Blend(Color color1, Color color2)
        {
            float R1 = color1.R / 255.0f;
            float G1 = color1.G / 255.0f;
            float B1 = color1.B / 255.0f;

            float R2 = color2.R / 255.0f;
            float G2 = color2.G / 255.0f;
            float B2 = color2.B / 255.0f;

            float red = Math.Max(R1, R2) * Math.Min(color1.R, color2.R);
            float green = Math.Max(G1, G2) * Math.Min(color1.G, color2.G);
            float blue = Math.Max(B1, B2) * Math.Min(color1.B, color2.B);
            return Color.FromArgb(Math.Min((int)red, 0xFF), Math.Min((int)green, 0xFF), Math.Min((int)blue, 0xFF));
        }

        /// <summary>
        /// Multiplies the HSL luminosity by the factor, so 0.9 keeps 90 percent of the lightness
        /// and 0.7 keeps 70 percent. The HSLColor is converted back to a Color on return.
        /// </summary>
        public Color Darken(Color color, double darkenAmount)
        {
            var hslColor = new HSLColor(color);
            hslColor.Luminosity *= darkenAmount;
            return hslColor;
        }

        void ResizeControl()
        {
            // In combo style the swatch is a fixed 25 pixels wide; otherwise it spans the full
            // width. The drop-down button is 20 pixels wide and 1 pixel from the right edge. For
            // example, a 269 by 21 control gives a 25 by 21 swatch and a 20 by 20 button at x 248.
            int width = style == ColorControlStyles.ComboBoxStyle ? 25 : ClientRectangle.Width;

            colorSwatchRectangle = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, width, ClientRectangle.Height);
            dropDownButtonRectangle = new Rectangle(ClientRectangle.X + ClientRectangle.Width - 21, ClientRectangle.Top,
                                                    20, ClientRectangle.Height - 1);
        }

        void SetNewColor()
        {
            // Applies the typed buffer if it has any text. Three or four comma-separated integers,
            // each from 0 to 255, are read as R,G,B and an optional A, with A defaulting to 255.
            // Anything else is treated as a color name.
            if (colorName.Length > 0)
            {
                int a = 255;
                int r = 0;
                int g = 0;
                int b = 0;
                bool validArgb = false;
                string name = colorName.ToString();
                string[] argbValues = name.Split(new[] { ',' });
                if (argbValues.Length == 3 || argbValues.Length == 4)
                {
                    if (int.TryParse(argbValues[0], out r) &&
                        int.TryParse(argbValues[1], out g) &&
                        int.TryParse(argbValues[2], out b))
                    {
                        // Alpha is parsed only when a fourth value exists; with three values, a
                        // stays 255. For example, "10,20,30,300" fails the range test and falls
                        // through to the name lookup.
                        if (((argbValues.Length == 4) && (int.TryParse(argbValues[3], out a))) || argbValues.Length == 3)
                        {
                            if (r >= 0 && r < 256 && g >= 0 && g < 256 && b >= 0 && b < 256 &&
                                a >= 0 && a < 256)
                            {
                                validArgb = true;
                            }
                        }
                    }
                }

                var lastColor = this.color;
                // The buffer is emptied before the try, so both success and failure leave no
                // pending text and a failed entry is discarded.
                colorName.Length = 0;
                try
                {
                    Color color = lastColor;
                    if (validArgb)
                    {
                        // When TryGetColor returns true, its matching color is used in place of a
                        // raw ARGB color.
                        if (!DesignerColorPickerControl.TryGetColor(r, g, b, a, ref color))
                            color = Color.FromArgb(a, r, g, b);
                    }
                    else
                    {
                        // An unknown name is turned into an exception, so the same catch shows the
                        // error.
                        if (!DesignerColorPickerControl.TryGetColor(name, ref color))
                            throw new Exception("Color not found!");
                    }
                    SelectedColor = color;
                }
                catch (Exception)
                {
                    // Any exception in the block lands here, including one thrown by a
                    // SelectedColorChanged handler. It shows the error box and repaints.
                    MessageBox.Show(this, Properties.Resources.InvalidColorText, Properties.Resources.ColorErrorText, 
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Double clicking color thru the various colors.
        /// </summary>        
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // In combo style only, each left double click replaces the color with whatever
            // GetNextColor returns for the current one.
            if (style == ColorControlStyles.ComboBoxStyle && AllowDoubleClickColorSpinning && e.Button == MouseButtons.Left)
            {
                highlightSelectedText = false;
                SelectedColor = DesignerColorPickerControl.GetNextColor(SelectedColor);
                Invalidate();
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// Aligns the popup's right edge with the control's right edge and opens it below the
        /// control. It opens above instead when it would pass the bottom of the working area.
        /// </summary>
        void SetColorPickerLocation()
        {
            Point screenLocation = PointToScreen(ClientRectangle.Location);
            int bottom = screenLocation.Y + Height;
            int diff = colorPicker.Width - Width;
            // Example: a control at screen 100,500, sized 269 by 21, with a 300 by 200 popup and a
            // working-area bottom of 700. Since 521 + 200 > 700, the popup goes to x 69, y 300.
            int offsetY = bottom + colorPicker.Height > SystemInformation.WorkingArea.Bottom ? -colorPicker.Height : Height + 1;
            int x = screenLocation.X - (diff);
            int top = screenLocation.Y + offsetY;

            // A left edge off the screen is clamped to 0.
            colorPicker.Location = new Point((x < 0 ? 0 : x), top);           
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A press counts only when the button is already highlighted, and OnMouseEnter sets
            // that for the button styles.
            if((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (buttonHighlighted)
                {
                    buttonDepressed = true;
                    Invalidate();
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Opening needs colorPickerButtonVisible, which OnMouseClick sets. Combo style also
            // needs the release point inside the drop-down button's last painted bounds; the
            // button styles need the hover flag.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (colorPickerButtonVisible)
                {
                    if (style == ColorControlStyles.ComboBoxStyle)
                    {
                        if (colorPickerButtonVisible &&
                        (dropDownButtonRectangle.X <= e.Location.X && e.Location.X < dropDownButtonRectangle.X + dropDownButtonRectangle.Width &&
                         (dropDownButtonRectangle.Y <= e.Location.Y && e.Location.Y < dropDownButtonRectangle.Y + dropDownButtonRectangle.Height)))
                        {
                            // The popup starts with the current color and is shown owned by the
                            // parent form.
                            colorPicker.SelectedColor = color;
                            SetColorPickerLocation();
                            // Width is set after positioning, so the x offset was computed from
                            // the popup's previous width.
                            colorPicker.Width = Width;
                            colorPicker.Show(ParentForm);
                        }
                    }
                    else if (buttonHighlighted)
                    {
                        colorPicker.SelectedColor = color;
                        SetColorPickerLocation();
                        colorPicker.Show(ParentForm);
                    }
                }
            }

            base.OnMouseUp(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Clears all interaction state, hides the drop-down button and applies any typed text,
            // so leaving the control acts like pressing Enter.
            buttonHighlighted = false;
            buttonDepressed = false;
            highlightSelectedText = false;
            colorPickerButtonVisible = false;
            SetNewColor();
            Invalidate();
            base.OnLeave(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (style != ColorControlStyles.ComboBoxStyle)
            {
                buttonHighlighted = true;
                Invalidate();
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // A pressed button keeps its highlight when the pointer leaves.
            // colorPicker_VisibleChanged clears it once the popup closes with the pointer outside.
            if (style != ColorControlStyles.ComboBoxStyle && !buttonDepressed)
            {
                buttonHighlighted = false;
                Invalidate();
            }

            base.OnMouseLeave(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (!colorPickerButtonVisible)
                    colorPickerButtonVisible = true;

                // In the button styles, a click leaves the button pressed until the popup closes
                // with the pointer outside or focus leaves.
                if(style != ColorControlStyles.ComboBoxStyle)
                {
                    buttonDepressed = true;
                    buttonHighlighted = true;
                }

                Invalidate();
            }

            base.OnMouseClick(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // The rectangles are recomputed before the base handler raises Resize.
            ResizeControl();
            base.OnResize(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            highlightSelectedText = false;

            // Accepts letters, both digit rows, space, comma, period and minus. Each accepted key
            // appends one character to the buffer and repaints, in any style.
            if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) ||
                ((e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) || e.KeyCode == Keys.OemMinus) ||
                (e.KeyCode == Keys.Space) || (e.KeyCode == Keys.Oemcomma) || (e.KeyCode == Keys.OemPeriod) ||
                (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9))
            {
                if (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)
                {
                    // Numpad keys map by their offset from NumPad0. For example, NumPad7 gives the
                    // character '7'.
                    colorName.Append((char)('0' + (e.KeyCode - Keys.NumPad0)));
                }
                else if ((e.Shift || capsLock) && e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z)
                {
                    // Letter key codes equal the upper-case ASCII letters, so Shift or the tracked
                    // Caps Lock keeps them upper case.
                    colorName.Append(Convert.ToChar(e.KeyCode));
                }
                else
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Oemcomma:
                            colorName.Append(',');
                            break;
                        case Keys.OemPeriod:
                            colorName.Append('.');
                            break;
                        case Keys.OemMinus:
                            colorName.Append('-');
                            break;
                        default:
                            // Letters without Shift are lower-cased. Digit-row and space key codes
                            // equal their ASCII characters, so they pass through unchanged.
                            colorName.Append(char.ToLower(Convert.ToChar(e.KeyCode)));
                            break;
                    }
                }

                Invalidate();
            }
            else if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                // Backspace and Delete both remove the last typed character; an empty buffer is
                // left unchanged.
                if (colorName.Length > 0)
                {
                    colorName.Remove(colorName.Length - 1, 1);
                    Invalidate();
                }
            }
            else
            {
                // All other keys are marked handled before the base call.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Capital:
                    // Toggles on each release, so it tracks Caps Lock only by counting the presses
                    // this control sees.
                    capsLock = !capsLock;
                    break;
                case Keys.Enter:
                    SetNewColor();
                    break;
                // Escape hides the popup and drops the typed text. It then assigns the current
                // color again, which repaints and raises SelectedColorChanged.
                case Keys.Escape:
                    if (colorPicker.Visible)
                        colorPicker.Hide();
                    colorName.Clear();
                    SelectedColor = color;
                    Invalidate();
                    break;                
            }
            base.OnKeyUp(e);
        }

        void colorPicker_SelectedColorChanged(Color obj)
        {
            // Sends the popup's choice through the property, so the control repaints and raises
            // its own event.
            SelectedColor = obj;
        }

        void colorPicker_VisibleChanged(object sender, EventArgs e)
        {
            // When a button-style popup closes, the press and hover flags reset only if the
            // pointer is outside the control. If the pointer is still over it, they stay set until
            // the mouse leaves.
            if(style != ColorControlStyles.ComboBoxStyle && !colorPicker.Visible)
            {
                if(!ClientRectangle.Contains(PointToClient(Cursor.Position)))
                {
                    buttonDepressed = false;
                    buttonHighlighted = false;
                    Invalidate();
                }
            }
        }

		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The picker form is created by this control but not added to components, so it is
                // disposed separately here.
                colorPicker.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ColorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ColorControl";
            this.Size = new System.Drawing.Size(269, 21);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
