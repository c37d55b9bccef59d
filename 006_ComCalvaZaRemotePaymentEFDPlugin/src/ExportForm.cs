/*
 * Modal dialog that collects export options: all rows or selected only, an output path picked
 * through a save-file dialog, and a check box whose caption callers can replace. The OK and Cancel
 * buttons carry DialogResult values, so clicking either closes the dialog, and callers read the
 * choices through the properties, typically from a Closing handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.EFDPlugin
{
	public class ExportForm : System.Windows.Forms.Form
	{
	
		/// <summary>
		/// Only seeds the save dialog's starting name; FileName reads the text box, not this field.
		/// </summary>
		string fileName;

		// Visual control variables
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonSelOnly;
		private System.Windows.Forms.RadioButton radioButtonAll;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox fileNameTextBox;
		private System.Windows.Forms.Button saveFileButton;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.CheckBox checkBox;

		public ExportForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}


		/// <summary>
		/// "All" starts checked; the two radio buttons share a group box, so false means "Selected
		/// only".
		/// </summary>
		public bool ExportAll
		{
			get
			{
				return radioButtonAll.Checked;
			}
		}
		public string FileName
		{
			get
			{
				// The box is read-only, so it stays empty until a path is chosen in the save
				// dialog.
				return this.fileNameTextBox.Text;
			}
			set
			{
				fileName = value;
			}
		}

		private void saveFileButton_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.FileName = fileName;
			DialogResult result = saveFileDialog.ShowDialog();
			// On Cancel the text box keeps whatever path it already held.
			if (result == DialogResult.OK) 
			{
				fileNameTextBox.Text = saveFileDialog.FileName;
			}
		}


		/// <summary>
		/// The save dialog's filter; the designer's CSV filter unless the caller sets another.
		/// </summary>
		public String FileFilter
		{
			get { return saveFileDialog.Filter; }
			set { saveFileDialog.Filter = value; }
		}

		public bool ExportCheck
		{
			get { return checkBox.Checked; }
		}

		public string ExportCheckText
		{
			get { return checkBox.Text; }
			set {checkBox.Text = value;}
		}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButtonSelOnly = new System.Windows.Forms.RadioButton();
			this.radioButtonAll = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.fileNameTextBox = new System.Windows.Forms.TextBox();
			this.saveFileButton = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.checkBox = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButtonSelOnly);
			this.groupBox1.Controls.Add(this.radioButtonAll);
			this.groupBox1.Location = new System.Drawing.Point(64, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(128, 72);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Export";
			// 
			// radioButtonSelOnly
			// 
			this.radioButtonSelOnly.AutoSize = true;
			this.radioButtonSelOnly.Location = new System.Drawing.Point(8, 40);
			this.radioButtonSelOnly.Name = "radioButtonSelOnly";
			this.radioButtonSelOnly.Size = new System.Drawing.Size(89, 17);
			this.radioButtonSelOnly.TabIndex = 3;
			this.radioButtonSelOnly.Text = "Selected only";
			this.radioButtonSelOnly.UseVisualStyleBackColor = true;
			// 
			// radioButtonAll
			// 
			this.radioButtonAll.AutoSize = true;
			this.radioButtonAll.Checked = true;
			this.radioButtonAll.Location = new System.Drawing.Point(8, 16);
			this.radioButtonAll.Name = "radioButtonAll";
			this.radioButtonAll.Size = new System.Drawing.Size(36, 17);
			this.radioButtonAll.TabIndex = 2;
			this.radioButtonAll.TabStop = true;
			this.radioButtonAll.Text = "All";
			this.radioButtonAll.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 87);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(55, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "File name:";
			// 
			// fileNameTextBox
			// 
			this.fileNameTextBox.BackColor = System.Drawing.SystemColors.Window;
			this.fileNameTextBox.Location = new System.Drawing.Point(64, 85);
			this.fileNameTextBox.Name = "fileNameTextBox";
			this.fileNameTextBox.ReadOnly = true;
			this.fileNameTextBox.Size = new System.Drawing.Size(264, 20);
			this.fileNameTextBox.TabIndex = 2;
			this.fileNameTextBox.TabStop = false;
			// 
			// saveFileButton
			// 
			this.saveFileButton.Location = new System.Drawing.Point(334, 84);
			this.saveFileButton.Name = "saveFileButton";
			this.saveFileButton.Size = new System.Drawing.Size(30, 20);
			this.saveFileButton.TabIndex = 3;
			this.saveFileButton.Text = "...";
			this.saveFileButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.saveFileButton.UseVisualStyleBackColor = true;
			this.saveFileButton.Click += new System.EventHandler(this.saveFileButton_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCancel.Location = new System.Drawing.Point(208, 134);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 16;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonOK.Location = new System.Drawing.Point(117, 134);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 15;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "Comma separated  (*.csv)|*.csv";
			// 
			// checkBox
			// 
			this.checkBox.AutoSize = true;
			this.checkBox.Checked = true;
			this.checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox.Location = new System.Drawing.Point(64, 111);
			this.checkBox.Name = "checkBox";
			this.checkBox.Size = new System.Drawing.Size(228, 17);
			this.checkBox.TabIndex = 17;
			this.checkBox.Text = "Export Commissions in \"Created\" state only";
			this.checkBox.UseVisualStyleBackColor = true;
			// 
			// ExportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(370, 171);
			this.Controls.Add(this.checkBox);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.saveFileButton);
			this.Controls.Add(this.fileNameTextBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ExportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion



	}
}
