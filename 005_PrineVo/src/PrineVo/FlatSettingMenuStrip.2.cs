/*
 * A context menu with eight icon items acts on a host form: language setup, grid setup, saving
 * grid formats, template setup, template export, a forced sync, an audit callback and control
 * registration. The host sets Form, and optionally g, MenuName, FormName and FormMauIn, before the
 * menu is used. Each click handler reads these values at click time, so later changes take effect
 * without rebuilding the menu. MenuName resolves itself from the form's type the first time it is
 * read and then keeps that value.
 */
using TalriRo;
using TalriRo.Common;
using TalriRo.Enums;
using TalriRo.FastReport;
using TalriRo.Validator;
using PrineVo.Sydara.Menus;
using PrineVo.Menu;
using PrineVo.Module.Settings;
using PrineVo.Sync;
using PrineVo.TreeView;
using static PrineVo.Views;
using PrineVo.Win32;
using C1.Win.C1FlexGrid;
using FastReport;
using FastReport.Table;
using FontAwesome.Sharp;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Windows.Media.Effects;

namespace PrineVo
{
    [DefaultEvent("Opening")]
    public class FlatSettingMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Each item is created and wired in InitializeComponent, and the order of the AddRange
        /// call there sets the order of the menu.
        /// </summary>
        private IconMenuItem tlsLanguageSetting;

        private IconMenuItem tlsGridSetting;
        private IconMenuItem tlsLuuGrid;
        private IconMenuItem tlsAddMauIn;
        private IconMenuItem tlsGenXlsx;
        private IconMenuItem tlsDeleteCache;
        private IconMenuItem tlsHistory;
        private IconMenuItem tlsUpdateControl;

        /// <summary>
        /// Handlers read this backing field through Form at click time; it is not captured when the
        /// menu is built.
        /// </summary>
        private Form form;
        private string menuName;
        /// <summary>
        /// When set, this grid is used in place of the first grid found on Form.
        /// </summary>
        private AdaGrid _g;
        private bool hasTlsGenExcel;

        /// <summary>
        /// The history item only invokes this callback, so a click does nothing while it is null.
        /// </summary>
        public Action OnAudit { get; set; }

        public FlatSettingMenuStrip()
        {
            // This size is temporary: InitializeComponent runs next and ends by setting the size
            // to 175 x 158.
            this.Size = new System.Drawing.Size(221, 194);
            InitializeComponent();
        }

        public FlatSettingMenuStrip(System.ComponentModel.IContainer container)
            : base(container)
        {
            this.Size = new System.Drawing.Size(221, 194);
            InitializeComponent();
        }
        
        [DefaultValue(null)]
        public AdaGrid g {
            get => this._g;
            set => this._g = value;
        }

        [DefaultValue(null)]
        public Form Form
        {
            get => this.form;
            set => this.form = value;
        }

        [DefaultValue(null)]
        public string MenuName
        {
            get
            {
                // The lookup is cached only once it gives a non-empty name. A MenuFormAttribute on
                // the form's type wins over IMenuName. If neither applies, the lookup runs again
                // on the next read.
                if (string.IsNullOrEmpty(this.menuName))
                {
                    MenuFormAttribute menuForm = this.form?.GetType().GetCustomAttribute<MenuFormAttribute>();
                    if (menuForm != null)
                    {
                        this.menuName = menuForm.MenuName;
                    }
                    else if (this.form is IMenuName ime)
                    {
                        this.menuName = ime.MenuName;
                    }
                }

                return this.menuName;
            }

            set => this.menuName = value;
        }

        private string formName;
        private string formMauIn;

        [DefaultValue(null)]
        public string FormName
        {
            get => this.formName;
            set => this.formName = value;
        }

        [DefaultValue(null)]
        public string FormMauIn
        {
            get => this.formMauIn;
            set => this.formMauIn = value;
        }

