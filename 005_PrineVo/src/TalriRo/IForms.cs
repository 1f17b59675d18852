namespace TalriRo
{
    public interface IModuleScreen
    {
        // gọi khi cập nhật các menu 
        void ReloadMenus();
    }

    /// <summary>
    /// SSL is 0, so it is the default protocol.
    /// </summary>
    public enum MailProtocol
    {
        SSL,
        TLS,
        NONE
    }
}
