// Stand-in for the Remote Payment program's plug-in interface assembly: the members the plug-ins use.
using System;
using System.Collections.Generic;
using System.Data;
using Com.CalvaZa.RemotePayment.Common;

namespace Com.CalvaZa.RemotePayment.PluginInterface
{
    /// <summary>
    /// What the host program offers a plug-in: the loaded checks, loading more, sending changed
    /// rows back, the selected week and check date, messages, the log, a splash window and the
    /// e-wallet calls.
    /// </summary>
    public interface IPluginHost
    {
        DataSet GetAllChecks();
        DataSet GetSelectedChecks();
        DataRow GetOriginalRowById(int comstatusId);
        DataRow GetOriginalRowByAgentWeek(int agentId, int week);
        void GetChecks(List<int> comstatusIds);
        void GetChecks(int[] agentIds, int[] weeks);
        void GetChecks(int week, string country);
        void TransmitUpdates(bool refresh);
        int GetSelectedWeek();
        DateTime GetCheckDate();
        short StateReasonLookup(string code);

        void ShowInfoMessage(string message, string title);
        void ShowInfoMessage(string message);
        void ShowWarningMessage(string message, string title);
        void ShowWarningMessage(string message);
        void ShowStopMessage(string message, string title);
        bool ShowYesNoMessage(string message, string title);
        bool ShowYesNoMessage(string message);
        void LogError(string message, Exception ex);
        void LogWarning(string message, Exception ex);
        void LogInfo(string message, Exception ex);
        void ShowSplash(string message);
        void HideSplash();

        DataTable GetEwalletAccounts(int agentId);
        DataSet GetAgentInfoForNewEwalletAccount(int agentId);
        TransactionInfo CreateEWalletAccount(int agentId, int ewalletProviderId, string cardNumber,
            string firstName, string lastName, string middleName, DateTime birthDate,
            string address1, string address2, string address3, string city, string stateOrRegion,
            string postalCode, string country, string email, string homePhoneAreaCode, string homePhone,
            string workPhoneAreaCode, string workPhone, string workPhoneExt, string mobilePhoneAreaCode,
            string mobilePhone, string currency, bool webAccess, int timeZoneOffset,
            string governmentIdType, string governmentId, string governmentIdIssuingCountry,
            string governmentIdIssuingRegion, DateTime governmentIdIssueDate, DateTime governmentIdExpirationDate);
        TransactionInfo PayCommissionToEwalletAccount(int commissionId);
        TransactionInfo GetAccountBalance(int accountId, string currency);
        int AssignCardToAgent(int agentId, string cardNumber);
    }
}
