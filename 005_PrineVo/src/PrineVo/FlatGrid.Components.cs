/*
 * Builds the grid's right-click menu and provides helpers that pick the column used for collapsing
 * grouped rows, look up subtotal captions and group formulas, format subtotal values, and guess
 * default column widths. InitializeComponent creates icon menu items, wires each one to its
 * handler and attaches the menu as the grid's ContextMenuStrip. Subtotal formatting reads the
 * caption and formula lookups, which both consult the subtotalCaptions dictionary before
 * colViewMap, so an entry in subtotalCaptions takes precedence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        /// <summary>
        /// Several items are not top-level: column visibility, quick filter, row height, grid
        /// settings and the Excel template item are nested under tlsGridOptions, and the row-count
        /// box is nested under tlsCopyMultiRows. Icon and image sizes use MinRowHeight. Layout is
        /// suspended and the grid is bracketed in BeginInit/EndInit, so items are added without a
        /// relayout after each one.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctmToolBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsColumns = new FontAwesome.Sharp.IconMenuItem();
            this.tlsEditColumn = new FontAwesome.Sharp.IconMenuItem();
            this.tlsAddRow = new FontAwesome.Sharp.IconMenuItem();
            this.tlsCopyRow = new FontAwesome.Sharp.IconMenuItem();
            this.tlsCopyMultiRows = new FontAwesome.Sharp.IconMenuItem();
            this.lblCopyMultiRowsNumRows = new FontAwesome.Sharp.IconMenuItem();
            this.txtCopyMultiRowsNumRow = new System.Windows.Forms.ToolStripTextBox();
            this.tlsDeleteRow = new FontAwesome.Sharp.IconMenuItem();
            this.tlsSepColumn = new System.Windows.Forms.ToolStripSeparator();
            this.tlsAnCot = new FontAwesome.Sharp.IconMenuItem();
            this.tlsFreezeCol = new FontAwesome.Sharp.IconMenuItem();
            this.tlsUnfreezeCol = new FontAwesome.Sharp.IconMenuItem();
            this.tlsSepClipboard = new System.Windows.Forms.ToolStripSeparator();
            this.tlsSepFind = new System.Windows.Forms.ToolStripSeparator();
            this.tlsSepExcel = new System.Windows.Forms.ToolStripSeparator();
            this.tlsSepGridOptions = new System.Windows.Forms.ToolStripSeparator();
            this.tlsGridOptions = new FontAwesome.Sharp.IconMenuItem();
            this.tlsSetSumCol = new FontAwesome.Sharp.IconMenuItem();
            this.tlsAdvancedFilter = new FontAwesome.Sharp.IconMenuItem();
            this.tlsFilterHelp = new FontAwesome.Sharp.IconMenuItem();
            this.tlsSepTree = new System.Windows.Forms.ToolStripSeparator();
            this.tlsCollapseSingle = new FontAwesome.Sharp.IconMenuItem();
            this.tlsCollapseAll = new FontAwesome.Sharp.IconMenuItem();
            this.tlsGroupColumns = new FontAwesome.Sharp.IconMenuItem();
            this.tlsClearGroups = new FontAwesome.Sharp.IconMenuItem();
            this.tlsSepSetting = new System.Windows.Forms.ToolStripSeparator();
            this.tlsSaveGridSetting = new FontAwesome.Sharp.IconMenuItem();
            this.tlsShowGridSetting = new FontAwesome.Sharp.IconMenuItem();
            this.tlsRowHeight = new FontAwesome.Sharp.IconMenuItem();
            this.tlsQuickFilterRow = new FontAwesome.Sharp.IconMenuItem();
            this.tlsRowHeightCompact = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsRowHeightNormal = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsRowHeightTall = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSepRowHeight = new System.Windows.Forms.ToolStripSeparator();
            this.lblRowHeightCustom = new System.Windows.Forms.ToolStripMenuItem();
            this.txtRowHeightCustom = new System.Windows.Forms.ToolStripTextBox();
            this.tlsCoppyDataCell = new FontAwesome.Sharp.IconMenuItem();
            this.tlsPasteDataFromExcel = new FontAwesome.Sharp.IconMenuItem();
            this.tlsExportExcel = new FontAwesome.Sharp.IconMenuItem();
            this.tlsEditExcel = new FontAwesome.Sharp.IconMenuItem();
            this.ctmToolBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ctmToolBox
            // 
            this.ctmToolBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctmToolBox.ImageScalingSize = new System.Drawing.Size(MinRowHeight, MinRowHeight);
            this.ctmToolBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsCoppyDataCell,
            this.tlsPasteDataFromExcel,
            this.tlsSepClipboard,
            this.tlsAddRow,
            this.tlsCopyRow,
            this.tlsCopyMultiRows,
            this.tlsDeleteRow,
            this.tlsSepColumn,
            this.tlsEditColumn,
            this.tlsAnCot,
            this.tlsFreezeCol,
            this.tlsUnfreezeCol,
            this.tlsSetSumCol,
            this.tlsSepFind,
            this.tlsAdvancedFilter,
            this.tlsFilterHelp,
            this.tlsSepTree,
            this.tlsCollapseSingle,
            this.tlsCollapseAll,
            this.tlsGroupColumns,
            this.tlsClearGroups,
            this.tlsSepSetting,
            this.tlsGridOptions,
            this.tlsSepExcel,
            this.tlsExportExcel});
            this.ctmToolBox.Name = "ctmToolBox";
            this.ctmToolBox.Size = new System.Drawing.Size(203, 500);
            this.ctmToolBox.Opening += new System.ComponentModel.CancelEventHandler(this.ctmToolBox_Opening);
            // 
            // tlsColumns
            // 
            this.tlsColumns.IconChar = FontAwesome.Sharp.IconChar.Columns;
            this.tlsColumns.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsColumns.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsColumns.IconSize = MinRowHeight;
            this.tlsColumns.Name = "tlsColumns";
            this.tlsColumns.Size = new System.Drawing.Size(202, 26);
            this.tlsColumns.Text = "Ẩn hiện cột";
            this.tlsColumns.Click += new System.EventHandler(this.tlsColumns_Click);
            // 
            // tlsEditColumn
            // 
            this.tlsEditColumn.IconChar = FontAwesome.Sharp.IconChar.Pen;
            this.tlsEditColumn.IconColor = System.Drawing.Color.Black;
            this.tlsEditColumn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsEditColumn.IconSize = MinRowHeight;
            this.tlsEditColumn.Name = "tlsEditColumn";
            this.tlsEditColumn.Size = new System.Drawing.Size(202, 26);
            this.tlsEditColumn.Text = "Sửa cột";
            this.tlsEditColumn.Click += new System.EventHandler(this.tlsEditColumn_Click);
            // 
            // tlsAddRow
            // 
            this.tlsAddRow.IconChar = FontAwesome.Sharp.IconChar.Add;
            this.tlsAddRow.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsAddRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsAddRow.IconSize = MinRowHeight;
            this.tlsAddRow.Name = "tlsAddRow";
            this.tlsAddRow.Size = new System.Drawing.Size(202, 26);
            this.tlsAddRow.Text = "Thêm dòng mới";
            this.tlsAddRow.Click += new System.EventHandler(this.tlsAddRow_Click);
            // 
            // tlsCopyRow
            // 
            this.tlsCopyRow.IconChar = FontAwesome.Sharp.IconChar.Copy;
            this.tlsCopyRow.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsCopyRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsCopyRow.IconSize = MinRowHeight;
            this.tlsCopyRow.Name = "tlsCopyRow";
            this.tlsCopyRow.Size = new System.Drawing.Size(202, 26);
            this.tlsCopyRow.Text = "Sao chép dòng";
            this.tlsCopyRow.Click += new System.EventHandler(this.tlsCopyRow_Click);
            // 
            // tlsCopyMultiRows
            // 
            this.tlsCopyMultiRows.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblCopyMultiRowsNumRows,
            this.txtCopyMultiRowsNumRow});
            this.tlsCopyMultiRows.IconChar = FontAwesome.Sharp.IconChar.Clone;
            this.tlsCopyMultiRows.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsCopyMultiRows.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsCopyMultiRows.IconSize = MinRowHeight;
            this.tlsCopyMultiRows.Name = "tlsCopyMultiRows";
            this.tlsCopyMultiRows.Size = new System.Drawing.Size(202, 26);
            this.tlsCopyMultiRows.Text = "Sao chép nhiều dòng";
            this.tlsCopyMultiRows.DropDownOpened += new System.EventHandler(this.tlsCopyMultiRows_DropDownOpened);
            // 
            // lblCopyMultiRowsNumRows
            // 
            this.lblCopyMultiRowsNumRows.Name = "lblCopyMultiRowsNumRows";
            this.lblCopyMultiRowsNumRows.Size = new System.Drawing.Size(225, 26);
            this.lblCopyMultiRowsNumRows.Text = "Nhập số dòng cần sao chép:";
            // 
            // txtCopyMultiRowsNumRow
            // 
            this.txtCopyMultiRowsNumRow.Name = "txtCopyMultiRowsNumRow";
            this.txtCopyMultiRowsNumRow.Size = new System.Drawing.Size(100, 23);
            this.txtCopyMultiRowsNumRow.Text = "2";
            this.txtCopyMultiRowsNumRow.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCopyMultiRowsNumRow_KeyUp);
            // 
            // tlsDeleteRow
            // 
            this.tlsDeleteRow.IconChar = FontAwesome.Sharp.IconChar.Close;
            this.tlsDeleteRow.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.tlsDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsDeleteRow.IconSize = MinRowHeight;
            this.tlsDeleteRow.Name = "tlsDeleteRow";
            this.tlsDeleteRow.Size = new System.Drawing.Size(202, 26);
            this.tlsDeleteRow.Text = "Xóa dòng";
            this.tlsDeleteRow.Click += new System.EventHandler(this.tlsDeleteRow_Click);
            // 
            // tlsSepColumn
            // 
            this.tlsSepColumn.Name = "tlsSepColumn";
            this.tlsSepColumn.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsAnCot
            // 
            this.tlsAnCot.IconChar = FontAwesome.Sharp.IconChar.EyeSlash;
            this.tlsAnCot.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsAnCot.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsAnCot.IconSize = MinRowHeight;
            this.tlsAnCot.Name = "tlsAnCot";
            this.tlsAnCot.Size = new System.Drawing.Size(202, 26);
            this.tlsAnCot.Text = "Ẩn cột";
            this.tlsAnCot.Click += new System.EventHandler(this.tlsAnCol_Click);
            // 
            // tlsFreezeCol
            // 
            this.tlsFreezeCol.IconChar = FontAwesome.Sharp.IconChar.Thumbtack;
            this.tlsFreezeCol.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsFreezeCol.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsFreezeCol.IconSize = MinRowHeight;
            this.tlsFreezeCol.Name = "tlsFreezeCol";
            this.tlsFreezeCol.Size = new System.Drawing.Size(202, 26);
            this.tlsFreezeCol.Text = "Cố định đến cột này";
            this.tlsFreezeCol.Click += new System.EventHandler(this.tlsFreezeCol_Click);
            // 
            // tlsUnfreezeCol
            // 
            this.tlsUnfreezeCol.IconChar = FontAwesome.Sharp.IconChar.Unlock;
            this.tlsUnfreezeCol.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(116)))), ((int)(((byte)(139)))));
            this.tlsUnfreezeCol.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsUnfreezeCol.IconSize = MinRowHeight;
            this.tlsUnfreezeCol.Name = "tlsUnfreezeCol";
            this.tlsUnfreezeCol.Size = new System.Drawing.Size(202, 26);
            this.tlsUnfreezeCol.Text = "Bỏ cố định cột";
            this.tlsUnfreezeCol.Click += new System.EventHandler(this.tlsUnfreezeCol_Click);
            // 
            // tlsSepClipboard
            // 
            this.tlsSepClipboard.Name = "tlsSepClipboard";
            this.tlsSepClipboard.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsSepFind
            // 
            this.tlsSepFind.Name = "tlsSepFind";
            this.tlsSepFind.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsSepExcel
            // 
            this.tlsSepExcel.Name = "tlsSepExcel";
            this.tlsSepExcel.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsGridOptions
            // 
            this.tlsGridOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsColumns,
            this.tlsQuickFilterRow,
            this.tlsRowHeight,
            this.tlsSepGridOptions,
            this.tlsShowGridSetting,
            this.tlsSaveGridSetting,
            this.tlsEditExcel});
            this.tlsGridOptions.IconChar = FontAwesome.Sharp.IconChar.Cog;
            this.tlsGridOptions.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(116)))), ((int)(((byte)(139)))));
            this.tlsGridOptions.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsGridOptions.IconSize = MinRowHeight;
            this.tlsGridOptions.Name = "tlsGridOptions";
            this.tlsGridOptions.Size = new System.Drawing.Size(202, 26);
            this.tlsGridOptions.Text = "Tùy chỉnh lưới";
            // 
            // tlsSepGridOptions
            // 
            this.tlsSepGridOptions.Name = "tlsSepGridOptions";
            this.tlsSepGridOptions.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsSetSumCol
            // 
            this.tlsSetSumCol.IconChar = FontAwesome.Sharp.IconChar.FolderTree;
            this.tlsSetSumCol.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsSetSumCol.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsSetSumCol.IconSize = MinRowHeight;
            this.tlsSetSumCol.Name = "tlsSetSumCol";
            this.tlsSetSumCol.Size = new System.Drawing.Size(202, 26);
            this.tlsSetSumCol.Text = "Tính tổng cột";
            this.tlsSetSumCol.Click += new System.EventHandler(this.tlsSetSumCol_Click);
            // 
            // tlsAdvancedFilter
            // 
            this.tlsAdvancedFilter.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.tlsAdvancedFilter.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(70)))), ((int)(((byte)(229)))));
            this.tlsAdvancedFilter.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsAdvancedFilter.IconSize = MinRowHeight;
            this.tlsAdvancedFilter.Name = "tlsAdvancedFilter";
            this.tlsAdvancedFilter.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.F)));
            this.tlsAdvancedFilter.Size = new System.Drawing.Size(202, 26);
            this.tlsAdvancedFilter.Text = "Bộ lọc nâng cao...";
            this.tlsAdvancedFilter.Click += new System.EventHandler(this.tlsAdvancedFilter_Click);
            // 
            // tlsFilterHelp
            // 
            this.tlsFilterHelp.IconChar = FontAwesome.Sharp.IconChar.CircleQuestion;
            this.tlsFilterHelp.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsFilterHelp.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsFilterHelp.IconSize = MinRowHeight;
            this.tlsFilterHelp.Name = "tlsFilterHelp";
            this.tlsFilterHelp.Size = new System.Drawing.Size(202, 26);
            this.tlsFilterHelp.Text = "Hướng dẫn";
            this.tlsFilterHelp.Click += new System.EventHandler(this.tlsFilterHelp_Click);
            // 
            // tlsSepTree
            // 
            this.tlsSepTree.Name = "tlsSepTree";
            this.tlsSepTree.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsCollapseSingle
            // 
            this.tlsCollapseSingle.IconChar = FontAwesome.Sharp.IconChar.AngleRight;
            this.tlsCollapseSingle.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsCollapseSingle.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsCollapseSingle.IconSize = MinRowHeight;
            this.tlsCollapseSingle.Name = "tlsCollapseSingle";
            this.tlsCollapseSingle.Size = new System.Drawing.Size(202, 26);
            this.tlsCollapseSingle.Text = "Thu gọn nhóm này";
            this.tlsCollapseSingle.Click += new System.EventHandler(this.tlsCollapseSingle_Click);
            // 
            // tlsCollapseAll
            // 
            this.tlsCollapseAll.IconChar = FontAwesome.Sharp.IconChar.ArrowsUpDown;
            this.tlsCollapseAll.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsCollapseAll.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsCollapseAll.IconSize = MinRowHeight;
            this.tlsCollapseAll.Name = "tlsCollapseAll";
            this.tlsCollapseAll.Size = new System.Drawing.Size(202, 26);
            this.tlsCollapseAll.Text = "Thu gọn tất cả";
            this.tlsCollapseAll.Click += new System.EventHandler(this.tlsCollapseAll_Click);
            // 
            // tlsGroupColumns
            // 
            this.tlsGroupColumns.IconChar = FontAwesome.Sharp.IconChar.LayerGroup;
            this.tlsGroupColumns.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsGroupColumns.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsGroupColumns.IconSize = MinRowHeight;
            this.tlsGroupColumns.Name = "tlsGroupColumns";
            this.tlsGroupColumns.ShortcutKeys = System.Windows.Forms.Keys.G | System.Windows.Forms.Keys.Control;
            this.tlsGroupColumns.Size = new System.Drawing.Size(202, 26);
            this.tlsGroupColumns.Text = "Gom nhóm nhiều cấp...";
            this.tlsGroupColumns.Click += new System.EventHandler(this.tlsGroupColumns_Click);
            // 
            // tlsClearGroups
            // 
            this.tlsClearGroups.IconChar = FontAwesome.Sharp.IconChar.Ban;
            this.tlsClearGroups.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.tlsClearGroups.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsClearGroups.IconSize = MinRowHeight;
            this.tlsClearGroups.Name = "tlsClearGroups";
            this.tlsClearGroups.Size = new System.Drawing.Size(202, 26);
            this.tlsClearGroups.Text = "Hủy gom nhóm";
            this.tlsClearGroups.Click += new System.EventHandler(this.tlsClearGroups_Click);
            // 
            // tlsSepSetting
            // 
            this.tlsSepSetting.Name = "tlsSepSetting";
            this.tlsSepSetting.Size = new System.Drawing.Size(199, 6);
            // 
            // tlsSaveGridSetting
            // 
            this.tlsSaveGridSetting.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.tlsSaveGridSetting.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsSaveGridSetting.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsSaveGridSetting.IconSize = MinRowHeight;
            this.tlsSaveGridSetting.Name = "tlsSaveGridSetting";
            this.tlsSaveGridSetting.Size = new System.Drawing.Size(202, 26);
            this.tlsSaveGridSetting.Text = "Lưu định dạng lưới";
            this.tlsSaveGridSetting.Click += new System.EventHandler(this.tlsSaveGridSetting_Click);
            // 
            // tlsShowGridSetting
            // 
            this.tlsShowGridSetting.IconChar = FontAwesome.Sharp.IconChar.Table;
            this.tlsShowGridSetting.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsShowGridSetting.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsShowGridSetting.IconSize = MinRowHeight;
            this.tlsShowGridSetting.Name = "tlsShowGridSetting";
            this.tlsShowGridSetting.Size = new System.Drawing.Size(202, 26);
            this.tlsShowGridSetting.Text = "Thiết lập lưới";
            this.tlsShowGridSetting.Click += new System.EventHandler(this.tlsShowGridSetting_Click);
            // 
            // tlsRowHeight
            // 
            this.tlsRowHeight.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsRowHeightCompact,
            this.tlsRowHeightNormal,
            this.tlsRowHeightTall,
            this.tlsSepRowHeight,
            this.lblRowHeightCustom,
            this.txtRowHeightCustom});
            this.tlsRowHeight.IconChar = FontAwesome.Sharp.IconChar.TextHeight;
            this.tlsRowHeight.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsRowHeight.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsRowHeight.IconSize = MinRowHeight;
            this.tlsRowHeight.Name = "tlsRowHeight";
            this.tlsRowHeight.Size = new System.Drawing.Size(202, 26);
            this.tlsRowHeight.Text = "Độ cao hàng";
            // 
            // tlsQuickFilterRow
            // 
            this.tlsQuickFilterRow.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.tlsQuickFilterRow.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsQuickFilterRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsQuickFilterRow.IconSize = MinRowHeight;
            this.tlsQuickFilterRow.Name = "tlsQuickFilterRow";
            this.tlsQuickFilterRow.Size = new System.Drawing.Size(202, 26);
            this.tlsQuickFilterRow.Text = "Dòng lọc nhanh";
            this.tlsQuickFilterRow.Click += new System.EventHandler(this.tlsQuickFilterRow_Click);
            // 
            // tlsRowHeightCompact
            // 
            this.tlsRowHeightCompact.Name = "tlsRowHeightCompact";
            this.tlsRowHeightCompact.Size = new System.Drawing.Size(225, 26);
            this.tlsRowHeightCompact.Text = "Thấp";
            this.tlsRowHeightCompact.Click += new System.EventHandler(this.tlsRowHeightCompact_Click);
            // 
            // tlsRowHeightNormal
            // 
            this.tlsRowHeightNormal.Name = "tlsRowHeightNormal";
            this.tlsRowHeightNormal.Size = new System.Drawing.Size(225, 26);
            this.tlsRowHeightNormal.Text = "Mặc định";
            this.tlsRowHeightNormal.Click += new System.EventHandler(this.tlsRowHeightNormal_Click);
            // 
            // tlsRowHeightTall
            // 
            this.tlsRowHeightTall.Name = "tlsRowHeightTall";
            this.tlsRowHeightTall.Size = new System.Drawing.Size(225, 26);
            this.tlsRowHeightTall.Text = "Cao";
            this.tlsRowHeightTall.Click += new System.EventHandler(this.tlsRowHeightTall_Click);
            // 
            // tlsSepRowHeight
            // 
            this.tlsSepRowHeight.Name = "tlsSepRowHeight";
            this.tlsSepRowHeight.Size = new System.Drawing.Size(222, 6);
            // 
            // lblRowHeightCustom
            // 
            this.lblRowHeightCustom.Name = "lblRowHeightCustom";
            this.lblRowHeightCustom.Size = new System.Drawing.Size(225, 26);
            this.lblRowHeightCustom.Text = "Tùy chỉnh (px, Enter để áp dụng):";
            // 
            // txtRowHeightCustom
            // 
            this.txtRowHeightCustom.Name = "txtRowHeightCustom";
            this.txtRowHeightCustom.Size = new System.Drawing.Size(100, 23);
            this.txtRowHeightCustom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtRowHeightCustom_KeyDown);
            // 
            // tlsCoppyDataCell
            // 
            this.tlsCoppyDataCell.IconChar = FontAwesome.Sharp.IconChar.Copy;
            this.tlsCoppyDataCell.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsCoppyDataCell.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsCoppyDataCell.IconSize = MinRowHeight;
            this.tlsCoppyDataCell.Name = "tlsCoppyDataCell";
            this.tlsCoppyDataCell.Size = new System.Drawing.Size(202, 26);
            this.tlsCoppyDataCell.ShortcutKeyDisplayString = "Ctrl+C";
            this.tlsCoppyDataCell.Text = "Sao chép giá trị ô";
            this.tlsCoppyDataCell.Click += new System.EventHandler(this.tlsCoppyDataCell_Click);
            // 
            // tlsPasteDataFromExcel
            // 
            this.tlsPasteDataFromExcel.IconChar = FontAwesome.Sharp.IconChar.FileClipboard;
            this.tlsPasteDataFromExcel.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsPasteDataFromExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsPasteDataFromExcel.IconSize = MinRowHeight;
            this.tlsPasteDataFromExcel.Name = "tlsPasteDataFromExcel";
            this.tlsPasteDataFromExcel.Size = new System.Drawing.Size(202, 26);
            this.tlsPasteDataFromExcel.Text = "Dán dữ liệu từ Excel";
            this.tlsPasteDataFromExcel.Click += new System.EventHandler(this.tlsPasteDataFromExcel_Click);
            // 
            // tlsExportExcel
            // 
            this.tlsExportExcel.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.tlsExportExcel.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(185)))), ((int)(((byte)(129)))));
            this.tlsExportExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsExportExcel.IconSize = MinRowHeight;
            this.tlsExportExcel.Name = "tlsExportExcel";
            this.tlsExportExcel.Size = new System.Drawing.Size(202, 26);
            this.tlsExportExcel.Text = "Xuất Excel";
            this.tlsExportExcel.Click += new System.EventHandler(this.tlsExportExcel_Click);
            // 
            // tlsEditExcel
            // 
            this.tlsEditExcel.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.tlsEditExcel.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsEditExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsEditExcel.IconSize = MinRowHeight;
            this.tlsEditExcel.Name = "tlsEditExcel";
            this.tlsEditExcel.Size = new System.Drawing.Size(202, 26);
            this.tlsEditExcel.Text = "Chỉnh mẫu Excel";
            this.tlsEditExcel.Click += new System.EventHandler(this.tlsEditExcel_Click);
            // 
            // FlatGrid
            // 
            this.ContextMenuStrip = this.ctmToolBox;
            this.ctmToolBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Tên cột hiển thị dạng cây
        /// </summary>
        public string TreeColumn
        {
            // Any string is stored here; GetTreeColumnIndex checks that the column exists and is
            // visible before using it.
            set { treeColumnName = value; }
            get { return treeColumnName; }
        }

        /// <summary>
        /// Cột được dùng để thu gọn hàng. 
        /// 1. Ưu tiên cột khai báo trong TreeColumn nếu tồn tại và đang hiển thị.
        /// 2. Nếu không: lấy cột hiển thị đầu tiên theo DisplayIndex, bỏ qua cột checkbox.
        /// 3. fallback: cột hiển thị đầu tiên.
        /// </summary>
        public int GetTreeColumnIndex()
        {
            // Ưu tiên từ thuộc tính treeColumnName (nếu gán từ ngoài)
            if (!string.IsNullOrEmpty(treeColumnName)
                && Columns.Contains(treeColumnName)
                && Columns[treeColumnName].Visible)
            {
                // A named column that is hidden or missing is ignored, and the method falls
                // through to the first visible non-checkbox column.
                return Columns[treeColumnName].Index;
            }

            // Nếu không khai báo thì lấy cột đầu tiên hiển thị theo DisplayIndex
            DataGridViewColumn firstCol = Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && !(c is DataGridViewCheckBoxColumn)) // loại checkbox
                .OrderBy(c => c.DisplayIndex)
                .FirstOrDefault();
            // This is null when no column is visible or every visible column is a checkbox column;
            // the last fallback then decides.
            if (firstCol != null)
                return firstCol.Index;

            // fallback cuối cùng
            return GetFirstVisibleColumnIndex();
        }

        /// <summary>
        /// Lấy caption tổng phụ CHỈ khi được khai báo ĐỘC LẬP (tên cột riêng hoặc
        /// ColumnsView.SubTotalCaption như văn bản). Công thức nhóm được lấy riêng
        /// bằng GetGroupExpression().
        /// </summary>
        private string GetSubTotalCaption(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return null;
            string cap;
            if (subtotalCaptions.TryGetValue(colName, out cap) && !string.IsNullOrEmpty(cap))
                return cap;
            ColView cv;
            // A caption starting with "=" is a group formula, so it is left to GetGroupExpression
            // and is not shown as text.
            if (colViewMap.TryGetValue(colName, out cv)
                && !string.IsNullOrEmpty(cv.SubTotalCaption)
                && !cv.SubTotalCaption.StartsWith("="))
                return cv.SubTotalCaption;
            return null;
        }

        /// <summary>
        /// Công thức tính do người dùng nhập (bắt đầu bằng "="), áp dụng duy nhất
        /// cho tổng nhóm.
        /// </summary>
        private string GetGroupExpression(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return null;
            string raw = null;
            string cap;
            // A non-empty entry in subtotalCaptions stops the lookup, so a plain text caption
            // there hides any formula stored in ColView.SubTotalCaption.
            if (subtotalCaptions.TryGetValue(colName, out cap) && !string.IsNullOrEmpty(cap))
                raw = cap;
            else
            {
                ColView cv;
                if (colViewMap.TryGetValue(colName, out cv)) raw = cv.SubTotalCaption;
            }
            // Leading spaces are allowed before "=", but the string is returned untrimmed.
            return (!string.IsNullOrEmpty(raw) && raw.TrimStart().StartsWith("="))
                ? raw
                : null;
        }

        /// <summary>
        /// Các cột có công thức nhóm được người dùng nhập.
        /// </summary>
        private IEnumerable<string> GroupExpressionColumns()
        {
            // The result is materialized with ToList, so later changes to Columns do not alter a
            // list already returned.
            return Columns.Cast<DataGridViewColumn>().Select(c => c.Name)
                .Where(n => GetGroupExpression(n) != null).ToList();
        }

        /// <summary>
        /// Định dạng giá trị tổng phụ dùng caption hoặc dữ liệu cột.
        /// </summary>
        public string GetSubtotalFormattedValue(string colName, double val)
        {
            string formatStr = null;

            string cap = GetSubTotalCaption(colName);
            // A caption containing a "{0" placeholder is used as a composite format; for example
            // "{0:N0}" turns 1234.5 into "1,235" under an en-US culture. Otherwise the column's
            // cell format is used.
            if (!string.IsNullOrEmpty(cap) && cap.Contains("{0"))
                formatStr = cap;
            else if (Columns.Contains(colName)
                     && !string.IsNullOrEmpty(Columns[colName].DefaultCellStyle.Format))
                formatStr = Columns[colName].DefaultCellStyle.Format;
            // Cột tiền → resolve qua MoneyFormat, giống các ô dữ liệu trên lưới,
            // để tổng nhóm/tổng cột khớp dòng con.
            if (Columns.Contains(colName)
                && MoneyFormat.IsZeroDecimal(colName, Columns[colName].DataPropertyName))
                formatStr = ResolveMoneyFormat(Columns[colName], formatStr);

            if (formatStr != null)
            {
                try
                {
                    // A plain numeric format such as "N2" goes to double.ToString, and a composite
                    // one goes to string.Format.
                    return formatStr.Contains("{0")
                        ? string.Format(CultureInfo.CurrentCulture, formatStr, val)
                        : val.ToString(formatStr, CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return SafeFormatValue(val, formatStr, "N0");
                }
            }

            // Fallback tùy theo loại aggregate
            FlatAggregate aggType = FlatAggregate.Sum;
            aggCols.TryGetValue(colName, out aggType);
            // Any column with a group formula is formatted like an average, whatever its aggregate
            // entry says.
            if (GetGroupExpression(colName) != null) aggType = FlatAggregate.Average;
            switch (aggType)
            {
                case FlatAggregate.Count:
                case FlatAggregate.CountDistinct:
                    return SafeFormatValue(val, "N0", "N0");
                case FlatAggregate.Percent:
                case FlatAggregate.Average:
                case FlatAggregate.Std:
                case FlatAggregate.Var:
                case FlatAggregate.StdPop:
                case FlatAggregate.VarPop:
                    // Up to two decimals are kept and trailing zeros are dropped; 1234.5 gives
                    // "1,234.5" under en-US.
                    return val.ToString("#,##0.##", CultureInfo.CurrentCulture);
                default:
                    // When ThamSoHeThong.FormatNumReport is null, "N0" is passed instead.
                    return SafeFormatValue(val, null, ThamSoHeThong.FormatNumReport ?? "N0");
            }
        }

        /// <summary>
        /// Độ rộng mặc định khi cột chưa có width lưu.
        /// Ưu tiên tên cột, sau đó kiểu dữ liệu để giữ kích thước lưới ổn định.
        /// </summary>
        public static int GetDefaultColumnWidth(string colName, Type valueType = null, string headerText = null)
        {
            if (string.IsNullOrEmpty(colName))
                return 100;

            string c = colName.ToLowerInvariant();

            // The checks run in order, and the first match wins. For example, "NgayCT" misses
            // every earlier substring, matches "ngay" and gets 115. A name containing "sl" gets 85
            // even if it also contains "ngay".
            if (c == "stt" || c == "chon" || c == "check" || c == "selected")
                return 45;
            if (c.Contains("mahang") || c.Contains("mavt") || c.Contains("mabienthe") || c.Contains("barcode") || c.Contains("macp"))
                return 130;
            if (c.Contains("tenhang") || c.Contains("tenvt") || c.Contains("tencp") || c.Contains("diengiai") || c.Contains("ghichu") || c.Contains("noidung"))
                return 250;
            if (c.Contains("dvt") || c.Contains("donvitinh"))
                return 65;
            if (c.Contains("soluong") || c.Contains("sl"))
                return 85;
            if (c.Contains("dongia") || c.Contains("giaban") || c.Contains("gianhap") || c.Contains("dongiavon"))
                return 105;
            if (c.Contains("thanhtien") || c.Contains("tongtien") || c.Contains("tienthue") || c.Contains("tienck") || c.Contains("tienvat"))
                return 120;
            if (c.Contains("makh") || c.Contains("manv") || c.Contains("makho"))
                return 110;
            if (c.Contains("ngay"))
                return 115;
            // Type rules apply only when no name rule matched. For example, "IsActive" of type
            // bool gets 50.
            if (valueType == typeof(bool))
                return 50;
            if (valueType == typeof(double) || valueType == typeof(decimal) || valueType == typeof(float) || valueType == typeof(int) || valueType == typeof(long))
                return 95;
            if (valueType == typeof(DateTime))
                return 115;

            return 110;
        }
    }
}
