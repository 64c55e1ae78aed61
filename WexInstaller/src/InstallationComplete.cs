/*
 * Final installer page: when shown, it checks each product's state to decide which options to
 * offer: launching the workbench, migrating data with it, or rebooting now. On Next it carries out
 * whichever of those options are still checked. The two CheckedChanged handlers keep launching and
 * rebooting mutually exclusive. The log buttons gather the log of every product whose state is not
 * Unknown and put it on the clipboard or into a mailto link.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Properties;

namespace WexInstaller
{
  public class InstallationComplete : InstallerPanel
  {
    private IContainer components;
    private Button copyClipboard;
    private Button copyEmail;
    private CheckBox startWorkbench;
    private CheckBox migrateWithWorkbench;
    private CheckBox RebootSystem;
    private Label RebootManually;

    public InstallationComplete()
    {
      InitializeComponent();

      Caption = "Installation Complete";


      backOk = false;
      cancelOk = false;
    }

    public override bool Next()
    {
      if (startWorkbench.Checked)
      {
        ProcessStartInfo info = new ProcessStartInfo();
        info.FileName = string.Empty;
        // The loop does not stop at the first match, so the last product whose name contains
        // "workbench" supplies the folder. If none matches, FileName stays empty and only the bare
        // executable name is used.
        foreach (ProductCategory category in ProductManager.ProductCategories)
        {
          foreach (Product prod in category.Products)
          {
            if (prod.Name.Contains("workbench"))
            {
              info.FileName = prod.GetInstalledProductRegistryKey("Location");
            }
          }
        }

        // The name is appended directly to the registry Location value, so that value must already
        // end with a path separator.
        info.FileName += @"MySQLWorkbench.exe";
        if (migrateWithWorkbench.Checked)
        {
          info.Arguments += " -upgrade-mysql-dbs";
        }

        try
        {
          // Any failure to launch is swallowed, so Next still completes.
          Process.Start(info);
        }
        catch
        {
        }
      }

      if (RebootSystem.Checked)
      {
        try
        {
          // The shutdown arguments /r /t 0 restart the machine with no delay.
          Process proc = new Process
          {
            StartInfo =
            {
              FileName = "shutdown",
              Arguments = "/r /t 0"
            }
          };
          proc.Start();
        }
        catch { }
      }
      
      // The base Next runs only after any launch or reboot has been started.
      return base.Next();
    }

    private string GetProductLogs()
    {
      StringBuilder sb = new StringBuilder();
      foreach (ProductCategory category in ProductManager.ProductCategories)
      {
        foreach (Product prod in category.Products)
        {
          ProductState state = prod.CurrentState;
          // Products left in the Unknown state contribute no log text.
          if (state == ProductState.Unknown) continue;

          sb.AppendLine(prod.GetLog());
        }
      }
      return sb.ToString();
    }

    private void copyClipboard_Click(object sender, System.EventArgs e)
    {
      string log = GetProductLogs();
      Clipboard.SetText(log);
    }

    private void copyEmail_Click(object sender, System.EventArgs e)
    {
      string log = GetProductLogs();
      // The combined log text becomes the body of a mailto URI, and starting that URI hands it to
      // the default mail handler.
      string email = string.Format("mailto:{0}?subject={1}&body={2}",
        "support@contoso.example", "Help with MySQL Installer.", log);
      System.Diagnostics.Process.Start(email);
    }

    public override void Activate()
    {
      base.Activate();

      // Marking the work as done before the scan means this page counts as complete even if no
      // option is offered.
      WorkDone = true;

      NextButton.Text = Resources.NextButtonFinishText;
      NextButton.AccessibleName = NextButton.Text;

      bool bWorkbenchCanRun = false;
      bool workbenchVersionOK = false; // allow data migration if workbench is of a version that supports the new server version
      bool oneServer55 = false;
      bool oneServer56 = false;
      bool oneServer57 = false;

      //We need to setup the reboot checkbox if needed.
      bool reboot = false;


      foreach (ProductCategory category in ProductManager.ProductCategories)
      {
        foreach (Product prod in category.Products)
        {
          // This check runs for every product, before the early skip below, so a later product
          // needing a reboot is never missed.
          reboot = reboot || prod.CurrentState == ProductState.InstallRequestSuccessRequired;

          ProductState state;
          // Once the workbench flag and both the 5.5 and 5.6 flags are true, the remaining
          // products are skipped for classification.
          if (bWorkbenchCanRun && oneServer55 && oneServer56)
            continue;

          state = prod.CurrentState;
          if (prod.Name.StartsWith("workbench-win32"))
          {
            bWorkbenchCanRun = (state == ProductState.Installed || state == ProductState.Upgraded);
            workbenchVersionOK = Utilities.NormalVersion(prod.Version) >= Utilities.NormalVersion("5.2.45.0");
          }
          else if (prod.Name.StartsWith("mysql-server-5.5"))
            oneServer55 = state == ProductState.Installed || state == ProductState.Upgraded;
          else if (prod.Name.StartsWith("mysql-server-5.6"))
            oneServer56 = state == ProductState.Installed || state == ProductState.Upgraded;
          else if (prod.Name.StartsWith("mysql-server-5.7"))
            oneServer57 = state == ProductState.Installed || state == ProductState.Upgraded;
        }
      }

      if (bWorkbenchCanRun)
      {
        startWorkbench.Visible = true;
        // Launching is not preselected when a reboot is pending, because the reboot box is checked
        // below and the two exclude each other.
        if (!reboot)
        {
          startWorkbench.Checked = true;
        }

        if (workbenchVersionOK)
        {
          // Migration is offered only when an older and a newer server are both present. For
          // example, 5.5 with 5.7, or 5.6 with 5.7, qualifies, but 5.7 alone does not.
          if (oneServer55)
          {
            if (oneServer56 || oneServer57)
            {
              migrateWithWorkbench.Visible = true;
              migrateWithWorkbench.Checked = true;
            }
          }
          else if (oneServer56)
          {
            if (oneServer57)
            {
              migrateWithWorkbench.Visible = true;
              migrateWithWorkbench.Checked = true;
            }
          }
        }
      }

      if (reboot)
      {
        RebootSystem.Visible = true;
        // Checking this box fires RebootSystem_CheckedChanged, which unchecks and disables the
        // start-workbench box.
        RebootSystem.Checked = true;
        RebootSystem.Enabled = true;
      }
    }

    private void startWorkbench_CheckedChanged(object sender, System.EventArgs e)
    {
      // The migrate box is only usable while launching is selected, since migration is passed as
      // an argument to that launch.
      migrateWithWorkbench.Enabled = startWorkbench.Checked;
      if (startWorkbench.Checked)
      {
        RebootSystem.Enabled = false;
        RebootSystem.Checked = false;
      }
      else
      {
        RebootSystem.Enabled = true;
      }
    }

    private void RebootSystem_CheckedChanged(object sender, System.EventArgs e)
    {
      if (RebootSystem.Checked)
      {
        startWorkbench.Enabled = false;
        startWorkbench.Checked = false;
        // The warning about rebooting manually is shown only while an immediate reboot is not
        // selected.
        RebootManually.Visible = false;
      }
      else
      {
        startWorkbench.Enabled = true;
        RebootManually.Visible = true;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.copyClipboard = new System.Windows.Forms.Button();
      this.copyEmail = new System.Windows.Forms.Button();
      this.startWorkbench = new System.Windows.Forms.CheckBox();
      this.migrateWithWorkbench = new System.Windows.Forms.CheckBox();
      this.RebootSystem = new System.Windows.Forms.CheckBox();
      this.RebootManually = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(298, 14);
      this.subCaptionLabel.Text = "The installation procedure has been completed.";
      // 
      // copyClipboard
      // 
      this.copyClipboard.AutoSize = true;
      this.copyClipboard.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.copyClipboard.Location = new System.Drawing.Point(26, 120);
      this.copyClipboard.Name = "copyClipboard";
      this.copyClipboard.Size = new System.Drawing.Size(140, 26);
      this.copyClipboard.TabIndex = 1;
      this.copyClipboard.Text = "C&opy Log to Clipboard";
      this.copyClipboard.UseVisualStyleBackColor = true;
      this.copyClipboard.Click += new System.EventHandler(this.copyClipboard_Click);
      // 
      // copyEmail
      // 
      this.copyEmail.AutoSize = true;
      this.copyEmail.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.copyEmail.Location = new System.Drawing.Point(173, 120);
      this.copyEmail.Name = "copyEmail";
      this.copyEmail.Size = new System.Drawing.Size(140, 26);
      this.copyEmail.TabIndex = 2;
      this.copyEmail.Text = "S&end Log to Contoso";
      this.copyEmail.UseVisualStyleBackColor = true;
      this.copyEmail.Visible = false;
      this.copyEmail.Click += new System.EventHandler(this.copyEmail_Click);
      // 
      // startWorkbench
      // 
      this.startWorkbench.AutoSize = true;
      this.startWorkbench.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.startWorkbench.Location = new System.Drawing.Point(26, 171);
      this.startWorkbench.Name = "startWorkbench";
      this.startWorkbench.Size = new System.Drawing.Size(201, 17);
      this.startWorkbench.TabIndex = 3;
      this.startWorkbench.Text = "&Start MySQL Workbench after Setup";
      this.startWorkbench.UseVisualStyleBackColor = true;
      this.startWorkbench.Visible = false;
      this.startWorkbench.CheckedChanged += new System.EventHandler(this.startWorkbench_CheckedChanged);
      // 
      // migrateWithWorkbench
      // 
      this.migrateWithWorkbench.AutoSize = true;
      this.migrateWithWorkbench.Enabled = false;
      this.migrateWithWorkbench.Location = new System.Drawing.Point(26, 195);
      this.migrateWithWorkbench.Name = "migrateWithWorkbench";
      this.migrateWithWorkbench.Size = new System.Drawing.Size(272, 17);
      this.migrateWithWorkbench.TabIndex = 4;
      this.migrateWithWorkbench.Text = "&Migrate data to new server format with Workbench";
      this.migrateWithWorkbench.UseVisualStyleBackColor = true;
      this.migrateWithWorkbench.Visible = false;
      // 
      // RebootSystem
      // 
      this.RebootSystem.AutoSize = true;
      this.RebootSystem.Enabled = false;
      this.RebootSystem.Location = new System.Drawing.Point(26, 218);
      this.RebootSystem.Name = "RebootSystem";
      this.RebootSystem.Size = new System.Drawing.Size(140, 17);
      this.RebootSystem.TabIndex = 5;
      this.RebootSystem.Text = "Reboot the system now";
      this.RebootSystem.UseVisualStyleBackColor = true;
      this.RebootSystem.Visible = false;
      this.RebootSystem.CheckedChanged += new System.EventHandler(this.RebootSystem_CheckedChanged);
      // 
      // RebootManually
      // 
      this.RebootManually.AutoSize = true;
      this.RebootManually.ForeColor = System.Drawing.Color.Red;
      this.RebootManually.Location = new System.Drawing.Point(23, 238);
      this.RebootManually.Name = "RebootManually";
      this.RebootManually.Size = new System.Drawing.Size(443, 13);
      this.RebootManually.TabIndex = 6;
      this.RebootManually.Text = "You will need to Reboot your system manually in order to complete the installation" +
    " process.";
      this.RebootManually.Visible = false;
      // 
      // InstallationComplete
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.RebootManually);
      this.Controls.Add(this.RebootSystem);
      this.Controls.Add(this.migrateWithWorkbench);
      this.Controls.Add(this.startWorkbench);
      this.Controls.Add(this.copyClipboard);
      this.Controls.Add(this.copyEmail);
      this.DoubleBuffered = true;
      this.Name = "InstallationComplete";
      this.SubCaption = "The installation procedure has been completed.";
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.copyEmail, 0);
      this.Controls.SetChildIndex(this.copyClipboard, 0);
      this.Controls.SetChildIndex(this.startWorkbench, 0);
      this.Controls.SetChildIndex(this.migrateWithWorkbench, 0);
      this.Controls.SetChildIndex(this.RebootSystem, 0);
      this.Controls.SetChildIndex(this.RebootManually, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
