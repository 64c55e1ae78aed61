/*
 * Runs real packages that TestPackages builds through Product's download, install, feature change,
 * upgrade, remove and convert paths, then checks Windows Installer state through MsiInterop. Load
 * writes a manifest for one package version and reloads ProductManager. Run and Download subscribe
 * to a completion event, start the action and block for up to a minute, then hand back the event
 * arguments so tests can check Error and ExitCode. Tests that need a product already installed
 * start from TestPackages.InstallServerAndRestart.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class ProductInstallTests : IDisposable
  {
    private readonly TestPackages packages = new TestPackages();
    private readonly string home = TestHome.Create();

    public void Dispose()
    {
      packages.Dispose();
    }

    /// <summary>
    /// The manifest names the package testserver-{version}.msi under the package server's URL, so a
    /// package built with the same version is the one the product downloads or finds in the cache.
    /// </summary>
    private Product Load(string version)
    {
      File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest(version, 1));
      Assert.True(ProductManager.Load(true));
      return ProductManager.GetProductById("testserver");
    }

    /// <summary>
    /// The handler is attached before the action starts, so a completion raised during the call is
    /// not missed. It is detached afterwards so that a later Run on the same product does not write
    /// into this call's result. If 60 seconds pass without completion, the assertion fails.
    /// </summary>
    private static ProductMSIActionCompletedEventArgs Run(Product product, Action<Product> action)
    {
      ProductMSIActionCompletedEventArgs result = null;
      ManualResetEvent done = new ManualResetEvent(false);
      ProductMSIActionCompleteHandler handler = (sender, e) => { result = e; done.Set(); };
      product.ProductMSIActionCompleted += handler;
      action(product);
      Assert.True(done.WaitOne(60000));
      product.ProductMSIActionCompleted -= handler;
      return result;
    }

    private static AsyncCompletedEventArgs Download(Product product)
    {
      AsyncCompletedEventArgs result = null;
      ManualResetEvent done = new ManualResetEvent(false);
      // Subscribes before calling Download so that a synchronous completion is still caught.
      product.DownloadProductCompleted += (sender, e) => { result = e; done.Set(); };
      product.Download();
      Assert.True(done.WaitOne(60000));
      return result;
    }

    private static InstallState Feature(Product product, string feature)
    {
      return MsiInterop.MsiQueryFeatureState(product.ProductCode, feature);
    }

    [Fact]
    public void ProductDownloadsAndInstallsTheProposedFeatures()
    {
      // The package is built only into the served folder, not the cache, so the download must
      // fetch it over HTTP.
      packages.Build("1.0.0", "000000000001");
      Product product = Load("1.0.0");
      Assert.Equal(ProductState.NotInstalled, product.CurrentState);

      Assert.Null(Download(product).Error);
      Assert.Equal(ProductState.Downloaded, product.CurrentState);
      Assert.True(product.FoundLocal);

      product.ProposedInstalled = true;
      // The first top-level feature in the manifest order is Server. Client, which is nested under
      // it and defaults to true, ends up installed, while DevHeaders, which defaults to false,
      // stays absent.
      product.GetProductFeatures()[0].ProposedInstalled = true;
      Assert.Null(Run(product, p => p.MakeChanges()).Error);

      Assert.Equal(ProductState.Installed, product.CurrentState);
      Assert.True(product.Installed);
      // The product code comes from the suffix passed to Build: "000000000001" gives
      // {11111111-2222-3333-4444-000000000001}.
      Assert.Equal("{11111111-2222-3333-4444-000000000001}", product.ProductCode);
      Assert.Equal(InstallState.Local, Feature(product, "Client"));
      Assert.Equal(InstallState.Absent, Feature(product, "DevHeaders"));
      // The Location value read from the product's registry key ends with a slash.
      Assert.EndsWith("/", product.GetInstalledProductRegistryKey("Location"));
      ServerProductConfigurationController server = (ServerProductConfigurationController)product.Controller;
      // The ServiceName and DataLocation registry values must equal what the server configuration
      // controller holds.
      Assert.Equal(server.ServiceName, product.GetInstalledProductRegistryKey("ServiceName"));
      Assert.Equal(server.DataDir, product.GetInstalledProductRegistryKey("DataLocation"));
      Assert.Contains("TestServer", product.GetLog());
    }

    [Fact]
    public void InstalledProductGainsAndLosesFeatures()
    {
      Product product = packages.InstallServerAndRestart(Path.Combine(home, "data"));
      // Changing the proposals on an installed product moves it to NeedsInstall before anything
      // runs.
      product.GetAllProductFeatures().Single(f => f.Id == "DevHeaders").ProposedInstalled = true;
      product.GetAllProductFeatures().Single(f => f.Id == "Client").ProposedInstalled = false;
      Assert.Equal(ProductState.NeedsInstall, product.CurrentState);

      Assert.Null(Run(product, p => p.MakeChanges()).Error);

      Assert.Equal(InstallState.Local, Feature(product, "DevHeaders"));
      Assert.Equal(InstallState.Absent, Feature(product, "Client"));
      Assert.Equal(InstallState.Local, Feature(product, "Server"));
      // After the run, the proposals match what is installed, so no changes remain.
      Assert.False(product.HasChanges());
    }

    [Fact]
    public void NewerPackageUpgradesTheInstalledProduct()
    {
      packages.InstallServerAndRestart(Path.Combine(home, "data"));
      // A 1.1.0 package shares TestPackages.UpgradeCode with the installed 1.0.0 but has a new
      // product code, which makes the loaded product an upgrade.
      packages.Build("1.1.0", "000000000002");
      Product product = Load("1.1.0");
      Assert.True(product.IsUpgrade);
      Assert.Equal(ProductState.NeedsUpgrade, product.CurrentState);
      // The display string joins the title with the old and new versions: "Test Server" with 1.0.0
      // and 1.1.0.
      Assert.Equal("Test Server 1.0.0 -> 1.1.0", product.GetUpgradeDisplayString());

      Assert.Null(Download(product).Error);
      Assert.Null(Run(product, p => p.MakeChanges()).Error);

      Assert.Equal(ProductState.Upgraded, product.CurrentState);
      Assert.Equal("{11111111-2222-3333-4444-000000000002}", product.ProductCode);
      // The old product code is no longer registered once the upgrade has replaced it.
      Assert.Equal(InstallState.Unknown, MsiInterop.MsiQueryProductState("{11111111-2222-3333-4444-000000000001}"));
      Assert.False(product.IsUpgrade);
    }

    [Fact]
    public void RemovedProductLeavesNoRegistration()
    {
      Product product = packages.InstallServerAndRestart(Path.Combine(home, "data"));
      string code = product.ProductCode;

      ProductMSIActionCompletedEventArgs result = Run(product, p => p.Remove());

      // A successful removal reports exit code 0 and leaves the product unregistered.
      Assert.Equal(0, result.ExitCode);
      Assert.Equal(ProductState.Removed, product.CurrentState);
      Assert.False(product.Installed);
      Assert.Equal(InstallState.Unknown, MsiInterop.MsiQueryProductState(code));
      Assert.EndsWith("/", product.GetInstalledProductRegistryKey("Location"));
    }

    [Fact]
    public void ConvertPreparationRewritesTheCachedPackagesUpgradeTable()
    {
      // The package is copied into the cache under the manifest's file name, so
      // PrepareProductForConvert finds it without a download.
      File.Copy(packages.Build("1.0.24", "000000000003"), Path.Combine(InstallerConfiguration.ProductCachePath, "testserver-1.0.24.msi"));
      Product product = Load("1.0.24");

      Assert.True(MSICommon.PrepareProductForConvert(product));

      string export = Path.Combine(packages.Folder, "Upgrade.idt");
      // msiinfo export writes the Upgrade table as idt text to standard output. Its header lines
      // do not start with "{", while data rows start with the upgrade code.
      Process msiinfo = Process.Start(new ProcessStartInfo("msiinfo", string.Format("export \"{0}\" Upgrade", InstallerConfiguration.ProductCachePath + "testserver-1.0.24.msi")) { UseShellExecute = false, RedirectStandardOutput = true });
      string table = msiinfo.StandardOutput.ReadToEnd();
      msiinfo.WaitForExit();
      string[] rows = table.Split('\n').Where(l => l.StartsWith("{")).ToArray();
      // The only row expected is UpgradeCode, VersionMin 1.0.0, VersionMax 1.0.24 (the package's
      // own version), an empty Language, Attributes 769, an empty Remove, and the ActionProperty
      // OLDERVERSIONBEINGUPGRADED. Carriage returns are trimmed in case lines end in CRLF.
      Assert.Equal(new[] { TestPackages.UpgradeCode + "\t1.0.0\t1.0.24\t\t769\t\tOLDERVERSIONBEINGUPGRADED" }, rows.Select(r => r.TrimEnd('\r')).ToArray());
    }

    [Fact]
    public void MissingPackageFailsTheDownload()
    {
      // No 9.9.9 package is built, so the server answers 404 and the download fails.
      Product product = Load("9.9.9");

      AsyncCompletedEventArgs result = Download(product);

      Assert.NotNull(result.Error);
      Assert.Equal(ProductState.DownloadError, product.CurrentState);
      Assert.False(product.FoundLocal);
    }

    [Fact]
    public void UnreadablePackageFailsTheInstall()
    {
      // A text file placed under the package's cache name is found locally, so the install is
      // attempted without a download and fails when the package is opened.
      File.WriteAllText(Path.Combine(InstallerConfiguration.ProductCachePath, "testserver-1.0.0.msi"), "not a package");
      Product product = Load("1.0.0");
      product.ProposedInstalled = true;

      ProductMSIActionCompletedEventArgs result = Run(product, p => p.MakeChanges());

      Assert.NotNull(result.Error);
      // The failure must surface as exit code 1619, an Error state, and the product not installed.
      Assert.Equal(1619, result.ExitCode);
      Assert.Equal(ProductState.Error, product.CurrentState);
      Assert.False(product.Installed);
    }
  }
}
