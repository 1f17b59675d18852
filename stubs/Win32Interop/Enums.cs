// Stand-in for Win32Interop's Enums namespace: the window messages (WM) and non-client hit-test
// results (HT) that the callers use, with their real Windows numbers.
namespace Win32Interop.Enums
{
    /// <summary>Window messages.</summary>
    public enum WM : uint
    {
        WM_ACTIVATE = 0x0006,
        WM_NCHITTEST = 0x0084,
        WM_NCLBUTTONDOWN = 0x00A1,
    }

    /// <summary>Results of WM_NCHITTEST.</summary>
    public enum HT
    {
        HTSYSMENU = 3,
        HTMENU = 5,
        HTMINBUTTON = 8,
        HTMAXBUTTON = 9,
        HTCLOSE = 20,
    }
}
