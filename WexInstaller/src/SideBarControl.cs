using System.Windows.Forms;

namespace WexInstaller
{
  /// <summary>
  /// The wizards' left-hand bar: it shows its BackgroundImage, double buffered so that repaints of
  /// derived bars do not flicker.
  /// </summary>
  public class SideBarControl : UserControl
  {
    public SideBarControl()
    {
      this.DoubleBuffered = true;
    }
  }
}
