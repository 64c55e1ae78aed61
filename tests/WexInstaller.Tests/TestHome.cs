using System;
using System.IO;
using System.Reflection;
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

      // What earlier tests' packages wrote into the registry goes with their products.
      string packagesKey = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry", "LocalMachine", "software", "wex");
      if (Directory.Exists(packagesKey))
        Directory.Delete(packagesKey, true);
      Restart();
      return home;
    }

    /// <summary>
    /// A fresh start of the program over the same home folder.
    /// </summary>
    public static void Restart()
    {
      InstallerConfiguration.Load();
      InstallerConfiguration.MSILaunched = false;

      // The product manager's flags begin unset.
      foreach (string flag in new[] { "ProductsInstalled", "ProductsUpgrade", "CatalogProductsInstalled", "CatalogProductsUpgrade", "ManifestHasFormatUpdate" })
        typeof(ProductManager).GetProperty(flag).SetValue(null, false);
      ProductManager.ProductsNeedConversion.Clear();

      // Nothing of an earlier run listens to the static events.
      typeof(ProductManager).GetField("DownloadManifestCompleted", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
      typeof(InstallerPanel).GetField("StatusChanged", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
  }
}
