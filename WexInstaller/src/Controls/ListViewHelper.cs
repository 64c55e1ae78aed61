using System.Windows.Forms;
using MySQL.Utilities.SysUtils;

namespace WexInstaller.Controls
{
  /// <summary>
  /// Static helpers that read a ListView's native extended style, change bits and write it back,
  /// keeping other bits as they were.
  /// </summary>
  public class ListViewHelper
  {
    #region Constructors

    /// <summary>
    /// Private constructor so no instances are made; all members are static.
    /// </summary>
    private ListViewHelper()
    {}

    #endregion

    #region Public API

    /// <summary>
    /// Sets the extended ListView style for the control indicated.
    /// </summary>
    /// <param name="control">The ListView for which to set the extended style.</param>
    /// <param name="exStyle">The extended window style to set.</param>
    public static void SetExtendedStyle(Control control, ListViewExtendedStyles exStyle)
    {
      // Reading first and OR-ing in keeps styles already set; the cast to int and back to uint
      // keeps the bit pattern.
      int currentStyle = (int)Win32.SendMessage(control.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0);
      currentStyle |= (int)exStyle;
      Win32.SendMessage(control.Handle, (int)ListViewMessages.SetExtendedStyle, 0, (uint)currentStyle);
    }

    /// <summary>
    /// Enables the double buffer.
    /// </summary>
    /// <param name="control">The control.</param>
    public static void EnableDoubleBuffer(Control control)
    {
      int currentStyle = (int)Win32.SendMessage(control.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0);
      // BorderSelect is set together with DoubleBuffer, and DisableDoubleBuffer clears both.
      currentStyle |= (int)(ListViewExtendedStyles.DoubleBuffer | ListViewExtendedStyles.BorderSelect);
      Win32.SendMessage(control.Handle, (int)ListViewMessages.SetExtendedStyle, 0, (uint)currentStyle);
    }

    /// <summary>
    /// Disables the double buffer.
    /// </summary>
    /// <param name="control">The control.</param>
    public static void DisableDoubleBuffer(Control control)
    {
      int currentStyle = (int)Win32.SendMessage(control.Handle, (int)ListViewMessages.GetExtendedStyle, 0, 0);

      // Supposedly, Delphi used XOR on the state to remove it from the enum
      // However, that is not how to remove it.  With actual bit logic, one would
      // use AND of the inverse of the flag.
      currentStyle -= (currentStyle & (int)ListViewExtendedStyles.DoubleBuffer);

      // In many cases, you will not want to do a border select case after disabling double buffering
      // as this will not cause the redraw we are looking for.
      // see: http://support.microsoft.com/default.aspx?scid=kb%3Ben-us%3B188930
      currentStyle -= (currentStyle & (int)ListViewExtendedStyles.BorderSelect);

      Win32.SendMessage(control.Handle, (int)ListViewMessages.SetExtendedStyle, 0, (uint)currentStyle);
    }

    #endregion
  }
}
