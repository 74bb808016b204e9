/*
 * Lets the user edit the given object in a property grid, with a bottom bar holding OK and, for
 * OK_CANCEL, Cancel. The grid writes each edit straight into the object, so Cancel does not undo
 * changes already made.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DAGraphNET
{
    /// <summary>
    /// Modal property editor for a series or an axis. ClickStatus tells whether OK closed it.
    /// </summary>
    class Editor : Form
    {
        public enum ButtonType
        {
            OK,
            OK_CANCEL
        }

        private bool clickStatus;

        public Editor(object target, ButtonType buttons)
        {
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.SelectedObject = target;
            FlowLayoutPanel bar = new FlowLayoutPanel();
            bar.Dock = DockStyle.Bottom;
            // RightToLeft puts OK, which is added first, at the right edge, with Cancel to its
            // left.
            bar.FlowDirection = FlowDirection.RightToLeft;
            bar.Height = 32;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            // Only this click sets clickStatus. Enter goes through AcceptButton and so counts as
            // OK, while Cancel, Escape or the window box leave it false.
            ok.Click += delegate { clickStatus = true; };
            bar.Controls.Add(ok);
            this.AcceptButton = ok;
            if (buttons == ButtonType.OK_CANCEL)
            {
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                bar.Controls.Add(cancel);
                this.CancelButton = cancel;
            }
            // Docking runs from the last added control back, so the bar takes the bottom first and
            // the Fill grid gets the rest.
            this.Controls.Add(grid);
            this.Controls.Add(bar);
            this.ClientSize = new Size(300, 400);
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public bool ClickStatus
        {
            get { return clickStatus; }
        }
    }
}
