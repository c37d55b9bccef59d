using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Resources;
using System.ComponentModel;

using Com.CalvaZa.RemotePayment.PluginInterface;
using Com.CalvaZa.RemotePayment.Common;
using Com.CalvaZa.RemotePayment.EWalletPlugin.Properties;

namespace Com.CalvaZa.RemotePayment.EWalletPlugin
{
    /// <summary>
    /// Plugin that adds commission-payment and e-wallet commands to the host. Every command works
    /// on the rows the host reports as selected.
    /// </summary>
    public class Plugin : IPlugin
    {
        private ArrayList commands;
        private IPluginHost host;

        private IconHolder iconHolder;

        private ViewAccountsForm viewAccountsForm;
        private AccountForm accountForm;
        private ConfigureForm configureForm;
        private CardForm cardForm;

        private DataSet agentInfo;

        public Plugin()
        {
            commands = new ArrayList();

            // Each command's handler is bound here, and the last argument numbers the commands 0
            // to 6 in order.
            Command command = new Command("Pay Commission", new EventHandler(PayCommission), 
                true, true, true, 0);
            commands.Add(command);

            command = new Command("View Accounts", new EventHandler(ViewAccounts), 
                true, true, true, 1);
            commands.Add(command);

            command = new Command("Create Account", new EventHandler(CreateAccount), 
                true, true, true, 2);
            commands.Add(command);

            command = new Command("Issue Card", new EventHandler(IssueCard), 
                true, true, true, 3);
            commands.Add(command);

            command = new Command("Mark Verified", new EventHandler(MarkVerified), 
                true, true, false, 4);
            commands.Add(command);

            command = new Command("Configure", new EventHandler(Configure), 
                true, false, false, 5);
            commands.Add(command);

            command = new Command("About", new EventHandler(About),
                 true, false, false, 6);
            commands.Add(command);

            iconHolder = new IconHolder();

            // The version is that of the entry assembly, so it changes with the host, not with
            // this plugin.
            string currentVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();

            // When the stored version differs, earlier user settings are brought forward with
            // Upgrade and the new version is saved, so later starts skip this step.
            if (Settings.Default.ApplicationVersion != currentVersion)
            {
                Settings.Default.Upgrade();
                Settings.Default.ApplicationVersion = currentVersion;
                Settings.Default.Save();
            }
        }

        public string Name
        {
            get
            {
                return "EWallet Plugin";
            }
        }

        public  ArrayList Commands
        {
            get
            {
                return commands;
            }
        }

        public IPluginHost Host
        {
            set
            {
                host = value;
            }
            get
            {
                return host;
            }
        }

        public ImageList IconList
        {
            get 
            {
                if (iconHolder != null)
                    return iconHolder.imageList;
                else
                    return null;
            }
        }
        #region IssueCardHandler
        /// <summary>
        /// Moves every selected commission in pay state 1 to state 9 and sets reason 6 on the
        /// host's original row. Rows in any other state are left as they are.
        /// </summary>
        public void MarkVerified(Object sender, EventArgs e)
        {
            DataSet commissions = host.GetSelectedChecks();
            if (commissions != null && commissions.Tables.Count > 0
                && commissions.Tables[0].Rows.Count > 0)
            {

                int updatedCount = 0;
                for (int i = 0; i < commissions.Tables[0].Rows.Count; i++)
                {
                    DataRow commissionCheck = commissions.Tables[0].Rows[i];
                    
                    // The cast needs a byte column; any other column type throws.
                    if ((byte)commissionCheck["commissionPayStateID"] == 1)
                    {
                        DataRow originalRow = host.GetOriginalRowById((int)commissionCheck["comstatusId"]);
                        originalRow["commissionPayStateID"] = 9;
                        originalRow["stateChangeReasonID"] = 6;
                        updatedCount++;
                    }
                }
                // Sent even when no row changed, before the warning below.
                host.TransmitUpdates(true);

                if (updatedCount == 0)
                {
                    host.ShowWarningMessage("In order to mark commissions \"Verified\" they have to be in \"Created\" status."
                        + "Please void and reset the ones you would like to mark \"Verified\".", "Invalid status");
                    return;
                }
            }
            else
            {
                host.ShowInfoMessage("There are no commissions selected. Please selects at least one commissions by clicking on a row"
                    + " or hit 'Ctrl-A' to select all.", "No commissions selected");
                return;
            }
        }

