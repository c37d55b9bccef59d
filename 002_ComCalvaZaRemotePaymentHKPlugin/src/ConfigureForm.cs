using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.HKPlugin
{
    /// <summary>
    /// Shows the user settings; OK saves them.
    /// </summary>
    public class ConfigureForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox autopayFilePrefixTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox checksFilePrefixTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox accountNumberTextBox;
        private System.Windows.Forms.CheckBox checkPayMethodConstraintsCheckBox;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        /// <summary>
        /// Loads the saved values each time the form is built, so edits left in a cancelled dialog
        /// never reappear.
        /// </summary>
        public ConfigureForm()
        {
            InitializeComponent();
            autopayFilePrefixTextBox.Text = Properties.Settings.Default.AutopayFilePrefix;
            checksFilePrefixTextBox.Text = Properties.Settings.Default.ChecksFilePrefix;
            accountNumberTextBox.Text = Properties.Settings.Default.AccountNumber;
            checkPayMethodConstraintsCheckBox.Checked = Properties.Settings.Default.CheckPayMethodConstraints;
        }

        /// <summary>
        /// Runs on a click or on Enter, since this button is the AcceptButton; its DialogResult
        /// then closes the form. Cancel and the close box write nothing.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            Properties.Settings.Default.AutopayFilePrefix = autopayFilePrefixTextBox.Text;
            Properties.Settings.Default.ChecksFilePrefix = checksFilePrefixTextBox.Text;
            Properties.Settings.Default.AccountNumber = accountNumberTextBox.Text;
            Properties.Settings.Default.CheckPayMethodConstraints = checkPayMethodConstraintsCheckBox.Checked;
            // Without Save the new values last only until the process exits.
            Properties.Settings.Default.Save();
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
            this.autopayFilePrefixTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checksFilePrefixTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.accountNumberTextBox = new System.Windows.Forms.TextBox();
            this.checkPayMethodConstraintsCheckBox = new System.Windows.Forms.CheckBox();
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
            this.label1.Text = "Autopay file prefix:";
            // 
            // autopayFilePrefixTextBox
            // 
            this.autopayFilePrefixTextBox.Location = new System.Drawing.Point(160, 12);
            this.autopayFilePrefixTextBox.Name = "autopayFilePrefixTextBox";
            this.autopayFilePrefixTextBox.Size = new System.Drawing.Size(200, 20);
            this.autopayFilePrefixTextBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 41);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Checks file prefix:";
            // 
            // checksFilePrefixTextBox
            // 
            this.checksFilePrefixTextBox.Location = new System.Drawing.Point(160, 38);
            this.checksFilePrefixTextBox.Name = "checksFilePrefixTextBox";
            this.checksFilePrefixTextBox.Size = new System.Drawing.Size(200, 20);
            this.checksFilePrefixTextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 67);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Account number:";
            // 
            // accountNumberTextBox
            // 
            this.accountNumberTextBox.Location = new System.Drawing.Point(160, 64);
            this.accountNumberTextBox.Name = "accountNumberTextBox";
            this.accountNumberTextBox.Size = new System.Drawing.Size(200, 20);
            this.accountNumberTextBox.TabIndex = 5;
            // 
            // checkPayMethodConstraintsCheckBox
            // 
            this.checkPayMethodConstraintsCheckBox.Location = new System.Drawing.Point(8, 90);
            this.checkPayMethodConstraintsCheckBox.AutoSize = true;
            this.checkPayMethodConstraintsCheckBox.Name = "checkPayMethodConstraintsCheckBox";
            this.checkPayMethodConstraintsCheckBox.TabIndex = 6;
            this.checkPayMethodConstraintsCheckBox.Text = "Check pay method constraints";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(193, 124);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(112, 124);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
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
            this.ClientSize = new System.Drawing.Size(370, 159);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.autopayFilePrefixTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checksFilePrefixTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.accountNumberTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkPayMethodConstraintsCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
