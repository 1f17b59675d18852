/*
 * Runs the load and save cycle for a voucher made of one header row in dtInfo and item rows in
 * dtItem, using hooks the owning form supplies as delegates. Loading goes BeforeLoad, LoadInfo,
 * LoadItem, AfterLoadItem, then dispatches the matching Loaded state; in new mode it previews ID1
 * and ID2 from the Counter. Saving reads the form's controls into the header and runs PreSave,
 * SaveAction, OnSave and AfterSave in one database transaction. It then records an audit event and
 * switches the entity to read-only.
 */
using TalriRo;
using WelteRex;
using C1.Win.C1FlexGrid;
using Newtonsoft.Json;
using NLog;
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace PrineVo.FormExtensions
{
    public class FormEditEntity : FormEntity
    {
        public FormEditEntity()
        {
            dtInfo = new DataTable();
            dtItem = new DataTable();
            log = LogManager.GetLogger(GetType().Name);
            // Passed as the skip flag of AddAuditEvent on every save audit made through SaveAudit.
            SkipAuditNotify = true;
        }

        /// <summary>
        /// Xử lý sự kiện load dữ liệu
        /// </summary>
        /// <param name="action"></param>
        public override void DoDataLoading(DataLoadingAction action)
        {
            BeforeLoad();
            LoadInfo();

            // States other than the four Loading ones stay NA; Dispatch then leaves Mode as is
            // because SetMode only reacts to Loading states.
            FormEntityState state = FormEntityState.NA;
            switch (action.State)
            {
                case FormEntityState.NewLoading:
                    state = FormEntityState.NewLoaded;
                    break;
                case FormEntityState.EditLoading:
                    state = FormEntityState.EditLoaded;
                    break;
                case FormEntityState.ReadOnlyLoading:
                    state = FormEntityState.ReadOnlyLoaded;
                    break;
                case FormEntityState.ItemLoading:
                    state = FormEntityState.ItemLoaded;
                    break;
            }
            Dispatch(state);
        }
        protected void BeforeLoad()
        {
            if (IsNewMode)
            {
                if (dtInfo != null && dtInfo.Rows.Count > 0)
                {
                    dtInfo.Rows.Clear();
                }
                if (dtItem != null && dtItem.Rows.Count > 0)
                {
                    dtItem.Rows.Clear();
                }
                // LoadInfo calls LoadIDs in new mode, which refills the cleared IDs; a copy keeps
                // the source's values until then.
                if (!IsCopy)
                {
                    ID1 = ""; ID2 = "";
                }
            }
        }
        /// <summary>
        /// Load thông tin phiếu
        /// </summary>
        protected void LoadInfo()
        {
            if (IsNewMode)
            {
                LoadInfoAction?.Invoke();

                // Guarantees drInfo is non-null before LoadIDs writes ID1 and ID2 into it.
                if (dtInfo.Rows.Count <= 0)
                {
                    dtInfo.Rows.Add();
                }
                LoadIDs();
            }
            else
            {
                LoadInfoAction?.Invoke();
            }
            LoadItem();
            AfterLoadItem();
        }
        protected void AfterLoadItem()
        {
            if (IsNewMode)
            {
                if (dtInfo.Rows.Count <= 0)
                {
                    dtInfo.Rows.Add();
                }
                // In new mode ID2 counts as auto-numbered exactly when the counter preview
                // produced one, and PreSave issues a real ID2 only in that case.
                IsAutoID = !string.IsNullOrEmpty(ID2);
                DispatchBindID();
            }
            else
            {
                if (dtInfo.Rows.Count > 0)
                {
                    // An existing voucher takes its number from the loaded header row, so the auto
                    // flag follows whether that row has an ID2.
                    ID2 = CoreCols.GetString("ID2", drInfo);
                }
                IsAutoID = !string.IsNullOrEmpty(ID2);
                BindTitle();
            }
        }

        protected void LoadItem()
        {
            if (LoadItemAction == null)
                return;

            if (IsNewMode)
            {
                // Elapsed time is logged in the finally block, so a failing LoadItemAction still
                // logs before its exception propagates.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                try
                {
                    LoadItemAction();
                }
                finally
                {
                    sw.Stop();
                    log.Info("[{0}] End load new in {1} s", ViewName, sw.Elapsed.TotalSeconds);
                }
            }
            else
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                try
                {
                    LoadItemAction();
                }
                finally
                {
                    sw.Stop();
                    log.Info("[{0}] End load view in {1} s", ViewName, sw.Elapsed.TotalSeconds);
                }
            }
        }
        /// <summary>
        /// Lấy ID1 và ID2
        /// </summary>
        public override void LoadIDs()
        {
            // A supplied FetchIdAction replaces counter numbering entirely and gets an executor
            // that is disposed as soon as it returns.
            if (FetchIdAction != null)
            {
                using (DbExecutor db = Db.Executor())
                {
                    FetchIdAction(db);
                }
                return;
            }
            // Lấy số nếu có
            ID1 = Counter.GetID1(null);
            CoreCols.SetValue("ID1", drInfo, ID1);
            // These previews pass a null executor and run outside any transaction; the stored
            // numbers come from the GetAndIncre calls in PreSave, inside the save transaction.
            ID2 = Counter.GetID2(null, true);
            CoreCols.SetValue("ID2", drInfo, ID2);
        }

        /// <summary>
        /// Lưu phiếu
        /// </summary>
        /// <param name="form"></param>
        public override void Save(Form form)
        {
            DataTable saveAuditInfo;
            DataTable saveAuditItem;
            // Controls are read into drInfo and the audit snapshots are copied before the
            // transaction, so the snapshots hold the ID columns as they were before PreSave, while
            // the audit event takes the issued numbers from the ID1 and ID2 properties.
            using (MoneyFormat.RoundingScope(dtInfo, dtItem))
            {
                UIForms.GetValueFromControls(drInfo, Processor?.GetControls(form));
                saveAuditInfo = dtInfo?.Copy();
                saveAuditItem = dtItem?.Copy();

                Db.ExecTran(db =>
                {
                    if (DefaultPreSave)
                    {
                        // Mặc định lấy số cho cả Save và SaveDraft
                        PreSave(db);
                    }

                    // Bước lưu chính
                    SaveAction?.Invoke(db);

                    // Bước sau lưu chính
                    OnSave(db);
                    AfterSave(db);
                });
            }

            // Auditing runs while Mode is still the pre-save mode, so SaveAudit records Create for
            // a new voucher; switching to ReadOnlyForm first would record Update instead.
            OnSaveAudit(saveAuditInfo, saveAuditItem);

            Mode = Status_Form.ReadOnlyForm;
            DispatchBindID();
            BindTitle();
            FireMode(FormEntityMode.ViewItem);
        }
        protected override void PreSave(DbExecutor db)
        {
            // Lấy ID1, ID2
            if (IsNewMode)
            {
                // Lấy số nếu có
                if (FetchIdAction == null)
                {
                    // Only new vouchers without FetchIdAction take a number here; ID1 goes onto
                    // the header and onto every accessible item row, but only when dtItem has an
                    // ID1 column.
                    ID1 = Counter.GetAndIncreID1(db);

                    // Set giá trị cho các cột ID1
                    CoreCols.SetValue("ID1", drInfo, ID1);
                    if (dtItem.Rows.Count > 0)
                    {
                        if (DataUtil.IsAllColumnExist(dtItem, "ID1"))
                        {
                            foreach (DataRow dr in dtItem.Rows)
                            {
                                if (DataUtil.CanAccess(dr))
                                {
                                    CoreCols.SetValue("ID1", dr, ID1);
                                }
                            }
                        }
                    }

                    // Sinh số cho phần có Auto ID
                    if (IsAutoID)
                    {
                        // A manually typed ID2 (IsAutoID false) is kept; otherwise the counter
                        // issues and advances the number inside the same transaction as
                        // SaveAction.
                        ID2 = Counter.GetAndIncreID2(db, true);
                        CoreCols.SetValue("ID2", drInfo, ID2);
                    }
                }
            }
        }
    }
}