        public void About(Object sender, EventArgs e)
        {
            Assembly exe = Assembly.GetExecutingAssembly();
            AssemblyName en = exe.GetName();
            host.ShowInfoMessage("EWallet Plugin for Remote Payment." + "Version:" + en.Version.ToString() + "\r\n" + "Copyright (c) Contoso 2011", "About EWallet Plugin");
        }

        /// <summary>
        /// Opens the card dialog for the first selected commission's agent. All of the assignment
        /// work happens in cardForm_Closing.
        /// </summary>
        public void IssueCard(Object sender, EventArgs e)
        {
            DataSet commissions = host.GetSelectedChecks();
            if (commissions != null && commissions.Tables.Count > 0
                && commissions.Tables[0].Rows.Count > 0)
            {
                cardForm = new CardForm();
                // The handler reads the cardForm field, so the field has to be set before
                // ShowDialog.
                cardForm.Closing += new CancelEventHandler(cardForm_Closing);
                cardForm.ShowDialog();
                // Detached after the modal dialog returns.
                cardForm.Closing -= cardForm_Closing;
                cardForm.Dispose();
            }
            else
            {
                host.ShowWarningMessage("Please select a comission", "No comissions selected");
            }
        }

        /// <summary>
        /// Runs when the dialog closes. Setting e.Cancel keeps it open so the user can correct the
        /// card number and try again.
        /// </summary>
        private void cardForm_Closing(object sender, CancelEventArgs e)
        {
            if (cardForm.DialogResult == DialogResult.OK)
            {
                if (cardForm.CardNumber != null && cardForm.CardNumber.Length > 0)
                {
                    DataSet commissions = host.GetSelectedChecks();
                    if (commissions != null && commissions.Tables.Count > 0
                        && commissions.Tables[0].Rows.Count > 0)
                    {
                        // Only the first selected row's agent gets the card.
                        DataRow commission = commissions.Tables[0].Rows[0];
                        int res = host.AssignCardToAgent((int)commission["agentid"], cardForm.CardNumber);

                        // Any code other than 0 keeps the dialog open. Codes not listed get the
                        // generic failure message.
                        switch (res)
                        {
                            case 0:
                                cardForm.Hide();
                                host.ShowInfoMessage("The card has been assigned successfully", "Success");
                                break;
                            case -101:
                                e.Cancel = true;
                                host.ShowStopMessage("Agent does not exist", "Failure");
                                break;
                            case -102:
                                e.Cancel = true;
                                host.ShowStopMessage("Invalid user", "Failure");
                                break;
                            case -103:
                                e.Cancel = true;
                                host.ShowStopMessage("Missing System Setting", "Failure");
                                break;
                            case -104:
                                e.Cancel = true;
                                host.ShowStopMessage("Card number not found", "Failure");
                                break;
                            case -105:
                                e.Cancel = true;
                                host.ShowStopMessage("The agent has already a card assigned", "Failure");
                                break;
                            case -106:
                                e.Cancel = true;
                                host.ShowStopMessage("This card has been assigned to another agent", "Failure");
                                break;
                            default:
                                e.Cancel = true;
                                host.ShowStopMessage("There was a problem assigning the card", "Failure");
                                break;
                        }
                    }
                    else
                    {
                        // e.Cancel is not set here, so the dialog closes without assigning a card.
                        host.ShowWarningMessage("Please select an order first", "No Orders Selected");
                        return;
                    }

                }
                else
                {
                    e.Cancel = true;
                    host.ShowWarningMessage("Please enter a card number", "Card number is reauired");
                }
            }            
        }

        #endregion

