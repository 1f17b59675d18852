/*
 * Carries a client's public key string as one settable property.
 */
namespace TalriRo.Check
{
    public class RowClientInfo
    {
        public string PublicKey { get; set; }
    }
}
