using System;

namespace WexInstaller.Controls
{
  /// <summary>
  /// List-view extended styles (LVS_EX_*) that ListViewHelper sets and clears.
  /// </summary>
  [Flags]
  public enum ListViewExtendedStyles : int
  {
    BorderSelect = 0x00008000,
    DoubleBuffer = 0x00010000,
  }
}
