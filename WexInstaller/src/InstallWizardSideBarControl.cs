using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WexInstaller
{
  /// <summary>
  /// The install wizard's side bar: one line per visible tab from TabTop down, the selected one
  /// bold on HiliteBackground.
  /// </summary>
  public class InstallWizardSideBarControl : SideBarControl
  {
    private const int TextIndent = 30;
    private List<SideBarTab> tabs = new List<SideBarTab>();

    public List<SideBarTab> Tabs
    {
      get { return tabs; }
    }

    public Image HiliteBackground { get; set; }

    public int TabTop { get; set; }

    /// <summary>
    /// Selects the tab with the given text. Pages without a tab of their own (the products'
    /// configuration pages) leave the current selection as it is.
    /// </summary>
    public void SelectTab(string tabText)
    {
      if (!tabs.Exists(t => t.Name == tabText))
        return;
      foreach (SideBarTab tab in tabs)
        tab.Selected = tab.Name == tabText;
      Invalidate();
    }

    public void ShowTab(string tabText, bool show)
    {
      foreach (SideBarTab tab in tabs)
      {
        if (tab.Name == tabText)
          tab.Visible = show;
      }
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      int lineHeight = HiliteBackground != null ? HiliteBackground.Height : 2 * Font.Height;
      int y = TabTop;
      using (Font boldFont = new Font(Font, FontStyle.Bold))
      {
        foreach (SideBarTab tab in tabs)
        {
          if (!tab.Visible)
            continue;
          if (tab.Selected && HiliteBackground != null)
            e.Graphics.DrawImage(HiliteBackground, 0, y, HiliteBackground.Width, lineHeight);
          Rectangle textBounds = new Rectangle(TextIndent, y, Width - TextIndent, lineHeight);
          TextRenderer.DrawText(e.Graphics, tab.Name, tab.Selected ? boldFont : Font, textBounds,
            tab.Enabled ? ForeColor : SystemColors.GrayText,
            TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
          y += lineHeight;
        }
      }
    }
  }
}
