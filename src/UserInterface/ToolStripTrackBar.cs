/*
 * Two small Windows Forms controls. ToolStripTrackBar hosts a TrackBar in a tool strip and passes
 * its properties and ValueChanged event straight through to the hosted control. FlatButton is a
 * Label drawn as a toolbar button. Its mouse handlers set hover and pressed flags and repaint.
 * OnPaint picks a visual-style state from those flags and Checked, and falls back to 3D borders
 * when styles are unsupported. With CheckOnClick set, a left click toggles Checked and raises
 * CheckedChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;

using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
	/// <summary>
	/// Offers the item only in the ToolStrip designer.
	/// </summary>
	[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
	public class ToolStripTrackBar : ToolStripControlHost
	{
		protected TrackBar trackBar;

		public ToolStripTrackBar()
			: base(new TrackBar())
		{
			// Control is the TrackBar handed to the base constructor; it is cast back so the
			// wrappers below can reach its members.
			trackBar = Control as TrackBar;
		}

		/// <summary>
		/// Handlers attach directly to the TrackBar, so the sender they receive is the TrackBar and
		/// not this item.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add
			{
				trackBar.ValueChanged += value;
			}
			remove
			{
				trackBar.ValueChanged -= value;
			}
		}

		public bool TrackBarAutoSize
		{
			get
			{
				return this.trackBar.AutoSize;
			}
			set
			{
				this.trackBar.AutoSize = value;
			}
		}

		public System.Drawing.Size TrackBarSize
		{
			get
			{
				return this.trackBar.Size;
			}
			set
			{
				this.trackBar.Size = value;
			}
		}

		public int TickFrequency
		{
			get
			{
				return this.trackBar.TickFrequency;
			}
			set
			{
				this.trackBar.TickFrequency = value;
			}
		}

		public int Minimum
		{
			get
			{
				return this.trackBar.Minimum;
			}
			set
			{
				this.trackBar.Minimum = value;
			}
		}

		public int Maximum
		{
			get
			{
				return this.trackBar.Maximum;
			}
			set
			{
				this.trackBar.Maximum = value;
			}
		}

		public int Value
		{
			get
			{
				return this.trackBar.Value;
			}
			set
			{
				// TrackBar rejects a value outside Minimum..Maximum with
				// ArgumentOutOfRangeException.
				this.trackBar.Value = value;
			}
		}
	}

	public class FlatButton : Label
	{
		public event EventHandler CheckedChanged;

		private bool mouseOver = false;
		private bool mouseDown = false;
		private bool isChecked = false;

		private System.ComponentModel.IContainer components;
		private ToolTip toolTip;

		public FlatButton()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A new renderer is built on each call. Precedence: disabled, then pressed, then hover,
		/// then checked; there is no separate pressed-and-checked state.
		/// </summary>
		private System.Windows.Forms.VisualStyles.VisualStyleRenderer Renderer
		{
			get
			{
				if (Enabled == true)
				{
					if (mouseDown == true)
					{
						return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.Button.Pressed);
					}
					else
					{
						if (mouseOver == true)
						{
							if (isChecked == true)
							{
								return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.Button.HotChecked);
							}
							else
							{
								return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.Button.Hot);
							}
						}
						else
						{
							if (isChecked == true)
							{
								return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.Button.Checked);
							}
							else
							{
								return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.Button.Normal);
							}
						}
					}
				}
				else
				{
					return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar.Button.Disabled);
				}
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Checked
		{
			get
			{
				return isChecked;
			}
			set
			{
				// The control repaints and CheckedChanged fires only on a real change, so setting
				// the same value twice raises nothing.
				if (isChecked != value)
				{
					isChecked = value;

					Invalidate();

					if (CheckedChanged != null)
					{
						CheckedChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool CheckOnClick
		{
			get;
			set;
		}

		public string ToolTipText
		{
			get
			{
				// The tooltip lives in the components container, so Dispose releases it.
				return toolTip.GetToolTip(this);
			}
			set
			{
				toolTip.SetToolTip(this, value);
			}
		}

		private void FlatButton_MouseEnter(object sender, EventArgs e)
		{
			mouseOver = true;

			Invalidate();
		}

		private void FlatButton_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button starts a press; other buttons leave the look unchanged.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				mouseDown = true;

				Invalidate();
			}
		}

		private void FlatButton_MouseUp(object sender, MouseEventArgs e)
		{
			// Acts only on a press that began here with the left button. The pointer position is
			// not checked, so releasing outside the control still toggles when CheckOnClick is
			// set.
			if (mouseDown == true)
			{
				mouseDown = false;

				if (CheckOnClick == true)
				{
					Checked = !Checked;
				}

				Invalidate();
			}
		}

		private void FlatButton_MouseLeave(object sender, EventArgs e)
		{
			mouseOver = false;

			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle clipRegion = ClientRectangle;

			if (mouseDown == true)
			{
				// A pressed button draws its text one pixel to the right.
				clipRegion.X += 1;
			}

			Size extent = TextRenderer.MeasureText(Text, Font);

			int stringWidth = extent.Width;
			int stringCenter = Width.GetCenterOffset(stringWidth);

			if (Image != null)
			{
				stringWidth += Image.Width;
				// With an image, the text offset is moved right by the image width to leave room
				// for the image drawn at the end.
				stringCenter = Width.GetCenterOffset(stringWidth) + Image.Width;
			}

			System.Drawing.Color color = ForeColor;

			if (Enabled == false)
			{
				color = System.Drawing.SystemColors.GrayText;
			}

			// Themed drawing when visual styles are available. Otherwise a border marks the state:
			// sunken outer when pressed, raised inner on hover, sunken inner when checked, and
			// none when idle and unchecked.
			if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported == true)
			{
				Renderer.DrawBackground(e.Graphics, ClientRectangle, e.ClipRectangle);
			}
			else
			{
				if (mouseDown == true)
				{
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
				}
				else if (mouseOver == true)
				{
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.RaisedInner);
				}
				else if (isChecked == true)
				{
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenInner);
				}
			}

			// Drawn after the background, so the themed background doesn't cover it.
			e.Graphics.DrawText(Text, Font, clipRegion, stringCenter, color, BackColor);

			if (Image != null)
			{
				// The offset is recomputed from the combined text and image width, without the
				// image shift, to place the image.
				stringCenter = Width.GetCenterOffset(stringWidth);

				e.Graphics.DrawImage(Image, clipRegion, ref stringCenter);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the container and tooltip and wires the four mouse handlers that drive the hover
		/// and pressed flags.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);

			this.SuspendLayout();

			Padding = new Padding(0, 3, 0, 3);

			MouseDown += new MouseEventHandler(FlatButton_MouseDown);
			MouseEnter += new EventHandler(FlatButton_MouseEnter);
			MouseLeave += new EventHandler(FlatButton_MouseLeave);
			MouseUp += new MouseEventHandler(FlatButton_MouseUp);

			this.ResumeLayout(false);
		}
	}
}
