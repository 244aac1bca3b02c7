namespace PointAndShoot
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.targetNameTextBox = new System.Windows.Forms.TextBox();
            this.targetNameLabel = new System.Windows.Forms.Label();
            this.dataDirTextBox = new System.Windows.Forms.TextBox();
            this.dataDirLabel = new System.Windows.Forms.Label();
            this.exposureNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.exposureLabel = new System.Windows.Forms.Label();
            this.repeatCountNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.repeatCountLabel = new System.Windows.Forms.Label();
            this.binningNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.binningLabel = new System.Windows.Forms.Label();
            this.filterLabel = new System.Windows.Forms.Label();
            this.weightLabel = new System.Windows.Forms.Label();
            this.lumFilterNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.takeLumImagesCheckBox = new System.Windows.Forms.CheckBox();
            this.lumLabel = new System.Windows.Forms.Label();
            this.redFilterNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.redWeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.redLabel = new System.Windows.Forms.Label();
            this.greenFilterNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.greenWeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.greenLabel = new System.Windows.Forms.Label();
            this.blueFilterNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.blueWeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.blueLabel = new System.Windows.Forms.Label();
            this.autoFocusAtStartCheckBox = new System.Windows.Forms.CheckBox();
            this.autoFocusIntervalNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.autoFocusEveryIntervalCheckBox = new System.Windows.Forms.CheckBox();
            this.autoFocusMinutesLabel = new System.Windows.Forms.Label();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.timeRemainingLabel = new System.Windows.Forms.Label();
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.targetNameTextBox.Location = new System.Drawing.Point(150, 12);
            this.targetNameTextBox.Name = "targetNameTextBox";
            this.targetNameTextBox.Size = new System.Drawing.Size(250, 20);
            this.targetNameLabel.AutoSize = true;
            this.targetNameLabel.Location = new System.Drawing.Point(12, 15);
            this.targetNameLabel.Name = "targetNameLabel";
            this.targetNameLabel.Text = "Target name";
            this.dataDirTextBox.Location = new System.Drawing.Point(150, 38);
            this.dataDirTextBox.Name = "dataDirTextBox";
            this.dataDirTextBox.Size = new System.Drawing.Size(250, 20);
            this.dataDirLabel.AutoSize = true;
            this.dataDirLabel.Location = new System.Drawing.Point(12, 41);
            this.dataDirLabel.Name = "dataDirLabel";
            this.dataDirLabel.Text = "Data folder";
            this.exposureNumericUpDown.DecimalPlaces = 1;
            this.exposureNumericUpDown.Location = new System.Drawing.Point(150, 64);
            this.exposureNumericUpDown.Maximum = 3600;
            this.exposureNumericUpDown.Name = "exposureNumericUpDown";
            this.exposureNumericUpDown.Value = 1;
            this.exposureLabel.AutoSize = true;
            this.exposureLabel.Location = new System.Drawing.Point(12, 67);
            this.exposureLabel.Name = "exposureLabel";
            this.exposureLabel.Text = "Exposure (s)";
            this.repeatCountNumericUpDown.Location = new System.Drawing.Point(150, 90);
            this.repeatCountNumericUpDown.Maximum = 1000;
            this.repeatCountNumericUpDown.Minimum = 1;
            this.repeatCountNumericUpDown.Name = "repeatCountNumericUpDown";
            this.repeatCountLabel.AutoSize = true;
            this.repeatCountLabel.Location = new System.Drawing.Point(12, 93);
            this.repeatCountLabel.Name = "repeatCountLabel";
            this.repeatCountLabel.Text = "Repeat count";
            this.binningNumericUpDown.Location = new System.Drawing.Point(150, 116);
            this.binningNumericUpDown.Maximum = 4;
            this.binningNumericUpDown.Minimum = 1;
            this.binningNumericUpDown.Name = "binningNumericUpDown";
            this.binningLabel.AutoSize = true;
            this.binningLabel.Location = new System.Drawing.Point(12, 119);
            this.binningLabel.Name = "binningLabel";
            this.binningLabel.Text = "Binning";
            this.filterLabel.AutoSize = true;
            this.filterLabel.Location = new System.Drawing.Point(150, 149);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Text = "Filter index";
            this.weightLabel.AutoSize = true;
            this.weightLabel.Location = new System.Drawing.Point(280, 149);
            this.weightLabel.Name = "weightLabel";
            this.weightLabel.Text = "Weight";
            this.lumFilterNumericUpDown.Location = new System.Drawing.Point(150, 168);
            this.lumFilterNumericUpDown.Name = "lumFilterNumericUpDown";
            this.takeLumImagesCheckBox.AutoSize = true;
            this.takeLumImagesCheckBox.Location = new System.Drawing.Point(280, 170);
            this.takeLumImagesCheckBox.Name = "takeLumImagesCheckBox";
            this.takeLumImagesCheckBox.Text = "Take luminance images";
            this.lumLabel.AutoSize = true;
            this.lumLabel.Location = new System.Drawing.Point(12, 171);
            this.lumLabel.Name = "lumLabel";
            this.lumLabel.Text = "Luminance";
            this.redFilterNumericUpDown.Location = new System.Drawing.Point(150, 194);
            this.redFilterNumericUpDown.Name = "redFilterNumericUpDown";
            this.redFilterNumericUpDown.Value = 1;
            this.redWeightNumericUpDown.DecimalPlaces = 2;
            this.redWeightNumericUpDown.Increment = 0.05M;
            this.redWeightNumericUpDown.Location = new System.Drawing.Point(280, 194);
            this.redWeightNumericUpDown.Name = "redWeightNumericUpDown";
            this.redWeightNumericUpDown.Value = 1;
            this.redLabel.AutoSize = true;
            this.redLabel.Location = new System.Drawing.Point(12, 197);
            this.redLabel.Name = "redLabel";
            this.redLabel.Text = "Red";
            this.greenFilterNumericUpDown.Location = new System.Drawing.Point(150, 220);
            this.greenFilterNumericUpDown.Name = "greenFilterNumericUpDown";
            this.greenFilterNumericUpDown.Value = 2;
            this.greenWeightNumericUpDown.DecimalPlaces = 2;
            this.greenWeightNumericUpDown.Increment = 0.05M;
            this.greenWeightNumericUpDown.Location = new System.Drawing.Point(280, 220);
            this.greenWeightNumericUpDown.Name = "greenWeightNumericUpDown";
            this.greenWeightNumericUpDown.Value = 1;
            this.greenLabel.AutoSize = true;
            this.greenLabel.Location = new System.Drawing.Point(12, 223);
            this.greenLabel.Name = "greenLabel";
            this.greenLabel.Text = "Green";
            this.blueFilterNumericUpDown.Location = new System.Drawing.Point(150, 246);
            this.blueFilterNumericUpDown.Name = "blueFilterNumericUpDown";
            this.blueFilterNumericUpDown.Value = 3;
            this.blueWeightNumericUpDown.DecimalPlaces = 2;
            this.blueWeightNumericUpDown.Increment = 0.05M;
            this.blueWeightNumericUpDown.Location = new System.Drawing.Point(280, 246);
            this.blueWeightNumericUpDown.Name = "blueWeightNumericUpDown";
            this.blueWeightNumericUpDown.Value = 1;
            this.blueLabel.AutoSize = true;
            this.blueLabel.Location = new System.Drawing.Point(12, 249);
            this.blueLabel.Name = "blueLabel";
            this.blueLabel.Text = "Blue";
            this.autoFocusAtStartCheckBox.AutoSize = true;
            this.autoFocusAtStartCheckBox.Location = new System.Drawing.Point(12, 282);
            this.autoFocusAtStartCheckBox.Name = "autoFocusAtStartCheckBox";
            this.autoFocusAtStartCheckBox.Text = "Autofocus at start";
            this.autoFocusIntervalNumericUpDown.DecimalPlaces = 1;
            this.autoFocusIntervalNumericUpDown.Location = new System.Drawing.Point(150, 308);
            this.autoFocusIntervalNumericUpDown.Maximum = 1440;
            this.autoFocusIntervalNumericUpDown.Name = "autoFocusIntervalNumericUpDown";
            this.autoFocusIntervalNumericUpDown.Value = 30;
            this.autoFocusEveryIntervalCheckBox.AutoSize = true;
            this.autoFocusEveryIntervalCheckBox.Location = new System.Drawing.Point(12, 310);
            this.autoFocusEveryIntervalCheckBox.Name = "autoFocusEveryIntervalCheckBox";
            this.autoFocusEveryIntervalCheckBox.Text = "Autofocus every";
            this.autoFocusMinutesLabel.AutoSize = true;
            this.autoFocusMinutesLabel.Location = new System.Drawing.Point(280, 311);
            this.autoFocusMinutesLabel.Name = "autoFocusMinutesLabel";
            this.autoFocusMinutesLabel.Text = "minutes";
            this.startButton.Location = new System.Drawing.Point(12, 344);
            this.startButton.Name = "startButton";
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            this.stopButton.Enabled = false;
            this.stopButton.Location = new System.Drawing.Point(100, 344);
            this.stopButton.Name = "stopButton";
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 380);
            this.statusLabel.Name = "statusLabel";
            this.timeRemainingLabel.AutoSize = true;
            this.timeRemainingLabel.Location = new System.Drawing.Point(12, 402);
            this.timeRemainingLabel.Name = "timeRemainingLabel";
            this.pollTimer.Enabled = true;
            this.pollTimer.Interval = 500;
            this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
            this.ClientSize = new System.Drawing.Size(460, 430);
            this.Controls.Add(this.targetNameTextBox);
            this.Controls.Add(this.targetNameLabel);
            this.Controls.Add(this.dataDirTextBox);
            this.Controls.Add(this.dataDirLabel);
            this.Controls.Add(this.exposureNumericUpDown);
            this.Controls.Add(this.exposureLabel);
            this.Controls.Add(this.repeatCountNumericUpDown);
            this.Controls.Add(this.repeatCountLabel);
            this.Controls.Add(this.binningNumericUpDown);
            this.Controls.Add(this.binningLabel);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.weightLabel);
            this.Controls.Add(this.lumFilterNumericUpDown);
            this.Controls.Add(this.takeLumImagesCheckBox);
            this.Controls.Add(this.lumLabel);
            this.Controls.Add(this.redFilterNumericUpDown);
            this.Controls.Add(this.redWeightNumericUpDown);
            this.Controls.Add(this.redLabel);
            this.Controls.Add(this.greenFilterNumericUpDown);
            this.Controls.Add(this.greenWeightNumericUpDown);
            this.Controls.Add(this.greenLabel);
            this.Controls.Add(this.blueFilterNumericUpDown);
            this.Controls.Add(this.blueWeightNumericUpDown);
            this.Controls.Add(this.blueLabel);
            this.Controls.Add(this.autoFocusAtStartCheckBox);
            this.Controls.Add(this.autoFocusIntervalNumericUpDown);
            this.Controls.Add(this.autoFocusEveryIntervalCheckBox);
            this.Controls.Add(this.autoFocusMinutesLabel);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.timeRemainingLabel);
            this.Name = "MainForm";
            this.Text = "Point and Shoot";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox targetNameTextBox;
        private System.Windows.Forms.Label targetNameLabel;
        private System.Windows.Forms.TextBox dataDirTextBox;
        private System.Windows.Forms.Label dataDirLabel;
        private System.Windows.Forms.NumericUpDown exposureNumericUpDown;
        private System.Windows.Forms.Label exposureLabel;
        private System.Windows.Forms.NumericUpDown repeatCountNumericUpDown;
        private System.Windows.Forms.Label repeatCountLabel;
        private System.Windows.Forms.NumericUpDown binningNumericUpDown;
        private System.Windows.Forms.Label binningLabel;
        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.Label weightLabel;
        private System.Windows.Forms.NumericUpDown lumFilterNumericUpDown;
        private System.Windows.Forms.CheckBox takeLumImagesCheckBox;
        private System.Windows.Forms.Label lumLabel;
        private System.Windows.Forms.NumericUpDown redFilterNumericUpDown;
        private System.Windows.Forms.NumericUpDown redWeightNumericUpDown;
        private System.Windows.Forms.Label redLabel;
        private System.Windows.Forms.NumericUpDown greenFilterNumericUpDown;
        private System.Windows.Forms.NumericUpDown greenWeightNumericUpDown;
        private System.Windows.Forms.Label greenLabel;
        private System.Windows.Forms.NumericUpDown blueFilterNumericUpDown;
        private System.Windows.Forms.NumericUpDown blueWeightNumericUpDown;
        private System.Windows.Forms.Label blueLabel;
        private System.Windows.Forms.CheckBox autoFocusAtStartCheckBox;
        private System.Windows.Forms.NumericUpDown autoFocusIntervalNumericUpDown;
        private System.Windows.Forms.CheckBox autoFocusEveryIntervalCheckBox;
        private System.Windows.Forms.Label autoFocusMinutesLabel;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label timeRemainingLabel;
        private System.Windows.Forms.Timer pollTimer;
    }
}
