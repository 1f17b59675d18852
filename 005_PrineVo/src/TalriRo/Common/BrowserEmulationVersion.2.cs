namespace TalriRo.Common
{
    /// <summary>
    /// Numbers match the WebBrowser FEATURE_BROWSER_EMULATION values, so they must not be
    /// renumbered.
    /// </summary>
    public enum BrowserEmulationVersion
    {
        Default = 0, // IE7
        Version7 = 7000, // IE7
        Version8 = 8000, // IE8
        Version8Standards = 8888, // IE8, Standards mode
        Version9 = 9000, // IE9
        Version9Standards = 9999, // IE9, Standards Mode
        Version10 = 10000, // IE10
        Version10Standards = 10001, // IE10, Standards
        Version11 = 11000, // IE11
        Version11Edge = 11001 // IE11, Edge mode
    }
}
