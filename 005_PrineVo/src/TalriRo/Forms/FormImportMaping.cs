namespace TalriRo.Forms
{
    /// <summary>
    /// Callback signature whose subscribers receive a ValvaTix.XlsxReader instance.
    /// </summary>
    public delegate void ReadXlsxEventHandler(ValvaTix.XlsxReader reader);
}
