// Plain stand-in for the Remote Payment program (not available here): the IPluginHost e-wallet calls,
// answered from DATA.xml's agents, e-wallet providers, accounts and cards.
using System;
using System.Data;
using Com.CalvaZa.RemotePayment.Common;

namespace Com.CalvaZa.RemotePayment.Host
{
    public partial class MainForm
    {
        /// <summary>
        /// A new table with copies of the server table's rows that match filter.
        /// </summary>
        private DataTable CopyRows(string table, string filter)
        {
            DataTable copy = server.Tables[table].Clone();
            foreach (DataRow row in server.Tables[table].Select(filter))
            {
                copy.ImportRow(row);
            }
            return copy;
        }

        public DataTable GetEwalletAccounts(int agentId)
        {
            return CopyRows("EWalletAccounts", "agentId = " + agentId);
        }

        /// <summary>
        /// Table 0 the e-wallet providers, table 1 the agent's row; both empty for an unknown agent.
        /// </summary>
        public DataSet GetAgentInfoForNewEwalletAccount(int agentId)
        {
            DataTable agent = CopyRows("Agents", "agentId = " + agentId);
            DataSet info = new DataSet();
            info.Tables.Add(CopyRows("EWalletProviders", agent.Rows.Count > 0 ? "" : "1 = 0"));
            info.Tables.Add(agent);
            return info;
        }

        /// <summary>
        /// Adds the account with a zero balance, keeping the provider, currency, card, names, email
        /// and web access; TransactionId is the new account's id.
        /// </summary>
        public TransactionInfo CreateEWalletAccount(int agentId, int ewalletProviderId, string cardNumber,
            string firstName, string lastName, string middleName, DateTime birthDate,
            string address1, string address2, string address3, string city, string stateOrRegion,
            string postalCode, string country, string email, string homePhoneAreaCode, string homePhone,
            string workPhoneAreaCode, string workPhone, string workPhoneExt, string mobilePhoneAreaCode,
            string mobilePhone, string currency, bool webAccess, int timeZoneOffset,
            string governmentIdType, string governmentId, string governmentIdIssuingCountry,
            string governmentIdIssuingRegion, DateTime governmentIdIssueDate, DateTime governmentIdExpirationDate)
        {
            TransactionInfo info = new TransactionInfo();
            DataTable accounts = server.Tables["EWalletAccounts"];
            if (server.Tables["Agents"].Rows.Find(agentId) == null)
            {
                info.Message = "Agent " + agentId + " does not exist";
            }
            else if (server.Tables["EWalletProviders"].Rows.Find((short)ewalletProviderId) == null)
            {
                info.Message = "E-wallet provider " + ewalletProviderId + " does not exist";
            }
            else
            {
                object lastId = accounts.Compute("MAX(EWalletAccountId)", "");
                int accountId = lastId == DBNull.Value ? 1 : (int)lastId + 1;
                accounts.Rows.Add(accountId, agentId, ewalletProviderId, currency, 0m, cardNumber,
                    firstName, middleName, lastName, email, webAccess);
                SaveServer();
                info.Success = true;
                info.TransactionId = accountId.ToString();
            }
            return info;
        }

        /// <summary>
        /// Credits the commission's AmtNative to the agent's first account and marks the commission
        /// Completed (6) with the reason of code EW, today's date and a transaction id.
        /// </summary>
        public TransactionInfo PayCommissionToEwalletAccount(int commissionId)
        {
            TransactionInfo info = new TransactionInfo();
            DataRow check = server.Tables["Checks"].Rows.Find(commissionId);
            DataRow[] accounts = server.Tables["EWalletAccounts"].Select("agentId = " + check["agentId"]);
            if (accounts.Length == 0)
            {
                info.Message = "Agent " + check["agentId"] + " has no e-wallet account";
                return info;
            }
            accounts[0]["Balance"] = (decimal)accounts[0]["Balance"] + (decimal)check["AmtNative"];
            info.Success = true;
            info.CommissionState = 6;
            info.StateReason = StateReasonLookup("EW");
            info.TransactionDate = DateTime.Now;
            info.TransactionId = accounts[0]["EWalletAccountId"] + "-" + commissionId;
            check["commissionPayStateID"] = info.CommissionState;
            check["stateChangeReasonID"] = info.StateReason;
            check["TransactionDate"] = info.TransactionDate;
            check["transactionID"] = info.TransactionId;
            SaveServer();
            return info;
        }

        public TransactionInfo GetAccountBalance(int accountId, string currency)
        {
            TransactionInfo info = new TransactionInfo();
            DataRow account = server.Tables["EWalletAccounts"].Rows.Find(accountId);
            if (account == null || (string)account["Currency"] != currency)
            {
                info.Message = "There is no " + currency + " account " + accountId;
            }
            else
            {
                info.Success = true;
                info.Amount = (decimal)account["Balance"];
            }
            return info;
        }

        /// <summary>
        /// 0 when the card is now the agent's; -101 unknown agent, -104 unknown card, -105 the agent
        /// already has a card, -106 another agent holds the card.
        /// </summary>
        public int AssignCardToAgent(int agentId, string cardNumber)
        {
            DataRow agent = server.Tables["Agents"].Rows.Find(agentId);
            if (agent == null)
            {
                return -101;
            }
            if (server.Tables["Cards"].Rows.Find(cardNumber) == null)
            {
                return -104;
            }
            if (agent["PmtCardNumber"] != DBNull.Value)
            {
                return -105;
            }
            if (server.Tables["Agents"].Select("PmtCardNumber = " + Quote(cardNumber)).Length > 0)
            {
                return -106;
            }
            agent["PmtCardNumber"] = cardNumber;
            SaveServer();
            return 0;
        }
    }
}
