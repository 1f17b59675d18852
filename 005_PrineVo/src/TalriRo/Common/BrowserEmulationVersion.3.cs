namespace TalriRo.Common
{
    /// <summary>
    /// Internet Explorer Browser Emulation Version Enum
    /// related to registry value: Software\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION
    /// https://msdn.microsoft.com/en-us/library/ee330730.aspx#browser_emulation
    /// </summary>
    public enum BrowserEmulationVersion
    {
        // ie7 by default
        Default = 0,
        /// <summary>
        /// Values are the numbers written to the FEATURE_BROWSER_EMULATION registry key; Standards
        /// variants force that IE mode regardless of DOCTYPE.
        /// </summary>
        Version7 = 7000,
        Version8 = 8000,
        Version8Standards = 8888,
        Version9 = 9000,
        Version9Standards = 9999,
        Version10 = 10000,
        Version10Standards = 10001,
        Version11 = 11000,
        Version11Edge = 11001
    }
}
