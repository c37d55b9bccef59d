using System;
using System.Data;
using System.Windows.Forms;
using Com.CalvaZa.RemotePayment.EWalletPlugin;
using Xunit;

namespace Com.CalvaZa.RemotePayment.Tests
{
    public class EWalletPluginTests
    {
        /// <summary>A key as InputDevice reports it from this device to the open form.</summary>
        private static void PressKey(Form form, string device, string key)
        {
            InputDevice input = HostSession.Get<InputDevice>(form, "inputDevice");
            InputDevice.DeviceInfo info = new InputDevice.DeviceInfo();
            info.deviceName = device;
            info.vKey = key;
            // Reads the event's backing delegate and invokes its handlers directly, as the device
            // would.
            HostSession.Get<Delegate>(input, "KeyPressed").DynamicInvoke(input,
                new InputDevice.KeyControlEventArgs(info, InputDevice.DeviceType.Key));
        }

        /// <summary>
        /// The balance button reports "Current Balance" as a message before the dialog is closed.
        /// </summary>
        private static void ClickBalanceAndClose(Form form)
        {
            HostSession.Get<Button>(form, "buttonBalance").PerformClick();
            HostSession.ClickOK(form);
        }

        [Fact]
        public void CreateAccountAddsTheAccountAndListsIt()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                session.Select(7001);
                // The first handler answers the account form, and the second answers the accounts
                // list shown after it.
                session.Run("Create Account", delegate(Form form)
                {
                    Assert.Equal("Miller", HostSession.Get<TextBox>(form, "lastNameTextBox").Text);
                    // Name and birth date come prefilled from the selected commission's agent.
                    Assert.Equal(new DateTime(1975, 6, 1), ((AccountForm)form).BirthDate);
                    // Index 1 is stored as provider 2 (checked below).
                    HostSession.Get<ComboBox>(form, "accountTypeComboBox").SelectedIndex = 1;
                    HostSession.ClickOK(form);
                }, delegate(Form form)
                {
                    Assert.Equal(1, HostSession.Get<DataGridView>(form, "accountsGrid").Rows.Count);
                    ClickBalanceAndClose(form);
                });

