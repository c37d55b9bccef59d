namespace Com.CalvaZa.RemotePayment.MXPlugin
{
    /// <summary>
    /// The commission states Plugin sets and tests, with the host's values.
    /// </summary>
    public enum PaymentState : int
    {
        CREATED = 1,
        PAID = 6,
        INVOICED = 9
    }

    /// <summary>
    /// The state-change reason Verify Invoice sets, with the host's value.
    /// </summary>
    public enum ReasonType : int
    {
        INVOICED_DM = 6
    }
}
