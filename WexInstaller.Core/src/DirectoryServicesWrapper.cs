using System;
using System.DirectoryServices;

namespace WexInstaller.Core
{
  /// <summary>
  /// Loads the directory services of this machine ahead of their first use (service accounts).
  /// </summary>
  public static class DirectoryServicesWrapper
  {
    public static void Init()
    {
      try
      {
        using (DirectoryEntry machine = new DirectoryEntry("WinNT://" + Environment.MachineName + ",computer"))
        {
          Logger.LogTrace(string.Format("Directory services loaded for {0}.", machine.Name));
        }
      }
      catch (Exception ex)
      {
        Logger.LogWarning(string.Format("Directory services are not available: {0}", ex.Message));
      }
    }
  }
}
