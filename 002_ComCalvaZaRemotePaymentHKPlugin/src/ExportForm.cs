using System;

namespace Com.CalvaZa.RemotePayment.HKPlugin
{
    /// <summary>
    /// 008's export dialog (file filter, file name, "All" or "Selected only") with the export the
    /// plug-in writes when it closes with OK.
    /// </summary>
    public class ExportForm : Com.CalvaZa.RemotePayment.TWPlugin.ExportForm
    {
        private ExportMode exportMode;

        public ExportMode ExportMode
        {
            get
            {
                return exportMode;
            }
            set
            {
                exportMode = value;
            }
        }
    }

    public enum ExportMode
    {
        Autopay,
        Checks,
        Commissions,
        MailingList
    }
}
