/*
 * Numbers two conversion steps: Remove as 0, Install as 1.
 */
namespace WexInstaller
{
  public enum ConvertStep : int
  {
    Remove = 0,
    Install = 1,
  }
}
