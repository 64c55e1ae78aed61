using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using WexInstaller.Core;

namespace WexInstaller
{
  public partial class InstallationComplete : InstallerPanel
  {
    #region Constructors

    public InstallationComplete()
      : base()
    {
      InitializeComponent();
      Caption = "Installation Complete";
      backOk = false;
      cancelOk = false;
    }

    #endregion

    #region Public Overide Methods

    public override bool Next()
    {
      if (startWorkbench.Checked)
      {
        ProcessStartInfo info = new ProcessStartInfo();
        info.FileName = string.Empty;

        foreach (ProductCategory category in ProductManager.ProductCategories)
        {
          foreach (Product product in category.Products)
            if (product.Name.Contains(@"workbench"))
              info.FileName = product.GetInstalledProductRegistryKey(@"Location");
        }
        // If no product name contains "workbench", FileName is just the bare executable name. With
        // several matches, the last one's Location is used.
        info.FileName += "MySQLWorkbench.exe";

        if (migrateWithWorkbench.Checked)
          info.Arguments += " -upgrade-mysql-dbs";
        // A launch failure is swallowed, so the wizard still finishes through base.Next.
        try { Process.Start(info); }
        catch { }
      }

      return base.Next();
    }
    
    #endregion

    #region Private Methods

    /// <summary>
    /// Adds one line per product that is not Absent, and returns an empty string when there are
    /// none.
    /// </summary>
    string GetProductLogs()
    {
      StringBuilder log = new StringBuilder();
      foreach (ProductCategory category in ProductManager.ProductCategories)
        foreach (Product product in category.Products)
          if (product.CurrentState != ProductState.Absent)
            log.AppendLine(product.GetLog());
      return log.ToString();
    }
  
    #endregion

    #region Event Handling

    private void copyClipboard_Click(object sender, EventArgs e)
    {
      string text = GetProductLogs();
      Clipboard.SetText(text);
    }

    private void copyEmail_Click(object sender, EventArgs e)
    {
      string body = GetProductLogs();
      string url = string.Format("mailto:{0}?subject={1}&body={2}", "support@vendor.example", 
        "Help with MySQL Installer.", body);
      Process.Start(url);
    }

    public override void Activate()
    {
      base.Activate();

      WorkDone = true;
      NextButton.Text = Properties.Resources.NextButtonFinishText;
      // Kept equal to the new text so screen readers announce the finish label.
      NextButton.AccessibleName = NextButton.Text;

      bool workbenchStateWellSet = false;
      bool workbenchVersionIsCompatible = false;
      bool server55StateWellSet = false;
      bool server56StateWellSet = false;
      bool server57StateWellSet = false;

      foreach (ProductCategory category in ProductManager.ProductCategories)
      {
        foreach (Product product in category.Products)
        {
          if (workbenchStateWellSet && server55StateWellSet && server56StateWellSet)
            break;

          ProductState state = product.CurrentState;

          // Every matching product overwrites its flag, so the last match in category order
          // decides.
          if (product.Name.StartsWith(@"workbench-win32"))
          {
            workbenchStateWellSet = (state == ProductState.Upgrading || state == ProductState.Installed);
            workbenchVersionIsCompatible = Utilities.NormalVersion(product.Version) >= Utilities.NormalVersion("5.2.45.0");
          }
          else if (product.Name.StartsWith("mysql-server-5.5"))
            server55StateWellSet = (state == ProductState.Upgrading || state == ProductState.Installed);
          else if (product.Name.StartsWith("mysql-server-5.6"))
            server56StateWellSet = (state == ProductState.Upgrading || state == ProductState.Installed);
          else if (product.Name.StartsWith("mysql-server-5.7"))
            server57StateWellSet = (state == ProductState.Upgrading || state == ProductState.Installed);
        }
      }

      if (workbenchStateWellSet)
      {
        startWorkbench.Visible = true;
        // Setting Checked raises CheckedChanged, which enables the migration box that the designer
        // leaves disabled.
        startWorkbench.Checked = true;

        // if we don't have a compatible workbench, skip right past
        if (!workbenchVersionIsCompatible)
          return;

        // Migration is offered only for an older and newer server pair: 5.5 with 5.6 or 5.7, or
        // 5.6 with 5.7.
        if (server55StateWellSet)
        {
          if (server56StateWellSet || server57StateWellSet)
          {
            migrateWithWorkbench.Visible = true;
            migrateWithWorkbench.Checked = true;
          }
        }
        else if (server56StateWellSet)
        {
          if (server57StateWellSet)
          {
            migrateWithWorkbench.Visible = true;
            migrateWithWorkbench.Checked = true;
          }
        }
      }
    }

    #endregion

    private void startWorkbench_CheckedChanged(object sender, EventArgs e)
    {
      migrateWithWorkbench.Enabled = startWorkbench.Checked;
    }
  }
}
