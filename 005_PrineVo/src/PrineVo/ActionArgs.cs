using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Builder linh hoạt — mỗi bước trả về builder để gọi nối tiếp, Build() trả về ActionArgs.
    /// </summary>
    public class BKeArgsBuilder
    {
        /// <summary>
        /// Every step writes into this one instance, so Build returns the same object each time.
        /// Use a new builder for each argument set.
        /// </summary>
        private ActionArgs ctx = new ActionArgs();

        public ActionArgs Build() => ctx;
        public BKeArgsBuilder flatGrid(FlatGrid g)
        {
            ctx.FlatGrid = g;
            return this;
        }
        public BKeArgsBuilder form(IBangKeForm form)
        {
            ctx.FormBangKe = form;
            // If form is not also a Form, Owner becomes null. A later Owner(...) call overrides
            // this.
            ctx.Owner = form as Form;  // tự động: form implements cả 2 interface
            return this;
        }
        public BKeArgsBuilder Owner(Form form)
        {
            ctx.Owner = form;
            return this;
        }
        /// <summary>Grid of the older list forms (SydaraFormBangKe and forms on AdaGrid).</summary>
        public BKeArgsBuilder g(AdaGrid g)
        {
            ctx.g = g;
            return this;
        }
        public BKeArgsBuilder form(SydaraFormBangKe form)
        {
            ctx.FormBKe = form;
            ctx.Owner = form;
            return this;
        }



    }

    public class BCArgsBuilder
    {
        FormBaoCaoArgs ctx = new FormBaoCaoArgs();
        public FormBaoCaoArgs Build() => ctx;
        public BCArgsBuilder form(IBaoCaoForm form)
        {
            ctx.FormBaoCao = form;
            // A grid that is not a FlatGrid leaves FlatGrid null, so Grid also reads null.
            ctx.FlatGrid = form?.Grid as FlatGrid;
            return this;
        }
        /// <summary>Report form of the older kind (SydaraFormBaoCao, on AdaGrid).</summary>
        public BCArgsBuilder form(SydaraFormBaoCao form)
        {
            ctx.FormBC = form;
            return this;
        }
        public BCArgsBuilder g(AdaGrid g)
        {
            ctx.g = g;
            return this;
        }

    }
    public class ActionArgs
    {
        /// <summary>
        /// The ID values are read from the grid on every access and are null when no grid is
        /// attached.
        /// </summary>
        public string ID1 => FlatGrid != null ? FlatGrid.ID1 : g?.ID1;
        public string ID2 => FlatGrid != null ? FlatGrid.ID2 : g?.ID2;
        public string ID => FlatGrid != null ? FlatGrid.ID : g?.ID;
        public string ID1List => FlatGrid != null ? FlatGrid.ID1List : g?.ID1List;
        public string ID2List => FlatGrid != null ? FlatGrid.ID2List : g?.ID2List;
        /// <summary>Grid of the older list forms, which run on AdaGrid.</summary>
        public AdaGrid g { get; set; }
        /// <summary>The older list form (SydaraFormBangKe) that raised the action.</summary>
        public SydaraFormBangKe FormBKe { get; set; }
        public FlatGrid FlatGrid { get; set; }
        public IGridData Grid { get => FlatGrid; }
        /// <summary>The grid at its current (selected) row: read a field with GetValue or CoreCols.GetString(col, SelectedRow).</summary>
        public IGridData SelectedRow => FlatGrid != null ? (IGridData)FlatGrid : g;

        public List<DataRow> SelectedRows
        {
            get
            {
                // Never null: with no grid, callers get an empty list.
                return FlatGrid?.SelectedRowsList ?? new List<DataRow>();
            }
        }
        /// <summary>
        /// Giả lập F6: nạp lại dữ liệu bảng kê hoặc báo cáo
        /// </summary>
        public void btnF6_Click()
        {
            // A list screen takes precedence. The report reload runs only when FormBangKe is null
            // and Owner is an IBaoCaoForm; otherwise nothing happens.
            if (FormBangKe != null)
                FormBangKe.BtnF6Click();
            else if (FormBKe != null)
                FormBKe.BtnF6Click();
            else
                (Owner as IBaoCaoForm)?.ReloadData();

        }
        public Form Owner { get; set; }
        public IBangKeForm FormBangKe { get; set; }
        public void ShowDMSingle(ActionDMItem item)
        {
            TalriRo.MainUI.Show(DmSingleLoader.NewForm(item), false);
        }

        public void ShowDialog(Form fct)
        {
            if (fct is IChungTuForm)
            {
                TalriRo.MainUI.ShowChungTu(fct,FormBangKe);
            }
            else
            {
                TalriRo.MainUI.ShowDialog(FormBangKe as Form, fct);
            }
        }
        public void ShowForm(Form fct)
        {
            // A null form only shows a warning, so callers may pass null for unsupported actions.
            if (fct == null)
            {
                Views.Msg.Warning("Không hỗ trợ tính năng này");
            }
            else if (fct is IChungTuForm)
            {
                TalriRo.MainUI.ShowChungTu(fct, FormBangKe);
            }
            else
            {
                TalriRo.MainUI.Show(fct, true);
            }
        }
        // ── Factory method ─────────────────────────────────────
        public static BKeArgsBuilder Form(SydaraBangKe form) => new BKeArgsBuilder().form(form).flatGrid(form.g);
        public static BKeArgsBuilder grid(FlatGrid g) => new BKeArgsBuilder().flatGrid(g);
        public static BKeArgsBuilder Form(SydaraFormBangKe form) => new BKeArgsBuilder().form(form).g(form.g);
        public static BKeArgsBuilder grid(AdaGrid g) => new BKeArgsBuilder().g(g);
    }

    /// <summary>
    /// Context cho plugin chứng từ
    /// </summary>
    public sealed class ChungTuPluginContext
    {
        public Form Form { get; set; }
        public IGridData Grid { get; set; }
        public IChungTuForm ChungTu { get; set; }

        /// <summary>
        /// ChungTu is null when form does not implement IChungTuForm.
        /// </summary>
        public static ChungTuPluginContext New(Form form, IGridData grid) => new ChungTuPluginContext
        {
            Form = form,
            Grid = grid,
            ChungTu = form as IChungTuForm,
        };
    }
    /// <summary>
    /// Context Report — dùng chung cho cả mở lẫn xuất file
    /// </summary>
    public class FormBaoCaoArgs
    {
        public FlatGrid FlatGrid { get; set; }
        public IGridData Grid { get => FlatGrid; }
        public IBaoCaoForm FormBaoCao { get; set; }
        public Form OwnerForm => FormBaoCao as Form;
        public static BCArgsBuilder Form(IBaoCaoForm form) => new BCArgsBuilder().form(form);
        /// <summary>Grid of the older report form (SydaraFormBaoCao).</summary>
        public AdaGrid g { get; set; }
        public SydaraFormBaoCao FormBC { get; set; }
        public static BCArgsBuilder Form(SydaraFormBaoCao form) => new BCArgsBuilder().form(form).g(form.g);
        public static BCArgsBuilder grid(AdaGrid g) => new BCArgsBuilder().g(g);


    }

    // FormChungTuArgs comes from ActionArgs.2.cs, which stays out of the build (this file holds the
    // fuller ActionArgs): the plugins receive it for a voucher form.
    public class FormChungTuArgs
    {
        public Form form;
        public AdaGrid g;

        public static FormChungTuArgs New (Form f, AdaGrid g = null) {
            return new FormChungTuArgs {form = f, g = g};
        }
    }
}
