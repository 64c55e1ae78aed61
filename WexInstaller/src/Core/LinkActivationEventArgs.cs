/*
 * Carries the list view item and subitem involved in a link activation.
 */
using System;
using System.Windows.Forms;

namespace WexInstaller.Core
{
  public class LinkActivationEventArgs : EventArgs
  {
    public ListViewItem Item { get; set; }
    public ListViewItem.ListViewSubItem SubItem { get; set; }
  }
}
