/*
 * Wraps the designer-built dialog so callers can set the message text and can read or preset the
 * "don't show again" checkbox without touching its controls.
 */
using System.Windows.Forms;

namespace AddressTranslatorToolUpdater
{
    public partial class ErrorDialog : Form
    {
        public ErrorDialog()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        public bool NoFutureMessages
        {
            get { return noFutureMessagesCheckBox.Checked; }
            set { noFutureMessagesCheckBox.Checked = value; }
        }
    }
}
