// Stand-in for the Remote Payment program's plug-in interface assembly: the members the plug-ins use.
using System;

namespace Com.CalvaZa.RemotePayment.Common
{
    /// <summary>
    /// The answer of an e-wallet call: whether it succeeded or why not, and what it gave back.
    /// </summary>
    public class TransactionInfo
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public byte CommissionState { get; set; }
        public short? StateReason { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string TransactionId { get; set; }
        public decimal Amount { get; set; }
    }
}
