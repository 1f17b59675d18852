/*
 * Collapsible navigation sidebar. Callers register ActionItem entries with AddItem or AddItems,
 * and on Load (or Start) each entry becomes a flat button in the scrolling panel; clicking a
 * button highlights it and runs the item's OnClick. Toggle switches between the full width
 * captured at Load and MinWidth. It blanks or restores the button text, animates Width, and shifts
 * SingleWorkspace (or else every control in Workspaces) so it starts at the sidebar's new edge.
 * IsCollapsed is flipped only after ToggleInternal runs, so the internal methods read the state
 * from before the toggle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Controls.Panel.Model;
using MetroFramework.Controls;
using Transitions;

namespace PrineVo.Controls.Panel
{
  using ActionItem = PrineVo.Controls.Panel.Model.ActionItem;
  [Designer(typeof(System.Windows.Forms.Design.ParentControlDesigner))]
  public partial class SydaraSidebar : MetroUserControl
  {
    #region [== DEFINE ==]

    /// <summary>
    /// Subtracted from the available width so each item button stays slightly narrower than its
    /// area, e.g. 145 - 2 = 143 when expanded.
    /// </summary>
    private static readonly int ItemWidthOffset = 2;

    /// <summary>
    /// Keyed by item name; LoadItems turns every value into one button.
    /// </summary>
    private IDictionary<string, ActionItem> Items = new Dictionary<string, ActionItem>();
    /// <summary>
    /// Full width and height captured at Load; expanding restores exactly these values.
    /// </summary>
    private int CurMaxWidth;
    private int CurMaxHeight;
    private Color ActiveColor = Color.FromArgb(13, 72, 114);
    private Color NormalColor = Color.FromArgb(0, 53, 92);

    [DefaultValue("SYDARA")]
    public string SidebarText { get; set; } = "SYDARA";
    public int MinWidth { get; set; } = 50;
    public event EventHandler Collapsed;

    private bool IsCollapsed = false;
    public Control SingleWorkspace { get; set; }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public List<Control> Workspaces { get; set; }

    #endregion

    #region [== Toggle Width ==]

    /// <summary>
    /// Reads IsCollapsed before it flips. When the sidebar is expanded, the workspace is sized to
    /// the form width minus MinWidth and its Left slides to MinWidth; otherwise CurMaxWidth is
    /// used. Example: a form 1000 wide with MinWidth 50 gives width 950, sliding to Left 50.
    /// </summary>
    private void ToggleWorkingPanel(Control panel)
    {
      if (panel == null) return;
      if (!IsCollapsed)
      {
        panel.Width = FindForm().Width - MinWidth;
        int widthToBe = MinWidth;
        Transition.run(panel, "Left", widthToBe, new TransitionType_EaseInEaseOut(100));
      }
      else
      {
        panel.Width = FindForm().Width - CurMaxWidth;
        int widthToBe = CurMaxWidth;
        Transition.run(panel, "Left", widthToBe, new TransitionType_EaseInEaseOut(100));
      }
    }

    #endregion

    // ================================================================
    public SydaraSidebar()
    {
      InitializeComponent();

      // Calls the style handler once at construction, since the event otherwise only fires on
      // later style changes.
      SydaraSidebar_StyleChanged(this, null);
      
      btnClose.Image = Properties.Resources.metro_home;
      btnClose.NoFocusImage = Properties.Resources.metro_home;
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      Toggle();
    }

    #region [== Register Events ==]
    private void SydaraSidebar_Load(object sender, EventArgs e)
    {
      // In the designer no sizes are captured and no buttons are built.
      if (DesignMode) return;
      CurMaxWidth = Width;
      CurMaxHeight = Height;

      LoadItems();
    }

    /// <summary>
    /// Need when change STYLE Metro
    /// </summary>
    private void SydaraSidebar_StyleChanged(object sender, EventArgs e)
    {
    }
    #endregion

    /// <summary>
    /// Add Items Menu on sidebar
    /// </summary>
    /// <param name="items"></param>
    public void AddItems(IDictionary<string, ActionItem> items)
    {
      // Uses Add, so a name already registered throws, unlike AddItem, which replaces the existing
      // entry.
      foreach (var p in items)
        Items.Add(p);
    }

    /// <summary>
    /// Add Items on sidebar
    /// </summary>
    /// <param name="name">name button</param>
    /// <param name="title">title on tile</param>
    /// <param name="tileImage">Imager</param>
    /// <param name="action">action run on click</param>
    public void AddItem(string name, string title, Image tileImage, Action<object> action)
    {
      var item = new ActionItem()
      {
        Name = name, Text = title, Image = tileImage, OnClick = action
      };
      Items[name] = item;
    }

    /// <summary>
    /// Builds the buttons now; has no effect once Load or an earlier call has filled the panel.
    /// </summary>
    public void Start()
    {
      LoadItems();
    }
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
    /// The form's layout is suspended around the whole switch and resumed in finally even if it
    /// throws. The flag is flipped afterwards, so it changes only when ToggleInternal completes.
    /// </summary>
    public void Toggle()
    {
      var frm = FindForm();

      try
      {
        frm.SuspendLayout();

        ToggleInternal();
      }
      finally
      {
        frm.ResumeLayout(false);
        frm.PerformLayout();
      }
      IsCollapsed = !IsCollapsed;
    }

    private void ToggleInternal()
    {
      var buttons = pnlIems.Controls.OfType<Button>();
      if (!IsCollapsed)
      {
        btnClose.Text = "";
        Size = new Size(MinWidth, CurMaxHeight);
        int writeWidth = pnlIems.Width - ItemWidthOffset;
        foreach (var elem in buttons)
        {
          var item = elem.Tag as ActionItem;
          // Only buttons tagged with an ActionItem are resized; other controls in the panel are
          // left as they are.
          if (item != null)
          {
            elem.Text = "";
            elem.Width = writeWidth;
            elem.Refresh();
          }
        }
        int widthToBe = MinWidth;
        Transition.run(this, "Width", widthToBe, new TransitionType_EaseInEaseOut(100));

        // Collapsed is raised only when collapsing; expanding raises nothing.
        Collapsed?.Invoke(this, null);
      }
      else
      {
        Size = new Size(CurMaxWidth, CurMaxHeight);
        int writeWidth = CurMaxWidth - ItemWidthOffset;
        foreach (var elem in buttons)
        {
          var item = elem.Tag as ActionItem;
          if (item != null)
          {
            // Text is looked up again through I18n rather than read from the item, matching what
            // BuildMenuItem showed.
            elem.Text = I18n.GetTileText(item.Name, item.Text);
            elem.Width = writeWidth;
          }
        }
        int widthToBe = CurMaxWidth;
        Transition.run(this, "Width", widthToBe, new TransitionType_EaseInEaseOut(100));

        btnClose.Text = SidebarText;
      }

      // SingleWorkspace takes precedence; Workspaces are moved only when it is null.
      if (SingleWorkspace != null)
      {
        SingleWorkspace.SuspendLayout();
        try
        {
          ToggleWorkingPanel(SingleWorkspace);
        }
        finally
        {
          SingleWorkspace.ResumeLayout();
        }
      }
      else if (Workspaces != null && Workspaces.Count > 0)
      {
        foreach (var panel in Workspaces)
        {
          try
          {
            panel.SuspendLayout();
            ToggleWorkingPanel(panel);
          }
          finally
          {
            panel.ResumeLayout();
          }
        }
      }
    }

    private void LoadItems()
    {
      // Buttons are built once: if the panel already holds any control, later calls return, so
      // items added afterwards are not shown.
      if (pnlIems.Controls.Count > 0)
        return;

      var frm = FindForm();
      frm.SuspendLayout();
      SuspendLayout();
      pnlIems.SuspendLayout();

      pnlIems.Controls.Clear();

      var loopIndex = 1;
      foreach (var item in Items.Values)
      {
        var btnMenuItem = BuildMenuItem(item);
        // TabIndex counts from 1 in the dictionary's enumeration order.
        btnMenuItem.TabIndex = loopIndex++;
        pnlIems.Controls.Add(btnMenuItem);
      }

      pnlIems.Visible = true;

      pnlIems.ResumeLayout();
      ResumeLayout();
      frm.ResumeLayout();
    }
    private Control BuildMenuItem(ActionItem item)
    {
      var width = 138;
      var height = 40;
      var btn = new Button();
      btn.FlatAppearance.BorderSize = 0;
      btn.FlatAppearance.MouseDownBackColor = ActiveColor;
      btn.FlatAppearance.MouseOverBackColor = ActiveColor;
      btn.FlatStyle = FlatStyle.Flat;
      btn.Font = new Font("Segoe UI Semibold", 10F);
      btn.ForeColor = Color.FromArgb(198, 209, 218);
      btn.ImageAlign = ContentAlignment.MiddleLeft;
      btn.TextImageRelation = TextImageRelation.ImageBeforeText;
      btn.UseVisualStyleBackColor = true;
      btn.Cursor = Cursors.Hand;
      btn.Location = new Point(0, 0);
      btn.Size = new Size(width, height);

      btn.Name = item.Name;
      var text = I18n.GetTileText(item.Name, item.Text);
      btn.Text = text;
      btn.Tag = item;
      if (item.Image != null)
        btn.Image = item.Image;

      // Highlighting runs before the item's action, and the button itself is passed to OnClick.
      btn.Click += (s, e) =>
      {
        UpdateButtonColor(btn);
        item.OnClick?.Invoke(btn);
      };
      return btn;
    }

    private void UpdateButtonColor(Button btn)
    {
      try
      {
        pnlIems.SuspendLayout();
        // Every control in the panel is reset to NormalColor before the clicked one gets
        // ActiveColor, so only one stays highlighted. Any exception is logged, and layout is still
        // resumed.
        foreach (Button b in pnlIems.Controls)
          b.BackColor = NormalColor;
        btn.BackColor = ActiveColor;
      }
      catch (Exception e)
      {
        Views.Msg.LogError(e);
      }
      finally
      {
        pnlIems.ResumeLayout();
      }
    }
  }
}
