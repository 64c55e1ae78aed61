/*
 * Tests the installer's update paths end to end. Each test configures the test packages and
 * installs the older server. It then either drives the main window's wizard on the shared UI
 * thread through WizardDriver, or calls ExternalAPI.CheckForUpdates directly. Outcomes are checked
 * through MSI product info, the wizard's controls or the exceptions thrown. xUnit builds a new
 * instance per test, so each test gets its own packages and home, and Dispose releases the
 * packages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class UpdateTests : IDisposable
  {
    /// <summary>
    /// Product code of the upgraded package, read back to prove that version 1.1.0 ended up
    /// installed.
    /// </summary>
    private const string NewerCode = "{11111111-2222-3333-4444-000000000002}";
    private readonly TestPackages packages = new TestPackages();
    private readonly string home = TestHome.Create();

    public void Dispose()
    {
      packages.Dispose();
    }

    /// <summary>
    /// Asks MSI for the VersionString property into a 64-character buffer; any result other than
    /// Success gives null.
    /// </summary>
    private static string InstalledVersion(string productCode)
    {
      // The length is in characters and goes by reference, so MSI can report back the size it
      // wrote or needs.
      uint length = 64;
      StringBuilder version = new StringBuilder((int)length);
      return MsiInterop.MsiGetProductInfo(productCode, "VersionString", version, ref length) == MSIEnumError.Success ? version.ToString() : null;
    }

    [Fact]
    public void CheckForUpdatesStartListsAndAppliesTheUpgrade()
    {
      WizardDriver.OnUiThread(() =>
      {
        packages.Configure(false);
        packages.InstallServerAndRestart(Path.Combine(home, "data"));
        packages.ServeNewerServer();

        using (MainForm form = new MainForm(true))
        {
          form.Show();
          WizardDriver wizard = new WizardDriver(form);
          // The form built with true is expected to reach the UpgradeCheck page by itself; the
          // list is then found on that page.
          WizardDriver.Until(() => wizard.Panel is UpgradeCheck);
          ListView upgrades = wizard.Find<ListView>("productList");
          wizard.Next();
          // The check runs while messages are pumped; on timeout the direction label's text goes
          // into the failure message.
          WizardDriver.Until(() => upgrades.Items.Count == 1 && wizard.NextButton.Enabled, () => wizard.Find<Label>("directionLabel").Text);
          Assert.Equal("Test Server 1.0.0 -> 1.1.0", upgrades.Items[0].Text);
          wizard.NextTo<InstallProgress>();
          wizard.Next();
          Product server = ProductManager.GetProductById("testserver");
          // The upgrade runs in the background, so the test waits on the product's state instead
          // of the page.
          WizardDriver.Until(() => server.CurrentState == ProductState.Upgraded, () => server.CurrentState.ToString());
          wizard.NextTo<AllConfigOverview>();
          wizard.NextTo<InstallationComplete>();
          wizard.Next();
          // Next on the last page must close or hide the form before the version is read.
          WizardDriver.Until(() => form.IsDisposed || !form.Visible);
        }

        Assert.Equal("1.1.0", InstalledVersion(NewerCode));
      });
    }

    [Fact]
    public void UpdateCheckRunAgainOffersANewerInstallerOnce()
    {
      WizardDriver.OnUiThread(() =>
      {
        packages.Configure(false);
        packages.InstallServerAndRestart(Path.Combine(home, "data"));
        packages.ServeNewerServer();
        HashSet<Form> boxes = new HashSet<Form>();
        // An empty file of this name is placed beside the core assembly for the check to find, and
        // removed again once the form is gone.
        string updater = Path.Combine(Path.GetDirectoryName(typeof(ProductManager).Assembly.Location), "WexInstallerUpdater.exe");
        File.WriteAllText(updater, string.Empty);

        // Every modal window is answered No; the set keeps repeated timer ticks on the same box
        // from counting twice, so Single at the end proves one distinct box.
        using (WizardDriver.OnModal(box => { boxes.Add(box); box.DialogResult = DialogResult.No; }))
        using (MainForm form = new MainForm(false))
        {
          form.Show();
          form.DoUpdate();
          WizardDriver wizard = new WizardDriver(form);
          wizard.Next();
          WizardDriver.Until(() => wizard.Find<ListView>("productList").Items.Count == 1 && wizard.NextButton.Enabled);
          // Back leaves the list page so that the check can run a second time.
          form.Controls.Find("Back", true).Cast<Button>().Single().PerformClick();

          // Inserting UpdateVersion 99.0 before the catalogs makes the served manifest offer a
          // newer installer.
          File.WriteAllText(Path.Combine(packages.Folder, "products.xml"), packages.Manifest("1.1.0", 3).Replace("<ProductCatalogs>", "<UpdateVersion>99.0</UpdateVersion><ProductCatalogs>"));
          form.DoUpdate();
          // Unchecking skipUpdates lets the second check look at the installer version too.
          wizard.Find<CheckBox>("skipUpdates").Checked = false;
          wizard.Next();
          WizardDriver.Until(() => boxes.Count > 0 && wizard.NextButton.Enabled);
          Application.DoEvents();
          form.Hide();
        }
        File.Delete(updater);

        Assert.Equal("Installer Update Available", boxes.Single().Text);
      });
    }

    [Fact]
    public void UpdateCheckWithAnUnknownHostLetsTheUserGoOn()
    {
      WizardDriver.OnUiThread(() =>
      {
        // Names under .invalid never resolve, so the manifest download fails at once.
        packages.Configure(false, "http://wex-update-host.invalid/products.xml");
        packages.InstallServerAndRestart(Path.Combine(home, "data"));

        using (MainForm form = new MainForm(false))
        {
          form.Show();
          form.DoUpdate();
          WizardDriver wizard = new WizardDriver(form);
          wizard.Next();
          Application.DoEvents();

          // A failed lookup must still leave Next enabled.
          Assert.True(wizard.NextButton.Enabled);
          form.Hide();
        }
      });
    }

    [Fact]
    public void CommercialUpdateCheckAsksForTheSupportLoginWhichIsRefused()
    {
      WizardDriver.OnUiThread(() =>
      {
        packages.Configure(true);
        packages.InstallServerAndRestart(Path.Combine(home, "data"));
        packages.ServeNewerServer();
        string status = null;

        using (WizardDriver.OnModal(dialog =>
        {
          // Only the first login dialog is filled in; once status is set, later ticks leave every
          // window alone.
          if (!(dialog is MOSLoginPromptDlg) || status != null)
            return;
          dialog.Controls.Find("userName", true).Single().Text = "user@example.com";
          dialog.Controls.Find("password", true).Single().Text = "secret";
          ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
          // PerformClick runs the OK handler synchronously, so the label already shows the login
          // result here.
          status = dialog.Controls.Find("statusLabel", true).Single().Text;
          dialog.DialogResult = DialogResult.Cancel;
        }))
        using (MainForm form = new MainForm(true))
        {
          form.Show();
          WizardDriver wizard = new WizardDriver(form);
          WizardDriver.Until(() => wizard.Panel is UpgradeCheck);
          wizard.Next();
          WizardDriver.Until(() => status != null);
          Application.DoEvents();
          Assert.True(wizard.Find<Label>("directionLabel").Visible);
          form.Hide();
        }

        Assert.Contains("incorrect", status);
        // A refused login leaves the commercial pass unset and the old version installed.
        Assert.False(InstallerConfiguration.CommercialPass);
        Assert.Equal("1.0.0", InstalledVersion("{11111111-2222-3333-4444-000000000001}"));
      });
    }

    [Fact]
    public void ExternalCheckCountsTheUpgradesOfAFreshManifest()
    {
      // Runs on the test thread, without the wizard or a UI context.
      packages.Configure(false);
      packages.InstallServerAndRestart(Path.Combine(home, "data"));
      packages.ServeNewerServer();

      Assert.Equal(1, ExternalAPI.CheckForUpdates(30000));

      Product server = ProductManager.GetProductById("testserver");
      // The newer package is placed in the product cache before MakeChanges is called.
      File.Copy(Path.Combine(packages.Folder, "testserver-1.1.0.msi"), InstallerConfiguration.ProductCachePath + "testserver-1.1.0.msi");
      ManualResetEvent done = new ManualResetEvent(false);
      // Completion comes through an event, so the test blocks on it for up to 60 seconds.
      server.ProductMSIActionCompleted += (sender, e) => done.Set();
      server.MakeChanges();
      Assert.True(done.WaitOne(60000));
      // Restarting lets the second check see 1.1.0 as installed, leaving no upgrade to count.
      TestHome.Restart();

      Assert.Equal(0, ExternalAPI.CheckForUpdates(30000));
    }

    [Fact]
    public void ExternalCheckRefusesAnUnverifiedCommercialEditionABadManifestAFailedDownloadAndALateAnswer()
    {
      WizardDriver.OnUiThread(() =>
      {
        packages.Configure(true);
        // The commercial edition is refused before any download starts.
        Assert.Contains("support contract", Assert.Throws<Exception>(() => ExternalAPI.CheckForUpdates(1000)).Message);

        packages.Configure(false);
        // A truncated manifest fails to load; Answer dismisses any message box the failure raises.
        File.WriteAllText(InstallerConfiguration.ProductsManifest, "<ProductManifest");
        using (WizardDriver.Answer(DialogResult.OK))
          Assert.Contains("Could not load manifest", Assert.Throws<Exception>(() => ExternalAPI.CheckForUpdates(1000)).Message);

        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1));
        // A valid manifest is written, but with no newer server served the download throws a
        // WebException.
        Assert.Throws<WebException>(() => ExternalAPI.CheckForUpdates(30000));

        // Port 0 lets the system pick a free port; the listener accepts connections but never
        // answers, so only the timeout can end the check.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
          packages.Configure(false, string.Format("http://127.0.0.1:{0}/products.xml", ((IPEndPoint)silent.LocalEndpoint).Port));
          File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1));
          Assert.Contains("time", Assert.Throws<Exception>(() => ExternalAPI.CheckForUpdates(500)).Message);

          // The download that did not answer in time ends here, not in a later test.
          ManualResetEvent ended = new ManualResetEvent(false);
          // Subscribing before CancelDownload ensures the completion cannot be missed.
          ProductManager.DownloadManifestCompleted += (sender, e) => ended.Set();
          ProductManager.CancelDownload();
          Assert.True(ended.WaitOne(30000));
        }
        finally
        {
          // Stopped in finally so the port is released even when an assertion fails.
          silent.Stop();
        }
      });
    }
  }
}