        #region CreateAccountHandler
        /// <summary>
        /// Fills an account form with the first selected row's agent. The account itself is created
        /// in accountForm_Closing.
        /// </summary>
        public void CreateAccount(Object sender, EventArgs e)
        {
            DataSet commissions = host.GetSelectedChecks();
            if (commissions != null && commissions.Tables.Count > 0
                && commissions.Tables[0].Rows.Count > 0)
            {
                //Check if the agent has an account already
                int agentID = (int)commissions.Tables[0].Rows[0]["agentID"];

                DataTable agentAccounts = host.GetEwalletAccounts(agentID);
                
                // The question is asked only when the agent already has accounts; declining leaves
                // without a message.
                if(agentAccounts == null || agentAccounts.Rows.Count == 0 || host.ShowYesNoMessage("It appears that the agents has an ewallet account already. Are you sure you would like to create a new account?",
                    "Account exists")){
                    
                    // Kept in a field because both form handlers read it. Table 0 lists the
                    // e-wallet providers (account types), and table 1 row 0 holds the agent.
                    agentInfo = host.GetAgentInfoForNewEwalletAccount(agentID);
                    
                    //Fill in the default info for the agent
                    if (agentInfo != null && agentInfo.Tables.Count > 1
                        && agentInfo.Tables[0].Rows.Count > 0)
                    {
                        DataRow agent = agentInfo.Tables[1].Rows[0];

                        accountForm = new AccountForm();
                        accountForm.AccountTypeChanged +=new EventHandler(accountForm_AccountTypeChanged);
                        accountForm.Closing += new CancelEventHandler(accountForm_Closing);
                        // The form's account type index is used as a row index into table 0, so
                        // the form must keep this row order.
                        accountForm.SetAccountTypes(agentInfo.Tables[0]);

                        accountForm.FirstName = agent["firstName"].ToString();
                        accountForm.MiddleName = agent["secondName"].ToString();
                        accountForm.LastName = agent["lastName"].ToString();
                        if (agent["birthDay"] != DBNull.Value)
                        {
                            accountForm.BirthDate = (DateTime)agent["birthDay"];
                        }
                        accountForm.Address1 = agent["Address1"].ToString();
                        accountForm.Address2 = agent["Address2"].ToString();
                        accountForm.Address3 = agent["Address3"].ToString();
                        accountForm.City = agent["city"].ToString();
                        accountForm.StateOrRegion = agent["region"].ToString();
                        accountForm.PostalCode = agent["postalCode"].ToString();
                        accountForm.Country = agent["country"].ToString();
                        accountForm.HomePhone = agent["phone"].ToString();
                        accountForm.WorkPhone = agent["phone2"].ToString();
                        accountForm.MobilePhone = agent["mobile"].ToString();
                        accountForm.CardNumber = agent["PmtCardNumber"].ToString();

                        // The issuing country defaults to the agent's country.
                        accountForm.GovermentIdIssuingCountry = agent["country"].ToString();

                        // The company tax ID takes precedence over the personal tax ID.
                        if (agent["companyTaxID"] != DBNull.Value)
                        {
                            accountForm.GovermentId = agent["companyTaxID"].ToString();
                        }
                        else
                        {
                            accountForm.GovermentId = agent["taxID"].ToString();
                        }

                        accountForm.ShowDialog();
                        // Both handlers are detached after the modal dialog returns.
                        accountForm.AccountTypeChanged -= accountForm_AccountTypeChanged;
                        accountForm.Closing -= accountForm_Closing;
                        accountForm.Dispose();
                    }
                    else
                    {
                        host.ShowWarningMessage("There are no EWallet providers specified for the agent. Ewallet account cannot be created",
                            "No EWallet providers");
                        return;
                    }  
                }              
            }
            else
            {
                host.ShowWarningMessage("Please select a comission", "No comissions selected");
            }
        }

