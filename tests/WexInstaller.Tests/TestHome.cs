using System;
using System.IO;
using WexInstaller.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WexInstaller.Tests
{
  /// <summary>
  /// Points the installer's home folder and the Windows Installer stand-in's product registry at
  /// new empty folders, and loads the settings from there.
  /// </summary>
  public static class TestHome
  {
    public static string Create()
    {
      string home = Path.Combine(Path.GetTempPath(), "wex-tests", Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(home);
      Environment.SetEnvironmentVariable("WEXINSTALLER_HOME", home);
      Environment.SetEnvironmentVariable("WEXMSI_REGISTRY", Path.Combine(home, "msi-registry"));
      InstallerConfiguration.Load();
      return home;
    }
  }
}
