namespace Com.CalvaZa.RemotePayment.KRPlugin
{
    /// <summary>
    /// The job an ExportForm or ImportForm was opened for.
    /// </summary>
    public enum Mode : int
    {
        Verify,
        Remit,
        Accounting,
        Adjustments
    }
}
