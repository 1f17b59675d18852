/*
 * Shows a borderless tool strip of navigation buttons and module entries, and turns the home,
 * calculator and file-manager button clicks into plain events for the host. Methods that change
 * what the strip shows (adding an action, starting, loading, resetting or reloading modules,
 * showing or hiding the file manager) end by calling UpdateNavigationWidth, so the control keeps
 * the width of its items.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Panels;
using FontAwesome.Sharp;
using System;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    public partial class MainNavigationBar : UserControl
    {
        public MainNavigationBar()
        {
            InitializeComponent();
            moduleToolStrip.Renderer = new NoBorderToolStripRenderer();
        }

        public event EventHandler HomeRequested;

        public event EventHandler CalculatorRequested;

        public event EventHandler FileManagerRequested;

        /// <summary>
        /// The control's right edge in its parent's coordinates, so it moves whenever
        /// UpdateNavigationWidth resizes the bar.
        /// </summary>
        public int NavigationRight => Right;

        public void AddTopAction(MenuActionItem item)
        {
            moduleToolStrip.AddItem(item);
            UpdateNavigationWidth();
        }

        /// <summary>
        /// Adds to the home button's drop-down, which does not take space on the strip, so no width
        /// update follows.
        /// </summary>
        public void AddHomeMenuItem(ToolStripItem item)
        {
            homeButton.DropDownItems.Add(item);
        }

        public void Start()
        {
            moduleToolStrip.Start();
            UpdateNavigationWidth();
        }

        public void LoadModules()
        {
            // The flag is raised before the load call, so it is already set while LoadModules
            // runs.
            moduleToolStrip.IsLoadModule = true;
            moduleToolStrip.LoadModules();
            UpdateNavigationWidth();
        }

        public void ResetModuleNavigation()
        {
            moduleToolStrip.ResetModuleNavigation();
            UpdateNavigationWidth();
        }

        public void ReloadModuleNavigation()
        {
            moduleToolStrip.ReloadModuleNavigation();
            UpdateNavigationWidth();
        }

        public void HighlightModule(string moduleName)
        {
            moduleToolStrip.HighlightModule(moduleName);
        }

        public void UpdateNavigationWidth()
        {
            // Layout runs first so PreferredSize counts items just added or hidden. A preferred
            // width of zero or less is ignored rather than collapsing the control, and an equal
            // width skips the resize.
            moduleToolStrip.PerformLayout();
            var preferredWidth = moduleToolStrip.PreferredSize.Width;
            if (preferredWidth <= 0 || Width == preferredWidth)
                return;
            Width = preferredWidth;
        }

        private void homeButton_Click(object sender, EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing; the sender is always
            // this control, not the clicked button.
            HomeRequested?.Invoke(this, EventArgs.Empty);
        }

        private void calculatorButton_Click(object sender, EventArgs e)
        {
            CalculatorRequested?.Invoke(this, EventArgs.Empty);
        }

        private void fileManagerButton_Click(object sender, EventArgs e)
        {
            FileManagerRequested?.Invoke(this, EventArgs.Empty);
        }

        public void SetFileManagerVisible(bool visible)
        {
            fileManagerButton.Visible = visible;
            UpdateNavigationWidth();
        }
    }
}
