using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.QBPlugin
{
    /// <summary>
    /// 008's export dialog with a "First check only" check box, which Plugin reads from its
    /// Closing handler.
    /// </summary>
    public class ExportForm : Com.CalvaZa.RemotePayment.TWPlugin.ExportForm
    {
        private System.Windows.Forms.CheckBox checkBoxFirstCheckOnly;

        public ExportForm()
        {
            // Runs after the base constructor, so the check box is added to the base dialog's
            // controls.
            InitializeComponent();
        }

        /// <summary>
        /// Holds only the check box state, which is false unless the user ticks it.
        /// </summary>
        public bool FirstCheckOnly
        {
            get
            {
                return checkBoxFirstCheckOnly.Checked;
            }
        }

        private void InitializeComponent()
        {
            this.checkBoxFirstCheckOnly = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxFirstCheckOnly
            // 
            this.checkBoxFirstCheckOnly.AutoSize = true;
            this.checkBoxFirstCheckOnly.Location = new System.Drawing.Point(64, 117);
            this.checkBoxFirstCheckOnly.Name = "checkBoxFirstCheckOnly";
            this.checkBoxFirstCheckOnly.Size = new System.Drawing.Size(101, 17);
            this.checkBoxFirstCheckOnly.TabIndex = 4;
            this.checkBoxFirstCheckOnly.Text = "First check only";
            this.checkBoxFirstCheckOnly.UseVisualStyleBackColor = true;
            // 
            // ExportForm
            // 
            this.Controls.Add(this.checkBoxFirstCheckOnly);
            this.Name = "ExportForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
