/*
 * Aligns a two-column form, captions first and editors second, by moving the second column just
 * past the widest visible first-column control. FindControls gathers controls whose left edge, or
 * right edge in right-to-left layout, sits exactly on a column position, searching nested
 * containers; the Add methods take controls directly. Align, called after collection, follows the
 * parent's RightToLeft, wraps over-long labels to MaximumFirstColumnWidth and resizes
 * second-column controls to keep a margin at the far edge.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ControlAlignment
{
    public class ControlColumnAlignment : IEnumerable<Control>
    {
        private Control parent;
        private List<Control> firstColumnControls;
        private List<Control> secondColumnControls;

        public ControlColumnAlignment(Control parent)
        {
            this.parent = parent;
            firstColumnControls = new List<Control>();
            secondColumnControls = new List<Control>();
            ColumnSpacing = 6;
            RightEdgeSpacing = 12;
            MaximumFirstColumnWidth = 110;
        }
        /// <summary>
        /// The two sample controls supply the column positions: their Left edges, or Right edges
        /// when the parent lays out right to left.
        /// </summary>
        public ControlColumnAlignment(Control parent, Control firstColumnControl, Control secondColumnControl)
            : this(parent)
        {
            if (parent.RightToLeft == RightToLeft.No)
            {
                FindControls(parent, firstColumnControl.Left, secondColumnControl.Left);
            }
            else
            {
                FindControls(parent, firstColumnControl.Right, secondColumnControl.Right);
            }
        }

        public int ColumnSpacing { get; set; }
        public int RightEdgeSpacing { get; set; }
        public int MaximumFirstColumnWidth { get; set; }

        /// <summary>
        /// Matching is exact, so a control one pixel off is skipped; a matching control is not
        /// searched further, and calling this again adds duplicates.
        /// </summary>
        public void FindControls(Control parent, int firstColumnPosition, int secondColumnPosition)
        {
            if (parent.RightToLeft == RightToLeft.No)
            {
                foreach (Control control in parent.Controls)
                {
                    if (control.Left == firstColumnPosition)
                    {
                        firstColumnControls.Add(control);
                    }
                    else if (control.Left == secondColumnPosition)
                    {
                        secondColumnControls.Add(control);
                    }
                    else if (control.Controls.Count > 0)
                    {
                        // Child positions are container-relative, so a column at 120 inside a
                        // panel at Left 20 is sought at 100.
                        FindControls(control, firstColumnPosition - control.Left, secondColumnPosition - control.Left);
                    }
                }
            }
            else
            {
                foreach (Control control in parent.Controls)
                {
                    if (control.Right == firstColumnPosition)
                    {
                        firstColumnControls.Add(control);
                    }
                    else if (control.Right == secondColumnPosition)
                    {
                        secondColumnControls.Add(control);
                    }
                    else if (control.Controls.Count > 0)
                    {
                        // Right edges are also container-relative, so subtracting the container's
                        // Left converts them the same way.
                        FindControls(control, firstColumnPosition - control.Left, secondColumnPosition - control.Left);
                    }
                }
            }
        }

        public void Align()
        {
            if (parent.RightToLeft == RightToLeft.No)
            {
                AlignLeftToRight();
            }
            else
            {
                AlignRightToLeft();
            }
        }

        private void AlignLeftToRight()
        {
            // Starts at 0 so the largest visible spacing edge wins; with no visible first-column
            // control the second column moves to Left 0.
            int newSecondColumnLeft = 0;
            foreach (Control control in firstColumnControls)
            {
                if (control.Visible)
                {
                    int spacingEdge = control.Right + ColumnSpacing;
                    int maxEdge = control.Left + MaximumFirstColumnWidth + ColumnSpacing;
                    // Only labels are wrapped; other wide controls push the second column out
                    // uncapped.
                    if (spacingEdge > maxEdge && control is Label)
                    {
                        Label label = control as Label;
                        int centerY = label.Height;
                        label.MaximumSize = new Size(MaximumFirstColumnWidth, label.MaximumSize.Height);

                        // Assigning MaximumSize above can change the label's height; shifting Top
                        // by half the growth keeps its middle fixed, e.g. 13 to 26 pixels gives
                        // Top -= 13 - 6 = 7.
                        label.Top -= (label.Height / 2) - (centerY / 2); //center label      
                        spacingEdge = control.Right + ColumnSpacing;
                    }

                    if (spacingEdge > newSecondColumnLeft)
                    {
                        newSecondColumnLeft = spacingEdge;
                    }
                }
            }

            foreach (Control control in secondColumnControls)
            {
                int rightEdgeSpacing = RightEdgeSpacing;
                // A right-anchored control keeps its current distance from its parent's right
                // edge, measured before it moves, instead of RightEdgeSpacing.
                bool isAnchoredRight = (control.Anchor & AnchorStyles.Right) > 0;
                if (isAnchoredRight)
                {
                    rightEdgeSpacing = control.Parent.Width - control.Right;
                }

                control.Left = newSecondColumnLeft;
                // The control's own Parent is used since it may sit in a nested container; e.g.
                // width 400, margin 12, new left 130 give width 258.
                if (control.Right > control.Parent.Width - rightEdgeSpacing || isAnchoredRight)
                {
                    control.Width = control.Parent.Width - (control.Left + rightEdgeSpacing);
                }
            }
        }

        private void AlignRightToLeft()
        {
            // In right-to-left layout this is the second column's right edge, starting at the
            // parent's width and shrinking to the smallest caption spacing edge.
            int newSecondColumnLeft = parent.Width;
            foreach (Control control in firstColumnControls)
            {
                if (control.Visible)
                {
                    int spacingEdge = control.Left - ColumnSpacing;
                    int maxEdge = control.Right - (MaximumFirstColumnWidth + ColumnSpacing);
                    if (spacingEdge < maxEdge && control is Label)
                    {
                        Label label = control as Label;
                        // The right edge is saved so the label can be re-anchored there after
                        // wrapping narrows it.
                        int right = label.Right;
                        int centerY = label.Height;
                        label.MaximumSize = new Size(MaximumFirstColumnWidth, label.MaximumSize.Height);

                        label.Top -= (label.Height / 2) - (centerY / 2); //center label
                        label.Left = right - label.Width;
                        spacingEdge = control.Left - ColumnSpacing;
                    }

                    if (spacingEdge < newSecondColumnLeft)
                    {
                        newSecondColumnLeft = spacingEdge;
                    }
                }
            }

            foreach (Control control in secondColumnControls)
            {
                int rightEdgeSpacing = RightEdgeSpacing;
                // A left-anchored control keeps its current Left as the margin, mirroring the
                // right-anchor rule above.
                bool isAnchoredLeft = (control.Anchor & AnchorStyles.Left) > 0;
                if (isAnchoredLeft)
                {
                    rightEdgeSpacing = control.Left;
                }

                control.Left = newSecondColumnLeft - control.Width;
                if (control.Left < rightEdgeSpacing || isAnchoredLeft)
                {
                    // Right is read before Left changes because moving Left moves Right; e.g.
                    // right 270, width 300, margin 12 gives Left -30, so Left becomes 12 and width
                    // 258.
                    int right = control.Right;
                    control.Left = rightEdgeSpacing;
                    control.Width = right - control.Left;
                }
            }
        }

        public void AddFirstColumnControl(Control control)
        {
            firstColumnControls.Add(control);
        }

        public void AddSecondColumnControl(Control control)
        {
            secondColumnControls.Add(control);
        }

        /// <summary>
        /// Together with IEnumerable this allows collection initializers with { label, control }
        /// pairs.
        /// </summary>
        public void Add(Control label, Control control)
        {
            firstColumnControls.Add(label);
            secondColumnControls.Add(control);
        }

        #region IEnumerable<Control> Members
        IEnumerator<Control> IEnumerable<Control>.GetEnumerator()
        {
            foreach (Control control in firstColumnControls)
            {
                yield return control;
            }

            foreach (Control control in secondColumnControls)
            {
                yield return control;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (this as IEnumerable<Control>).GetEnumerator();
        }

        #endregion
    }
}
