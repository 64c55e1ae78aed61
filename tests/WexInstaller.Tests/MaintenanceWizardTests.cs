/*
 * Drives the main window through its modify and remove wizards against a product that TestPackages
 * has really installed, then checks the outcome through MsiInterop and the file system. Every test
 * body runs inside WizardDriver.OnUiThread, so the form is created, stepped and disposed on one
 * thread. StartModify leads each modify test to the feature selection page, where the test changes
 * the proposals before moving on. The MSI work finishes asynchronously, so WizardDriver.Until
 * waits on product state or on the form closing before any assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class MaintenanceWizardTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own package server and a
    /// fresh home folder from TestHome.Create.
    /// </summary>
    private readonly TestPackages packages = new TestPackages();
    private readonly string home = TestHome.Create();

    public void Dispose()
    {
      // Closing the listener makes the serving thread's GetContext call fail, and that thread then
      // returns.
      packages.Dispose();
    }

    /// <summary>
    /// Shows the form before DoModify switches it into modify mode, then ticks the license
    /// checkbox, looked up by name on the current page, so the driver can advance until
    /// FeatureSelection is showing.
    /// </summary>
    private static WizardDriver StartModify(MainForm form)
    {
      form.Show();
      form.DoModify();
      WizardDriver wizard = new WizardDriver(form);
      wizard.Find<CheckBox>("acceptLicense").Checked = true;
      wizard.NextTo<FeatureSelection>();
      return wizard;
    }

    [Fact]
    public void ModifyWizardAddsAndRemovesFeatures()
    {
      WizardDriver.OnUiThread(() =>
      {
        // The restart inside InstallServerAndRestart makes ProductManager see the server as
        // already installed.
        Product server = packages.InstallServerAndRestart(Path.Combine(home, "data"));

        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartModify(form);
          // The proposals are changed only while FeatureSelection is showing: Client goes from
          // installed to removed and DevHeaders from absent to installed.
          server.GetAllProductFeatures().Single(f => f.Id == "Client").ProposedInstalled = false;
          server.GetAllProductFeatures().Single(f => f.Id == "DevHeaders").ProposedInstalled = true;
          wizard.NextTo<CheckRequirements>();
          wizard.NextTo<InstallProgress>();
          wizard.Next();
          // The Next call on InstallProgress is followed by a wait for the product state to reach
          // Installed, because the change runs asynchronously.
          WizardDriver.Until(() => server.CurrentState == ProductState.Installed);
          wizard.NextTo<AllConfigOverview>();
          wizard.NextTo<InstallationComplete>();
          wizard.Next();
          // The finished wizard closes the window; a form that is either disposed or hidden counts
          // as closed.
          WizardDriver.Until(() => form.IsDisposed || !form.Visible);
        }

        // These checks run after the using block has disposed the form, and they read the feature
        // states straight from Windows Installer.
        Assert.Equal(InstallState.Absent, MsiInterop.MsiQueryFeatureState(server.ProductCode, "Client"));
        Assert.Equal(InstallState.Local, MsiInterop.MsiQueryFeatureState(server.ProductCode, "DevHeaders"));
      });
    }

    [Fact]
    public void FeatureSelectionRefusesASecondServerOnTheDataFolderOfAnInstalledOne()
    {
      WizardDriver.OnUiThread(() =>
      {
        string dataDir = Path.Combine(home, "data");
        packages.InstallServerAndRestart(dataDir);
        Product second = ProductManager.GetProductById("testserver2");
        int asked = 0;

        // Counts every modal box that appears and answers No. The handler is created before the
        // form, so it is disposed only after the form is.
        using (WizardDriver.OnModal(box => { asked++; box.DialogResult = DialogResult.No; }))
        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartModify(form);
          second.ProposedInstalled = true;
          ((ServerProductConfigurationController)second.Controller).DataDir = dataDir;
          wizard.Next();
          // Next returns before the box is shown, so the test waits until the box has been
          // answered at least once and then pumps pending messages before it checks the page.
          WizardDriver.Until(() => asked > 0);
          Application.DoEvents();
          // After the answer No, the wizard must stay on feature selection.
          Assert.IsType<FeatureSelection>(wizard.Panel);
          form.Hide();
        }
      });
    }

    [Fact]
    public void RemoveWizardRemovesTheInstalledProductsAndTheirDataWhenAsked()
    {
      WizardDriver.OnUiThread(() =>
      {
        string dataDir = Path.Combine(home, "data");
        Product server = packages.InstallServerAndRestart(dataDir);
        string code = server.ProductCode;

        // Answers Yes to any modal box shown while the form is alive.
        using (WizardDriver.Answer(DialogResult.Yes))
        using (MainForm form = new MainForm(false))
        {
          form.Show();
          form.RemoveAll();
          WizardDriver wizard = new WizardDriver(form);
          ListView list = wizard.Find<ListView>("productList");
          // The list must hold exactly one item, and that item's Tag must be the installed Product
          // object.
          Assert.Equal(new[] { server }, list.Items.Cast<ListViewItem>().Select(i => i.Tag).ToArray());

          wizard.Next();
          WizardDriver.Until(() => server.CurrentState == ProductState.Removed);
          wizard.NextTo<RemoveComplete>();
          CheckBox removeData = wizard.Find<CheckBox>("removeData");
          // After a server is removed, the completion page offers to delete its data but not to
          // uninstall the installer.
          Assert.True(removeData.Visible);
          Assert.False(wizard.Find<CheckBox>("uninstallApp").Visible);
          removeData.Checked = true;
          wizard.Next();
          WizardDriver.Until(() => form.IsDisposed || !form.Visible);
        }

        // Unknown means the product code is no longer registered. The data folder, which
        // InstallServerAndRestart filled with my.ini, must be gone as well.
        Assert.Equal(InstallState.Unknown, MsiInterop.MsiQueryProductState(code));
        Assert.False(Directory.Exists(dataDir));
      });
    }
  }
}
