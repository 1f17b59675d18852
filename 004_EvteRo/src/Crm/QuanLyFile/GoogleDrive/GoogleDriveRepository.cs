using System;
using EvteRo.EInvoice;
using WelteRex;
using PrineVo;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    /// <summary>Một dòng cấu hình kết nối Google Drive (bảng S12T_GoogleDrive_Config).</summary>
    public class GoogleDriveConfig
    {
        public int ConfigID { get; set; }
        public string Email { get; set; }
        public string RefreshTokenEnc { get; set; }
        public string Scope { get; set; }
        /// <summary>Tên thư mục gốc trên Drive ("Adaline").</summary>
        public string RootFolderName { get; set; }
        /// <summary>ID Drive của thư mục gốc.</summary>
        public string RootFolderId { get; set; }
        public int AutoSyncMinutes { get; set; }
        public string ConnectedBy { get; set; }
        public DateTime? ConnectedAt { get; set; }
        public DateTime? LastSyncAt { get; set; }
        public string LastSyncMachine { get; set; }
        public string LastSyncStatus { get; set; }

        /// <summary>Giải mã refresh token. Trả null nếu giá trị lưu không ở dạng đã mã hóa.</summary>
        public string RefreshToken
        {
            get { return SecretProtector.IsProtected(RefreshTokenEnc) ? SecretProtector.Unprotect(RefreshTokenEnc) : null; }
        }
    }

    /// <summary>Truy cập bảng S12T_GoogleDrive_Config. Không chứa logic đồng bộ.</summary>
    public static class GoogleDriveRepository
    {
        public const string DefaultRootFolderName = "Adaline";

        /// <summary>Kết nối đang hiệu lực (nếu có).</summary>
        public static GoogleDriveConfig GetActive()
        {
            // If several rows are active, the one with the highest ConfigID wins.
            return PrineVo.Db.QueryFirstOrDefault<GoogleDriveConfig>(
                "select top 1 * from S12T_GoogleDrive_Config where IsActive = 1 order by ConfigID desc");
        }

        /// <summary>
        /// Lưu kết nối mới và vô hiệu mọi kết nối cũ, trong cùng một transaction.
        /// </summary>
        public static GoogleDriveConfig SaveConnection(string email, string refreshToken, string scope, string rootFolderId)
        {
            // Only the protected form of the refresh token is written to the table.
            var enc = SecretProtector.Protect(refreshToken);
            PrineVo.Db.ExecTran(db =>
            {
                // Clearing every active row first leaves the new row as the only active one. If
                // the insert fails, the old connection stays active.
                db.Execute("update S12T_GoogleDrive_Config set IsActive = 0 where IsActive = 1");
                db.Execute(@"insert into S12T_GoogleDrive_Config (Email, RefreshTokenEnc, Scope, RootFolderName, RootFolderId, IsActive, ConnectedBy, ConnectedAt)
values (@Email, @RefreshTokenEnc, @Scope, @RootFolderName, @RootFolderId, 1, @ConnectedBy, getdate())",
                    new { Email = email ?? "", RefreshTokenEnc = enc, Scope = scope, RootFolderName = DefaultRootFolderName, RootFolderId = rootFolderId, ConnectedBy = CurrentUserName });
            });
            // Read back so the caller gets the stored row with its ConfigID.
            return GetActive();
        }

        public static void UpdateRootFolder(int configId, string rootFolderId)
        {
            PrineVo.Db.Execute("update S12T_GoogleDrive_Config set RootFolderId = @RootFolderId where ConfigID = @ConfigID",
                new { ConfigID = configId, RootFolderId = rootFolderId });
        }

        /// <summary>Ghi nhận trạng thái lần đồng bộ gần nhất.</summary>
        public static void UpdateLastSync(int configId, string status)
        {
            // Status is capped at 1000 characters before writing.
            if (status != null && status.Length > 1000) status = status.Substring(0, 1000);
            PrineVo.Db.Execute(@"update S12T_GoogleDrive_Config set LastSyncAt = getdate(), LastSyncMachine = @Machine, LastSyncStatus = @Status
where ConfigID = @ConfigID",
                new { ConfigID = configId, Machine = Environment.MachineName, Status = status });
        }

        public static void Disconnect(int configId)
        {
            // Only clears the flag. The row and its encrypted token remain.
            PrineVo.Db.Execute("update S12T_GoogleDrive_Config set IsActive = 0 where ConfigID = @ConfigID", new { ConfigID = configId });
        }

        private static string CurrentUserName
        {
            get
            {
                var u = PrineVo.CurrentUser.User;
                // Falls back to the Windows user name when no application user is signed in.
                return string.IsNullOrEmpty(u) ? Environment.UserName : u;
            }
        }
    }
}
