/*
 * Tests what Program does when installed GPL products must become their commercial counterparts
 * after the settings switch the edition. Each test writes a manifest with two catalogs whose
 * server and connector share upgrade codes across the editions. It then builds and installs the
 * GPL products, rewrites the settings to the commercial catalog, and reloads ProductManager so
 * that both products need conversion. Program's private ConvertProducts is called by reflection
 * while WizardDriver answers its dialogs. The tests then check which product is installed under
 * each upgrade code and which edition the settings are left on.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class ConversionTests : IDisposable
  {
    /// <summary>
    /// Shared by the GPL and the commercial server, so InstalledProduct finds whichever of the two
    /// is installed.
    /// </summary>
    private const string ServerUpgradeCode = "{5B0C6A11-7E2A-4C3B-9E6B-0F1A2B3C4D71}";
    private const string ConnectorUpgradeCode = "{5B0C6A11-7E2A-4C3B-9E6B-0F1A2B3C4D72}";
    private readonly TestPackages packages = new TestPackages();
    private readonly string home = TestHome.Create();

    public void Dispose()
    {
      packages.Dispose();
    }

    private static string Product(string name, string upgradeCode, string url, string registryName)
    {
      // Each product gets one X64 package with a single default Server feature and its own
      // registry key name under SOFTWARE\Wex.
      return string.Format("<Product name='{0}' title='{0}' version='1.0.0' upgradeId='{1}' urlBase='{2}' registryKey='SOFTWARE\\Wex\\{3}'>" +
        "<Package file='{0}-1.0.0.msi' thisVersion='1.0.0' architecture='X64'><Feature id='Server' name='Server' title='Server' hasComponents='1' default='true' /></Package></Product>",
        name, upgradeCode, url, registryName);
    }

    /// <summary>
    /// A GPL catalog and a commercial one, each with a server and a connector; an edition's
    /// products share their upgrade codes with the other edition's.
    /// </summary>
    private string Manifest()
    {
      // {0} is the id suffix and {1} the commercial flag. The GPL catalog gets an empty suffix, so
      // its ids are test, testserver and testconnector, while the commercial one gets
      // test-commercial and product ids ending in -commercial.
      string catalog = "<ProductCatalog id='test{0}' name='test' commercial='{1}'><SetupTypes><SetupType flag='1' name='Developer Default' /></SetupTypes><CatalogProducts>" +
        "<CatalogProduct productId='testserver{0}' setupTypeFlags='1' /><CatalogProduct productId='testconnector{0}' setupTypeFlags='1' /></CatalogProducts></ProductCatalog>";
      return "<ProductManifest version='1' format='1'><ProductCatalogs>" + string.Format(catalog, "", "false") + string.Format(catalog, "-commercial", "true") +
        "</ProductCatalogs><ProductCategories><ProductCategory name='Server'>" +
        Product("testserver", ServerUpgradeCode, packages.Url, "TestServer") + Product("testserver-commercial", ServerUpgradeCode, packages.Url, "TestServer-Commercial") +
        "</ProductCategory><ProductCategory name='Connector'>" +
        Product("testconnector", ConnectorUpgradeCode, packages.Url, "TestConnector") + Product("testconnector-commercial", ConnectorUpgradeCode, packages.Url, "TestConnector-Commercial") +
        "</ProductCategory></ProductCategories></ProductManifest>";
    }

    /// <summary>
    /// Installs the GPL server and connector, then starts again with the settings on the
    /// commercial edition; with cached, the commercial packages are in the product cache.
    /// </summary>
    private void InstallGplThenSwitchToCommercial(bool cached)
    {
      File.WriteAllText(InstallerConfiguration.ProductsManifest, Manifest());
      // Each row holds the registry name, the build suffix passed to packages.Build and the
      // upgrade code.
      string[][] builds = {
        new[] { "TestServer", "000000000071", ServerUpgradeCode }, new[] { "TestConnector", "000000000072", ConnectorUpgradeCode },
        new[] { "TestServer-Commercial", "000000000073", ServerUpgradeCode }, new[] { "TestConnector-Commercial", "000000000074", ConnectorUpgradeCode } };
      foreach (string[] build in builds)
      {
        string file = packages.Build(build[0], "1.0.0", build[1], build[2]);
        // GPL packages are always copied to the product cache; commercial ones only when cached is
        // true, which is how the last test leaves them out.
        if (cached || !build[0].EndsWith("Commercial"))
          File.Copy(file, InstallerConfiguration.ProductCachePath + Path.GetFileName(file));
      }
      Assert.True(ProductManager.Load(true));
      ((ServerProductConfigurationController)ProductManager.GetProductById("testserver").Controller).DataDir = Path.Combine(home, "data");
      foreach (Product gpl in new[] { ProductManager.GetProductById("testserver"), ProductManager.GetProductById("testconnector") })
      {
        bool done = false;
        // Install returns before the MSI action ends; waiting for the completion event keeps the
        // two installs from overlapping.
        gpl.ProductMSIActionCompleted += (sender, e) => done = true;
        gpl.Install();
        WizardDriver.Until(() => done);
      }

      // Selects the commercial catalog while the GPL products are still installed, which is what
      // makes both of them need conversion after the restart.
      File.WriteAllText(InstallerConfiguration.ConfigFile, "<Settings><ActiveCatalog>test-commercial</ActiveCatalog><Commercial>true</Commercial></Settings>");
      TestHome.Restart();
      Assert.True(ProductManager.Load(true));
      Assert.Equal(2, ProductManager.ProductsNeedConversion.Count);
    }

    private static bool ConvertProducts()
    {
      // ConvertProducts is a private static method of Program, so it is found and invoked through
      // reflection with no arguments.
      return (bool)typeof(Program).GetMethod("ConvertProducts", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
    }

    private static string InstalledProduct(string upgradeCode)
    {
      // 39 characters hold a braced GUID of 38 characters plus the terminator the MSI call writes.
      StringBuilder code = new StringBuilder(39);
      // Index 0 asks for the first product related to the upgrade code; any other result gives
      // null.
      return MsiInterop.MsiEnumRelatedProducts(upgradeCode, 0, 0, code) == MSIEnumError.Success ? code.ToString() : null;
    }

    [Fact]
    public void AcceptedConversionReplacesTheGplProductsAndKeepsTheServersData()
    {
      WizardDriver.OnUiThread(() =>
      {
        InstallGplThenSwitchToCommercial(true);

        // Every dialog is answered Yes, so the conversion goes ahead.
        using (WizardDriver.Answer(DialogResult.Yes))
          Assert.True(ConvertProducts());

        Assert.Equal("{11111111-2222-3333-4444-000000000073}", InstalledProduct(ServerUpgradeCode));
        Assert.Equal("{11111111-2222-3333-4444-000000000074}", InstalledProduct(ConnectorUpgradeCode));
        Assert.Equal(Path.Combine(home, "data"), ProductManager.GetProductById("testserver-commercial").GetInstalledProductRegistryKey("DataLocation"));
        Assert.True(ProductManager.ActiveCatalog.Commercial);
      });
    }

    [Fact]
    public void DeclinedConversionSwitchesTheEditionAndEnds()
    {
      WizardDriver.OnUiThread(() =>
      {
        InstallGplThenSwitchToCommercial(true);

        int answered = 0;
        // The first dialog shown is answered No and every later one OK.
        using (WizardDriver.OnModal(box => box.DialogResult = (answered++ == 0) ? DialogResult.No : DialogResult.OK))
          Assert.False(ConvertProducts());

        // After No, ConvertProducts returns false, the settings point back to the GPL catalog test
        // and the GPL server stays installed.
        Assert.False(InstallerConfiguration.Commercial);
        Assert.Equal("test", InstallerConfiguration.ActiveCatalog);
        Assert.Equal("{11111111-2222-3333-4444-000000000071}", InstalledProduct(ServerUpgradeCode));
      });
    }

    [Fact]
    public void MissingCommercialPackageSwitchesTheEditionWithoutConverting()
    {
      WizardDriver.OnUiThread(() =>
      {
        InstallGplThenSwitchToCommercial(false);

        // Without the commercial packages in the cache, ConvertProducts returns false even though
        // Yes is given, and the settings return to the GPL edition.
        using (WizardDriver.Answer(DialogResult.Yes))
          Assert.False(ConvertProducts());

        Assert.False(InstallerConfiguration.Commercial);
        Assert.Equal("test", InstallerConfiguration.ActiveCatalog);
        Assert.Equal("{11111111-2222-3333-4444-000000000071}", InstalledProduct(ServerUpgradeCode));
      });
    }
  }
}