        /// <summary>
        /// Creates the account when the dialog closes with OK. On failure e.Cancel keeps the form
        /// open with its data.
        /// </summary>
        private void accountForm_Closing(object sender, CancelEventArgs e)
        {
            if (accountForm.DialogResult == DialogResult.OK)
            {

                // The cast needs a short column; any other column type throws.
                short ewalletProviderID = (short)agentInfo.Tables[0].Rows[accountForm.SelectedAccountType]["EWalletProviderId"];

                //Create the account                
                TransactionInfo createAccountResult = host.CreateEWalletAccount((int)agentInfo.Tables[1].Rows[0]["agentId"],
                    Convert.ToInt32(ewalletProviderID),
                    accountForm.CardNumber,
                    accountForm.FirstName,
                    accountForm.LastName,
                    accountForm.MiddleName,
                    accountForm.BirthDate,
                    accountForm.Address1,
                    accountForm.Address2,
                    accountForm.Address3,
                    accountForm.City,
                    accountForm.StateOrRegion,
                    accountForm.PostalCode,
                    accountForm.Country,
                    accountForm.Email,
                    accountForm.HomePhoneAreaCode,
                    accountForm.HomePhone,
                    accountForm.WorkPhoneAreaCode,
                    accountForm.WorkPhone,
                    accountForm.WorkPhoneExt,
                    accountForm.MobilePhoneAreaCode,
                    accountForm.MobilePhone,
                    "USD",
                    accountForm.WebAccess,
                    -6,
                    accountForm.GovermentIdType,
                    accountForm.GovermentId,
                    accountForm.GovermentIdIssuingCountry,
                    accountForm.GovermentIdIssuingRegion,
                    accountForm.GovermentIdIssueDate,
                    accountForm.GovermentIdExpirationDate
                    );

                if (createAccountResult.Success)
                {
                    host.ShowInfoMessage("Account successfully created", "Success");                    
                    // Hidden before the account list opens, so the new dialog does not sit over
                    // this one.
                    accountForm.Hide();
                    // Re-reads the selection and shows the agent's accounts, now including the new
                    // one.
                    ViewAccounts(this, EventArgs.Empty);
                }
                else
                {
                    host.ShowStopMessage("Unable to create an Ewallet account: " + createAccountResult.Message, "Error");
                    e.Cancel = true;
                }                
            }
        }

        /// <summary>
        /// Updates the email field and web access whenever another provider is chosen.
        /// </summary>
        private void accountForm_AccountTypeChanged(object sender, EventArgs e)
        {
            AccountForm parent = (AccountForm)sender;
            DataRow ewalletProvider = agentInfo.Tables[0].Rows[parent.SelectedAccountType];
            DataRow agent = agentInfo.Tables[1].Rows[0];

            if ((bool)ewalletProvider["RegisterWithEmail"])
            {
                // A provider's custom format locks the email field. Its {0} takes the agent ID, so
                // the format "A{0}" with agent 42 gives "A42".
                if (ewalletProvider["CustomEmailFormat"] != DBNull.Value)
                {
                    parent.EmailEnabled = false;
                    parent.Email = string.Format(ewalletProvider["CustomEmailFormat"].ToString(), agent["agentId"]);
                }
                else
                {
                    parent.EmailEnabled = true;
                    parent.Email = agent["email"].ToString();
                }
            }
            else
            {
                // Providers that do not register with email get no email, and the field is
                // disabled.
                parent.Email = null;
                parent.EmailEnabled = false;
            }

            parent.WebAccess = (bool)ewalletProvider["WebAccess"];
        }
        #endregion

        #region PayCommissionHandler

