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
      InstallerConfiguration.MSILaunched = false;

      // A fresh start of the program: the product manager's flags begin unset.
      foreach (string flag in new[] { "ProductsInstalled", "ProductsUpgrade", "CatalogProductsInstalled", "CatalogProductsUpgrade" })
        typeof(ProductManager).GetProperty(flag).SetValue(null, false);
      ProductManager.ProductsNeedConversion.Clear();
      return home;
    }
  }
}
