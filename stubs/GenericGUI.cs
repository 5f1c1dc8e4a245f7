// Stand-ins for the host's GenericGUI library: the showers that the plug-in only hands on, and the frame of
// OK and Cancel that the host's dialogs share.
using System.Windows.Forms;

namespace GenericGUI
{
    public class Shower
    {
        public Shower(Form view)
        {
        }
    }

    public class ShowerWaitDialog
    {
        public ShowerWaitDialog(Form owner)
        {
        }
    }

    public class DialogForm : Form
    {
        public DialogForm(string title)
        {
            Text = title;
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { cancelButton, okButton });
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        protected void AddContent(Control content)
        {
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            content.BringToFront();
        }
    }
}
