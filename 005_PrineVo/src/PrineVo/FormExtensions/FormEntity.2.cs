/*
 * Base class for a data-entry form's entity. It holds the header table dtInfo and the detail table
 * dtItem, tracks the form mode, and relays state changes to subscribers. SetView binds it to a
 * form and grid and creates the FormProcessor that FireMode and BindID rely on. Init must run
 * before DispatchDataLoading for DoDataLoading to be reached. Dispatch and DispatchDataLoading
 * both update Mode through SetMode before they notify handlers. Save-related members write audit
 * events to AuditLogs, check period locks in S10T_KhoaSoCT, and record source links in
 * S00T_LinkChungTu.
 */
using TalriRo;
using WelteRex;
using PrineVo.AuditLog;
using PrineVo.Core;
using PrineVo.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static PrineVo.Views;

namespace PrineVo.FormExtensions
{
    public abstract class FormEntity
    {
        /// <summary>
        /// When set, OnSaveAudit uses this delegate instead of GetDefaultNotifyData to build the
        /// audit notification payload.
        /// </summary>
        public Func<Dictionary<string, object>> GetNotifyData = null;
        public DataTable dtInfo = null;
        public DataTable dtItem = null;
        protected string lg => CurrentUser.Language;

        protected event EventHandler<DataLoadingAction> LoadDataAction;
        public abstract void DoDataLoading(DataLoadingAction action);
        public NLog.Logger log { get; protected set; } = NLog.LogManager.GetLogger(nameof(FormEntity));
        /// <summary>
        /// Starts as an empty handler so Dispatch can invoke it without a null check. Subscribe
        /// adds handlers to it.
        /// </summary>
        protected EventHandler<FormEntityAction> EntityAction = (a, b) =>
        {
        };
        public virtual EntityTableType EntityType { get; set; }
        public Action LoadInfoAction { get; set; }
        public Action LoadItemAction { get; set; }
        public Action<DbExecutor> SaveAction { get; set; }
        public Action<DbExecutor> FetchIdAction { get; set; }
        public bool DefaultPreSave { get; set; } = true;
        public AdaGrid g { get; private set; }
        public string ViewName { get; set; }
        public FormProcessor Processor { get; private set; }

        public void SetView(Form form, AdaGrid g)
        {
            ViewName = form.Name;
            Processor = new FormProcessor(this);
            this.g = g;
        }

