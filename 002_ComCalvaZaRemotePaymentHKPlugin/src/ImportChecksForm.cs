using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.PluginInterface;

namespace Com.CalvaZa.RemotePayment.HKPlugin
{
    /// <summary>
    /// Checks import dialog: the bank's return file and the week it is imported for. Plugin reads
    /// FileName and SelectedWeek from its Closing handler while DialogResult is OK.
    /// </summary>
    public class ImportChecksForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox fileNameTextBox;
        private System.Windows.Forms.Button openFileButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox weekTextBox;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.OpenFileDialog openFileDialog;

        public ImportChecksForm(IPluginHost host)
        {
            InitializeComponent();
            // Prefills the host's current week; the user may type another before pressing OK.
            weekTextBox.Text = host.GetSelectedWeek().ToString();
        }

        /// <summary>
        /// The return file: the read-only text box, which only the open dialog fills.
        /// </summary>
        public String FileName
        {
            get
            {
                return fileNameTextBox.Text;
            }
        }

        /// <summary>
        /// The week typed in the week box, 0 when it is cleared or holds no number.
        /// </summary>
        public int SelectedWeek
        {
            get
            {
                int week;
                // The TryParse result is ignored, and a failed parse leaves 0. So "", "12a" or a
                // number past the int range all give 0, while " 12 " gives 12 and "-3" gives -3.
                int.TryParse(weekTextBox.Text, out week);
                return week;
            }
        }

        private void openFileButton_Click(object sender, System.EventArgs e)
        {
            DialogResult result = openFileDialog.ShowDialog();
            // Cancelling keeps the previous path; the file is only named here, not opened.
            if (result == DialogResult.OK)
            {
                fileNameTextBox.Text = openFileDialog.FileName;
            }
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
            this.fileNameTextBox = new System.Windows.Forms.TextBox();
            this.openFileButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.weekTextBox = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "File name:";
            // 
            // fileNameTextBox
            // 
            this.fileNameTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.fileNameTextBox.Location = new System.Drawing.Point(64, 16);
            this.fileNameTextBox.Name = "fileNameTextBox";
            this.fileNameTextBox.ReadOnly = true;
            this.fileNameTextBox.Size = new System.Drawing.Size(264, 20);
            this.fileNameTextBox.TabIndex = 1;
            this.fileNameTextBox.TabStop = false;
            // 
            // openFileButton
            // 
            this.openFileButton.Location = new System.Drawing.Point(334, 15);
            this.openFileButton.Name = "openFileButton";
            this.openFileButton.Size = new System.Drawing.Size(30, 20);
            this.openFileButton.TabIndex = 2;
            this.openFileButton.Text = "...";
            this.openFileButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.openFileButton.UseVisualStyleBackColor = true;
            this.openFileButton.Click += new System.EventHandler(this.openFileButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Week:";
            // 
            // weekTextBox
            // 
            this.weekTextBox.Location = new System.Drawing.Point(64, 42);
            this.weekTextBox.Name = "weekTextBox";
            this.weekTextBox.Size = new System.Drawing.Size(60, 20);
            this.weekTextBox.TabIndex = 4;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(193, 78);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(112, 78);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "CSV files (*.csv)|*.csv|All Files (*.*)|*.*";
            // 
            // ImportChecksForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 113);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.weekTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.openFileButton);
            this.Controls.Add(this.fileNameTextBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ImportChecksForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import checks";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
