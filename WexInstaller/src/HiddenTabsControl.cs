using System.Drawing;
using System.Windows.Forms;

namespace WexInstaller
{
  /// <summary>
  /// A tab control used as a stack of wizard pages: the pages fill the whole control, covering the
  /// tab strip, and only the wizard's buttons change the page.
  /// </summary>
  public class HiddenTabsControl : TabControl
  {
    /// <summary>
    /// TabPages take their bounds from DisplayRectangle, so the whole client area hides the strip.
    /// </summary>
    public override Rectangle DisplayRectangle
    {
      get { return new Rectangle(0, 0, Width, Height); }
    }

    /// <summary>
    /// Ctrl+Tab and Ctrl+PageUp/PageDown would switch pages behind the wizard's back.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs ke)
    {
      if (!ke.Control)
        base.OnKeyDown(ke);
    }
  }
}
