/*
 * Coordinates which client may edit a voucher, identified by ID1 and an optional type code. It
 * does this with an exclusive, session-owned SQL Server application lock held on a dedicated open
 * connection, plus a row in dbo.S00T_StateEdit that names the holder. TryAcquire takes the lock
 * and writes the row, and each ResetTimer call restarts the 15-minute inactivity timer. When that
 * timer fires, the lock and row are dropped but the document keys are kept. A 3-second watch timer
 * then polls the table for another editor, and the next ResetTimer or EnsureActiveLock tries to
 * take the lock back. Losing the document to someone else is reported through the onLockLost
 * callback with the parsed user name, and Release or Dispose clears all state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using NLog;
using PrineVo.Forms;
using static PrineVo.Views;

namespace PrineVo.Forms
{
    /// <summary>
    /// Class quản lý đồng bộ khóa chỉnh sửa chứng từ trên hệ thống Client - Server.
    /// Sử dụng SQL Server Session-owned Application Locks (sp_getapplock)
    /// kết hợp với bảng S00T_StateEdit và cơ chế hủy lock tự động sau 15 phút idle.
    /// </summary>
    public class ChungTuEditLock : IDisposable
    {
        private static readonly Logger log = LogManager.GetLogger("ChungTuEditLock");
        /// <summary>
        /// Minutes without a ResetTimer call before the lease is given up; also used to build the
        /// inactivity timer interval.
        /// </summary>
        public const int TimeoutMinutes = 15;
        /// <summary>
        /// Receives the name part of the other editor's tag when the lock is found lost; this may
        /// be an empty string when no StateEdit row was found.
        /// </summary>
        private readonly Action<string> _onLockLost;

        /// <summary>
        /// Connection whose session owns the application lock; it has to stay open for the lock to
        /// stay held, and it is null whenever no lock is held.
        /// </summary>
        private SqlConnection _connection;
        /// <summary>
        /// Applock name last granted; an inactivity timeout leaves it set, and only Release clears
        /// it.
        /// </summary>
        private string _resourceName;
        /// <summary>
        /// Built once per instance, written as UserID in S00T_StateEdit and compared against it, so
        /// two lock objects of the same login still get different tags.
        /// </summary>
        private readonly string _myUserTag = GetUserTag();
        /// <summary>
        /// Keys of the document last requested. They are kept after an idle expiry and after a
        /// rejected acquire, so reacquire and warnings know which document to use.
        /// </summary>
        private string _lockedId1;
        private string _lockedId2;
        private string _lockedLoaiCT;
        /// <summary>
        /// Both timers are WinForms timers, so their Tick handlers run on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer _inactivityTimer;
        private System.Windows.Forms.Timer _idleWatchTimer;

        /// <summary>
        /// True from an inactivity timeout until the next reacquire attempt or a detected takeover;
        /// while set, IsLocked is false and ResetTimer tries to reacquire.
        /// </summary>
        private bool _isLeaseExpired;
        /// <summary>
        /// Limits the lost-lock notice to once per loss; a rejected TryAcquire sets it because the
        /// user is warned there directly.
        /// </summary>
        private bool _lockLostWarned;

        public bool IsLocked
        {
            get
            {
                // All three must hold; after an inactivity timeout the resource name stays set, so
                // the expiry flag alone is what makes this false.
                return _connection != null && !string.IsNullOrEmpty(_resourceName) && !_isLeaseExpired;
            }
        }

        public ChungTuEditLock(Action<string> onLockLost)
        {
            _onLockLost = onLockLost;
        }

        /// <summary>
        /// Adapts a parameterless callback by dropping the user name; a null callback leaves
        /// _onLockLost null, so a loss is only logged.
        /// </summary>
        public ChungTuEditLock(Action onLockLost)
        {
            if (onLockLost != null)
            {
                _onLockLost = (string user) => onLockLost();
            }
        }

        /// <summary>
        /// Builds user#pid#first 8 hex digits of a new GUID, e.g. admin#4120#9f3c21ab, then cuts it
        /// to 50 characters to fit the NVarChar(50) UserID parameter; a very long user name can
        /// push out the pid and GUID parts.
        /// </summary>
        private static string GetUserTag()
        {
            string user = CurrentUser.User ?? "Unknown";
            int pid = Process.GetCurrentProcess().Id;
            string guid = Guid.NewGuid().ToString("N").Substring(0, 8);
            string tag = $"{user}#{pid}#{guid}";
            if (tag.Length > 50)
            {
                tag = tag.Substring(0, 50);
            }
            return tag;
        }

        /// <summary>
        /// Returns the text before the first '#': admin#4120#9f3c21ab gives admin. A tag with no
        /// '#', or one starting with '#' (index 0), is returned whole, and null or empty gives an
        /// empty string.
        /// </summary>
        public static string ParseUserName(string userTag)
        {
            if (string.IsNullOrEmpty(userTag)) return "";
            int idx = userTag.IndexOf('#');
            return idx > 0 ? userTag.Substring(0, idx) : userTag;
        }

        /// <summary>
        /// Trims the type code to 10 characters to match the VarChar(10) LoaiCT parameters, and
        /// turns empty into null so the SQL treats it as no type.
        /// </summary>
        private static string SafeLoaiCT(string loaiCT)
        {
            if (string.IsNullOrEmpty(loaiCT)) return null;
            return loaiCT.Length > 10 ? loaiCT.Substring(0, 10) : loaiCT;
        }

        /// <summary>
        /// id1 123 with type PN gives DOC_EDIT_PN_123, and with no type gives DOC_EDIT_123; acquire
        /// and reacquire both build the name here, so they target the same lock.
        /// </summary>
        private static string GetResourceName(string id1, string loaiCT)
        {
            string safeLoaiCT = SafeLoaiCT(loaiCT);
            if (string.IsNullOrEmpty(safeLoaiCT))
            {
                return $"DOC_EDIT_{id1}";
            }
            return $"DOC_EDIT_{safeLoaiCT}_{id1}";
        }

        /// <summary>
        /// Returns true when editing may go ahead. An empty id1 only drops any current lock and
        /// succeeds; an empty connection string also succeeds, with no lock taken and no keys
        /// stored.
        /// </summary>
        public bool TryAcquire(string id1, string id2, string loaiCT)
        {
            if (string.IsNullOrEmpty(id1))
            {
                Release();
                return true;
            }

            string resourceName = GetResourceName(id1, loaiCT);

            try
            {
                // Release lock hiện tại nếu có (chuyển chứng từ khác)
                Release();

                string connectionString = WelteRex.DbConfig.ConnectionString;
                if (string.IsNullOrEmpty(connectionString))
                {
                    return true;
                }

                // The connection is opened and kept rather than disposed, because a Session-owned
                // applock lasts only as long as this session.
                _connection = new SqlConnection(connectionString);
                _connection.Open();

                int result = ExecuteAppLock(_connection, resourceName);
                // sp_getapplock returns 0 or 1 when granted and a negative code otherwise; with a
                // zero timeout, a lock held elsewhere gives -1 at once instead of waiting.
                if (result >= 0)
                {
                    // Thành công
                    _resourceName = resourceName;
                    _lockedId1 = id1;
                    _lockedId2 = id2;
                    _lockedLoaiCT = loaiCT;
                    _isLeaseExpired = false;
                    _lockLostWarned = false;

                    // The StateEdit row is written on the lock's own connection after the grant,
                    // and only then does the idle countdown start.
                    RecordStateEdit(id1, id2, loaiCT);
                    StartInactivityTimer();
                    log.Info("[EditLock:{0}:{1}] Acquired edit lock for resource {2}", loaiCT, id1, resourceName);
                    return true;
                }
                else
                {
                    // Thất bại (bị chặn hoặc lỗi)
                    log.Warn("[EditLock:{0}:{1}] Lock request rejected with code {2} for resource {3}", loaiCT, id1, result, resourceName);
                    // The connection holds nothing, so it is closed, but the keys are still stored
                    // so WarnIfLockedByOther and EnsureActiveLock can refer to this document.
                    if (_connection != null)
                    {
                        _connection.Close();
                        _connection.Dispose();
                        _connection = null;
                    }

                    _lockedId1 = id1;
                    _lockedId2 = id2;
                    _lockedLoaiCT = loaiCT;
                    _isLeaseExpired = false;
                    _lockLostWarned = true;

                    // The other editor is read from S00T_StateEdit; if no row is found, the
                    // warning falls back to its generic text.
                    var editor = QueryCurrentEditingUser(id1, loaiCT);
                    ShowLockedWarning(editor.User, editor.Time, "sửa");
                    return false;
                }
            }
            catch (Exception ex)
            {
                log.Error("[EditLock:{0}:{1}] Error acquiring edit lock: {2}", loaiCT, id1, ex.Message, ex);
                // On any error the keys are kept and the message shows the exception text; false
                // is returned, so the caller treats the document as not locked.
                if (_connection != null)
                {
                    _connection.Close();
                    _connection.Dispose();
                    _connection = null;
                }

                _lockedId1 = id1;
                _lockedId2 = id2;
                _lockedLoaiCT = loaiCT;
                _isLeaseExpired = false;
                Views.Msg.Warning($"Không thể kiểm tra khóa chỉnh sửa chứng từ: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Called on user activity. After an idle expiry it tries to win the lock back, notifying
        /// on failure; otherwise it restarts a running countdown by Stop then Start, and does
        /// nothing when no countdown runs.
        /// </summary>
        public void ResetTimer()
        {
            if (_isLeaseExpired)
            {
                TryReacquireAfterLeaseExpired();
                return;
            }

            if (_inactivityTimer != null && _inactivityTimer.Enabled)
            {
                _inactivityTimer.Stop();
                _inactivityTimer.Start();
            }
        }

        /// <summary>
        /// Non-empty arguments overwrite the remembered keys first. Returns true while locked and
        /// tries a silent reacquire after an idle expiry. Otherwise it returns false, e.g. after a
        /// rejected acquire or once another user was found holding the document.
        /// </summary>
        public bool EnsureActiveLock(string id1 = null, string id2 = null, string loaiCT = null)
        {
            if (!string.IsNullOrEmpty(id1)) _lockedId1 = id1;
            if (!string.IsNullOrEmpty(id2)) _lockedId2 = id2;
            if (!string.IsNullOrEmpty(loaiCT)) _lockedLoaiCT = loaiCT;

            if (IsLocked)
            {
                return true;
            }

            if (_isLeaseExpired)
            {
                return TryReacquireAfterLeaseExpired(false);
            }

            return false;
        }

        /// <summary>
        /// Falls back to the remembered keys when arguments are empty and does nothing without an
        /// ID1. Full tags are compared ignoring case, so this instance's own row raises no warning,
        /// but a row from another window of the same login does.
        /// </summary>
        public void WarnIfLockedByOther(string id1 = null, string loaiCT = null, string actionText = "lưu")
        {
            string resolvedId1 = !string.IsNullOrEmpty(id1) ? id1 : _lockedId1;
            string resolvedLoaiCT = !string.IsNullOrEmpty(loaiCT) ? loaiCT : _lockedLoaiCT;

            if (string.IsNullOrEmpty(resolvedId1)) return;

            var editor = QueryCurrentEditingUser(resolvedId1, resolvedLoaiCT);
            if (!string.IsNullOrEmpty(editor.User) && !string.Equals(editor.User, _myUserTag, StringComparison.OrdinalIgnoreCase))
            {
                ShowLockedWarning(editor.User, editor.Time, actionText);
            }
        }

        /// <summary>
        /// Returns true when no document is remembered or no connection string is set, since
        /// nothing can be locked. A fresh connection is opened because the old one was closed at
        /// the timeout.
        /// </summary>
        public bool TryReacquireAfterLeaseExpired(bool notifyOnFailure = true)
        {
            if (string.IsNullOrEmpty(_lockedId1))
            {
                return true;
            }

            log.Info("[EditLock:{0}:{1}] User resumed activity after idle. Attempting to re-acquire edit lock.", _lockedLoaiCT, _lockedId1);

            try
            {
                string connectionString = WelteRex.DbConfig.ConnectionString;
                if (string.IsNullOrEmpty(connectionString))
                {
                    return true;
                }

                var newConnection = new SqlConnection(connectionString);
                newConnection.Open();

                string resourceName = GetResourceName(_lockedId1, _lockedLoaiCT);
                int result = ExecuteAppLock(newConnection, resourceName);

                // The new connection becomes the lock owner, the watch timer stops, and the
                // StateEdit row is rewritten so others see this tag again.
                if (result >= 0)
                {
                    _connection = newConnection;
                    _resourceName = resourceName;
                    _isLeaseExpired = false;
                    _lockLostWarned = false;
                    StopIdleWatchTimer();

                    RecordStateEdit(_lockedId1, _lockedId2, _lockedLoaiCT);
                    StartInactivityTimer();
                    log.Info("[EditLock:{0}:{1}] Successfully re-acquired edit lock silently.", _lockedLoaiCT, _lockedId1);
                    return true;
                }
                else
                {
                    // On rejection the expiry flag is cleared, so later ResetTimer calls stop
                    // retrying. The callback fires at most once per loss, and only when
                    // notifyOnFailure is true; EnsureActiveLock passes false.
                    newConnection.Close();
                    newConnection.Dispose();
                    _isLeaseExpired = false;
                    StopIdleWatchTimer();

                    log.Warn("[EditLock:{0}:{1}] Re-acquire failed because another user has taken the lock.", _lockedLoaiCT, _lockedId1);
                    if (notifyOnFailure && !_lockLostWarned)
                    {
                        _lockLostWarned = true;
                        var editor = QueryCurrentEditingUser(_lockedId1, _lockedLoaiCT);
                        string userName = ParseUserName(editor.User);
                        _onLockLost?.Invoke(userName);
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An error here leaves _isLeaseExpired set, so the next ResetTimer call tries
                // again.
                log.Error("[EditLock:{0}:{1}] Error trying to re-acquire edit lock: {2}", _lockedLoaiCT, _lockedId1, ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Runs once per countdown; the timer is disposed first so it cannot tick again. Unlike
        /// Release, this keeps the document keys, so the watch timer and a later reacquire know
        /// which document to use.
        /// </summary>
        private void InactivityTimer_Tick(object sender, EventArgs e)
        {
            StopInactivityTimer();
            log.Info("[EditLock:{0}:{1}] Inactivity timeout ({2} mins). Releasing database lock to allow other users to edit if needed.", _lockedLoaiCT, _lockedId1, TimeoutMinutes);

            _isLeaseExpired = true;
            _lockLostWarned = false;

            ReleaseDatabaseLock();
            StartIdleWatchTimer();
        }

        private void IdleWatchTimer_Tick(object sender, EventArgs e)
        {
            // Stops polling once the lease was reacquired, a takeover was already reported, or
            // Release cleared the keys.
            if (!_isLeaseExpired || string.IsNullOrEmpty(_lockedId1))
            {
                StopIdleWatchTimer();
                return;
            }

            try
            {
                var editor = QueryCurrentEditingUser(_lockedId1, _lockedLoaiCT);
                // A row under another tag means someone took the document while this form was
                // idle. The loss is reported once and the expiry flag cleared to end retries; with
                // no row, polling simply continues.
                if (!string.IsNullOrEmpty(editor.User) && !string.Equals(editor.User, _myUserTag, StringComparison.OrdinalIgnoreCase))
                {
                    string userName = ParseUserName(editor.User);
                    log.Warn("[EditLock:{0}:{1}] Another user '{2}' ({3}) acquired edit lock while form was idle.", _lockedLoaiCT, _lockedId1, userName, editor.User);

                    StopIdleWatchTimer();
                    _isLeaseExpired = false;
                    _lockLostWarned = true;
                    _onLockLost?.Invoke(userName);
                }
            }
            catch (Exception ex)
            {
                log.Warn("[EditLock:{0}:{1}] Error in idle watch timer: {2}", _lockedLoaiCT, _lockedId1, ex.Message);
            }
        }

        /// <summary>
        /// Requests an exclusive lock owned by the connection's session with a zero timeout, and
        /// reads sp_getapplock's return code back as a scalar.
        /// </summary>
        private int ExecuteAppLock(SqlConnection conn, string resourceName)
        {
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = @"
                    DECLARE @res int;
                    EXEC @res = sp_getapplock 
                        @Resource = @ResourceName, 
                        @LockMode = 'Exclusive', 
                        @LockOwner = 'Session', 
                        @LockTimeout = 0;
                    SELECT @res;";
                var p1 = cmd.Parameters.Add("@ResourceName", SqlDbType.NVarChar, 255);
                p1.Value = resourceName;

                object result = cmd.ExecuteScalar();
                // A null or DBNull scalar maps to -999, which callers treat as rejected because it
                // is negative.
                if (result != null && result != DBNull.Value)
                {
                    return Convert.ToInt32(result);
                }
                return -999; // Trả về error code không xác định
            }
        }

        /// <summary>
        /// Replaces any row for this document, whoever wrote it, with one carrying this instance's
        /// tag and the server's GETDATE time. It only runs on the open lock connection, and errors
        /// are logged rather than thrown, so a lock can be held with no row.
        /// </summary>
        private void RecordStateEdit(string id1, string id2, string loaiCT)
        {
            try
            {
                if (_connection != null && _connection.State == ConnectionState.Open)
                {
                    using (var cmd = _connection.CreateCommand())
                    {
                        string safeLoaiCT = SafeLoaiCT(loaiCT);
                        cmd.CommandText = @"
                            DELETE FROM dbo.S00T_StateEdit 
                            WHERE ID1 = @ID1 
                              AND (LoaiCT = @LoaiCT OR (@LoaiCT IS NULL AND (LoaiCT IS NULL OR LoaiCT = '')));

                            INSERT INTO dbo.S00T_StateEdit (LoaiCT, ID1, ID2, UserID, NgayHT)
                            VALUES (@LoaiCT, @ID1, @ID2, @UserID, GETDATE());";

                        // An empty type is passed as NULL; the WHERE clause then matches rows
                        // stored with NULL or an empty LoaiCT.
                        var p_loaiCT = cmd.Parameters.Add("@LoaiCT", SqlDbType.VarChar, 10);
                        p_loaiCT.Value = (object)safeLoaiCT ?? DBNull.Value;

                        var p_id1 = cmd.Parameters.Add("@ID1", SqlDbType.NVarChar, 50);
                        p_id1.Value = id1;

                        var p_id2 = cmd.Parameters.Add("@ID2", SqlDbType.NVarChar, 50);
                        p_id2.Value = (object)id2 ?? DBNull.Value;

                        var p_user = cmd.Parameters.Add("@UserID", SqlDbType.NVarChar, 50);
                        p_user.Value = _myUserTag;

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("[EditLock:{0}:{1}] Error saving to S00T_StateEdit: {2}", loaiCT, id1, ex.Message);
            }
        }

        /// <summary>
        /// Uses its own short-lived connection so it works while no lock is held, and reads
        /// WITH(NOLOCK) so other writers do not block it. Returns (null, null) when there is no
        /// connection string, no matching row or an error; with several rows, the first returned is
        /// used.
        /// </summary>
        private (string User, DateTime? Time) QueryCurrentEditingUser(string id1, string loaiCT)
        {
            string editingUser = null;
            DateTime? editingTime = null;

            string connectionString = WelteRex.DbConfig.ConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                return (null, null);
            }

            try
            {
                using (var conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        string safeLoaiCT = SafeLoaiCT(loaiCT);
                        cmd.CommandText = @"
                            SELECT TOP 1 UserID, NgayHT 
                            FROM dbo.S00T_StateEdit WITH(NOLOCK) 
                            WHERE ID1 = @ID1 
                              AND (LoaiCT = @LoaiCT OR (@LoaiCT IS NULL AND (LoaiCT IS NULL OR LoaiCT = '')));";

                        var p_loaiCT = cmd.Parameters.Add("@LoaiCT", SqlDbType.VarChar, 10);
                        p_loaiCT.Value = (object)safeLoaiCT ?? DBNull.Value;

                        var p_id1 = cmd.Parameters.Add("@ID1", SqlDbType.NVarChar, 50);
                        p_id1.Value = id1;

                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                editingUser = reader["UserID"]?.ToString();
                                if (reader["NgayHT"] != DBNull.Value)
                                {
                                    editingTime = Convert.ToDateTime(reader["NgayHT"]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("[EditLock:{0}:{1}] Error querying S00T_StateEdit: {2}", loaiCT, id1, ex.Message);
            }

            return (editingUser, editingTime);
        }

        /// <summary>
        /// Shows only the name part of the tag, plus the row time as dd/MM/yyyy HH:mm:ss when
        /// known; without a name, a generic message is shown. actionText names the operation in the
        /// text.
        /// </summary>
        public void ShowLockedWarning(string editingUser, DateTime? editingTime, string actionText = "sửa")
        {
            string userName = ParseUserName(editingUser);
            if (!string.IsNullOrEmpty(userName))
            {
                string timeInfo = editingTime.HasValue ? editingTime.Value.ToString("dd/MM/yyyy HH:mm:ss") : "";
                string msg = $"Chứng từ này đang được mở sửa bởi người dùng '{userName}'";
                if (!string.IsNullOrEmpty(timeInfo))
                {
                    msg += $" từ lúc {timeInfo}";
                }
                msg += $".\nLưu ý: Thao tác {actionText} có thể ghi đè các thay đổi của người dùng này.";

                Msg.Warning(msg);
            }
            else
            {
                Msg.Warning($"Chứng từ này đang được mở sửa bởi một người dùng khác trên hệ thống.\nLưu ý: Thao tác {actionText} có thể ghi đè các thay đổi của người dùng này.");
            }
        }

        /// <summary>
        /// Creates the timer on first use or restarts an existing one, so the full timeout counts
        /// from this call.
        /// </summary>
        private void StartInactivityTimer()
        {
            if (_inactivityTimer == null)
            {
                _inactivityTimer = new System.Windows.Forms.Timer();
                // 15 × 60 × 1000 = 900000 ms.
                _inactivityTimer.Interval = TimeoutMinutes * 60 * 1000; // 15 phút chờ idle client
                _inactivityTimer.Tick += InactivityTimer_Tick;
            }
            else
            {
                _inactivityTimer.Stop();
            }
            _inactivityTimer.Start();
        }

        /// <summary>
        /// Unhooks, disposes and nulls the timer, so the next start builds a new one; ResetTimer
        /// treats a null timer as not running.
        /// </summary>
        private void StopInactivityTimer()
        {
            if (_inactivityTimer != null)
            {
                _inactivityTimer.Stop();
                _inactivityTimer.Tick -= InactivityTimer_Tick;
                _inactivityTimer.Dispose();
                _inactivityTimer = null;
            }
        }

        private void StartIdleWatchTimer()
        {
            if (_idleWatchTimer == null)
            {
                _idleWatchTimer = new System.Windows.Forms.Timer();
                // 3000 ms between polls of S00T_StateEdit while the lease is expired.
                _idleWatchTimer.Interval = 3000;
                _idleWatchTimer.Tick += IdleWatchTimer_Tick;
            }
            else
            {
                _idleWatchTimer.Stop();
            }
            _idleWatchTimer.Start();
        }

        private void StopIdleWatchTimer()
        {
            if (_idleWatchTimer != null)
            {
                _idleWatchTimer.Stop();
                _idleWatchTimer.Tick -= IdleWatchTimer_Tick;
                _idleWatchTimer.Dispose();
                _idleWatchTimer = null;
            }
        }

        /// <summary>
        /// Stops both timers and drops the database lock, then the finally block clears the
        /// connection, keys and flags even if a step failed. The keys are cleared only after
        /// ReleaseDatabaseLock, because it needs them to find the row to delete.
        /// </summary>
        public void Release()
        {
            try
            {
                StopInactivityTimer();
                StopIdleWatchTimer();

                _isLeaseExpired = false;
                _lockLostWarned = false;

                ReleaseDatabaseLock();
            }
            catch (Exception ex)
            {
                log.Warn("[EditLock] Error releasing edit lock: {0}", ex.Message);
            }
            finally
            {
                _connection = null;
                _resourceName = null;
                _lockedId1 = null;
                _lockedId2 = null;
                _lockedLoaiCT = null;

                _isLeaseExpired = false;
                _lockLostWarned = false;
            }
        }

        /// <summary>
        /// Deletes this instance's StateEdit row before releasing the applock, while the lock
        /// connection may still be open for the delete, and then closes and disposes it. Errors in
        /// either step are logged, so closing still happens.
        /// </summary>
        private void ReleaseDatabaseLock()
        {
            // Xóa trong S00T_StateEdit
            if (!string.IsNullOrEmpty(_lockedId1))
            {
                try
                {
                    DeleteStateEditRecord(_lockedId1, _lockedLoaiCT);
                }
                catch (Exception ex)
                {
                    log.Warn("[EditLock] Error deleting from S00T_StateEdit: {0}", ex.Message);
                }
            }

            // Giải phóng SQL Server Application Lock
            if (_connection != null)
            {
                // sp_releaseapplock is sent only when the session is open and a resource name is
                // recorded; the connection is closed either way.
                if (_connection.State == ConnectionState.Open && !string.IsNullOrEmpty(_resourceName))
                {
                    try
                    {
                        using (var cmd = _connection.CreateCommand())
                        {
                            cmd.CommandText = "EXEC sp_releaseapplock @Resource = @ResourceName, @LockOwner = 'Session';";
                            var p1 = cmd.Parameters.Add("@ResourceName", SqlDbType.NVarChar, 255);
                            p1.Value = _resourceName;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warn("[EditLock] Error in sp_releaseapplock: {0}", ex.Message);
                    }
                }

                _connection.Close();
                _connection.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// Deletes only rows whose UserID is this instance's tag, so a row already rewritten by
        /// another editor is left in place.
        /// </summary>
        private void DeleteStateEditRecord(string id1, string loaiCT)
        {
            if (string.IsNullOrEmpty(id1)) return;
            string safeLoaiCT = SafeLoaiCT(loaiCT);

            if (_connection != null && _connection.State == ConnectionState.Open)
            {
                using (var cmd = _connection.CreateCommand())
                {
                    cmd.CommandText = @"DELETE FROM dbo.S00T_StateEdit 
                                WHERE ID1 = @ID1 
                                  AND (LoaiCT = @LoaiCT OR (@LoaiCT IS NULL AND (LoaiCT IS NULL OR LoaiCT = '')))
                                  AND UserID = @UserID;";
                    var p_id1 = cmd.Parameters.Add("@ID1", SqlDbType.NVarChar, 50);
                    p_id1.Value = id1;

                    var p_loaiCT = cmd.Parameters.Add("@LoaiCT", SqlDbType.VarChar, 10);
                    p_loaiCT.Value = (object)safeLoaiCT ?? DBNull.Value;

                    var p_user = cmd.Parameters.Add("@UserID", SqlDbType.NVarChar, 50);
                    p_user.Value = _myUserTag;

                    cmd.ExecuteNonQuery();
                }
            }
            else
            {
                // Fallback nếu connection đã bị đóng và phải xóa qua DAL thông thường
                Db.ExecNonQuery(@"DELETE FROM dbo.S00T_StateEdit 
                                WHERE ID1 = @ID1 
                                  AND (LoaiCT = @LoaiCT OR (@LoaiCT IS NULL AND (LoaiCT IS NULL OR LoaiCT = '')))
                                  AND UserID = @UserID;",
                        "@ID1", SqlDbType.NVarChar, id1,
                        "@LoaiCT", SqlDbType.VarChar, safeLoaiCT,
                        "@UserID", SqlDbType.NVarChar, _myUserTag);
            }
        }

        /// <summary>
        /// Same as Release, so disposing frees the database lock, the connection and both timers.
        /// </summary>
        public void Dispose()
        {
            Release();
        }
    }
}
