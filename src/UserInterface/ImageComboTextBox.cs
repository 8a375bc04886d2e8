using System.ComponentModel;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class ImageComboTextBox : TextBox
    {
        private const int WM_LBUTTONDOWN = 513;

        #region Components

        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion

        #region Constructors

        public ImageComboTextBox() : base()
        {
            InitializeComponent();
            HideSelection = false;
        }

        #endregion

        protected override void WndProc(ref Message m)
        {
            bool selectAllText = false;

            if (m.Msg == WM_LBUTTONDOWN)
            {
                // Select all when the text isn't fully selected or the field isn't focused
                if (Text != SelectedText || !Focused)
                {
                    selectAllText = true;
                }
            }

            base.WndProc(ref m);

            if (selectAllText)
            {
                SelectAll();
            }
        }
    }
}
