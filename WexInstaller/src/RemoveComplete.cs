/*
 * Builds the last page of the removal flow from the products' current states and carries out
 * whatever the user ticks when Finish is pressed. Activate scans every product in ProductManager
 * and fills lists that Next later reads: removed server products, and the existing install folders
 * of removed products flagged IsMemAgentProduct. It shows only the options that apply. Next
 * deletes the chosen folders, starts a quiet msiexec uninstall of the installer and restarts the
 * machine, each step guarded on its own. The two CheckedChanged handlers keep rebooting and the
 * cleanup options from being chosen together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller
{
  /// <summary>
  /// <para>
  /// Displays the final removal panel, offering to clean up remaining data, uninstall the installer and reboot.
  /// </para>
  /// </summary>
  public partial class RemoveComplete : InstallerPanel
  {
    /// <summary>
    /// Removed products whose controller is a server configuration controller; Next reads each
    /// one's DataLocation registry value to find the folder to delete.
    /// </summary>
    private List<Product> serverProducts;
    List<Product> memAgentProducts;
    /// <summary>
    /// Install folders of removed agent products that existed on disk when Activate ran; Next
    /// deletes each one when removeMemAgentFiles is ticked.
    /// </summary>
    List<string> memAgentPaths;
    /// <summary>
    /// Initializes a new instance of the <see cref="RemoveComplete"/> class.
    /// </summary>
    public RemoveComplete()
    {
      InitializeComponent();
      this.backOk = false;
      serverProducts = new List<Product>();
      memAgentProducts = new List<Product>();
      memAgentPaths = new List<string>();
    }

    /// <summary>
    /// Decides which options to show. Example: one Removed server product, nothing left installed
    /// and a non-empty ProductCode show removeData and uninstallApp, and the caption is kept; with
    /// none of the three options enabled, the caption switches to the finished title.
    /// </summary>
    public override void Activate()
    {
      bool rebootNeeded = false;

      if (NextButton != null)
      {
        NextButton.Text = "&Finish";
      }

      int installedCount = 0;
      foreach (ProductCategory cat in ProductManager.ProductCategories)
      {
        foreach (Product prod in cat.Products)
        {
          if (prod.Installed) installedCount++;
          // A single product pending a reboot is enough to offer the reboot, and it is ticked by
          // default.
          rebootNeeded |= (prod.CurrentState == ProductState.PendingReboot);
          if (prod.CurrentState == ProductState.Removed)
          {
            if (prod.Controller is ServerProductConfigurationController)
            {
              removeData.Enabled = true;
              removeData.Visible = true;
              serverProducts.Add(prod);
            }
            if (prod.IsMemAgentProduct)
            {
              // Only folders that still exist are offered, so the checkbox stays hidden when the
              // stored location is missing or gone.
              string folder = prod.GetInstalledProductRegistryKey("InstallLocation");
              if (Directory.Exists(folder))
              {
                removeMemAgentFiles.Enabled = true;
                removeMemAgentFiles.Visible = true;
                memAgentPaths.Add(folder);
              }
            }
          }
        }
      }

      // Uninstalling the installer is offered only once no product in any category remains
      // installed, and only when there is a ProductCode to pass to msiexec.
      if (installedCount == 0 && !string.IsNullOrEmpty(InstallerConfiguration.ProductCode))
      {
        this.uninstallApp.Visible = true;
        this.uninstallApp.Enabled = true;
      }

      if (rebootNeeded)
      {
        RebootSystem.Visible = true;
        RebootSystem.Checked = true;
        RebootSystem.Enabled = true;
      }

      // If we don't have anything left to do then change the caption
      if (!removeData.Enabled && !uninstallApp.Enabled && !removeMemAgentFiles.Enabled)
        captionLabel.Text = Properties.Resources.RemovalFinishedTitle;      
      base.Activate();
    }

    /// <summary>
    /// Runs the ticked actions in order, then defers to the base panel; a failure to launch msiexec
    /// or shutdown is logged and does not stop the rest.
    /// </summary>
    public override bool Next()
    {
      // Deleting data needs two separate Yes answers; a No at either prompt skips only this step.
      if (removeData.Checked)
      {
        DialogResult res = MessageBox.Show(Properties.Resources.ConfirmDataRemovalText, Properties.Resources.ConfirmDataRemovalTitle,
                                           MessageBoxButtons.YesNo,
                                           MessageBoxIcon.Warning);
        if (res == DialogResult.Yes)
        {
          res = MessageBox.Show(Properties.Resources.ConfirmDataRemoval2Text, Properties.Resources.ConfirmDataRemovalTitle,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning);
          if (res == DialogResult.Yes)
          {
            foreach (Product prod in serverProducts)
            {
              string dataFolder = prod.GetInstalledProductRegistryKey("DataLocation");
              Utilities.DeleteDirectory(dataFolder);
            }
          }
        }
      }

      if (removeMemAgentFiles.Checked)
      {
        foreach (string path in memAgentPaths)
        {
          Utilities.DeleteDirectory(path);
        }
      }

      if (uninstallApp.Checked)
      {
        try
        {
          // msiexec runs with /q (no UI) against the installer's own ProductCode; the process is
          // started but not waited for, and Dispose only frees this handle to it.
          string args = string.Format("/q /uninstall \"{0}\"", InstallerConfiguration.ProductCode);
          Process proc = new Process()
          {
            StartInfo = { FileName = "msiexec.exe", WorkingDirectory = Path.GetTempPath(), Arguments = args }
          };
          proc.Start();
          proc.Dispose();
        }
        catch (Exception ex)
        {
          Logger.LogException(ex);
        }
      }

      if (RebootSystem.Checked)
      {
        try
        {
          // shutdown /r /t 0 restarts Windows with no delay.
          Process proc = new Process()
          {
            StartInfo = { FileName = "shutdown", Arguments = "/r /t 0" }
          };
          proc.Start();
          proc.Dispose();
        }
        catch (Exception ex)
        {
          Logger.LogException(ex);
        }

      }
      return base.Next();
    }

    /// <summary>
    /// Wired to removeData and uninstallApp: ticking a cleanup option unticks and disables the
    /// reboot, so the two can't both be chosen; clearing all of them re-enables it.
    /// </summary>
    private void removeData_CheckedChanged(object sender, EventArgs e)
    {
      if (removeData.Checked || removeMemAgentFiles.Checked || uninstallApp.Checked)
      {
        RebootSystem.Enabled = false;
        RebootSystem.Checked = false;
      }
      else
        RebootSystem.Enabled = true;

    }
    /// <summary>
    /// The inverse rule: ticking reboot clears and disables every cleanup option and hides the
    /// manual-reboot warning; unticking re-enables all three and shows that warning, since the user
    /// must then restart by hand.
    /// </summary>
    private void RebootSystem_CheckedChanged(object sender, EventArgs e)
    {
      if (RebootSystem.Checked)
      {
        removeData.Enabled = false;
        removeData.Checked = false;
        removeMemAgentFiles.Enabled = false;
        removeMemAgentFiles.Checked = false;
        uninstallApp.Enabled = false;
        uninstallApp.Checked = false;
        RebootManually.Visible = false;
      }
      else
      {
        removeData.Enabled = true;
        removeMemAgentFiles.Enabled = true;
        uninstallApp.Enabled = true;
        RebootManually.Visible = true;
      }
    }
  }
}
