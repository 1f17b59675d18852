namespace TalriRo
{
    /// <summary>
    /// Security protocol used by the mail connection.
    /// </summary>
    public enum MailProtocol
    {
        /// <summary>
        /// Security protocol for the mail connection.
        /// </summary>
        SSL, TLS, NONE
    }	
}
