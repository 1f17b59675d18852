/*
 * Entry points for the access-control data of forms. A static constructor subscribes
 * PermissionChecker processing to the shared MessageBroker, so publishing a check runs it later on
 * a task. GetDataI18n loads a form's sys_AclForm rows stamped with the current module. The
 * permission getters read a user's sys_Acl rows through CacheManager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CacheManager = PrineVo.CacheManager;
using TalriRo.Message;
using PrineVo;
using static PrineVo.DataUtil;

namespace TalriRo.Permission
{
    public static class PermissionFactory
    {
        /// <summary>
        /// C# runs this once, before the class's first static member is used, so the handler is in
        /// place before PublishCheckPermission publishes.
        /// </summary>
        static PermissionFactory()
        {
            MessageBroker.Default.Subscribe<PermissionChecker>(payload => payload.Payload.Process());
        }

        public static void PublishCheckPermission(SydaraModType modType, IDictionary<string, string> dic)
        {
            // The boxed module type serves as the source and is never null, so the broker does not
            // drop the message. Publish returns before Process runs.
            MessageBroker.Default.Publish(modType, new PermissionChecker {ModType = modType, Items = dic});
        }

        public static DataTable GetDataI18n(this Form frm, string frmName = "")
        {
            var parentID = SidebarManager.CurrentModule.ToString();

            var formName = string.IsNullOrEmpty(frmName) ? frm.Name : frmName;
            var modID = Db.QueryScalar("SELECT top 1 FormID FROM dbo.sys_AclForm WHERE ControlName = @ParentID and FormName='Main'", "@ParentID", SqlDbType.NVarChar, parentID);

            var dtAcl = Db.QueryReturnTable("SELECT FormID,ModuleID, FormName,ControlName,ControlCaption,FormType,LabelWidth,ParentID\n" + "FROM sys_AclForm where FormName = @FormName", "@FormName", SqlDbType.NVarChar, formName);
            UISetting.GetFormControl(dtAcl, formName, frm);
            // This loop runs after UISetting.GetFormControl has had the table. It overwrites
            // ParentID and ModuleID on each row present at that point with the current module's
            // values, in memory only.
            foreach (DataRow row in dtAcl.Rows)
            {
                CoreCols.SetValue("ParentID", row, parentID);
                CoreCols.SetValue("ModuleID", row, modID);
            }

            return dtAcl;
        }

        private static string GetParentID(Form frm)
        {
            var s = frm.ToString();
            var text = frm.Text.ToLower();
            string parentID;
            // Tests run in order and the first match wins, so a name containing both BanHang and
            // Kho maps to lblCN5BanHang. The menu-text test applies only to the danh mục case, and
            // anything unmatched gets lblCN8QuanTri.
            if (s.Contains("BanHang")) parentID = "lblCN5BanHang";
            else if (s.Contains("MuaHang")) parentID = "lblCN6MuaHang";
            else if (s.Contains("GiaCong")) parentID = "lblCN10GiaCong";
            else if (s.Contains("CongNo")) parentID = "lblCN9CongNo";
            else if (s.Contains("Kho")) parentID = "lblCN7Kho";
            else if (s.Contains("ThuChi")) parentID = "lblCN4ThuChiTien";
            else if (s.Contains("KhuyenMai")) parentID = "lblCN3KhuyenMai";
            else if (s.Contains("HeThong")) parentID = "lblCN1HeThong";
            else if (s.Contains("DanhMuc") || text.Contains("danh mục")) parentID = "lblCN2DanhMuc";
            else if (s.Contains("CamDo")) parentID = "lblCN12CamDo";
            else parentID = "lblCN8QuanTri";

            return parentID;
        }

        public static DataTable GetMainPermission()
        {
            return GetDataPermission(GlobalRequest.Request.User, "Main");
        }

        public static DataTable GetDataPermission(string UserID, string FormName)
        {
            return CacheManager.FetchTable(DbTable.sys_Acl, "select ControlName,ControlCaption,IsEnabled,IsVisible\n" + "from sys_Acl\t\t\t\n" + "where UserID=@UserID and FormName = @FormName", "@UserID", SqlDbType.VarChar, UserID, "@FormName", SqlDbType.VarChar, FormName);
        }
    }
}