        /// <summary>
        /// Pays each selected commission one at a time. A failure does not stop the rest.
        /// </summary>
        public void PayCommission(Object sender, EventArgs e)
        {
            DataSet commissions = host.GetSelectedChecks();
            if (commissions != null && commissions.Tables.Count > 0
                && commissions.Tables[0].Rows.Count > 0)
            {
                // Asks before paying more than one commission; a No pays none.
                if (commissions.Tables[0].Rows.Count > 1)
                {
                    if (!host.ShowYesNoMessage("You have selected more than 1 comission to pay. "
                        + "Are you sure you would like to pay several comissions at the same time?", "Multiple commissions"))
                    {
                        //User changed their mind
                        return;
                    }
                }

                int paidSuccess = 0;
                for (int i = 0; i < commissions.Tables[0].Rows.Count; i++)
                {
                    int commissionID = (int)commissions.Tables[0].Rows[i]["comstatusId"];
                    // Each payment call is separate, so commissions paid earlier remain paid if a
                    // later one fails.
                    TransactionInfo res = host.PayCommissionToEwalletAccount(commissionID);
                    if (res.Success)
                    {
                        paidSuccess++;
                        // Only a successful payment writes state, reason, date and transaction ID
                        // back to the host's row.
                        DataRow originalRow = host.GetOriginalRowById(commissionID);                        
                        originalRow["commissionPayStateID"] = res.CommissionState;
                        if (res.StateReason != null)
                        {
                            originalRow["stateChangeReasonID"] = (short)res.StateReason;
                        }
                        else
                        {
                            originalRow["stateChangeReasonID"] = DBNull.Value;
                        }
                        if (res.TransactionDate != null)
                        {
                            originalRow["TransactionDate"] = (DateTime)res.TransactionDate;
                        }
                        else
                        {
                            originalRow["TransactionDate"] = DBNull.Value;
                        }
                        originalRow["transactionID"] = res.TransactionId;

                        // Marks the row unchanged, so these values are not seen as pending edits.
                        originalRow.AcceptChanges();
                    }
                    else
                    {
                        // A failure shows its message only when one row was selected. With several
                        // rows, only the summary below appears.
                        if (commissions.Tables[0].Rows.Count == 1)
                        {
                            host.ShowStopMessage(res.Message, "Error paying comission");
                        }
                    }
                }

                // For example, with 3 rows selected and 2 paid, the summary is the warning.
                if (commissions.Tables[0].Rows.Count > 1)
                {
                    if (paidSuccess == commissions.Tables[0].Rows.Count)
                    {
                        host.ShowInfoMessage("All comissions were paid successfully", "Success");
                    }
                    else
                    {
                        host.ShowWarningMessage("Some comissions were not paid. Please try to"
                                + " pay these comissions individually to see the error.", "Some errors occured");
                    }
                }                
            }
            else
            {
                host.ShowWarningMessage("Please select a comission", "No comissions selected");
            }
        }
        #endregion

        #region ViewAccounts
        /// <summary>
        /// Lists the accounts of the first selected row's agent. With no accounts, only a message
        /// is shown.
        /// </summary>
        public void ViewAccounts(Object sender, EventArgs e)
        {
            DataSet commissions = host.GetSelectedChecks();
            if (commissions != null && commissions.Tables.Count > 0
                && commissions.Tables[0].Rows.Count > 0)
            {
                DataTable accountsTable = host.GetEwalletAccounts((int)commissions.Tables[0].Rows[0]["agentID"]);
                if (accountsTable != null && accountsTable.Rows.Count > 0)
                {
                    // Kept in a field because viewAccountsForm_BalanceRequested reads the selected
                    // account from it.
                    viewAccountsForm = new ViewAccountsForm();
                    viewAccountsForm.BalanceRequested += new EventHandler(viewAccountsForm_BalanceRequested);
                    viewAccountsForm.SetData(accountsTable);
                    viewAccountsForm.ShowDialog();
                    viewAccountsForm.BalanceRequested -= viewAccountsForm_BalanceRequested;
                    viewAccountsForm.Dispose();
                }
                else
                {
                    host.ShowInfoMessage("This agents does not have any EWallet acounts", "No EWallet accounts found");
                }
            }
            else
            {
                host.ShowWarningMessage("Please select a comission", "No comissions selected");
            }
        }

        /// <summary>
        /// Fetches the balance of the account selected in the open list, in that account's
        /// currency.
        /// </summary>
        private void viewAccountsForm_BalanceRequested(object sender, EventArgs e)
        {
            int ewalletAccountID = viewAccountsForm.GetSelectedAccountID();
            string currency = viewAccountsForm.GetSelectedCurrency();
            TransactionInfo balanceResponse = host.GetAccountBalance(ewalletAccountID, currency);
            if (balanceResponse.Success)
            {
                // Shows the amount followed by the currency code.
                host.ShowInfoMessage(balanceResponse.Amount.ToString() + " " + currency, "Current Balance");
            }
            else
            {
                host.ShowInfoMessage(balanceResponse.Message, "Error");
            }
        }
        #endregion

        public void Configure(Object sender, EventArgs e)
        {
            configureForm = new ConfigureForm();
            configureForm.ShowDialog();
            configureForm.Dispose();
        }
    }
}
