/*
 * A drop-down selector built on a button. Each row of a DataTable becomes an item in a context
 * menu that opens under the button on click; the item shows a name and carries a code in its Tag.
 * SetDataSource rebuilds the menu and picks an initial item without raising events. A user click
 * goes through SelectMenuItem, which updates Text, Tag and SelectedValue, checks only that item,
 * and then raises ValueChanged and aaItemChanged. SetValue selects by code from outside and raises
 * neither event.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    public class ReportDropdownButton : NormalButton
    {
        private FlatContextMenuStrip _menu;
        private DataTable _dataSource;

        public event EventHandler ValueChanged;
        public event EventHandler aaItemChanged;

        /// <summary>
        /// The setter passes no default code, so an existing selection is kept when the new table
        /// contains it.
        /// </summary>
        public DataTable DataSource { get => _dataSource; set => SetDataSource(value); }
        
        /// <summary>
        /// SelectedValue is the item's code, while SelectedText is the name shown on the button.
        /// </summary>
        public string SelectedValue { get => _selectedValue; set => SetValue(value); }
        public string SelectedText { get => this.Text; }

        private string _selectedValue = "";

        public ReportDropdownButton()
        {
            this.Height = 28;
            this.Font = FlatGlobalLayout.DefaultTextFont;
            this.BackColor = Color.White;
            this.ForeColor = Color.FromArgb(50, 50, 50);
            this.FlatStyle = FlatStyle.Flat;
            
            // Icon settings
            this.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.IconColor = Color.FromArgb(0, 150, 220);
            this.IconSize = 13;

            // Alignment and Layout
            this.ImageAlign = ContentAlignment.MiddleRight;
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.Margin = new Padding(3, 5, 3, 3);
            this.Cursor = Cursors.Hand;
            
            this.Padding = new Padding(8, 0, 6, 0);

            this.BorderRadius = 5;
            this.BorderSize = 1;
            this.FlatAppearance.BorderColor = Color.FromArgb(200, 200, 200);

            // Context Menu
            _menu = new FlatContextMenuStrip();
            _menu.Font = FlatGlobalLayout.DefaultTextFont;
            _menu.ShowImageMargin = true;
            // Assigning the menu as ContextMenuStrip also opens it on right-click.
            this.ContextMenuStrip = _menu;

            this.Click += (s, e) => 
            {
                if (_menu != null && _menu.Items.Count > 0)
                {
                    // Opens with the menu's top-left at the button's bottom-left corner.
                    _menu.Show(this, new Point(0, this.Height));
                }
            };
        }

        public void SetDataSource(DataTable dt, string defaultCode = null)
        {
            _dataSource = dt;
            _menu.Items.Clear();

            // A null or empty table clears text, tag and value and leaves the menu empty, so a
            // click opens nothing.
            if (dt == null || dt.Rows.Count == 0)
            {
                this.Text = "";
                this.Tag = "";
                _selectedValue = "";
                return;
            }

            // Identify Columns
            string codeCol = dt.Columns.Contains("Code") ? "Code" : dt.Columns[0].ColumnName;
            string nameCol = dt.Columns.Contains("Name") ? "Name" : (dt.Columns.Count > 1 ? dt.Columns[1].ColumnName : codeCol);

            // Compute default selected
            string targetDefault = defaultCode;
            // Priority for the default is the explicit defaultCode, then the current selection,
            // then the first row's code.
            if (string.IsNullOrEmpty(targetDefault))
            {
                targetDefault = !string.IsNullOrEmpty(_selectedValue) ? _selectedValue : Convert.ToString(dt.Rows[0][codeCol]);
            }

            int maxWidth = 0;
            ToolStripMenuItem targetItem = null;

            foreach (DataRow row in dt.Rows)
            {
                string code = Convert.ToString(row[codeCol]);
                string name = Convert.ToString(row[nameCol]);

                int w = TextRenderer.MeasureText(name, this.Font).Width;
                if (w > maxWidth) maxWidth = w;
                
                var item = new ToolStripMenuItem(name) { Tag = code };
                
                // The first row is taken as a fallback and replaced by any row whose code matches
                // case-insensitively. With rows A, B, C and target b, the result is B; with no
                // match it stays A; if several rows match, the last one wins.
                if (string.Equals(code, targetDefault, StringComparison.OrdinalIgnoreCase) || targetItem == null)
                {
                    targetItem = item;
                }

                item.Click += (s, e) => 
                {
                    SelectMenuItem(item);
                };

                _menu.Items.Add(item);
            }

            if (targetItem != null)
            {
                // Select without raising events
                SelectMenuItem(targetItem, false);
            }

            // Width fits the widest name plus 36 px for padding and the arrow, with a minimum of
            // 150. A 90 px name gives 150 and a 200 px name gives 236.
            this.Width = Math.Max(150, maxWidth + 36);
        }

        public void SetValue(object value)
        {
            // Null becomes an empty string. The value is stored even when no item matches; in that
            // case every item is unchecked and Text keeps its previous value.
            string val = Convert.ToString(value ?? "");
            _selectedValue = val;
            this.Tag = val;
            
            if (_menu == null) return;
            foreach (ToolStripItem item in _menu.Items)
            {
                if (item is ToolStripMenuItem mi)
                {
                    bool isMatch = string.Equals(Convert.ToString(mi.Tag), val, StringComparison.OrdinalIgnoreCase);
                    mi.Checked = isMatch; 
                    if (isMatch)
                        this.Text = mi.Text;
                }
            }
        }

        // Allow signature to disable firing ValueChanged during auto-initialization
        private void SelectMenuItem(ToolStripMenuItem item, bool triggerEvent = true)
        {
            if (item == null) return;
            
            string val = Convert.ToString(item.Tag);
            _selectedValue = val;
            this.Tag = val;
            this.Text = item.Text;

            if (_menu != null)
            {
                foreach (ToolStripItem i in _menu.Items)
                {
                    if (i is ToolStripMenuItem mi)
                        mi.Checked = (mi == item);
                }
            }

            // The initial pick in SetDataSource passes false, so handlers fire only for user
            // clicks.
            if (triggerEvent)
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
                aaItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_menu != null)
                {
                    // Detached before disposal so the button holds no reference to a disposed
                    // menu.
                    this.ContextMenuStrip = null;
                    _menu.Dispose();
                    _menu = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
