/*
 * Supplies real packages and an HTTP server for the installer tests. The constructor creates a
 * served folder under the temp path, binds an HttpListener to a free loopback port and answers
 * requests from a background thread. Build runs wixl on Data/product.wxs to produce MSI files in
 * that folder. Manifest writes XML whose urlBase is this server, so downloads come from it.
 * InstallServerAndRestart installs version 1.0.0 from the cache and reloads ProductManager as a
 * fresh start would. Configure and ServeNewerServer point the settings and an update manifest at
 * the same server, and Dispose closes the listener, which ends the serving thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  /// <summary>
  /// Builds real packages from Data/product.wxs with wixl, and serves a folder over HTTP on
  /// 127.0.0.1.
  /// </summary>
  public sealed class TestPackages : IDisposable
  {
    /// <summary>
    /// Every TestServer build shares this upgrade code, which lets Windows Installer treat 1.1.0 as
    /// an upgrade of 1.0.0. The manifest uses it as the server's upgradeId.
    /// </summary>
    public const string UpgradeCode = "{5B0C6A11-7E2A-4C3B-9E6B-0F1A2B3C4D99}";
    private readonly HttpListener listener = new HttpListener();

    public TestPackages()
    {
      Folder = Path.Combine(Path.GetTempPath(), "wex-tests", Guid.NewGuid().ToString("N"), "served");
      Directory.CreateDirectory(Folder);
      // Port 0 lets the operating system pick a free port. The probe is stopped at once so the
      // HttpListener can bind that same port.
      TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      Url = string.Format("http://127.0.0.1:{0}/", port);
      listener.Prefixes.Add(Url);
      listener.Start();
      // A background thread does not keep the test process alive after the tests end.
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Folder { get; private set; }
    public string Url { get; private set; }

    /// <summary>
    /// Builds the package of product "TestServer" at version, named like the manifest's file.
    /// </summary>
    public string Build(string version, string productCodeSuffix)
    {
      return Build("TestServer", version, productCodeSuffix, UpgradeCode);
    }

    public string Build(string name, string version, string productCodeSuffix, string upgradeCode)
    {
      // The name is lowercased, so "TestServer" at "1.0.0" becomes testserver-1.0.0.msi, which
      // matches the Package file name in Manifest.
      string file = Path.Combine(Folder, name.ToLowerInvariant() + "-" + version + ".msi");
      string wxs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "product.wxs");
      // Doubled braces print literal braces, so a 12-character suffix completes the product code
      // GUID. The Name argument is index 5 even though it is listed last.
      string args = string.Format("-D ProductCode={{11111111-2222-3333-4444-{0}}} -D Name={5} -D Version={1} -D UpgradeCode={2} -o \"{3}\" \"{4}\"",
        productCodeSuffix, version, upgradeCode, file, wxs, name);
      using (Process wixl = Process.Start(new ProcessStartInfo("wixl", args) { UseShellExecute = false }))
      {
        wixl.WaitForExit();
        // A nonzero wixl exit code throws, so a test never goes on with a missing or partial
        // package.
        if (wixl.ExitCode != 0)
          throw new InvalidOperationException("wixl failed for " + file);
      }
      return file;
    }

    /// <summary>
    /// A products manifest with one catalog of the configured edition, the server product TestServer at version, and the
    /// second server TestServer2 and the connector TestConnector that no setup type but Full includes.
    /// </summary>
    public string Manifest(string version, int manifestVersion, string requirement = "")
    {
      // The arguments are: 0 the manifest version, 1 the server's version and package file, 2 its
      // upgrade code, 3 this server's URL as urlBase, 4 extra markup inserted inside the server
      // Package before its features, and 5 the commercial flag from the loaded configuration. The
      // other two products use fixed upgrade GUIDs written with doubled braces. Client is nested
      // under Server and DevHeaders defaults to false. Only testserver carries setup type flag 1;
      // the other products carry 0.
      return string.Format(
        "<ProductManifest version='{0}' format='1'><ProductCatalogs><ProductCatalog id='test' name='test' commercial='{5}'>" +
        "<SetupTypes><SetupType flag='1' name='Developer Default' /><SetupType flag='128' name='Custom' /></SetupTypes>" +
        "<CatalogProducts><CatalogProduct productId='testserver' setupTypeFlags='1' /><CatalogProduct productId='testconnector' setupTypeFlags='0' /><CatalogProduct productId='testserver2' setupTypeFlags='0' /></CatalogProducts></ProductCatalog></ProductCatalogs>" +
        "<ProductCategories><ProductCategory name='Server'><Product name='testserver2' title='Test Server 2' version='1.0.0' upgradeId='{{5B0C6A11-7E2A-4C3B-9E6B-0F1A2B3C4D97}}' urlBase='{3}'>" +
        "<Package file='testserver2-1.0.0.msi' thisVersion='1.0.0' architecture='X64'><Feature id='Server' name='Server' title='Server' hasComponents='1' default='true' size='10' /></Package></Product>" +
        "<Product name='testserver' title='Test Server' version='{1}' upgradeId='{2}' urlBase='{3}' registryKey='SOFTWARE\\Wex\\TestServer'>" +
        "<Package file='testserver-{1}.msi' thisVersion='{1}' architecture='X64'>{4}" +
        "<Feature id='Server' name='Server' title='Server' hasComponents='1' default='true' size='1000'><Feature id='Client' name='Client' title='Client' hasComponents='1' default='true' size='100' /></Feature>" +
        "<Feature id='DevHeaders' name='DevHeaders' title='Headers' hasComponents='1' default='false' size='10' />" +
        "</Package></Product></ProductCategory><ProductCategory name='Connector'><Product name='testconnector' title='Test Connector' version='1.0.0' upgradeId='{{5B0C6A11-7E2A-4C3B-9E6B-0F1A2B3C4D98}}' urlBase='{3}'>" +
        "<Package file='testconnector-1.0.0.msi' thisVersion='1.0.0' architecture='Any'><Feature id='Server' name='Driver' title='Driver' hasComponents='1' default='true' size='10' /></Package>" +
        "</Product></ProductCategory></ProductCategories></ProductManifest>",
        manifestVersion, version, UpgradeCode, Url, requirement, InstallerConfiguration.Commercial ? "true" : "false");
    }

    /// <summary>
    /// Installs the server with its Server and Client features, then starts anew.
    /// </summary>
    public Product InstallServerAndRestart(string dataDir)
    {
      // Putting the package in the cache lets MakeChanges install it without downloading. The path
      // is built by string concatenation with ProductCachePath.
      File.Copy(Build("1.0.0", "000000000001"), InstallerConfiguration.ProductCachePath + "testserver-1.0.0.msi");
      File.WriteAllText(InstallerConfiguration.ProductsManifest, Manifest("1.0.0", 1));
      Assert.True(ProductManager.Load(true));
      Product server = ProductManager.GetProductById("testserver");
      ((ServerProductConfigurationController)server.Controller).DataDir = dataDir;
      server.ProposedInstalled = true;
      // Only the first top-level feature, Server, is proposed; Client follows from its default.
      server.GetProductFeatures()[0].ProposedInstalled = true;
      ManualResetEvent done = new ManualResetEvent(false);
      server.ProductMSIActionCompleted += (sender, e) => done.Set();
      server.MakeChanges();
      // Waits through WizardDriver.Until until the completion event has fired.
      WizardDriver.Until(() => done.WaitOne(0));
      // The data folder gets a my.ini after the install, so a later removal with data deletion has
      // a real folder and file to delete.
      Directory.CreateDirectory(dataDir);
      File.WriteAllText(Path.Combine(dataDir, "my.ini"), "[server]");

      // Restart clears ProductManager's static flags and event subscribers. Reloading then finds
      // the installed product, so the setup is no longer new.
      TestHome.Restart();
      Assert.True(ProductManager.Load(true));
      Assert.False(ProductManager.IsNewSetup);
      // Returns the Product object from the reloaded manager, not the one that ran the install.
      return ProductManager.GetProductById("testserver");
    }

    /// <summary>
    /// Settings that take the manifest and the support login from this server.
    /// </summary>
    public void Configure(bool commercial, string updateUrl = null)
    {
      // SupportLoginURL becomes this server's URL plus "download". UpdateURL defaults to its
      // products.xml, which ServeNewerServer writes. Reloading applies the new settings at once.
      File.WriteAllText(InstallerConfiguration.ConfigFile, string.Format(
        "<Settings><Commercial>{0}</Commercial><DisplayLicenseAgreement>false</DisplayLicenseAgreement><UpdateTimeoutMilliseconds>10000</UpdateTimeoutMilliseconds>" +
        "<SupportLoginURL>{1}download</SupportLoginURL><UpdateURL>{2}</UpdateURL></Settings>", commercial ? "true" : "false", Url, updateUrl ?? Url + "products.xml"));
      InstallerConfiguration.Load();
    }

    /// <summary>
    /// Serves the newer version 1.1.0 of TestServer and a manifest that offers it.
    /// </summary>
    public void ServeNewerServer()
    {
      Build("1.1.0", "000000000002");
      // This update manifest has version 2 and offers the 1.1.0 server built just before it.
      File.WriteAllText(Path.Combine(Folder, "products.xml"), Manifest("1.1.0", 2));
    }

    private void Serve()
    {
      // GetContext blocks until a request arrives. Once Dispose closes the listener, that call
      // throws one of the two caught exceptions and the thread returns.
      while (listener.IsListening)
      {
        HttpListenerContext context;
        try
        {
          context = listener.GetContext();
        }
        catch (HttpListenerException)
        {
          return;
        }
        catch (ObjectDisposedException)
        {
          return;
        }
        // Only the last path segment is kept, so "/any/dir/testserver-1.0.0.msi" is served from
        // Folder/testserver-1.0.0.msi.
        string file = Path.Combine(Folder, Path.GetFileName(context.Request.Url.AbsolutePath));
        // A file that is not in the folder gets a 404, which makes Product.Download fail.
        if (File.Exists(file))
        {
          byte[] content = File.ReadAllBytes(file);
          context.Response.ContentLength64 = content.Length;
          context.Response.OutputStream.Write(content, 0, content.Length);
        }
        else
          context.Response.StatusCode = 404;
        // Closing the response sends it to the client, whether it carries the body or the 404.
        context.Response.Close();
      }
    }

    public void Dispose()
    {
      listener.Close();
    }
  }
}