        [Category("Sydara")]
        public bool HasTlsGenExcel
        {
            get { return this.hasTlsGenExcel; }
            set
            {
                this.hasTlsGenExcel = value;
                try
                {
                    // The item exists from construction on, but the null check keeps the setter
                    // from failing if it runs earlier; any exception here is swallowed.
                    if (this.tlsGenXlsx != null)
                    {
                        this.tlsGenXlsx.Visible = this.HasTlsGenExcel;
                    }

                    this.Invalidate();
                }
                catch
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// A 32 x 32 image scaling size matches the IconSize of 32 given to every item, so the
        /// icons are not shrunk.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            this.BackColor = Color.White;
            this.Font = new Font("Segoe UI", 9F);
            this.ImageScalingSize = new Size(32, 32);
        }

        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs e)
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
            this.tlsDeleteCache = new FontAwesome.Sharp.IconMenuItem();
            this.tlsHistory = new FontAwesome.Sharp.IconMenuItem();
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
            // tlsDeleteCache
            // 
            this.tlsDeleteCache.IconChar = FontAwesome.Sharp.IconChar.ArrowsRotate;
            this.tlsDeleteCache.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tlsDeleteCache.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsDeleteCache.IconSize = 32;
            this.tlsDeleteCache.Name = "tlsDeleteCache";
            this.tlsDeleteCache.Size = new System.Drawing.Size(174, 22);
            this.tlsDeleteCache.Text = "Xoá cache";
            this.tlsDeleteCache.Click += new System.EventHandler(this.tlsDeleteCache_Click);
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
            // FlatSettingMenuStrip
            // 
            this.Items.AddRange(new ToolStripItem[]
            {
                this.tlsLanguageSetting, this.tlsGridSetting, this.tlsLuuGrid, this.tlsAddMauIn, this.tlsGenXlsx,
                this.tlsDeleteCache, this.tlsHistory, this.tlsUpdateControl,
            });
            this.Size = new System.Drawing.Size(175, 158);
            this.ResumeLayout(false);
        }

        private void TlsHistory_Click(object sender, EventArgs e)
        {
            this.OnAudit?.Invoke();
        }

        private void tlsLanguageSetting_Click(object sender, EventArgs e)
        {
            FormSetting fs = new FormSetting();
            // The form's controls are synced under MenuName before the settings view is built from
            // them. FormName falls back to the form's own Name.
            UIForms.SyncFormControl(this.Form, this.MenuName);
            fs.WithControls(this.Form, this.MenuName, this.FormName ?? this.Form?.Name);
            MainUI.ShowUC(this.tlsLanguageSetting.Text, fs);
        }

        private void tlsGridSetting_Click(object sender, EventArgs e)
        {
            // If g was not set and the form has no grids, grid is null and is passed on as is.
            AdaGrid grid = this.g ?? TypeLoader.GetGrids(this.Form).FirstOrDefault();
            FormSettingGrid.ShowSetting(this.Form, grid);
        }

        private void tlsLuuGrid_Click(object sender, EventArgs e)
        {
            // Each grid saves under its own Options.GridName. The confirmation shows once after
            // the loop, even when the form has no grids.
            List<AdaGrid> grids = TypeLoader.GetGrids(this.Form);
            foreach (AdaGrid g in grids)
            {
                g.SaveFormatGrid(g.Options.GridName);
            }

            Msg.SaveOk();
        }

        private void tlsAddMauIn_Click(object sender, EventArgs e)
        {
            FormSetting fs = new FormSetting();
            // FormMauIn overrides the form name as the key passed to the template setup.
            fs.WithMauIn(this.Form, this.MenuName, this.formMauIn ?? this.Form.Name);
            MainUI.ShowUC(this.tlsAddMauIn.Text, fs);
        }

        private void tlsUpdateControl_Click(object sender, EventArgs e)
        {
            // GetAllControls fills the dictionary keyed by control name, and its return value
            // replaces the empty one. Each key then becomes one procedure call carrying the same
            // form name, form text and menu name.
            IDictionary<string, Control> pairs = new Dictionary<string, Control>();
            pairs = UIForms.GetAllControls(this.Form, pairs);
            foreach (KeyValuePair<string, Control> pair in pairs)
            {
                Db.ProcNonQuery("sys_Migration_Control",
                    "@FormName", SqlDbType.NVarChar, this.Form.Name,
                    "@FormText", SqlDbType.NVarChar, this.Form.Text,
                    "@MenuName", SqlDbType.NVarChar, this.MenuName,
                    "@ControlName", SqlDbType.NVarChar, pair.Key);
            }
        }

        private void TlsGenXlsx_Click(object sender, EventArgs e)
        {
            AdaGrid grid = this.g ?? TypeLoader.GetGrids(this.Form).FirstOrDefault();

            // The file name is the form name plus ".xlsx" (Form's, or without Form the form that
            // holds the grid); grid is null when the form has no grid and no g is set.
            var f = this.Form ?? grid?.FindForm();
            grid?.ExportTemplate(f?.Name + ".xlsx", f?.Text);
        }

        /// <summary>
        /// Virtual so that a derived menu can replace the sync with its own cache handling.
        /// </summary>
        protected virtual void tlsDeleteCache_Click(object sender, EventArgs e)
        {
            SyncManager.ForceSync();
        }
    }
}
