/*
 * Slide-in panel with a title bar made of two close buttons, a title label and a border line. It
 * starts hidden and behind its siblings, and Toggle hands the show/hide to the SlideTo extension,
 * storing the state it returns. RegisterEvents creates or reuses one action panel below the border
 * line and lets PanelExtentions.SliderRegisterEvents fill it from the given ButtonEvent list. The
 * resize handler keeps the title bar spanning the full width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Controls.Panel.Model;

namespace PrineVo.Controls.Panel
{
  [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner))]
  public partial class SydaraSlider : MetroFramework.Controls.MetroUserControl
  {
    #region [== Properties ==]
    [DefaultValue(true)]
    public bool IsCollapsed { get; set; } = true;

    [DefaultValue(SlideDirection.LeftToRight)]
    public SlideDirection SlideDirection { get; set; } = SlideDirection.LeftToRight;

    public string Title
    {
      get => lblTitle.Text;
      set
      {
        lblTitle.Text = value;
        Invalidate();
      }
    }

    private IDictionary<string, ActionItem> Actions = new Dictionary<string, ActionItem>();

    [DefaultValue(false)]
    public bool HideButtonLeft { get; set; }
    [DefaultValue(false)]
    public bool HideButtonRight { get; set; }
    [DefaultValue(false)]
    public bool KeepLocation { get; set; }
    #endregion

    #region [== Events ==]
    public event EventHandler BeforeClose;
    #endregion

    #region [== Methods ==]
    public SydaraSlider()
    {
      InitializeComponent();
      Visible = false;
      SendToBack();
    }
    /// <summary>
    /// Toggle slider
    /// </summary>
    public void Toggle()
    {
      // Buttons are only ever hidden here; clearing a Hide flag later does not show them again.
      if (HideButtonLeft)
        btnClose.Visible = !HideButtonLeft;
      if (HideButtonRight)
        btnCloseRight.Visible = !HideButtonRight;

      // IsCollapsed becomes whatever SlideTo returns, and BeforeClose fires after that call
      // whenever the result is collapsed.
      IsCollapsed = this.SlideTo(SlideDirection, IsCollapsed, 500, KeepLocation);

      if (IsCollapsed)
        BeforeClose?.Invoke(this, null);
    }

    /// <summary>
    /// Register action buttons on the main action panel
    /// </summary>
    public void RegisterEvents(SydaraFormBangKe fbk, AdaGrid g, ICollection<ButtonEvent> actions)
    {
      var ctlPanel = AddMainPanel();
      PanelExtentions.SliderRegisterEvents(ctlPanel, fbk, g, actions.ToArray());
    }
    #endregion

    #region [== Private ==]
    /// <summary>
    /// Looks up the panel by name among direct children, so repeated RegisterEvents calls add to
    /// the same panel rather than stacking new ones.
    /// </summary>
    private Control AddMainPanel()
    {
      var pnlName = "flpMainActionPanel";
      var mainActionPanel = this.Controls.OfType<FlowLayoutPanel>()
                                          .Where(c => pnlName.Equals(c.Name))
                                          .FirstOrDefault();
      if (mainActionPanel != null)
        return mainActionPanel;
      mainActionPanel = new FlowLayoutPanel();
      mainActionPanel.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
      // Starts just below the border line, at Y 39 + 1 = 40 with the designer layout.
      mainActionPanel.Location = new System.Drawing.Point(0, lblBorderLineTop.Location.Y + lblBorderLineTop.Height);
      mainActionPanel.Name = pnlName;
      mainActionPanel.Size = this.Size;
      mainActionPanel.TabStop = false;
      mainActionPanel.Tag = "S";
      this.Controls.Add(mainActionPanel);
      return mainActionPanel;
    }
    private void btnClose_Click(object sender, EventArgs e)
    {
      Toggle();
    }

    private void SydaraSlider_Load(object sender, EventArgs e)
    {
    }
    private void btnCloseRight_Click(object sender, EventArgs e)
    {
      Toggle();
    }

    private void SydaraSlider_Resize(object sender, EventArgs e)
    {
      // Pins the right button to the right edge at the left button's Y and gives the title the
      // remaining width, e.g. 340 - 39 - 42 = 259.
      btnCloseRight.Location = new Point(Width - btnCloseRight.Width, btnClose.Location.Y);
      lblTitle.Width = Width - btnClose.Width - btnCloseRight.Width;
      lblBorderLineTop.Width = Width;
      Invalidate();
    }
    #endregion
  }
}
