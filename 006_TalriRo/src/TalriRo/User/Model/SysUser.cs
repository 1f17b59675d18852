/*
 * Copies one user DataRow's account, group, employee and department columns into properties with
 * Fields.ToRowText. The row must carry every column named here; what a missing or null column
 * yields is decided by Fields. Password and Salt are copied as stored, with no checking.
 */
using System.Data;

namespace TalriRo.User.Model
{
    class SysUser
    {
        public SysUser(DataRow row)
        {
            UserID = Fields.ToRowText(row, "UserID");
            UserName = Fields.ToRowText(row, "UserName");
            Password = Fields.ToRowText(row, "Password");
            Salt = Fields.ToRowText(row, "Salt");
            GroupID = Fields.ToRowText(row, "GroupID");
            GroupName = Fields.ToRowText(row, "GroupName");
            EmpID = Fields.ToRowText(row, "EmpID");

            MaCNBP = Fields.ToRowText(row, "MaCNBP");
            QLBoPhan = Fields.ToRowText(row, "QLBoPhan");
            // This is the only boolean field, so it is read with ToRowBool.
            LaQuanLy = Fields.ToRowBool(row, "LaQuanLy");
        }

        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Salt { get; set; }
        public string GroupID { get; set; }
        public string GroupName { get; set; }
        public string EmpID { get; set; }
        public string MaCNBP { get; set; }
        public string QLBoPhan { get; set; }
        public bool LaQuanLy { get; set; }
    }
}
