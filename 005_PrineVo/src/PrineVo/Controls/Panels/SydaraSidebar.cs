/*
 * A collapsible side menu that builds one flat button per module, highlights the chosen one and
 * runs a caller-supplied action when a button is clicked or a module is selected by name. Start
 * loads the buttons once, on the UI thread. Toggle, Open and Collapse shrink the sidebar to
 * MinWidth or grow it back to the size recorded at Load, animating the width and sliding any
 * attached workspace panels alongside. IsCollapsed is the shared state: ToggleInternal and
 * ToggleWorkingPanel read it before Toggle flips it, so both see the state being left.
 */
using PrineVo.Menus;
using MetroFramework.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Panels
{
    
    
    [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public class SydaraSidebar : MetroUserControl
    {
    
        
        #region Private fields
        [DefaultValue("SYDARA")]
        public string SidebarText { get; set; } = "SYDARA";

        public int MinWidth { get; set; } = 50;
        private bool IsCollapsed = false;

        /// <summary>
        /// Expanded size captured in Load outside the designer. The expand path and the workspace
        /// offsets use it, so Load must have run before the first Toggle.
        /// </summary>
        private int CurMaxWidth;
        private int CurMaxHeight;
        private Button currentButton;

        /// <summary>
        /// Keyed by each module's ModuleType string, which is also its button's Name, so
        /// SelectModule can find both the button and its action from one string.
        /// </summary>
        private readonly Dictionary<string, Action> moduleActions = new Dictionary<string, Action>();
        public FlowLayoutPanel pnlIems;
        private MetroFramework.Controls.MetroTile lineTop;
        private System.ComponentModel.IContainer components = null;

        protected readonly Logger log = LogManager.GetLogger("SydaraSidebar");
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", this.Name, ex.Message, ex);
        }
        #endregion

        public event EventHandler Collapsed;
        public SydaraSidebar()
        {
            InitializeComponent();
            this.SydaraSidebar_StyleChanged(this, null);


            // These assignments run after the field initializers declared below, so the colors
            // given there are replaced here for every instance.
            ActiveColor = System.Drawing.ColorTranslator.FromHtml("#EF937E");
            NormalColor = System.Drawing.Color.FromArgb(51, 51, 76);
        }

        private System.Drawing.Color ActiveColor = System.Drawing.Color.FromArgb(13, 72, 114);
        private System.Drawing.Color NormalColor = System.Drawing.Color.White;

        /// <summary>
        /// When set, only this panel is moved on a toggle and Workspaces is ignored.
        /// </summary>
        public Control SingleWorkspace
        {
            get; set;
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Control> Workspaces
        {
            get; set;
        }

        #region Toggle
        /// <summary>
        /// Reads IsCollapsed before Toggle flips it: when expanded (about to collapse) the panel
        /// slides to Left = MinWidth, otherwise to Left = CurMaxWidth, and its width fills the rest
        /// of the form.
        /// </summary>
        private void ToggleWorkingPanel(Control panel)
        {
            if (panel == null)
                return;

            if (!IsCollapsed)
            {
                
                // Example: form width 1000 and MinWidth 50 give a panel 950 wide sliding to Left
                // 50; on expand with CurMaxWidth 118 it becomes 882 wide at Left 118.
                panel.Width = this.FindForm().Width - this.MinWidth;
                Transitions.Transition.run(panel, "Left", this.MinWidth,
                    new Transitions.TransitionType_EaseInEaseOut(100));
            }
            else
            {
                panel.Width = this.FindForm().Width - this.CurMaxWidth;
                Transitions.Transition.run(panel, "Left", this.CurMaxWidth,
                    new Transitions.TransitionType_EaseInEaseOut(100));
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Toggle();
        }
        #endregion

        
        private void SydaraSidebar_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            this.CurMaxWidth = this.Width;
            this.CurMaxHeight = this.Height;
        }

        private void SydaraSidebar_StyleChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Open and Collapse only toggle when the state differs, so repeated calls are no-ops.
        /// </summary>
        public void Open()
        {
            if (IsCollapsed)
                Toggle();
        }
        public void Collapse()
        {
            if (!IsCollapsed)
                Toggle();
        }

        /// <summary>
        /// Requires the sidebar to sit on a form, since the form's layout is suspended around the
        /// resize. The form relayouts once in the finally block even if ToggleInternal throws.
        /// </summary>
        public void Toggle()
        {
            var form = this.FindForm();
            try
            {
                form.SuspendLayout();
                ToggleInternal();
            }
            finally
            {
                form.ResumeLayout(false);
                form.PerformLayout();
            }

            // Flipped only after ToggleInternal has acted on the old value; an exception inside it
            // leaves the flag unchanged.
            this.IsCollapsed = !this.IsCollapsed;
        }

        private void ToggleInternal()
        {
            var buttons = this.pnlIems.Controls.OfType<Button>();

            if (!IsCollapsed)
            {
                this.Size = new System.Drawing.Size(this.MinWidth, this.CurMaxHeight);

                // With the designer width 118 this gives 116, the same width BuildMenuItem uses,
                // so buttons keep their size while their text is cleared.
                var itemWidth = pnlIems.Width - ItemWidthOffset;
                foreach (var item in buttons)
                {
                    // Buttons whose Tag is not an ActionItem keep their text and width in both
                    // directions.
                    var moduleItem = item.Tag as ActionItem;
                    if (moduleItem != null)
                    {
                        item.Text = "";
                        item.Width = itemWidth;

                        item.Refresh();
                    }
                }
                
                var targetWidth = this.MinWidth;
                Transitions.Transition.run(this, "Width", targetWidth,
                        new Transitions.TransitionType_EaseInEaseOut(100));

                // Raised only when collapsing; expanding raises no event.
                Collapsed?.Invoke(this, null);
            }
            else
            {
                this.Size = new System.Drawing.Size(this.CurMaxWidth, this.CurMaxHeight);

                var itemWidth = CurMaxWidth-ItemWidthOffset;
                foreach (var item in buttons)
                {
                    var moduleItem = item.Tag as ActionItem;
                    if (moduleItem != null)
                    {
                        // Restores the localized text, falling back to the item's own Text.
                        item.Text = I18n.GetTileText(moduleItem.Name, moduleItem.Text);
                        item.Width = itemWidth;
                    }
                }
                
                var targetWidth = this.CurMaxWidth;
                Transitions.Transition.run(this, "Width", targetWidth,
                        new Transitions.TransitionType_EaseInEaseOut(100));
            }

            // Each workspace's layout is suspended while it is resized and moved, and resumed even
            // if the move throws.
            if (this.SingleWorkspace != null)
            {
                this.SingleWorkspace.SuspendLayout();
                try
                {
                    ToggleWorkingPanel(this.SingleWorkspace);
                }
                finally
                {
                    this.SingleWorkspace.ResumeLayout();
                }
            }
            else if (this.Workspaces != null && this.Workspaces.Count > 0)
            {
                foreach(var ws in this.Workspaces)
                {
                    try
                    {
                        ws.SuspendLayout();
                        ToggleWorkingPanel(ws);
                    }
                    finally
                    {
                        ws.ResumeLayout();
                    }
                }
            }
        }

        
        
        #region items and actions

        /// <summary>
        /// Invoke is synchronous, so when called from a worker thread this returns only after the
        /// items are loaded on the UI thread.
        /// </summary>
        public void Start(List<ModuleItem> modules, Action<ModuleItem> action)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => {
                    LoadItems(modules, action);
                }));
            }
            else
                LoadItems(modules, action);
        }

        public void SelectModule(string module)
        {
            // Searches nested controls by Name. A missing button skips the highlight, but the
            // action still runs if one is registered; an unknown name does nothing.
            var target = pnlIems.Controls.Find(module, true).FirstOrDefault();

            Button btn = target as Button;

            if (btn!=null)
            {
                ActivateButton(btn);
            }

            if (moduleActions.TryGetValue(module, out var action))
            {
                action?.Invoke();
            }
        }
        

        /// <summary>
        /// Each module becomes a button with TabIndex counting from 1, and its action is wrapped so
        /// clicks and SelectModule run the same delegate.
        /// </summary>
        private void LoadItems(List<ModuleItem> modules, Action<ModuleItem> action)
        {
            // Si ya hay elementos cargados no se realiza otra carga
            if (pnlIems.Controls.Count > 0)
                return;

            var form = this.FindForm();
            form.SuspendLayout();
            this.SuspendLayout();

            pnlIems.SuspendLayout();
            pnlIems.Controls.Clear();
            moduleActions.Clear();
            
            int order = 1;
            foreach (var module in modules)
            {
                var newControl = BuildMenuItem(module);
                newControl.TabIndex = order++;
                pnlIems.Controls.Add(newControl);

                var moduleAction = new Action(() =>
                {
                    action?.Invoke(module);
                });

                // A duplicated ModuleType keeps both buttons but the later action replaces the
                // earlier one in the map, so SelectModule runs only the last.
                moduleActions[module.ModuleType.ToString()] = moduleAction;

                // Added after the ActivateButton handler from BuildMenuItem, so the highlight is
                // applied before the module action runs.
                newControl.Click += (ss, ee) => { moduleAction.Invoke(); };

            }
            
            pnlIems.Visible = true;
            pnlIems.ResumeLayout();
            
            this.ResumeLayout();
            form.ResumeLayout();
        }
        
        /// <summary>
        /// Subtracted from the panel or expanded width to get the button width in both toggle
        /// directions.
        /// </summary>
        private static readonly int ItemWidthOffset = 2;
        private Control BuildMenuItem(ModuleItem module)
        {
            int itemWidth = 116;
            int itemHeight = 40;

            FlatButton btn = new FlatButton();
            btn.FlatAppearance.BorderSize = 0;
            // Hover and press use the same color as the selected button.
            btn.FlatAppearance.MouseDownBackColor = ActiveColor;
            btn.FlatAppearance.MouseOverBackColor = ActiveColor;
            btn.FlatStyle = FlatStyle.Flat;
            btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btn.UseVisualStyleBackColor = true;
            btn.Cursor = Cursors.Hand;
            btn.Location = new System.Drawing.Point(0, 0);
            btn.Size = new System.Drawing.Size(itemWidth, itemHeight);

            // The Name doubles as the lookup key for localization, SelectModule and moduleActions.
            var name = module.ModuleType.ToString();
            btn.Name = name;
            var txt = I18n.GetTileText(btn.Name, "");
            btn.Text = txt;


            btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            btn.BorderColor = NormalColor;
            btn.ForeColor = System.Drawing.Color.Gainsboro;
            btn.Tag = module;
            btn.BorderSize = 1;
            btn.BackColor = NormalColor;
            btn.Click += (s, e) =>
            {
                ActivateButton(btn);
            };


            return btn;
        }


        private void ActivateButton(Button btnSender)
        {
            if (btnSender != null)
            {
                // Clicking the already active button changes nothing.
                if (currentButton != btnSender)
                {
                    DisableButton();
                    var color = ActiveColor;
                    currentButton = (Button)btnSender;
                    currentButton.BackColor = color;
                    currentButton.ForeColor = System.Drawing.Color.White;

                    currentButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                }
            }
        }

        private void DisableButton()
        {
            // Resets every button in the panel, not only the previous one, before the new one is
            // styled.
            foreach (Control previousBtn in this.pnlIems.Controls)
            {
                if (previousBtn is Button)
                {
                    previousBtn.BackColor = this.NormalColor;
                    previousBtn.ForeColor = System.Drawing.Color.Gainsboro;

                    previousBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                }
            }
        }


        private void UpdateButtonColor(Button btn)
        {
            try
            {
                pnlIems.SuspendLayout();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                pnlIems.ResumeLayout();
            }
        }

        #endregion

        #region Designer
        /// <summary>
        /// Disposes designer components only when called from Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlIems = new System.Windows.Forms.FlowLayoutPanel();
            this.lineTop = new MetroFramework.Controls.MetroTile();
            this.SuspendLayout();
            // 
            // pnlIems
            // 
            this.pnlIems.BackColor = System.Drawing.Color.Transparent;
            this.pnlIems.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlIems.Location = new System.Drawing.Point(0, 0);
            this.pnlIems.Margin = new System.Windows.Forms.Padding(0);
            this.pnlIems.Name = "pnlIems";
            this.pnlIems.Size = new System.Drawing.Size(118, 637);
            this.pnlIems.TabIndex = 18;
            // 
            // lineTop
            // 
            this.lineTop.ActiveControl = null;
            this.lineTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineTop.Location = new System.Drawing.Point(116, 0);
            this.lineTop.Margin = new System.Windows.Forms.Padding(0);
            this.lineTop.Name = "lineTop";
            this.lineTop.Size = new System.Drawing.Size(1, 4000);
            this.lineTop.TabIndex = 19;
            this.lineTop.UseSelectable = true;
            this.lineTop.UseStyleColors = true;
            this.lineTop.Visible = false;
            // 
            // SydaraSidebar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lineTop);
            this.Controls.Add(this.pnlIems);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SydaraSidebar";
            this.Size = new System.Drawing.Size(118, 637);
            this.Style = (MetroFramework.MetroColorStyle)17;
            this.UseCustomBackColor = true;
            this.UseStyleColors = true;
            this.Load += new System.EventHandler(this.SydaraSidebar_Load);
            this.StyleChanged += new System.EventHandler(this.SydaraSidebar_StyleChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
