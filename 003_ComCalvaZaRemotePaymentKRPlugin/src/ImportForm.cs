namespace Com.CalvaZa.RemotePayment.KRPlugin
{
    /// <summary>
    /// 008's import dialog (the bank file to read) plus the Mode the Closing handler reads.
    /// </summary>
    public class ImportForm : Com.CalvaZa.RemotePayment.TWPlugin.ImportForm
    {
        private Mode mode;

        public Mode Mode
        {
            get { return mode; }
            set { mode = value; }
        }
    }
}
