/*
 * Collects the session settings from the form's controls, copies them into one ObserveThread on
 * Start, and polls that object on each timer tick to show its status and remaining time, set both
 * buttons and report a session's error.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PointAndShoot
{
    /// <summary>
    /// The main window. Start copies the settings into the one ObserveThread that the form keeps
    /// and starts it, and the timer polls that object to show the session's progress.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// One instance serves every session, so each Start overwrites all of its settings before
        /// starting it again.
        /// </summary>
        private ObserveThread _observeThread = new ObserveThread();
        /// <summary>
        /// Compared by reference with LastError, so an error that ended a session is shown once and
        /// not on every tick.
        /// </summary>
        private Exception _lastErrorShown;

        public MainForm()
        {
            InitializeComponent();
            // Default data folder under My Documents; the user can edit it before pressing Start.
            dataDirTextBox.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PointAndShoot");
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            _observeThread.TargetName = targetNameTextBox.Text;
            _observeThread.DataDirPath = dataDirTextBox.Text;
            _observeThread.ExposureLengthSeconds = (double)exposureNumericUpDown.Value;
            _observeThread.RepeatCount = (int)repeatCountNumericUpDown.Value;
            _observeThread.Binning = (int)binningNumericUpDown.Value;
            _observeThread.LumFilterIndex = (int)lumFilterNumericUpDown.Value;
            _observeThread.RedFilterIndex = (int)redFilterNumericUpDown.Value;
            _observeThread.GreenFilterIndex = (int)greenFilterNumericUpDown.Value;
            _observeThread.BlueFilterIndex = (int)blueFilterNumericUpDown.Value;
            _observeThread.RedWeight = (double)redWeightNumericUpDown.Value;
            _observeThread.GreenWeight = (double)greenWeightNumericUpDown.Value;
            _observeThread.BlueWeight = (double)blueWeightNumericUpDown.Value;
            _observeThread.TakeLumImages = takeLumImagesCheckBox.Checked;
            _observeThread.AutoFocusAtStart = autoFocusAtStartCheckBox.Checked;
            _observeThread.AutoFocusEveryInterval = autoFocusEveryIntervalCheckBox.Checked;
            _observeThread.AutoFocusIntervalMinutes = (double)autoFocusIntervalNumericUpDown.Value;
            _observeThread.Start();
            // Disabled at once so it can't be clicked again before the next tick; from then on
            // each tick sets both buttons from IsRunning.
            startButton.Enabled = false;
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            _observeThread.Stop();
        }

        /// <summary>
        /// Shows the session's status and progress, and each error that ended a session once.
        /// </summary>
        private void pollTimer_Tick(object sender, EventArgs e)
        {
            bool running = _observeThread.IsRunning;
            statusLabel.Text = _observeThread.CurrentStatus;
            // The estimate is cut to whole seconds before clamping: 125.7 gives 125, shown as
            // 00:02:05, and -3.2 gives -3, shown as 00:00:00.
            timeRemainingLabel.Text = running ? "Time remaining: " + TimeSpan.FromSeconds(Math.Max(0, (int)_observeThread.EstimatedSecondsRemaining)) : "";
            startButton.Enabled = !running;
            stopButton.Enabled = running;
            // The error is checked only once the session has stopped running.
            if (!running && _observeThread.ErrorOccurred && _observeThread.LastError != _lastErrorShown)
            {
                _lastErrorShown = _observeThread.LastError;
                MessageBox.Show(this, _lastErrorShown.Message, "Session ended", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
