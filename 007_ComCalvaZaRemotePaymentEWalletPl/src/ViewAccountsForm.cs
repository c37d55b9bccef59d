using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// The agent's e-wallet accounts in a grid. Balance raises BalanceRequested; the handler reads
    /// the selected account with GetSelectedAccountID and GetSelectedCurrency.
    /// </summary>
    public class ViewAccountsForm : System.Windows.Forms.Form
    {
        public event EventHandler BalanceRequested;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView accountsGrid;
        private System.Windows.Forms.Button buttonBalance;
        private System.Windows.Forms.Button buttonOK;

        public ViewAccountsForm()
        {
            InitializeComponent();
        }

        public void SetData(DataTable accounts)
        {
            // Bound to a DataTable, so each row's DataBoundItem is a DataRowView. The table needs
            // an EWalletAccountId column holding int and a Currency column holding string.
            accountsGrid.DataSource = accounts;
        }

        public int GetSelectedAccountID()
        {
            // The unboxing cast throws unless the column holds an Int32.
            return (int)SelectedAccount()["EWalletAccountId"];
        }

        public string GetSelectedCurrency()
        {
            return (string)SelectedAccount()["Currency"];
        }

        private DataRowView SelectedAccount()
        {
            // Needs a current row. CurrentRow is null when the table is empty.
            return (DataRowView)accountsGrid.CurrentRow.DataBoundItem;
        }

        private void buttonBalance_Click(object sender, System.EventArgs e)
        {
            // With no subscriber, Balance does nothing.
            if (BalanceRequested != null)
            {
                BalanceRequested(this, EventArgs.Empty);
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
            this.accountsGrid = new System.Windows.Forms.DataGridView();
            this.buttonBalance = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.accountsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // accountsGrid
            // 
            this.accountsGrid.AllowUserToAddRows = false;
            this.accountsGrid.AllowUserToDeleteRows = false;
            this.accountsGrid.Location = new System.Drawing.Point(8, 8);
            this.accountsGrid.MultiSelect = false;
            this.accountsGrid.Name = "accountsGrid";
            this.accountsGrid.ReadOnly = true;
            this.accountsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.accountsGrid.Size = new System.Drawing.Size(504, 160);
            this.accountsGrid.TabIndex = 0;
            // 
            // buttonBalance
            // 
            this.buttonBalance.Location = new System.Drawing.Point(356, 176);
            this.buttonBalance.Name = "buttonBalance";
            this.buttonBalance.Size = new System.Drawing.Size(75, 23);
            this.buttonBalance.TabIndex = 1;
            this.buttonBalance.Text = "Balance";
            this.buttonBalance.UseVisualStyleBackColor = true;
            this.buttonBalance.Click += new System.EventHandler(this.buttonBalance_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(437, 176);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "Close";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // ViewAccountsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(520, 207);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBalance);
            this.Controls.Add(this.accountsGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ViewAccountsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EWallet Accounts";
            ((System.ComponentModel.ISupportInitialize)(this.accountsGrid)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
