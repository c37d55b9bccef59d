using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.TWPlugin
{
    /// <summary>
    /// Shows the user settings; OK saves them.
    /// </summary>
    public class ConfigureForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox debitBankAccountNumberTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox debitBankAccountNameTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox debitBankCodeTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox debitBranchCodeTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox payeeIdTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown payeeTypeIdNumericUpDown;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown handlingFeeTypeNumericUpDown;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox contactNameTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox contactPhoneTextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox contactFaxTextBox;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;

        public ConfigureForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates the controls being filled.
            debitBankAccountNumberTextBox.Text = Properties.Settings.Default.DebitBankAccountNumber;
            debitBankAccountNameTextBox.Text = Properties.Settings.Default.DebitBankAccountName;
            debitBankCodeTextBox.Text = Properties.Settings.Default.DebitBankCode;
            debitBranchCodeTextBox.Text = Properties.Settings.Default.DebitBranchCode;
            payeeIdTextBox.Text = Properties.Settings.Default.PayeeId;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum,
            // here 0 to 999. A stored PayeeTypeId of 1000 or -1 stops the form from opening.
            payeeTypeIdNumericUpDown.Value = Properties.Settings.Default.PayeeTypeId;
            // The same 0 to 999 range applies to HandlingFeeType.
            handlingFeeTypeNumericUpDown.Value = Properties.Settings.Default.HandlingFeeType;
            contactNameTextBox.Text = Properties.Settings.Default.ContactName;
            contactPhoneTextBox.Text = Properties.Settings.Default.ContactPhone;
            contactFaxTextBox.Text = Properties.Settings.Default.ContactFax;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // Text is stored as typed, with no trimming or checks. Only OK's Click, which Enter
            // also fires, reaches this.
            Properties.Settings.Default.DebitBankAccountNumber = debitBankAccountNumberTextBox.Text;
            Properties.Settings.Default.DebitBankAccountName = debitBankAccountNameTextBox.Text;
            Properties.Settings.Default.DebitBankCode = debitBankCodeTextBox.Text;
            Properties.Settings.Default.DebitBranchCode = debitBranchCodeTextBox.Text;
            Properties.Settings.Default.PayeeId = payeeIdTextBox.Text;
            // The cast drops any fraction, and the value stays within 0 to 999.
            Properties.Settings.Default.PayeeTypeId = (int)payeeTypeIdNumericUpDown.Value;
            Properties.Settings.Default.HandlingFeeType = (int)handlingFeeTypeNumericUpDown.Value;
            Properties.Settings.Default.ContactName = contactNameTextBox.Text;
            Properties.Settings.Default.ContactPhone = contactPhoneTextBox.Text;
            Properties.Settings.Default.ContactFax = contactFaxTextBox.Text;
            // One Save writes all ten values together. Cancel leaves every setting as it was.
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
            this.debitBankAccountNumberTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.debitBankAccountNameTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.debitBankCodeTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.debitBranchCodeTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.payeeIdTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.payeeTypeIdNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.handlingFeeTypeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.contactNameTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.contactPhoneTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.contactFaxTextBox = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.payeeTypeIdNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.handlingFeeTypeNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Debit account number:";
            // 
            // debitBankAccountNumberTextBox
            // 
            this.debitBankAccountNumberTextBox.Location = new System.Drawing.Point(160, 12);
            this.debitBankAccountNumberTextBox.Name = "debitBankAccountNumberTextBox";
            this.debitBankAccountNumberTextBox.Size = new System.Drawing.Size(200, 20);
            this.debitBankAccountNumberTextBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 41);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Debit account name:";
            // 
            // debitBankAccountNameTextBox
            // 
            this.debitBankAccountNameTextBox.Location = new System.Drawing.Point(160, 38);
            this.debitBankAccountNameTextBox.Name = "debitBankAccountNameTextBox";
            this.debitBankAccountNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.debitBankAccountNameTextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 67);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Debit bank code:";
            // 
            // debitBankCodeTextBox
            // 
            this.debitBankCodeTextBox.Location = new System.Drawing.Point(160, 64);
            this.debitBankCodeTextBox.Name = "debitBankCodeTextBox";
            this.debitBankCodeTextBox.Size = new System.Drawing.Size(200, 20);
            this.debitBankCodeTextBox.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 93);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Debit branch code:";
            // 
            // debitBranchCodeTextBox
            // 
            this.debitBranchCodeTextBox.Location = new System.Drawing.Point(160, 90);
            this.debitBranchCodeTextBox.Name = "debitBranchCodeTextBox";
            this.debitBranchCodeTextBox.Size = new System.Drawing.Size(200, 20);
            this.debitBranchCodeTextBox.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 119);
            this.label5.Name = "label5";
            this.label5.TabIndex = 8;
            this.label5.Text = "Payee id:";
            // 
            // payeeIdTextBox
            // 
            this.payeeIdTextBox.Location = new System.Drawing.Point(160, 116);
            this.payeeIdTextBox.Name = "payeeIdTextBox";
            this.payeeIdTextBox.Size = new System.Drawing.Size(200, 20);
            this.payeeIdTextBox.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 145);
            this.label6.Name = "label6";
            this.label6.TabIndex = 10;
            this.label6.Text = "Payee type:";
            // 
            // payeeTypeIdNumericUpDown
            // 
            this.payeeTypeIdNumericUpDown.Location = new System.Drawing.Point(160, 142);
            this.payeeTypeIdNumericUpDown.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.payeeTypeIdNumericUpDown.Name = "payeeTypeIdNumericUpDown";
            this.payeeTypeIdNumericUpDown.Size = new System.Drawing.Size(80, 20);
            this.payeeTypeIdNumericUpDown.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 171);
            this.label7.Name = "label7";
            this.label7.TabIndex = 12;
            this.label7.Text = "Handling fee type:";
            // 
            // handlingFeeTypeNumericUpDown
            // 
            this.handlingFeeTypeNumericUpDown.Location = new System.Drawing.Point(160, 168);
            this.handlingFeeTypeNumericUpDown.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.handlingFeeTypeNumericUpDown.Name = "handlingFeeTypeNumericUpDown";
            this.handlingFeeTypeNumericUpDown.Size = new System.Drawing.Size(80, 20);
            this.handlingFeeTypeNumericUpDown.TabIndex = 13;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 197);
            this.label8.Name = "label8";
            this.label8.TabIndex = 14;
            this.label8.Text = "Contact name:";
            // 
            // contactNameTextBox
            // 
            this.contactNameTextBox.Location = new System.Drawing.Point(160, 194);
            this.contactNameTextBox.Name = "contactNameTextBox";
            this.contactNameTextBox.Size = new System.Drawing.Size(200, 20);
            this.contactNameTextBox.TabIndex = 15;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 223);
            this.label9.Name = "label9";
            this.label9.TabIndex = 16;
            this.label9.Text = "Contact phone:";
            // 
            // contactPhoneTextBox
            // 
            this.contactPhoneTextBox.Location = new System.Drawing.Point(160, 220);
            this.contactPhoneTextBox.Name = "contactPhoneTextBox";
            this.contactPhoneTextBox.Size = new System.Drawing.Size(200, 20);
            this.contactPhoneTextBox.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 249);
            this.label10.Name = "label10";
            this.label10.TabIndex = 18;
            this.label10.Text = "Contact fax:";
            // 
            // contactFaxTextBox
            // 
            this.contactFaxTextBox.Location = new System.Drawing.Point(160, 246);
            this.contactFaxTextBox.Name = "contactFaxTextBox";
            this.contactFaxTextBox.Size = new System.Drawing.Size(200, 20);
            this.contactFaxTextBox.TabIndex = 19;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(193, 280);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 21;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(112, 280);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 20;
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
            this.ClientSize = new System.Drawing.Size(370, 315);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.debitBankAccountNumberTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.debitBankAccountNameTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.debitBankCodeTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.debitBranchCodeTextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.payeeIdTextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.payeeTypeIdNumericUpDown);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.handlingFeeTypeNumericUpDown);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.contactNameTextBox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.contactPhoneTextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.contactFaxTextBox);
            this.Controls.Add(this.label10);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure";
            ((System.ComponentModel.ISupportInitialize)(this.payeeTypeIdNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.handlingFeeTypeNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
