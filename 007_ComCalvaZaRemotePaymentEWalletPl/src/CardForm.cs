using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// Plugin reads CardNumber from its Closing handler while DialogResult is OK. Keys that
    /// InputDevice reports from the configured card reader are added to the card number box.
    /// </summary>
    public class CardForm : System.Windows.Forms.Form
    {
        private InputDevice inputDevice;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox cardNumberTextBox;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        public CardForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the whole box text, so hand-typed characters are included along with the
        /// reader's keys.
        /// </summary>
        public String CardNumber
        {
            get
            {
                return cardNumberTextBox.Text;
            }
        }

        private void CardForm_Load(object sender, System.EventArgs e)
        {
            // Created on Load, once the window handle exists. Until then inputDevice is null and
            // WndProc passes nothing to it.
            inputDevice = new InputDevice(Handle);
            inputDevice.EnumerateDevices();
            inputDevice.KeyPressed += new InputDevice.DeviceEventHandler(inputDevice_KeyPressed);
        }

        private void inputDevice_KeyPressed(object sender, InputDevice.KeyControlEventArgs e)
        {
            // Only keys from the device saved as CardReader are appended. Keys from other
            // keyboards are not added here.
            if (e.Keyboard.deviceName == Properties.Settings.Default.CardReader)
            {
                cardNumberTextBox.AppendText(e.Keyboard.vKey);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (inputDevice != null)
            {
                inputDevice.ProcessMessage(m);
            }
            // Runs for every message after ProcessMessage, so the form keeps its default handling.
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
            this.cardNumberTextBox = new System.Windows.Forms.TextBox();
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
            this.label1.Text = "Card number:";
            // 
            // cardNumberTextBox
            // 
            this.cardNumberTextBox.Location = new System.Drawing.Point(96, 12);
            this.cardNumberTextBox.Name = "cardNumberTextBox";
            this.cardNumberTextBox.Size = new System.Drawing.Size(176, 20);
            this.cardNumberTextBox.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(144, 46);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(63, 46);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // CardForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(284, 81);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.cardNumberTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CardForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Issue Card";
            this.Load += new System.EventHandler(this.CardForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
