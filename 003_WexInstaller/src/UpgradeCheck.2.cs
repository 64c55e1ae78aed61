using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Properties;
using System.Management;
using System.Diagnostics;

namespace WexInstaller
{
  public partial class UpgradeCheck : InstallerPanel
  {
    private bool executed;

    public UpgradeCheck()
    {
      InitializeComponent();
      Caption = "Apply Updates";
      nextOk = true;
      backOk = true;
      executed = false;
    }

    /// <summary>
    /// The first call only starts the manifest download and returns false to keep the wizard on
    /// this step. Later calls, or any call once skipping is checked, apply the checked upgrades and
    /// move on.
    /// </summary>
    public override bool Next()
    {
      if (executed == false)
      {
        Logger.LogInformation("Begin Product manifest update.");
        executed = true;
        NextButton.Text = WexInstaller.Properties.Resources.NextButtonDefaultText;
        NextButton.Enabled = false;
        NextButton.Refresh();
        nextOk = false;
        SignalChange();
        currentActionIcon.Visible = true;
        connectionEmptyIcon.Visible = false;

        ProductManager.DownloadManifestCompleted += ProductManager_DownloadManifestCompleted;
        if (ProductManager.DownloadManifest() == false)
        {
          Logger.LogError("Unable to begin download.");
          currentActionIcon.Visible = false;
          currentActionFailedIcon.Visible = true;
          currentActionFailedIcon.BringToFront();
        }
        else
        {
          connectionSuccessIcon.Visible = true;
          // Moves the busy and failed icons down from the connection row to the fetch row, e.g. Y
          // 153 + 28 = 181, beside the fetch row at 180.
          Point p = currentActionIcon.Location;
          p.Y += 28;
          currentActionIcon.Location = p;
          currentActionFailedIcon.Location = p;
          fetchEmptyIcon.Visible = false;
        }
        return false;
      }

      // Set to false for all products
      foreach (ProductCategory category in ProductManager.ProductCategories)
        foreach (Product product in category.Products)
        {
          // Clears every product first, so upgrades the user unchecked are not installed.
          product.ProposedInstalled = false;
          product.ShouldInstall = false;
        }

      // Go thru the updated products list and act on them
      // Set ShouldInstall & ProposeInstall to true on the updated ones
      foreach (ListViewItem item in productList.CheckedItems)
      {
        // Tag always holds the Product set in UpdateProductList.
        Product product = item.Tag as Product;
        product.ProposedInstalled = true;
        product.ShouldInstall = true;
      }

      return base.Next();
    }

    public override bool Back()
    {
      ProductManager.CancelDownload();

      if (executed == false)      
      {
        NextButton.Text = WexInstaller.Properties.Resources.NextButtonDefaultText;
        NextButton.Refresh();
      }

      return base.Back();
    }

    public override bool Cancel()
    {
      Logger.LogInformation("Product Manifest Update Canceled.");
      ProductManager.CancelDownload();
      nextOk = false;
      SignalChange();

      return base.Cancel();
    }

    /// <summary>
    /// Resets the step on each entry. Skipping counts as already executed, so Next goes straight
    /// on.
    /// </summary>
    public override void Activate()
    {
      backOk = true;
      nextOk = true;
      if (skipUpdates.Checked == true)
      {
        executed = true;
        NextButton.Text = WexInstaller.Properties.Resources.NextButtonDefaultText;
      }
      else
      {
        executed = false;
        NextButton.Text = WexInstaller.Properties.Resources.NextButtonExecuteText;
      }

      SignalChange();

      // Puts the moved icons back on the connection row after an earlier run.
      Point p = connectionEmptyIcon.Location;
      p.X = currentActionIcon.Location.X;
      currentActionIcon.Location = p;
      currentActionFailedIcon.Location = p;

      currentActionIcon.Visible = false;
      currentActionFailedIcon.Visible = false;
      connectionSuccessIcon.Visible = false;
      connectionEmptyIcon.BringToFront();
      connectionEmptyIcon.Visible = true;
      fetchSuccessIcon.Visible = false;
      fetchEmptyIcon.BringToFront();
      fetchEmptyIcon.Visible = true;

      UpdateProductList();
      // Skipping is offered only when the current manifest already lists upgrades.
      skipUpdates.Enabled = productList.Items.Count != 0;
      skipUpdates.Visible = skipUpdates.Enabled;
      productList.Visible = productList.Items.Count > 0;
      noUpdatesLabel.Visible = false;
      noUpdatesLabel.SendToBack();

      base.Activate();
    }

