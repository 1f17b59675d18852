
/*
 * Carries one user's account record (ID, name, password and salt fields, group, employee code and
 * optional locale), which CurrentUser.SetGlobal copies into the static session state.
 */
namespace PrineVo
{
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
