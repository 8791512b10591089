/*
 * Shows a small form with a message and OK and Cancel buttons that closes itself after a
 * countdown. The constructor only stores the texts and the default result. MessageBoxTimeout_Load
 * copies them onto the controls and starts the one-second timer. Each tick lowers the number shown
 * in labelRemainingTime, and when it runs out the form closes with ReturnValue still holding the
 * default. A button click records ok or cancel, stops the timer and closes the form.
 */
using System;
using System.Windows.Forms;

namespace GaldeTix
{
    public partial class MessageBoxTimeout : Form
    {
        #region Messages
        private string _title;
        private string _message;
        private string _messageRemainingTime;
        /// <summary>
        /// Used only by the parameterless constructor. MessageBoxTimeout_Load always overwrites the
        /// designer's label text with this value.
        /// </summary>
        private int _remainingTime = 4;
        string _okButtonText;
        string _cancelButtonText;

        MessageBoxRetval _returnValue;
        public MessageBoxRetval ReturnValue
        {
            get { return _returnValue; }
            set { _returnValue = value; }
        }
        #endregion Messages

        #region Constructor

        public MessageBoxTimeout()
        {
            InitializeComponent();
        }
        public MessageBoxTimeout(string title, string message, string messageRemainingTime, int remainingTime, string okButtonText, string cancelButtonText, MessageBoxRetval defaultReturnValue)
        {
            InitializeComponent();

            _title = title;
            _message = message;
            _messageRemainingTime = messageRemainingTime;
            _remainingTime = remainingTime;
            _okButtonText = okButtonText;
            _cancelButtonText = cancelButtonText;

            // Kept if the countdown closes the form, so this is the result on timeout.
            _returnValue = defaultReturnValue;
        }

        #endregion Constructor

        #region Event Handler Methods

        private void MessageBoxTimeout_Load(object sender, EventArgs e)
        {
            this.Text = _title;
            textBoxMessage.Text = _message;
            labelRemainingTimeDesc.Text = _messageRemainingTime;
            labelRemainingTime.Text = _remainingTime.ToString();
            buttonOk.Text = _okButtonText;
            buttonCancel.Text = _cancelButtonText;
            timerCountdown.Enabled = true;
        }

        private void timerCountdown_Tick(object sender, EventArgs e)
        {
            // The label text is the only store of the count, so it must stay a plain integer
            // string or int.Parse throws.
            int remainingTime = int.Parse(labelRemainingTime.Text);
            // The form closes on the tick that would show zero. Starting at 4, the label reads 3,
            // 2 and 1, and the fourth tick closes it, about four seconds with the 1000 ms
            // interval. A start of 1 or less closes on the first tick.
            if (remainingTime - 1 > 0)
            {
                remainingTime--;
                labelRemainingTime.Text = remainingTime.ToString();
            }
            else
            {
                timerCountdown.Enabled = false;
                this.Close();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            _returnValue = MessageBoxRetval.ok;
            timerCountdown.Enabled = false;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _returnValue = MessageBoxRetval.cancel;
            timerCountdown.Enabled = false;
            this.Close();
        }

        #endregion Event Handler Methods

        public enum MessageBoxRetval
        {
            undefined = -1,
            ok = 0,
            cancel = 1
        }

        private void MessageBoxTimeout_Activated(object sender, EventArgs e)
        {
            // Clears any selection in the message box each time the form gains focus, so the text
            // is not shown highlighted.
            this.textBoxMessage.DeselectAll();
        }
    }
}
