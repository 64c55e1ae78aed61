/*
 * Runs the install wizard of MainForm on the UI thread through WizardDriver, against packages and
 * manifests made by TestPackages. StartInstall is the shared path: it starts the wizard, accepts
 * the license, skips the manifest download and reaches InstallType. StartCustom goes on from
 * there, choosing the Custom setup type and reaching FeatureSelection. The tests cover a full
 * install and configuration of the server, path checks on the setup type page, the feature tree,
 * and requirements whose package installs or fails. Most tests hide the form at the end, and the
 * using block disposes it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WexInstaller.Core;
using Xunit;

namespace WexInstaller.Tests
{
  public class InstallWizardTests : IDisposable
  {
    private readonly TestPackages packages = new TestPackages();
    private readonly string home = TestHome.Create();

    public void Dispose()
    {
      packages.Dispose();
    }

    private WizardDriver StartInstall(MainForm form)
    {
      form.Show();
      form.DoInstall();
      WizardDriver wizard = new WizardDriver(form);
      // LicenseAgreement keeps Next off until this box is ticked.
      wizard.Find<CheckBox>("acceptLicense").Checked = true;
      // With skipUpdates ticked, UpdateCheck.Next goes straight to the base and no manifest
      // download starts.
      wizard.NextTo<UpdateCheck>().Controls.Find("skipUpdates", true).Cast<CheckBox>().Single().Checked = true;
      wizard.NextTo<InstallType>();
      return wizard;
    }

    private WizardDriver StartCustom(MainForm form)
    {
      WizardDriver wizard = StartInstall(form);
      // An absolute install path is needed here, because a relative one keeps Next off, as the
      // setup type test shows.
      wizard.Find<TextBox>("installPathEdit").Text = home;
      // Picks the Custom radio button inside setupTypePanel by its text and clicks it.
      wizard.Panel.Controls.Find("setupTypePanel", true).Single().Controls.OfType<RadioButton>().Single(r => r.Text == "Custom").PerformClick();
      wizard.NextTo<FeatureSelection>();
      return wizard;
    }

    [Fact]
    public void InstallWizardDownloadsInstallsAndConfiguresTheServer()
    {
      WizardDriver.OnUiThread(() =>
      {
        packages.Build("1.0.0", "000000000001");
        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1));
        Assert.True(ProductManager.Load(true));
        string dataDir = Path.Combine(home, "data");

        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartInstall(form);
          wizard.Find<TextBox>("installPathEdit").Text = Path.Combine(home, "server");
          wizard.Find<TextBox>("dataPathEdit").Text = dataDir;
          wizard.NextTo<CheckRequirements>();
          wizard.NextTo<InstallProgress>();
          // This Next starts the install; the wait then runs until the server product reports
          // Installed.
          wizard.Next();
          Product server = ProductManager.GetProductById("testserver");
          WizardDriver.Until(() => server.CurrentState == ProductState.Installed, () => server.CurrentState + " " + server.FoundLocal + " " + wizard.Panel);
          wizard.NextTo<AllConfigOverview>();
          // Next on the overview starts the configuration; the wait runs until the server's
          // configuration controller reports Finalized.
          wizard.Next();
          WizardDriver.Until(() => server.Controller.CurrentState == ConfigState.Finalized, () => server.Controller.CurrentState.ToString());
          wizard.NextTo<InstallationComplete>();
          wizard.Next();
          // The last Next on InstallationComplete ends the wizard; the wait accepts either a
          // disposed form or a hidden one.
          WizardDriver.Until(() => form.IsDisposed || !form.Visible);
        }

        // Default is the MSI state of a product that is installed, so the server's product code
        // must now be present.
        Assert.Equal(InstallState.Default, MsiInterop.MsiQueryProductState("{11111111-2222-3333-4444-000000000001}"));
        // The my.ini file in the chosen data folder must name it as datadir, tying the
        // configuration to the path typed into the wizard.
        Assert.Contains("datadir=" + dataDir, File.ReadAllText(Path.Combine(dataDir, "my.ini")));
      });
    }

    [Fact]
    public void SetupTypeProposesItsCatalogProductsAndRefusesARelativePath()
    {
      WizardDriver.OnUiThread(() =>
      {
        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1));
        Assert.True(ProductManager.Load(true));
        Product server = ProductManager.GetProductById("testserver");

        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartInstall(form);
          RadioButton custom = wizard.Panel.Controls.Find("setupTypePanel", true).Single().Controls.OfType<RadioButton>().Single(r => r.Text == "Custom");
          // Before anything is changed, the setup type already proposes the catalog's server for
          // installation.
          Assert.True(server.ProposedInstalled);

          wizard.Find<TextBox>("installPathEdit").Text = "relative";
          // A relative install path turns Next off and an absolute one turns it back on.
          Assert.False(wizard.NextButton.Enabled);
          wizard.Find<TextBox>("installPathEdit").Text = home;
          Assert.True(wizard.NextButton.Enabled);

          custom.PerformClick();
          Assert.IsType<FeatureSelection>(wizard.NextTo<FeatureSelection>());
          form.Hide();
        }
      });
    }

    [Fact]
    public void CustomFeatureSelectionShowsASubfeatureWithoutComponentsAndRefusesTwoNewServersOnOneDataFolder()
    {
      WizardDriver.OnUiThread(() =>
      {
        // Removes hasComponents='1' from the Client feature, so that the tree holds a feature
        // without components.
        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1).Replace("title='Client' hasComponents='1'", "title='Client'"));
        Assert.True(ProductManager.Load(true));
        Product server = ProductManager.GetProductById("testserver");
        Product second = ProductManager.GetProductById("testserver2");
        int asked = 0;

        // Every dialog is counted and answered No, so the test can wait for the question and then
        // check that the wizard stayed put.
        using (WizardDriver.OnModal(box => { asked++; box.DialogResult = DialogResult.No; }))
        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartCustom(form);

          TreeView tree = wizard.Find<TreeView>("featureTree");
          // Picks the server's node among the children of the top-level nodes; the next assertion
          // expects featureList to show a Server entry.
          tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Tag == server);
          Assert.Contains("Server", wizard.Find<TreeView>("featureList").Nodes.Cast<TreeNode>().Select(n => n.Text));

          // Two new servers on one data folder: Next must raise a question, which is answered No,
          // and the wizard must stay on FeatureSelection.
          server.ProposedInstalled = second.ProposedInstalled = true;
          ((ServerProductConfigurationController)server.Controller).DataDir = Path.Combine(home, "data");
          ((ServerProductConfigurationController)second.Controller).DataDir = Path.Combine(home, "data");
          wizard.Next();
          WizardDriver.Until(() => asked > 0);
          // Lets the queued UI work after the dialog finish before the current page is checked.
          Application.DoEvents();
          Assert.IsType<FeatureSelection>(wizard.Panel);
          form.Hide();
        }
      });
    }

    [Fact]
    public void ClickOnACategoryBesideAProductAwaitingAManualRequirementTurnsItsProductsOn()
    {
      WizardDriver.OnUiThread(() =>
      {
        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1, "<Requirement type='Python27' description='Python' />"));
        Assert.True(ProductManager.Load(true));
        Product second = ProductManager.GetProductById("testserver2");

        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartCustom(form);
          second.ProposedInstalled = true;
          // The second server and all its features are proposed before the click, and the click on
          // the category must leave the server proposed.
          second.GetAllProductFeatures().ForEach(f => f.ProposedInstalled = true);
          TreeView tree = wizard.Find<TreeView>("featureTree");
          tree.Refresh();

          TreeNode category = tree.Nodes.Cast<TreeNode>().Single(n => n.Tag is ProductCategory);
          // OnNodeMouseClick is protected, so it is invoked by reflection with a left click at x
          // 14 and at the vertical middle of the category's row, its top plus half of ItemHeight.
          typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(category, MouseButtons.Left, 1, 14, category.Bounds.Top + tree.ItemHeight / 2) });

          Assert.True(second.ProposedInstalled);
          form.Hide();
        }
      });
    }

    [Fact]
    public void RequirementWithAPackageIsDownloadedAndInstalled()
    {
      WizardDriver.OnUiThread(() =>
      {
        const string runtimeUpgradeCode = "{5B75F761-BAC8-33BC-A381-464DDDD813A3}";
        string runtime = packages.Build("Runtime", "10.0.1", "000000000009", runtimeUpgradeCode);
        // The requirement points at the built runtime package under the package URL and gives its
        // actual file size.
        string requirement = string.Format("<Requirement type='VCRuntime100' description='Runtime' location='{0}runtime-10.0.1.msi' size='{1}' />", packages.Url, new FileInfo(runtime).Length);
        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1, requirement));
        Assert.True(ProductManager.Load(true));
        // The runtime must be absent before the wizard runs, so that the final assertion shows the
        // wizard installed it.
        Assert.False(Utilities.IsVCRuntimeInstalled(10, PackageArchitecture.X64));

        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartInstall(form);
          wizard.Find<TextBox>("installPathEdit").Text = home;
          wizard.NextTo<CheckRequirements>();
          // The Execute label is kept so the wait below can tell when the page has finished with
          // the requirement.
          string execute = wizard.NextButton.Text;
          wizard.Next();
          // Waits for all three, the runtime installed, Next on and its label changed, before the
          // following Next moves on.
          WizardDriver.Until(() => Utilities.IsVCRuntimeInstalled(10, PackageArchitecture.X64) && wizard.NextButton.Enabled && wizard.NextButton.Text != execute);
          wizard.Next();
          wizard.NextTo<InstallProgress>();
          form.Hide();
        }

        Assert.True(Utilities.IsVCRuntimeInstalled(10, PackageArchitecture.X64));
      });
    }

    [Fact]
    public void RequirementWhosePackageFailsToInstallStopsTheWizard()
    {
      WizardDriver.OnUiThread(() =>
      {
        // The 13 characters of "not a package" are written as broken.msi, and the requirement's
        // size below matches that length.
        File.WriteAllText(Path.Combine(packages.Folder, "broken.msi"), "not a package");
        string requirement = string.Format("<Requirement type='VCRuntime100' description='Runtime' location='{0}broken.msi' size='13' />", packages.Url);
        File.WriteAllText(InstallerConfiguration.ProductsManifest, packages.Manifest("1.0.0", 1, requirement));
        Assert.True(ProductManager.Load(true));

        using (MainForm form = new MainForm(false))
        {
          WizardDriver wizard = StartInstall(form);
          wizard.Find<TextBox>("installPathEdit").Text = home;
          wizard.NextTo<CheckRequirements>();
          Label task = wizard.Find<Label>("taskLabel");
          wizard.Next();
          // Stops on either outcome, so an unexpected success fails the assertions below.
          WizardDriver.Until(() => task.ForeColor == Color.Red || wizard.NextButton.Enabled);
          Application.DoEvents();

          // A red task label with Next still off is the failed requirement state that keeps the
          // wizard from going on.
          Assert.Equal(Color.Red, task.ForeColor);
          Assert.False(wizard.NextButton.Enabled);
          form.Hide();
        }
      });
    }
  }
}
