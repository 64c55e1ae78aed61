/*
 * Win32 list-view message codes; the other two are offsets from First.
 */
namespace WexInstaller.Controls
{
  public enum ListViewMessages : int
  {
    First = 0x1000,
    SetExtendedStyle = 0x1036,
    GetExtendedStyle = 0x1037,    
  }
}