    private void UpdateProductList()
    {
      productList.Items.Clear();
      foreach (ProductCategory category in ProductManager.ProductCategories)
        foreach (Product product in category.Products) 
        {
          if (product.IsUpgrade)
          {
            string displayString = product.GetUpgradeDisplayString();
            ListViewItem item = new ListViewItem(displayString);
            item.Name = product.Title;
            item.Tag = product;
            item.SubItems.Add(string.Empty);
            item.Checked = true;
            productList.Items.Add(item);
          }
        }
      // With no upgrades there is nothing for this step to do.
      WorkDone = productList.Items.Count == 0;
    }

    private void skipUpdates_CheckedChanged(object sender, EventArgs e)
    {
      if (skipUpdates.Checked == true)
      {
        executed = true;
        // When skipping, Next is enabled only if some upgrades are listed.
        nextOk = productList.Items.Count > 0;
        NextButton.Text = WexInstaller.Properties.Resources.NextButtonDefaultText;
        NextButton.Enabled = nextOk;
      }
      else
      {
        executed = false;
        nextOk = true;
        NextButton.Text = WexInstaller.Properties.Resources.NextButtonExecuteText;
        NextButton.Enabled = true;
      }
      SignalChange();
    }

    /// <summary>
    /// Runs when the download ends. Success rebuilds the list, and cancel or error shows the failed
    /// icon.
    /// </summary>
    void ProductManager_DownloadManifestCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
      currentActionIcon.Visible = false;
      if (e.Cancelled == false && e.Error == null)
      {
        fetchSuccessIcon.Visible = true;
        UpdateProductList();
        if (CheckForUpdate())
          Application.OpenForms[0].Close();
        currentActionIcon.Visible = false;
        // Once a fetch succeeds, skipping can no longer be chosen.
        skipUpdates.Enabled = false;
      }
      else
      {
        currentActionFailedIcon.Visible = true;
        currentActionFailedIcon.BringToFront();
      }
      // Next stays disabled until at least one upgrade is listed.
      nextOk = productList.Items.Count > 0;
      if (productList.Items.Count > 0)
      {
        nextOk = true;        
        productList.Visible = true;
        noUpdatesLabel.Visible = false;
        noUpdatesLabel.SendToBack();
      }
      else
      {
        nextOk = false;        
        productList.Visible = false;
        noUpdatesLabel.Visible = true;
        noUpdatesLabel.BringToFront();
      }
      SignalChange();
    }

    private bool CheckForUpdate()
    {
      try
      {
        if (ProductManager.ManifestHasInstallerUpdates
            && !String.IsNullOrEmpty(ProductManager.InstallerUpdateTool))
        {
          DialogResult result = MessageBox.Show(WexInstaller.Properties.Resources.UpdateAvailable, WexInstaller.Properties.Resources.UpdateCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          if (result == DialogResult.Yes)
          {
            ProcessStartInfo psi = new ProcessStartInfo(ProductManager.InstallerUpdateTool, ProductManager.InstallerVersion.ToString());
            Process.Start(psi);
            return true;
          }
        }

        if (ProductManager.ManifestHasFormatUpdate)
        {
          MessageBox.Show(WexInstaller.Properties.Resources.UpdateRequired, WexInstaller.Properties.Resources.UpdateRequiredCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          // Also returns true, so the installer closes even though no updater was started.
          return true;
        }
      }
      catch (Exception ex)
      {
        // Errors are only logged, and the wizard carries on as if no update were found.
        Logger.LogException(ex);
      }
      return false;
    }
  }
}
