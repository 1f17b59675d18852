/*
 * Holds a client's public key as one settable string property.
 */
namespace TalriRo.Check
{
    public class RowClientInfo
    {
        public string PublicKey { get; set; }
    }
}
