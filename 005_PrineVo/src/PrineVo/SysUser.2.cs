namespace PrineVo
{
    /// <summary>
    /// Account record passed to CurrentUser.SetGlobal at login. Empty EmpID or FullName falls back
    /// to UserID there, and a null CurrentLocale defers to the local setting.
    /// </summary>
    public class SysUser
    {
        public string UserID { get; set; }
        public string FullName { get; set; }
        public string Password { get; set; }
        public string Salt { get; set; }
        public int GroupID { get; set; }
        public string GroupName { get; set; }
        public string EmpID { get; set; }
        public string MaCNBP { get; set; }
        public string QLBoPhan { get; set; }
        public bool LaQuanLy { get; set; }
        public bool IsAdminGroup { get; set; }
        public I18nLocale? CurrentLocale { get; set; }

    }

}
