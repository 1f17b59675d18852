/*
 * Holds the shared state of a voucher entity: the header table dtInfo with its first row as
 * drInfo, the item table dtItem, the mode, ID1/ID2 and the counter, plus the delegates a form
 * plugs in for loading, saving and ID fetching. Loading flows through DispatchDataLoading, which
 * sets Mode and raises LoadDataAction into the subclass's DoDataLoading. State changes go out
 * through Dispatch to handlers added with Subscribe. It also records audit events, checks period
 * closing against S10T_KhoaSoCT, writes voucher links to S00T_LinkChungTu, and has overridable
 * edit-lock members whose defaults do nothing or return true.
 */
using TalriRo;
using WelteRex;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.AuditLog;
using AuditLogs = PrineVo.AuditLog.AuditLogs;
using AuditTable = PrineVo.AuditLog.AuditTable;

namespace PrineVo.FormExtensions
{

    public abstract class FormEntity
    {
        /// <summary>
        /// When set, replaces GetDefaultNotifyData as the notice payload for both SaveAudit and
        /// NotifyData.
        /// </summary>
        public Func<Dictionary<string, object>> GetNotifyData;

        public Logger log { get; protected set; } = LogManager.GetLogger(nameof(FormEntity));

        /// <summary>
        /// Starts with an empty handler so Dispatch can invoke it without a null check; Subscribe
        /// adds handlers and none are ever removed.
        /// </summary>
        protected EventHandler<FormEntityAction> EntityAction = new EventHandler<FormEntityAction>((a, b) => { });

        // Mặc định lấy số cho cả Save và SaveDraft
        public bool DefaultPreSave { get; set; } = true;
        public DataTable dtInfo;
        public DataTable dtItem;
        /// <summary>
        /// Audit snapshots are set only while OnSaveAudit(info, item) runs; when they are null, the
        /// live tables are audited.
        /// </summary>
        private DataTable saveAuditInfo;
        private DataTable saveAuditItem;

        public abstract void DoDataLoading(DataLoadingAction action);

        /// <summary>
        /// Default counter with an empty code; LoadIDs, PreSave and SaveRef use whatever counter is
        /// assigned here.
        /// </summary>
        public Counter Counter { get; set; } = new Counter("", null);

        public List<IDRefItem> IDRefs { get; } = new List<IDRefItem>();

        protected string lg => CurrentUser.Language;
        /// <summary>
        /// Has no handler until Init runs, so DispatchDataLoading sets Mode but loads nothing if
        /// Init was never called.
        /// </summary>
        protected event EventHandler<DataLoadingAction> LoadDataAction;

        public virtual EntityTableType EntityType { get; set; }
        public Action LoadInfoAction { get; set; }
        public Action LoadItemAction { get; set; }
        public Action PrepareSaveAction { get; set; }
        public Action<DbExecutor> SaveAction { get; set; }
        public Action<DbExecutor> FetchIdAction { get; set; }
        public AdaGrid g { get; private set; }
        public string ViewName { get; set; }
        public FormProcessor Processor { get; private set; }
        private Form view;
        /// <summary>
        /// Processor exists only after SetView or SetFlatView; before that, FireMode does nothing
        /// and Processor?.GetControls yields null.
        /// </summary>
        public void SetView(Form form, AdaGrid g)
        {
            view = form;
            ViewName = form.Name;
            Processor = new FormProcessor(this);
            this.g = g;
        }
        public FlatGrid FlatGrid { get; private set; }
        public void SetFlatView(Form form, FlatGrid g)
        {
            view = form;
            ViewName = form.Name;
            Processor = new FormProcessor(this);
            this.FlatGrid = g;
        }
        public bool IsNewMode => Mode == Status_Form.NewForm;
        /// <summary>
        /// Counts new, update and copy as editing, while IsNewMode is true only for NewForm.
        /// </summary>
        public bool IsEditMode => Mode == Status_Form.NewForm || Mode == Status_Form.UpdateForm || Mode == Status_Form.CopyForm;
        public bool IsViewMode => Status_Form.ReadOnlyForm == Mode;
        public bool IsAutoID { get; set; }
        public Status_Form Mode { get; set; }
        /// <summary>
        /// Khóa chính
        /// </summary>
        public string ID1 { get; set; }
        /// <summary>
        /// Số phiếu
        /// </summary>
        public string ID2 { get; set; }
        public bool ID2ByCreateDate { get; set; } = false;
        public bool IsCopy { get; set; }
        /// <summary>
        /// Null when dtInfo has no rows, which is why the load path adds a header row before IDs
        /// are written.
        /// </summary>
        public DataRow drInfo => dtInfo.Rows.Count > 0 ? dtInfo.Rows[0] : null;

