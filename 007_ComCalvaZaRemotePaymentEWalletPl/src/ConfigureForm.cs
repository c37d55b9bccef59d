using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// Shows the user settings; OK saves them. A key pressed on any keyboard while the dialog is
    /// open puts that device's name in the card reader box.
    /// </summary>
    public class ConfigureForm : System.Windows.Forms.Form
    {
        private InputDevice inputDevice;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox cardReaderTextBox;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        public ConfigureForm()
        {
            InitializeComponent();
            // Set after InitializeComponent, which creates the text box.
            cardReaderTextBox.Text = Properties.Settings.Default.CardReader;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Only the OK button's Click saves, and Enter also clicks OK through AcceptButton.
            // Cancel or Esc closes without touching the settings.
            Properties.Settings.Default.CardReader = cardReaderTextBox.Text;
            Properties.Settings.Default.Save();
        }

        private void ConfigureForm_Load(object sender, System.EventArgs e)
        {
            inputDevice = new InputDevice(Handle);
            inputDevice.EnumerateDevices();
            inputDevice.KeyPressed += new InputDevice.DeviceEventHandler(inputDevice_KeyPressed);
        }

        private void inputDevice_KeyPressed(object sender, InputDevice.KeyControlEventArgs e)
        {
            // Every key overwrites the box, so the last keyboard pressed before OK decides the
            // saved name.
            cardReaderTextBox.Text = e.Keyboard.deviceName;
        }

        protected override void WndProc(ref Message m)
        {
            // Null until Load runs, so messages that arrive while the handle is being created skip
            // it.
            if (inputDevice != null)
            {
                inputDevice.ProcessMessage(m);
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cardReaderTextBox = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Card reader:";
            // 
            // cardReaderTextBox
            // 
            this.cardReaderTextBox.Location = new System.Drawing.Point(160, 12);
            this.cardReaderTextBox.Name = "cardReaderTextBox";
            this.cardReaderTextBox.Size = new System.Drawing.Size(200, 20);
            this.cardReaderTextBox.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(193, 46);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(112, 46);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // ConfigureForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 81);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cardReaderTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure";
            this.Load += new System.EventHandler(this.ConfigureForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
