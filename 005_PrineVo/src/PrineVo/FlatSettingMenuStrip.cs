/*
 * A context menu that gathers per-screen settings actions: language setup, grid layout setup and
 * saving, print-template setup, import-template export, audit and print/export history, and
 * registering a form's controls through a stored procedure. Most actions work on the host Form set
 * through the Form property, while grid actions can also use the g and FlatGrid properties. Audit
 * and output history are delegated to callbacks the host assigns. MenuName is resolved lazily from
 * the form and then cached.
 */
using TalriRo;
using PrineVo.FormsConfig;
using PrineVo.Module.Settings;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo
{
    [DefaultEvent("Opening")]
    public class FlatSettingMenuStrip : ContextMenuStrip
    {
        private FontAwesome.Sharp.IconMenuItem tlsLanguageSetting;
        private FontAwesome.Sharp.IconMenuItem tlsGridSetting;
        private FontAwesome.Sharp.IconMenuItem tlsLuuGrid;
        private FontAwesome.Sharp.IconMenuItem tlsAddMauIn;
        private FontAwesome.Sharp.IconMenuItem tlsGenXlsx;
        private FontAwesome.Sharp.IconMenuItem tlsHistory;
        private FontAwesome.Sharp.IconMenuItem tlsOutputHistory;
        private FontAwesome.Sharp.IconMenuItem tlsUpdateControl;

        /// <summary>
        /// Invoked by the "Xem lịch sử" item; when it is null the click does nothing, though that
        /// item stays visible.
        /// </summary>
        public Action OnAudit { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Action OnOutputHistory { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<bool> CanShowOutputHistory { get; set; }

        /// <summary>
        /// Runs before each show, so the output-history item follows the current callbacks. It is
        /// hidden while OnOutputHistory is null, and visible but disabled when CanShowOutputHistory
        /// returns false. A null CanShowOutputHistory counts as allowed.
        /// </summary>
        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            tlsOutputHistory.Visible = OnOutputHistory != null;
            tlsOutputHistory.Enabled = OnOutputHistory != null && (CanShowOutputHistory == null || CanShowOutputHistory());
            base.OnOpening(e);
        }

        public FlatSettingMenuStrip()
            : base()
        {
            Size = new Size(221, 194);
            InitializeComponent();
        }

        /// <summary>
        /// The container overload lets a designer-owned container dispose the menu together with
        /// its other components.
        /// </summary>
        public FlatSettingMenuStrip(System.ComponentModel.IContainer container)
            : base(container)
        {
            Size = new Size(221, 194);
            InitializeComponent();
        }

        /// <summary>
        /// When set, g is used before any grid found on Form by grid setting and template export;
        /// saving ignores it.
        /// </summary>
        private AdaGrid _g;
        [DefaultValue(null)]
        public AdaGrid g { get => _g; set => _g = value; }

        /// <summary>
        /// Dùng khi form menu đang mở <see cref="FlatGrid"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlatGrid FlatGrid { get; set; }

        private Form form;
        [DefaultValue(null)]
        public Form Form { get => form; set => form = value; }

        private string menuName;
        /// <summary>
        /// Nếu ko khai <see cref="Form"/> thì cần khai <see cref="MenuName"/>
        /// </summary>
        [DefaultValue(null)]
        public string MenuName
        {
            get
            {
                // Only a null or empty value is recomputed, so a value assigned through the setter
                // always wins. A lookup that yields nothing is retried on every read.
                if (string.IsNullOrEmpty(menuName))
                {
                    var attrib = form?.GetType().GetCustomAttribute<MenuFormAttribute>();
                    // The MenuFormAttribute on the form's runtime type comes first; otherwise Form
                    // is tried as IMenuName. If neither applies, the stored null or empty value is
                    // returned.
                    if (form != null && attrib != null)
                    {
                        menuName = attrib.MenuName;
                    }
                    else
                    {
                        IMenuName uc = this.Form as IMenuName;
                        if (uc != null)
                        {
                            menuName = uc.MenuName;
                        }
                    }

                }
                return menuName;
            }
            set
            {
                menuName = value;
            }
        }

        private string formName;
        /// <summary>
        /// Default: <see cref="Form.Name"/>
        /// </summary>
        [DefaultValue(null)]
        public string FormName { get => formName; set => formName = value; }

        private string formMauIn;
        /// <summary>
        /// Default: <see cref="Form.Name"/>
        /// </summary>
        [DefaultValue(null)]
        public string FormMauIn { get => formMauIn; set => formMauIn = value; }

        private bool hasTlsGenExcel;
        [Category("Sydara")]
        public bool HasTlsGenExcel
        {
            get
            {
                return hasTlsGenExcel;
            }
            set
            {
                hasTlsGenExcel = value;
                // Failures while updating the item are swallowed, so the flag is stored even when
                // refreshing the UI fails.
                try
                {
                    if (this.tlsGenXlsx != null)
                    {
                        this.tlsGenXlsx.Visible = this.HasTlsGenExcel;
                    }

                    this.Invalidate();
                }
                catch { }
            }
        }

        protected override void InitLayout()
        {
            base.InitLayout();

            this.BackColor = Color.White;
            this.Font = new Font("Segoe UI", 9F);
            // Matches the IconSize of 32 given to every item, so the icons are not scaled down.
            this.ImageScalingSize = new Size(32, 32);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

        }

        private void InitializeComponent()
        {
            this.tlsLanguageSetting = new FontAwesome.Sharp.IconMenuItem();
            this.tlsGridSetting = new FontAwesome.Sharp.IconMenuItem();
            this.tlsLuuGrid = new FontAwesome.Sharp.IconMenuItem();
            this.tlsAddMauIn = new FontAwesome.Sharp.IconMenuItem();
            this.tlsGenXlsx = new FontAwesome.Sharp.IconMenuItem();
            this.tlsHistory = new FontAwesome.Sharp.IconMenuItem();
            this.tlsOutputHistory = new FontAwesome.Sharp.IconMenuItem();
            this.tlsUpdateControl = new FontAwesome.Sharp.IconMenuItem();
            this.SuspendLayout();
            // 
            // tlsLanguageSetting
            // 
            this.tlsLanguageSetting.IconChar = FontAwesome.Sharp.IconChar.Language;
            this.tlsLanguageSetting.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsLanguageSetting.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsLanguageSetting.IconSize = 32;
            this.tlsLanguageSetting.Name = "tlsLanguageSetting";
            this.tlsLanguageSetting.Size = new System.Drawing.Size(174, 22);
            this.tlsLanguageSetting.Text = "Thiết lập ngôn ngữ";
            this.tlsLanguageSetting.Click += new System.EventHandler(this.tlsLanguageSetting_Click);
            // 
            // tlsGridSetting
            // 
            this.tlsGridSetting.IconChar = FontAwesome.Sharp.IconChar.Table;
            this.tlsGridSetting.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsGridSetting.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsGridSetting.IconSize = 32;
            this.tlsGridSetting.Name = "tlsGridSetting";
            this.tlsGridSetting.Size = new System.Drawing.Size(174, 22);
            this.tlsGridSetting.Text = "Thiết lập lưới";
            this.tlsGridSetting.Click += new System.EventHandler(this.tlsGridSetting_Click);
            // 
            // tlsLuuGrid
            // 
            this.tlsLuuGrid.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.tlsLuuGrid.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsLuuGrid.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsLuuGrid.IconSize = 32;
            this.tlsLuuGrid.Name = "tlsLuuGrid";
            this.tlsLuuGrid.Size = new System.Drawing.Size(174, 22);
            this.tlsLuuGrid.Text = "Lưu định dạng lưới";
            this.tlsLuuGrid.Click += new System.EventHandler(this.tlsLuuGrid_Click);
            // 
            // tlsAddMauIn
            // 
            this.tlsAddMauIn.IconChar = FontAwesome.Sharp.IconChar.FileCode;
            this.tlsAddMauIn.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsAddMauIn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsAddMauIn.IconSize = 32;
            this.tlsAddMauIn.Name = "tlsAddMauIn";
            this.tlsAddMauIn.Size = new System.Drawing.Size(174, 22);
            this.tlsAddMauIn.Text = "Thiết lập mẫu in";
            this.tlsAddMauIn.Click += new System.EventHandler(this.tlsAddMauIn_Click);
            // 
            // tlsGenXlsx
            // 
            this.tlsGenXlsx.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.tlsGenXlsx.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsGenXlsx.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsGenXlsx.IconSize = 32;
            this.tlsGenXlsx.Name = "tlsGenXlsx";
            this.tlsGenXlsx.Size = new System.Drawing.Size(174, 22);
            this.tlsGenXlsx.Text = "Tạo mẫu import";
            this.tlsGenXlsx.Click += new System.EventHandler(this.TlsGenXlsx_Click);
            // 
            // tlsHistory
            // 
            this.tlsHistory.IconChar = FontAwesome.Sharp.IconChar.Timeline;
            this.tlsHistory.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsHistory.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsHistory.IconSize = 32;
            this.tlsHistory.Name = "tlsHistory";
            this.tlsHistory.Size = new System.Drawing.Size(174, 22);
            this.tlsHistory.Text = "Xem lịch sử";
            this.tlsHistory.Click += new System.EventHandler(this.TlsHistory_Click);
            // 
            // tlsOutputHistory
            // 
            this.tlsOutputHistory.IconChar = FontAwesome.Sharp.IconChar.ClockRotateLeft;
            this.tlsOutputHistory.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsOutputHistory.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsOutputHistory.IconSize = 32;
            this.tlsOutputHistory.Name = "tlsOutputHistory";
            this.tlsOutputHistory.Size = new System.Drawing.Size(174, 22);
            this.tlsOutputHistory.Text = "Lịch sử in / xuất";
            this.tlsOutputHistory.Visible = false;
            this.tlsOutputHistory.Click += new System.EventHandler(this.TlsOutputHistory_Click);
            // 
            // tlsUpdateControl
            // 
            this.tlsUpdateControl.IconChar = FontAwesome.Sharp.IconChar.Timeline;
            this.tlsUpdateControl.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsUpdateControl.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsUpdateControl.IconSize = 32;
            this.tlsUpdateControl.Name = "tlsUpdateControl";
            this.tlsUpdateControl.Size = new System.Drawing.Size(174, 22);
            this.tlsUpdateControl.Text = "Cập nhật control";
            this.tlsUpdateControl.Click += new System.EventHandler(this.tlsUpdateControl_Click);
            // 
            // Items
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsLanguageSetting,
            this.tlsGridSetting,
            this.tlsLuuGrid,
            this.tlsAddMauIn,
            this.tlsGenXlsx,
            this.tlsHistory,
            this.tlsOutputHistory,
            this.tlsUpdateControl});
            this.Size = new System.Drawing.Size(175, 158);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// CanShowOutputHistory is checked again at click time, and a null predicate is treated as
        /// true.
        /// </summary>
        private void TlsOutputHistory_Click(object sender, EventArgs e)
        {
            if (CanShowOutputHistory?.Invoke() ?? true)
                OnOutputHistory?.Invoke();
        }

        private void TlsHistory_Click(object sender, EventArgs e)
        {
            OnAudit?.Invoke();
        }

        private void tlsLanguageSetting_Click(object sender, EventArgs e)
        {
            FormSetting frmSetting = new FormSetting();
            // The form's controls are synced under MenuName before FormSetting receives them with
            // FormName, or Form's Name when FormName is null.
            UIForms.SyncFormControl(this.Form, MenuName);
            frmSetting.WithControls(this.Form, MenuName, FormName ?? this.Form?.Name);

            // The form caption is appended only when Form exists and its Text is non-empty, for
            // example "Thiết lập ngôn ngữ - Orders"; otherwise the title is just the item text.
            string title = tlsLanguageSetting.Text + (!(this.Form == null || string.IsNullOrEmpty(this.Form.Text)) ? " - " + this.Form.Text : "");
            MainUI.ShowUCDialog(title, frmSetting, this.Form, 0.8);
        }

        private void tlsGridSetting_Click(object sender, EventArgs e)
        {
            // Lookup order is g, then Form's first AdaGrid, then FlatGrid, then Form's first
            // FlatGrid. The first match opens the dialog; when nothing matches, the click does
            // nothing.
            var grid = this.g ?? this.Form?.GetGrids().FirstOrDefault();
            if (grid != null)
            {
                Sydara.Menus.FormSettingGrid.ShowSetting(Form, grid);
                return;
            }

            var fg = this.FlatGrid ?? this.Form?.GetFlatGrids().FirstOrDefault();
            if (fg != null)
            {
                Sydara.Menus.FormSettingGrid.ShowSetting(Form, fg);
            }
        }

        private void tlsLuuGrid_Click(object sender, EventArgs e)
        {
            // With Form set, every grid and flat grid on it is saved under its own name, and g and
            // FlatGrid are ignored. Without Form, only FlatGrid is saved. The success message
            // appears in every case, even when nothing was saved.
            if (Form != null)
            {
                foreach (var grid in this.Form.GetGrids())
                {
                    grid.SaveFormatGrid(grid.Options.GridName);
                }
                foreach (var grid in this.Form.GetFlatGrids())
                {
                    grid.SaveFormatGrid(grid.GridViewName);
                }
            }
            else
            {
                this.FlatGrid?.SaveFormatGrid(this.FlatGrid.GridViewName);
            }
            
            Views.Msg.SaveOk();
        }

        private void tlsAddMauIn_Click(object sender, EventArgs e)
        {
            var title = tlsAddMauIn.Text + (!(this.Form == null || string.IsNullOrEmpty(this.Form.Text)) ? " - " + this.Form.Text : "");
            FormSettingReportDialog.ShowDialog(this.Form, FormMauIn ?? this.Form?.Name, title);
        }

        private void tlsUpdateControl_Click(object sender, EventArgs e)
        {
            // Collects the form's controls keyed by name, then makes one procedure call per
            // control with the form's name, its text and MenuName. Form.Name and Form.Text are
            // read on each call, so Form must be set.
            IDictionary<string, Control> controls = new Dictionary<string, Control>();
            controls = UIForms.GetAllControls(this.Form, controls);
            foreach (var c in controls)
            {
                Db.ProcNonQuery("sys_Migration_Control",
                    "@FormName", SqlDbType.NVarChar, Form.Name,
                    "@FormText", SqlDbType.NVarChar, Form.Text,
                    "@MenuName", SqlDbType.NVarChar, MenuName,
                    "@ControlName", SqlDbType.NVarChar, c.Key);
            }
        }

        private void TlsGenXlsx_Click(object sender, EventArgs e)
        {
            var grid = this.g ?? this.Form?.GetGrids().FirstOrDefault();
            if (grid != null)
            {
                // The file name comes from the form's Name, for example "frmOrder" gives
                // "frmOrder.xlsx": Form's, or without Form the form that holds the grid.
                var f = Form ?? grid.FindForm();
                grid.ExportTemplate(f.Name + ".xlsx", f.Text);
                return;
            }

            // The flat-grid fallback names the file the same way; when no grid of either kind is
            // found, nothing is exported.
            var fg = this.FlatGrid ?? this.Form?.GetFlatGrids().FirstOrDefault();
            if (fg != null)
            {
                var f = Form ?? fg.FindForm();
                fg.ExportTemplate(f.Name + ".xlsx", f.Text);
            }
        }
    }
}