                DataRow account = session.Server().Tables["EWalletAccounts"].Select("agentId = 701")[0];
                Assert.Equal(7102, account["EWalletAccountId"]);
                Assert.Equal((short)2, account["EWalletProviderId"]);
                Assert.Equal("Grace", account["FirstName"]);
                Assert.Equal("grace.miller@example.com", account["Email"]);
                Assert.Equal(true, account["WebAccess"]);
                // A new account reports a zero balance.
                Assert.Equal(new[] { "Success: Account successfully created", "Current Balance: 0 USD" }, session.Messages);
            }
        }

        [Fact]
        public void PayCommissionCreditsTheAccountAndCompletesTheCommission()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                session.Select(7002);
                session.Run("Pay Commission");
                session.Run("View Accounts", ClickBalanceAndClose);

                DataSet server = session.Server();
                DataRow check = server.Tables["Checks"].Rows.Find(7002);
                Assert.Equal(6, session.State(7002));
                Assert.Equal((short)701, check["stateChangeReasonID"]);
                // The transaction id joins the account id and the commission id: 7101-7002.
                Assert.Equal("7101-7002", check["transactionID"]);
                Assert.Equal(DateTime.Today, ((DateTime)check["TransactionDate"]).Date);
                Assert.Equal(80.00m, server.Tables["EWalletAccounts"].Rows.Find(7101)["Balance"]);
                // The host's own row is updated as well as the server tables.
                DataRow row = session.Host.GetOriginalRowById(7002);
                Assert.Equal((byte)6, row["commissionPayStateID"]);
                Assert.Equal((short)701, row["stateChangeReasonID"]);
                Assert.Equal("7101-7002", row["transactionID"]);
                Assert.Equal(new[] { "Current Balance: 80.00 USD" }, session.Messages);
            }
        }

        [Fact]
        public void IssueCardAssignsAFreeCardAndKeepsTheDialogOpenWhenAnotherAgentHoldsIt()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                session.Select(7001);
                session.Run("Issue Card", delegate(Form form)
                {
                    HostSession.SetText(form, "cardNumberTextBox", "7000000000000001");
                    HostSession.ClickOK(form);
                });
                session.Select(7002);
                session.Run("Issue Card", delegate(Form form)
                {
                    // The same card for a second agent is refused. The dialog stays open until it
                    // is cancelled, and agent 702 keeps no card.
                    HostSession.SetText(form, "cardNumberTextBox", "7000000000000001");
                    HostSession.ClickOK(form);
                    Assert.True(form.Visible);
                    form.DialogResult = DialogResult.Cancel;
                });

                DataTable agents = session.Server().Tables["Agents"];
                Assert.Equal("7000000000000001", agents.Rows.Find(701)["PmtCardNumber"]);
                Assert.Equal(DBNull.Value, agents.Rows.Find(702)["PmtCardNumber"]);
                Assert.Equal(new[]
                {
                    "Success: The card has been assigned successfully",
                    "Failure: This card has been assigned to another agent"
                }, session.Messages);
            }
        }

        [Fact]
        public void MarkVerifiedVerifiesCreatedCommissionsOnly()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                session.Select(7001, 7004);
                session.Run("Mark Verified");
                // Only the Created commission 7001 is verified (9). The already completed 7004
                // stays at 6 without any message.
                Assert.Equal(9, session.State(7001));
                Assert.Equal((short)6, session.Server().Tables["Checks"].Rows.Find(7001)["stateChangeReasonID"]);
                Assert.Equal(6, session.State(7004));
                Assert.Empty(session.Messages);
            }
        }

        [Fact]
        public void ConfigureSavesTheCardReaderWhoseKeysIssueCardTypes()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                session.Run("Configure", delegate(Form form)
                {
                    // The device that sends a key while Configure is open is saved as the card
                    // reader.
                    PressKey(form, "Card reader 1", "7");
                    HostSession.ClickOK(form);
                });
                session.Select(7001);
                session.Run("Issue Card", delegate(Form form)
                {
                    foreach (char key in "7000000000000002")
                    {
                        PressKey(form, "Card reader 1", key.ToString());
                    }
                    // A key from another device is ignored, so no trailing 5 reaches the card
                    // number.
                    PressKey(form, "Keyboard", "5");
                    HostSession.ClickOK(form);
                });

                Assert.Equal("7000000000000002", session.Server().Tables["Agents"].Rows.Find(701)["PmtCardNumber"]);
                Assert.Equal(new[] { "Success: The card has been assigned successfully" }, session.Messages);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.Run("About");
                Assert.Equal(new[] { "About EWallet Plugin: EWallet Plugin for Remote Payment.Version:1.0.0.0\r\nCopyright (c) Contoso 2011" }, session.Messages);
            }
        }

        [Fact]
        public void CreateAccountAppliesEachProvidersEmailRulesFromTheFirstSelection()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                session.Select(7002);
                session.Run("Create Account", delegate(Form form)
                {
                    AccountForm account = (AccountForm)form;
                    // Fields are filled from the first selection. The first provider gets a
                    // generated e-mail that cannot be edited and no web access.
                    Assert.Equal("98-7654321", account.GovermentId);
                    Assert.Equal("A702@wallet.example", account.Email);
                    Assert.False(account.EmailEnabled);
                    Assert.False(account.WebAccess);
                    HostSession.Get<ComboBox>(form, "accountTypeComboBox").SelectedIndex = 1;
                    // The second provider uses the agent's own e-mail, makes it editable and turns
                    // on web access.
                    Assert.Equal("henry.ortiz@example.com", account.Email);
                    Assert.True(account.EmailEnabled);
                    Assert.True(account.WebAccess);
                    // The third provider clears the e-mail and disables both.
                    HostSession.Get<ComboBox>(form, "accountTypeComboBox").SelectedIndex = 2;
                    Assert.Equal("", account.Email);
                    Assert.False(account.EmailEnabled);
                    Assert.False(account.WebAccess);
                    form.DialogResult = DialogResult.Cancel;
                });

                // The agent already has an account, so a confirmation comes first. Cancelling the
                // form leaves the single account in place.
                Assert.Equal(new[] { "Account exists: It appears that the agents has an ewallet account already. "
                    + "Are you sure you would like to create a new account?" }, session.Messages);
                Assert.Single(session.Server().Tables["EWalletAccounts"].Select("agentId = 702"));
            }
        }

        [Fact]
        public void PayCommissionShowsASingleFailureAndSumsUpSeveral()
        {
            using (HostSession session = new HostSession(typeof(Plugin)))
            {
                session.GetData(216, "PH");
                // A single failed payment shows its own error.
                session.Select(7003);
                session.Run("Pay Commission");
                // Several commissions ask for confirmation first and only summarise the failures.
                // 7002 is paid and 7003 stays Created.
                session.Select(7002, 7003);
                session.Run("Pay Commission");

                Assert.Equal(new[]
                {
                    "Error paying comission: Agent 703 has no e-wallet account",
                    "Multiple commissions: You have selected more than 1 comission to pay. Are you sure you would like to pay several comissions at the same time?",
                    "Some errors occured: Some comissions were not paid. Please try to pay these comissions individually to see the error."
                }, session.Messages);
                Assert.Equal(6, session.State(7002));
                Assert.Equal(1, session.State(7003));
            }
        }
    }
}