        public void Init()
        {
            // Each call adds another handler, so calling Init twice runs DoDataLoading twice per
            // dispatch.
            LoadDataAction += (ss, ee) =>
            {
                DoDataLoading(ee);
            };
        }

        public void DispatchDataLoading(DataLoadingAction action)
        {
            // Mode is set before the handler runs, so DoDataLoading and its hooks already see the
            // new mode.
            SetMode(action.State);
            LoadDataAction?.Invoke(this, action);
        }

        public void Dispatch(FormEntityState state)
        {
            SetMode(state);
            EntityAction(this, new FormEntityAction { State = state });
        }
        public void SetMode(FormEntityState state)
        {
            // Only the three Loading states change Mode; every other state, the Loaded ones
            // included, leaves it unchanged, and no state here sets CopyForm.
            if (state == FormEntityState.EditLoading)
            {
                Mode = Status_Form.UpdateForm;
            }
            else if (state == FormEntityState.ReadOnlyLoading)
            {
                Mode = Status_Form.ReadOnlyForm;
            }
            else if (state == FormEntityState.NewLoading)
            {
                Mode = Status_Form.NewForm;
            }
        }

        public void Subscribe(Action<FormEntityAction> action)
        {
            EntityAction += (ss, ee) => action(ee);
        }
        public void ClearRows()
        {
            // Deleting an added row removes it from Rows, while deleting a loaded row leaves it
            // marked Deleted, so after each delete i steps back one and then forward past any run
            // of Deleted or Detached rows. With two loaded rows: deleting row 0 makes i -1, then 0
            // because row 0 is Deleted, and row 1 stops the skip; the next pass deletes row 1, the
            // skip moves i to 1, the last index, and the loop ends.
            for (int last = (dtItem.Rows.Count - 1), i = 0; i <= last; i++)
            {
                if (DataUtil.CanAccess(dtItem.Rows[i]))
                {
                    dtItem.Rows[i].Delete();

                    i += -1;
                    if (dtItem.Rows.Count > 0)
                    {
                        int nextIndex = (i + 1);
                        for (int n = (dtItem.Rows.Count - 1), m = nextIndex; m <= n; m++)
                        {
                            if (dtItem.Rows[m].RowState == DataRowState.Deleted || dtItem.Rows[m].RowState == DataRowState.Detached)
                                i = m;
                            else
                                break;
                        }
                        if (i == (dtItem.Rows.Count - 1))
                            break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        public void FireMode(FormEntityMode mode)
        {
            Processor?.FireMode(mode, dtInfo);
        }

        public virtual void Save(Form form)
        {
        }

        /// <summary>
        /// Runs Save synchronously on the calling thread and returns an already completed task.
        /// </summary>
        public virtual Task SaveAsync(Form form)
        {
            Save(form);
            return Task.CompletedTask;
        }

        public virtual void LoadIDs() { }

        protected virtual void PreSave(DbExecutor db) { }
        protected virtual void AfterSave(DbExecutor db) { }

        /// <summary>
        /// Static, so it records a delete for any entity type and ID1 without an instance.
        /// </summary>
        public static void DispatchDelete(EntityTableType EntityType, string id1)
        {
            AuditLogs.Instance.AddAuditEvent(new AuditTable()
            {
                EntityType = EntityType,
                Action = AuditAction.Delete,
                ID1 = id1,
                CreatedDate = DateTime.Now,
            });
        }

        public Func<List<Dictionary<string, object>>> GetCustomAuditItems { get; set; }
        public bool SkipAuditNotify { get; set; }

        protected virtual void OnSaveAudit()
        {
            SaveAudit(saveAuditInfo ?? dtInfo, saveAuditItem ?? dtItem);
        }

        /// <summary>
        /// Sets the snapshot fields so the parameterless OnSaveAudit, or its override, audits these
        /// tables, and restores the previous values in finally even if auditing throws.
        /// </summary>
        protected void OnSaveAudit(DataTable info, DataTable item)
        {
            DataTable previousInfo = saveAuditInfo;
            DataTable previousItem = saveAuditItem;

            saveAuditInfo = info;
            saveAuditItem = item;
            try
            {
                OnSaveAudit();
            }
            finally
            {
                saveAuditInfo = previousInfo;
                saveAuditItem = previousItem;
            }
        }

        private void SaveAudit(DataTable info, DataTable item)
        {
            // Create or Update is chosen from IsNewMode at call time, so callers must audit before
            // moving Mode away from NewForm.
            var data = GetNotifyData != null ? GetNotifyData() : GetDefaultNotifyData();
            var items = GetCustomAuditItems != null ? GetCustomAuditItems() : null;

            AuditLogs.Instance.AddAuditEvent(new AuditTable()
            {
                EntityType = EntityType,
                Action = IsNewMode ? AuditAction.Create : AuditAction.Update,
                MaCounter = Counter?.MaCounter,
                Info = info,
                Item = item,
                ID1 = ID1,
                ID2 = ID2,
                CreatedDate = DateTime.Now,
                NotifyData = data
            }, SkipAuditNotify, items);
        }

        /// <summary>
        /// Each value is read as a string from the header row.
        /// </summary>
        public virtual Dictionary<string, object> GetDefaultNotifyData()
        {
            var data = new Dictionary<string, object>();
            data["MaKH"] = CoreCols.GetString("MaKH", drInfo);
            data["TongTien"] = CoreCols.GetString("TongTien", drInfo);
            data["MaNVLap"] = CoreCols.GetString("MaNVLap", drInfo);
            data["MaNVKD"] = CoreCols.GetString("MaNVKD", drInfo);
            return data;
        }

        protected virtual void OnSave(DbExecutor db) { }

        protected virtual void BindTitle()
        {
            if (!string.IsNullOrEmpty(ID2))
            {
                Dispatch(FormEntityState.SetTitle);
            }
        }

        protected void DispatchBindID()
        {
            Dispatch(FormEntityState.BindID);
        }

        public virtual void BindID(Form form)
        {
            // Writes the IDs into the header, recomputes IsAutoID from ID2, then updates the text
            // boxes, using Invoke to reach the UI thread when called from another thread; ID1 is
            // always read-only and ID2 is editable only when it was not auto-numbered.
            CoreCols.SetValue("ID1", drInfo, ID1);
            CoreCols.SetValue("ID2", drInfo, ID2);
            IsAutoID = ResolveIsAutoID();
            var controls = Processor?.GetControls(form);
            controls.TryGetValue("txtID1", out Control c);
            if (c is BaseEditor txtID1)
            {
                if (txtID1.InvokeRequired)
                {
                    txtID1.Invoke((MethodInvoker)(() =>
                    {
                        txtID1.Text = ID1;
                        txtID1.AllowEdit = false;
                    }));
                }
                else
                {
                    txtID1.Text = ID1;
                    txtID1.AllowEdit = false;
                }
            }
            controls.TryGetValue("txtID2", out Control d);
            if (d is BaseEditor txtID2)
            {
                if (txtID2.InvokeRequired)
                {
                    txtID2.Invoke((MethodInvoker)(() =>
                    {
                        txtID2.Text = ID2;
                        txtID2.AllowEdit = !IsAutoID;
                    }));
                }
                else
                {
                    txtID2.Text = ID2;
                    txtID2.AllowEdit = !IsAutoID;
                }
            }
        }

        protected virtual bool ResolveIsAutoID()
        {
            return !StringUtils.IsNullOrEmpty(ID2);
        }

        public bool CheckKhoaSo()
        {
            // Without a header row there is nothing to check, so the voucher is not blocked.
            if (drInfo == null)
                return false;

            // The date shown on the voucher's form: a save checks before it reads the controls
            // into drInfo, where a new voucher has no date yet.
            if (view != null && Processor.GetControls(view).TryGetValue("dtpNgayLap", out var ngayLap) && UIForms.GetValue(ngayLap) is DateTime ngay)
                return IsKhoaSo(false, ngay);
            return IsKhoaSo(false, CoreCols.GetDateTime(Cols.NgayLap, drInfo));
        }

        public static bool IsKhoaSo(bool chkKhoaSo, DateTime ngay)
        {
            var date = ngay;
            // Check khóa sổ
            if (chkKhoaSo)
            {
                // When the caller already knows the period is closed, it warns and blocks without
                // querying.
                Views.Msg.Warning($"Hệ thống đã khóa sổ đến {date} không được phép chỉnh sửa! Vui lòng kiểm tra lại.");
                return true;
            }
            // Only a row for the voucher's own year and month with KhoaSo = 1 counts; with none,
            // nothing is closed. Example: a date of 15 March with DenNgay 10 March is allowed, 10
            // March itself is blocked, and a DenNgay equal to GetLastDayOfMonth for the date
            // blocks every day of that month.
            DataTable dt = Db.QueryReturnTable("SELECT DenNgay FROM dbo.S10T_KhoaSoCT WHERE Nam = @Nam AND Thang = @Thang AND KhoaSo = 1",
                "@Nam", SqlDbType.Int, date.Year,
                "@Thang", SqlDbType.Int, date.Month);
            if (dt.Rows.Count <= 0)
                return false;
            // If the query returns several rows, the first one is used.
            var DenNgay = CoreCols.GetDateTime("DenNgay", dt.Rows[0]);
            var lastDate = DateUtils.GetLastDayOfMonth(date);
            // A closing date on the month's last day closes the whole month. Otherwise dates up to
            // and including DenNgay are blocked, compared by calendar day.
            if (DenNgay == lastDate)
            {
                Views.Msg.Warning($"Hệ thống đã khóa sổ đến {DenNgay} không được phép chỉnh sửa! Vui lòng kiểm tra lại.");
                return true;
            }

            if (date.Date <= DenNgay.Date)
            {
                Views.Msg.Warning($"Hệ thống đã khóa sổ đến {DenNgay} không được phép chỉnh sửa! Vui lòng kiểm tra lại.");
                return true;
            }
            return false;
        }

        public virtual bool SaveRef()
        {
            // Loads the existing links that target this voucher, adds a row for each IDRefs entry
            // whose FromID1 is not linked yet, and writes back only when something was added; the
            // return value says whether it was.
            var tbl = Db.FetchTable("select * from S00T_LinkChungTu where TID1=@TID1", "@TID1", SqlDbType.NVarChar, ID1);
            bool changed = false;
            foreach (var item in IDRefs)
            {
                // Single quotes are doubled because FromID1 is embedded in a DataTable filter
                // expression.
                var row = DataUtil.SelectOne(tbl, "FID1='" + item.FromID1?.Replace("'", "''") + "'");
                if (row != null)
                {
                    continue;
                }
                changed = true;
                row = tbl.NewRow();
                tbl.Rows.Add(row);
                row["FID1"] = item.FromID1;
                row["FID2"] = item.FromID2;
                // A null or empty FromLoai is stored as an empty string.
                row["FLoai"] = string.IsNullOrEmpty(item.FromLoai) ? "" : item.FromLoai;
                row["TID1"] = ID1;
                row["TID2"] = ID2;
                row["TLoai"] = this.Counter.MaCounter;
                row["GhiChu"] = item.GhiChu;
                row["Huy"] = false;
                row["NgayHT"] = DateTime.Now;
            }
            if (!changed)
            {
                return changed;
            }
            // The fetched rows are unchanged, so the rows added above are the only ones in the
            // Added state when the table is written back.
            var sql = "select * from S00T_LinkChungTu";
            Db.QueryUpdateTable(sql, tbl);
            return true;
        }

        /// <summary>
        /// Giải phóng khóa chỉnh sửa ngay lập tức (gọi từ base)
        /// </summary>
        public virtual void ReleaseEditLock()
        {
        }

        /// <summary>
        /// Reset bộ đếm thời gian khóa
        /// </summary>
        public virtual void ResetEditLockTimer()
        {
        }

        /// <summary>
        /// Thử lấy khóa chỉnh sửa. Trả về true nếu thành công hoặc không cần khóa.
        /// </summary>
        public virtual bool TryAcquireEditLock() => true;

        /// <summary>
        /// Kiểm tra phiếu còn đang bị khóa bởi chính mình (dùng trước khi lưu).
        /// </summary>
        public virtual bool EnsureActiveLock() => true;

        /// <summary>
        /// Đăng ký sự kiện khi khóa bị mất (hiện thông báo ngay).
        /// </summary>
        public virtual void InitEditLock(Action<string> onLockLost)
        {
        }

        /// <summary>
        /// Like the other lock members here, this overload does nothing by default, so an entity
        /// without locking accepts every call.
        /// </summary>
        public virtual void InitEditLock(Action onTimeout)
        {
        }

        /// <summary>
        /// Cảnh báo nếu phiếu đang bị người khác khóa (dùng trước khi lưu).
        /// </summary>
        public virtual void WarnIfLockedByOther(string actionText = "lưu")
        {
        }

        /// <summary>
        /// Data sent with a notice: GetNotifyData when set, otherwise GetDefaultNotifyData (as in the save).
        /// </summary>
        public Dictionary<string, object> NotifyData => GetNotifyData != null ? GetNotifyData() : GetDefaultNotifyData();
    }
}