        public bool IsNewMode => Mode == Status_Form.NewForm;
        /// <summary>
        /// New and copy modes count as editing too, so IsEditMode and IsNewMode can both be true.
        /// </summary>
        public bool IsEditMode => Mode == Status_Form.UpdateForm || Mode == Status_Form.NewForm || Mode == Status_Form.CopyForm;
        public bool IsViewMode => Status_Form.ReadOnlyForm == Mode;
        public bool IsAutoID { get; set; }
        public Status_Form Mode { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public bool ID2ByCreateDate { get; set; }
        public bool IsCopy { get; set; }
        public Counter Counter { get; set; } = new Counter("", null);
        public List<IDRefItem> IDRefs { get; } = new List<IDRefItem>();

        /// <summary>
        /// First header row, or null when dtInfo has no rows.
        /// </summary>
        public DataRow drInfo { get => dtInfo.Rows.Count > 0 ? dtInfo.Rows[0] : null; }

        public void Init()
        {
            // Calling Init more than once attaches the handler again, and DoDataLoading then runs
            // once for each call.
            LoadDataAction += (ss, ee) => { DoDataLoading(ee); };
        }

        public void DispatchDataLoading(DataLoadingAction action)
        {
            SetMode(action.State);
            // Without a prior Init, no handler is attached and nothing is loaded.
            LoadDataAction?.Invoke(this, action);
        }

        public void Dispatch(FormEntityState state)
        {
            // Mode is set first so that subscribers already see the mode for the new state.
            SetMode(state);
            EntityAction(this, new FormEntityAction { State = state });
        }

        public void SetMode(FormEntityState state)
        {
            // Any state other than the three loading ones leaves Mode as it was.
            if (state == FormEntityState.EditLoading) Mode = Status_Form.UpdateForm;
            else if (state == FormEntityState.ReadOnlyLoading) Mode = Status_Form.ReadOnlyForm;
            else if (state == FormEntityState.NewLoading) Mode = Status_Form.NewForm;
        }

        public void Subscribe(Action<FormEntityAction> action)
        {
            EntityAction += (ss, ee) => action(ee);
        }

        /// <summary>
        /// Deletes each detail row that DataUtil.CanAccess allows. DataRow.Delete removes a newly
        /// added row from the collection at once but only marks other rows as Deleted. For that
        /// reason the index is stepped back after each delete and then moved to the last row
        /// already Deleted or Detached. The loop stops once that row is the final one or the table
        /// is empty.
        /// </summary>
        public void ClearRows()
        {
            int last = dtItem.Rows.Count - 1;
            for (int i = 0; i <= last; i++)
            {
                if (DataUtil.CanAccess(dtItem.Rows[i]))
                {
                    dtItem.Rows[i].Delete();

                    i--;
                    if (dtItem.Rows.Count > 0)
                    {
                        var next = i + 1;
                        for (int k = next; k <= dtItem.Rows.Count - 1; k++)
                        {
                            if (dtItem.Rows[k].RowState == DataRowState.Deleted || dtItem.Rows[k].RowState == DataRowState.Detached)
                                i = k;
                        }
                        if (i == dtItem.Rows.Count - 1)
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
            // Does nothing until SetView has created the Processor.
            Processor?.FireMode(mode, dtInfo);
        }

        public virtual void Save(Form form) { }

        public virtual void LoadIDs() { }
        protected virtual void PreSave(DbExecutor db) { }
        protected virtual void AfterSave(DbExecutor db) { }

        public static void DispatchDelete(EntityTableType EntityType, string id1)
        {
            AuditLogs.Instance.AddAuditEvent(new AuditTable
            {
                EntityType = EntityType,
                Action = AuditAction.Delete,
                ID1 = id1,
                CreatedDate = DateTime.Now
            });
        }

        protected virtual void OnSaveAudit()
        {
            // A GetNotifyData delegate takes precedence over the default payload. Any mode other
            // than NewForm, including copy, is recorded as Update.
            var notifyData = GetNotifyData != null ? GetNotifyData() : GetDefaultNotifyData();
            AuditLogs.Instance.AddAuditEvent(new AuditTable
            {
                EntityType = EntityType,
                Action = this.IsNewMode ? AuditAction.Create : AuditAction.Update,
                MaCounter = Counter.MaCounter,
                Info = this.dtInfo,
                Item = this.dtItem,
                ID1 = ID1,
                ID2 = ID2,
                CreatedDate = DateTime.Now,
                NotifyData = notifyData
            });
        }

        public virtual Dictionary<string, object> GetDefaultNotifyData()
        {
            var notifyData = new Dictionary<string, object>();
            // The values are read from the first header row, so the same four columns are sent for
            // every entity type unless a subclass overrides this method.
            notifyData["MaKH"] = CoreCols.GetString("MaKH", this.drInfo);
            notifyData["TongTien"] = CoreCols.GetString("TongTien", this.drInfo);
            notifyData["MaNVLap"] = CoreCols.GetString("MaNVLap", this.drInfo);
            notifyData["MaNVKD"] = CoreCols.GetString("MaNVKD", this.drInfo);
            return notifyData;
        }

        protected virtual void OnSave(DbExecutor db) { }

        protected virtual void BindTitle()
        {
            // The title is dispatched only once a second ID is known.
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
            // Both IDs are written into the header row before the editors are updated.
            CoreCols.SetValue("ID1", drInfo, ID1);
            CoreCols.SetValue("ID2", drInfo, ID2);
            // A non-empty ID2 counts as generated, which makes txtID2 read-only below. txtID1 is
            // always locked.
            IsAutoID = !StringUtils.IsNullOrEmpty(ID2);

            var ctrls = Processor?.GetControls(form);

            // The editors are looked up by name. A missing control, or one that is not a
            // BaseEditor, is skipped.
            ctrls.TryGetValue("txtID1", out Control ctrl);
            var txtID1 = ctrl as BaseEditor;
            if (txtID1 != null)
            {
                // Control updates are marshalled to the UI thread when BindID runs on another
                // thread.
                if (txtID1.InvokeRequired)
                {
                    txtID1.Invoke(new MethodInvoker(() =>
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

            ctrls.TryGetValue("txtID2", out Control ctrl2);
            var txtID2 = ctrl2 as BaseEditor;
            if (txtID2 != null)
            {
                if (txtID2.InvokeRequired)
                {
                    txtID2.Invoke(new MethodInvoker(() =>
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

        public bool CheckKhoaSo()
        {
            if (this.drInfo == null) return false;

            return false;
        }
        /// <summary>
        /// kiểm tra ngày có vượt quá khóa sổ hay không
        /// </summary>
        /// <param name="chkKhoaSo">db.CheckKhoaSo()</param>
        /// <param name="ngay">ngay</param>
        public static bool IsKhoaSo(bool chkKhoaSo, DateTime ngay)
        {
            var _dtNgayKS = ngay;
            // A true chkKhoaSo blocks at once without any query. Otherwise the lock row for the
            // year and month of ngay decides.
            if (chkKhoaSo)
            {
                Msg.Warning(string.Format("Hệ thống đã khóa sổ đến {0} không được phép chỉnh sửa! Vui lòng kiểm tra lại.", _dtNgayKS));
                return true;
            }

            // Only a lock row with KhoaSo = 1 for that year and month counts. With none, the date
            // is open for editing.
            var _dtKhoaSo = Db.QueryReturnTable("SELECT DenNgay FROM dbo.S10T_KhoaSoCT WHERE Nam = @Nam AND Thang = @Thang AND KhoaSo = 1", "@Nam", SqlDbType.Int, _dtNgayKS.Year, "@Thang", SqlDbType.Int, _dtNgayKS.Month);
            if (_dtKhoaSo.Rows.Count > 0)
            {
                // For example, a lock to day 15 rejects a date on day 15 or earlier in that month
                // and lets day 16 through.
                var _dNgayKS = CoreCols.GetDateTime("DenNgay", _dtKhoaSo.Rows[0]);
                var _NgayCuoiThang = DateUtils.GetLastDayOfMonth(_dtNgayKS);
                // A lock ending on the value DateUtils gives for the month's last day closes the
                // whole month.
                if (_dNgayKS == _NgayCuoiThang)
                {
                    Msg.Warning(string.Format("Hệ thống đã khóa sổ đến {0} không được phép chỉnh sửa! Vui lòng kiểm tra lại.", _dNgayKS));
                    return true;
                }
                // Compared by calendar day, so any time on DenNgay itself is locked too.
                if(_dtNgayKS.Date <= _dNgayKS.Date)
                {
                    Msg.Warning(string.Format("Hệ thống đã khóa sổ đến {0} không được phép chỉnh sửa! Vui lòng kiểm tra lại.", _dNgayKS));
                    return true;
                }
            }

            return false;
        }

        public virtual bool SaveRef()
        {
            // Loads the link rows already pointing at this ID1 so that existing sources are not
            // added twice.
            var dtRefs = Db.FetchTable(@"select * from S00T_LinkChungTu where TID1=@TID1", "@TID1", SqlDbType.NVarChar, ID1);
            var edit = false;
            foreach (var item in IDRefs)
            {
                // Single quotes are doubled because FromID1 goes inside a DataTable filter string.
                // A matching FID1 means the link already exists and is skipped.
                var r = DataUtil.SelectOne(dtRefs, "FID1='" + item.FromID1?.Replace("'", "''") + "'");
                if (r != null)
                    continue;
                edit = true;
                // The row is added before it is filled, so it is part of the table that gets
                // written back.
                r = dtRefs.NewRow();
                dtRefs.Rows.Add(r);
                r["FID1"] = item.FromID1;
                r["FID2"] = item.FromID2;
                r["FLoai"] = string.IsNullOrEmpty(item.FromLoai) ? "" : item.FromLoai;
                r["TID1"] = this.ID1;
                r["TID2"] = this.ID2;
                // The target type comes from the counter's MaCounter, while FLoai falls back to an
                // empty string.
                r["TLoai"] = Counter.MaCounter;
                r["GhiChu"] = item.GhiChu;
                r["Huy"] = false;
                r["NgayHT"] = DateTime.Now;
            }
            // With no new links, nothing is written and false is returned.
            if (!edit)
                return edit;

            var sql = @"select * from S00T_LinkChungTu";
            // The table, with its newly added rows, is handed to Db.QueryUpdateTable together with
            // the table's select statement.
            Db.QueryUpdateTable(sql, dtRefs);
            return true;
        }
    }
}
