/*
 * An installer wizard page that checks for product updates, lists the available upgrades with
 * check boxes and applies the user's choice. The check resolves the update host, may prompt for a
 * support login and then downloads the product manifest, whose result arrives later through a
 * completion event. The executed flag decides what Next does. While it is false, Next runs the
 * check and stays on the page. Once it is true, Next copies the checked rows into each Product and
 * advances. Activate, both checkbox handlers and the completion handler each rewrite executed,
 * nextOk and the Next button text, so the last one to run sets the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using WexInstaller.Core;
using WexInstaller.Properties;

namespace WexInstaller
{
  /// <summary>
  /// nextOk, backOk, NextButton, WorkDone and SignalChange come from InstallerPanel. Most paths
  /// here set nextOk and then call SignalChange, and new state changes should keep that pairing.
  /// </summary>
  public class UpgradeCheck : InstallerPanel
  {
    /// <summary>
    /// False means the next click on Next runs the update check. True means Next applies the
    /// checked rows and advances. Next, Activate and both checkbox handlers write it.
    /// </summary>
    private bool executed;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ColumnHeader productHeader;
    private System.Windows.Forms.ListView productList;
    private CheckBox enableUpdates;
    private TableLayoutPanel actionTableLayout;
    private PictureBox connectionIcon;
    private Label directionLabel;
    private Label label1;
    private Label fetchLabel;
    private PictureBox mosLoginIcon;
    private PictureBox fetchIcon;
    private Label connectionLabel;
    private CheckBox skipUpdates;

    /// <summary>
    /// Next and Back start enabled. Activate later sets executed from the edition's checkbox, so
    /// the false set here is only the initial state.
    /// </summary>
    public UpgradeCheck()
    {
      this.InitializeComponent();
      this.Caption = "Apply Updates";
      if (InstallerConfiguration.Commercial)
        this.Caption += " - MOS login required";
      nextOk = true;
      backOk = true;
      executed = false;
    }

    /// <summary>
    /// The first click with executed false runs the check and always returns false to stay on this
    /// page. The download then finishes asynchronously in ProductManager_DownloadManifestCompleted.
    /// Only a later click, with executed true, applies the selection and advances.
    /// </summary>
    public override bool Next()
    {
      if(!executed)
      {
        Logger.LogInformation("Begin Product manifest update.");
        connectionIcon.Image = Resources.ActionCurrent;
        executed = true;
        // The button is given the default label before the check, so after the check it reads as a
        // plain Next.
        NextButton.Text = Resources.NextButtonDefaultText;
        // Blocks Next while the check is in progress. The completion handler or the
        // cancelled-login path re-enables it.
        nextOk = false;
        // Repaints before ResolveUpdateHost, which runs on this thread and returns only when done.
        Update();
        SignalChange();

        // make a connection to the update host
        if(!ProductManager.ResolveUpdateHost())
        {
          connectionIcon.Image = Resources.ActionError;
          // executed is already true here, so the next click advances without retrying the check.
          nextOk = true;
          SignalChange();
          return false;
        }
        connectionIcon.Image = Resources.ActionDone;
        SignalChange();

        // if commercial, require MOS login to download manifest
        if (InstallerConfiguration.Commercial)
        {
          // The login prompt appears only when no support cookies are held yet. A successful
          // earlier login skips it.
          if (ProductManager.MOSCookies.Count <= 0)
          {
            MOSLoginPromptDlg dlg = new MOSLoginPromptDlg();
            if (dlg.ShowDialog() == DialogResult.Cancel)
            {
              Logger.LogError("Unable to begin download.");
              fetchIcon.Image = Resources.ActionOpen;
              mosLoginIcon.Image = Resources.ActionError;
              // Unchecking fires enableUpdates_CheckedChanged, which sets executed and nextOk to
              // true. The lines below then overwrite both.
              if (enableUpdates.Enabled)
                enableUpdates.Checked = false;
              productList.Visible = productList.Items.Count > 0;
              nextOk = productList.Visible;
              if (!productList.Visible)
              {
                directionLabel.ForeColor = System.Drawing.Color.Red;
                directionLabel.Text = Resources.CannotUpdateManifest;
                directionLabel.Visible = true;
              }
              // Checked can still be true here only when the box is disabled, because an enabled
              // box was just unchecked above.
              if (enableUpdates.Checked)
              {
                NextButton.Text = Resources.NextButtonExecuteText;
                nextOk = true;
              }
              // Cleared so that the next click runs the check again.
              executed = false;
              InstallerConfiguration.CommercialPass = false;
              SignalChange();
              return false;
            }
            // The flag is set only after a fresh login that was not cancelled. With cookies
            // already held, it keeps its earlier value.
            InstallerConfiguration.CommercialPass = true;
          }
          mosLoginIcon.Image = Resources.ActionDone;
        }

        SignalChange();
        Update();

        // The handler is subscribed before the download starts, so a completion raised during
        // DownloadManifest still reaches it. The handler removes itself when it runs.
        ProductManager.DownloadManifestCompleted += new DownloadManifestCompleteHandler(ProductManager_DownloadManifestCompleted);
        if (!ProductManager.DownloadManifest())
        {
          Logger.LogError("Unable to begin download.");
          connectionIcon.Image = Resources.ActionError;
        }
        else
        {
          connectionIcon.Image = Resources.ActionDone;
          fetchIcon.Image = Resources.ActionCurrent;
        }

        return false;
      }

      // Every product is reset first so that unchecked upgrades end up not installed. Only the
      // checked rows are then set back to true.
      foreach (ProductCategory category in ProductManager.ProductCategories)
      {
        foreach (Product p in category.Products)
        {
          p.ProposedInstalled = false;
          p.ShouldInstall = false;
        }
      }

      foreach (ListViewItem lvi in productList.CheckedItems)
      {
        // Tag always holds the Product set in UpdateProductList.
        Product p = lvi.Tag as Product;
        p.ProposedInstalled = true;
        p.ShouldInstall = true;
      }
      return base.Next();
    }

    public override bool Back()
    {
      // Stops any download still in flight so its completion handler does not update a page that
      // has been left.
      ProductManager.CancelDownload();
      // If the check never ran, Activate may have left the execute label on the button, so it is
      // put back to the default.
      if (!executed)
      {
        NextButton.Text = Resources.NextButtonDefaultText;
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
    /// Rebuilds the page on every visit. It sets up the edition-specific checkbox, executed and the
    /// button text, puts all three icons back to open, hides the status label and reloads the
    /// upgrade list from ProductManager.
    /// </summary>
    public override void Activate()
    {
      if (InstallerConfiguration.Commercial)
      {
        subCaptionLabel.Text = Resources.UpdateCheckSubCaptionTextCommercial;
        skipUpdates.Visible = false;
        enableUpdates.Visible = true;
        enableUpdates.Enabled = true;
        if (enableUpdates.Checked)
        {
          executed = false;
          NextButton.Text = Resources.NextButtonExecuteText;
        }
        else
        {
          executed = true;
          NextButton.Text = Resources.NextButtonDefaultText;
        }
        nextOk = true;
        SignalChange();
      }
      else
      {
        // Collapses the login row, because login applies only to the commercial edition.
        actionTableLayout.RowStyles[1].Height = 0;
        subCaptionLabel.Text = Resources.UpdateCheckSubCaptionTextGPL;
        enableUpdates.Visible = false;
        skipUpdates.Visible = true;
        skipUpdates.Enabled = true;
        if (skipUpdates.Checked)
        {
          executed = true;
          NextButton.Text = Resources.NextButtonDefaultText;
        }
        else
        {
          executed = false;
          NextButton.Text = Resources.NextButtonExecuteText;
        }
      }

      connectionIcon.Image = Resources.ActionOpen;
      mosLoginIcon.Image = Resources.ActionOpen;
      fetchIcon.Image = Resources.ActionOpen;

      directionLabel.ForeColor = System.Drawing.Color.Green;
      directionLabel.Visible = false;

      UpdateProductList();
      productList.Visible = productList.Items.Count > 0;
      if (InstallerConfiguration.Commercial)
      {
        // if we didn't have an upgrade when we loaded, disable this check
        enableUpdates.Enabled = productList.Visible;
        enableUpdates.Visible = enableUpdates.Enabled;

        // Setting Checked fires enableUpdates_CheckedChanged when the value changes, which
        // overrides executed and the button text set above. With no upgrades listed, the hidden
        // box is forced on so Next runs the check. With upgrades listed, it is turned off so Next
        // just advances.
        enableUpdates.Checked = !enableUpdates.Enabled;
      }
      else
      {
        // if we didn't have an upgrade when we loaded, disable this check
        skipUpdates.Enabled = (productList.Items.Count != 0);
        skipUpdates.Visible = skipUpdates.Enabled;
      }
      base.Activate();
    }

    /// <summary>
    /// Clears the list and rebuilds it with one checked row for each product whose IsUpgrade is
    /// true. Every upgrade is selected again on each call, so earlier unchecks are lost. The row
    /// Name is the product title and the Tag is the Product that Next reads back.
    /// </summary>
    void UpdateProductList()
    {
      productList.Items.Clear();
      foreach (ProductCategory category in ProductManager.ProductCategories)
      {
        foreach (Product p in category.Products)
        {
          if (p.IsUpgrade)
          {
            string productDisplayText = p.GetUpgradeDisplayString();
            ListViewItem lvi = new ListViewItem(productDisplayText);
            lvi.Name = p.Title;
            lvi.Tag = p;
            // Adds an empty second cell. Only one column header is defined.
            lvi.SubItems.Add(String.Empty);
            lvi.Checked = true;
            productList.Items.Add(lvi);
          }
        }
      }
      // The page reports no work when no upgrades are listed.
      WorkDone = (productList.Items.Count == 0);
    }

    /// <summary>
    /// Runs when the manifest download ends, whether it succeeded, failed or was cancelled. On
    /// success it reloads the list from the new manifest, may close the installer through
    /// CheckForUpdate and locks the edition checkbox. On failure it shows the error text in red.
    /// </summary>
    void ProductManager_DownloadManifestCompleted(object sender, AsyncCompletedEventArgs e)
    {
      // Each check listens for its own download only.
      ProductManager.DownloadManifestCompleted -= ProductManager_DownloadManifestCompleted;
      nextOk = true;
      if (!e.Cancelled && e.Error == null)
      {
        fetchIcon.Image = Resources.ActionDone;
        UpdateProductList();
        if (CheckForUpdate())
        {
          // Closes the first open form to end the installer. This happens after a newer installer
          // has been launched or after a required format update was reported.
          Application.OpenForms[0].Close();
          // A closed installer has no page left to update.
          if (IsDisposed)
            return;
        }
        // Each assignment fires its checkbox handler when the value changes, and that handler sets
        // executed to true. The next click on Next then applies the selection instead of checking
        // again. The skip path allows Next only if upgrades are listed.
        if (InstallerConfiguration.Commercial)
        {
          enableUpdates.Enabled = false;
          enableUpdates.Checked = false;
        }
        else
        {
          skipUpdates.Enabled = false;
          skipUpdates.Checked = true;
        }
        directionLabel.ForeColor = System.Drawing.Color.Green;
        directionLabel.Text = Resources.UpdatePageDownloadSucceeded;
      }
      else
      {
        fetchIcon.Image = Resources.ActionError;
        directionLabel.ForeColor = System.Drawing.Color.Red;

        // A failure with no exception, such as a cancellation, or with an empty message shows
        // UnknownReason instead.
        string errorMsg = e.Error != null ? e.Error.Message : String.Empty;
        if (errorMsg.Length == 0)
          errorMsg = Resources.UnknownReason;
        directionLabel.Text = string.Format(Resources.UpdatePageDownloadFailed, errorMsg);
      }

      // Next depends only on whether upgrades are listed, whether the download succeeded or
      // failed.
      nextOk = productList.Items.Count > 0;
      if (productList.Items.Count > 0)
      {
        nextOk = true;
        productList.Visible = true;
        directionLabel.Visible = false;
      }
      else
      {
        nextOk = false;
        productList.Visible = false;
        directionLabel.ForeColor = System.Drawing.Color.DarkGreen;
        directionLabel.Text = "All your MySQL products are up to date.  No update are available.";
        directionLabel.Visible = true;
      }
      SignalChange();

      // Focus moves to Next so the user can continue from the keyboard.
      NextButton.Focus();
    }

    /// <summary>
    /// Returns true when the installer should close. That happens when the user accepts launching
    /// the update tool, or when the manifest needs a format update. An exception from the dialogs
    /// or from Process.Start is logged and gives false, so the page carries on as if no update were
    /// found.
    /// </summary>
    bool CheckForUpdate()
    {
      try
      {
        // The offer is made only when the manifest flags an installer update and a tool path is
        // set. A No answer falls through to the format check.
        if (ProductManager.ManifestHasInstallerUpdates && !String.IsNullOrEmpty(ProductManager.InstallerUpdateTool))
        {
          DialogResult dr = MessageBox.Show(Resources.UpdateAvailable,
              Resources.UpdateCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          if (dr == DialogResult.Yes)
          {
            // The running installer version is passed as the only argument to the update tool.
            Process.Start(new ProcessStartInfo(ProductManager.InstallerUpdateTool, ProductManager.InstallerVersion.ToString()));
            return true;
          }
        }

        // The manifest needs a newer installer. The user is warned, and true is returned so the
        // installer closes.
        if (ProductManager.ManifestHasFormatUpdate)
        {
          MessageBox.Show(Resources.UpdateRequired,
              Resources.UpdateRequiredCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return true;
        }
      }
      catch (Exception ex)
      {
        Logger.LogException(ex);
      }

      return false;
    }

    private void skipUpdates_CheckedChanged(object sender, EventArgs e)
    {
      // Skipping marks the check as done, so Next advances, but only when upgrades are listed.
      if (skipUpdates.Checked)
      {
        executed = true;
        NextButton.Text = Resources.NextButtonDefaultText;
        nextOk = productList.Items.Count > 0;
      }
      else
      {
        // Unchecking brings the check back and enables Next whether or not upgrades are listed, so
        // the check can be run.
        executed = false;
        NextButton.Text = Resources.NextButtonExecuteText;
        nextOk = true;
      }
      SignalChange();
    }

    /// <summary>
    /// Works like skipUpdates_CheckedChanged with the meaning reversed: checked means the check
    /// will run. Next is then allowed only when upgrades are listed, and it is always allowed when
    /// the box is unchecked.
    /// </summary>
    private void enableUpdates_CheckedChanged(object sender, EventArgs e)
    {
      if (enableUpdates.Checked)
      {
        executed = false;
        NextButton.Text = Resources.NextButtonExecuteText;
        nextOk = productList.Items.Count > 0;
      }
      else
      {
        executed = true;
        NextButton.Text = Resources.NextButtonDefaultText;
        nextOk = true;
      }
      SignalChange();
    }

    #region Designer

    /// <summary>
    /// Disposes the designer component container, if one was created, before the base panel is
    /// disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a five-row table. Rows 0 to 2 pair an icon with a label for connect, login and fetch,
    /// row 3 holds the status label and row 4 the upgrade list. Activate collapses row 1 outside
    /// the commercial edition. Both check boxes sit outside the table, and enableUpdates starts
    /// checked. Their CheckedChanged handlers are wired here, so any later assignment to Checked
    /// that changes the value runs them.
    /// </summary>
    private void InitializeComponent()
    {
      this.productHeader = new System.Windows.Forms.ColumnHeader();
      this.productList = new System.Windows.Forms.ListView();
      this.enableUpdates = new System.Windows.Forms.CheckBox();
      this.actionTableLayout = new System.Windows.Forms.TableLayoutPanel();
      this.connectionIcon = new System.Windows.Forms.PictureBox();
      this.label1 = new System.Windows.Forms.Label();
      this.fetchLabel = new System.Windows.Forms.Label();
      this.mosLoginIcon = new System.Windows.Forms.PictureBox();
      this.fetchIcon = new System.Windows.Forms.PictureBox();
      this.connectionLabel = new System.Windows.Forms.Label();
      this.directionLabel = new System.Windows.Forms.Label();
      this.skipUpdates = new System.Windows.Forms.CheckBox();
      this.actionTableLayout.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.connectionIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mosLoginIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fetchIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(522, 58);
      this.subCaptionLabel.Text = "Before continuing, the Installer will determine if updates are available for the" +
          " products you are about to install or upgrade.";
      // 
      // productHeader
      // 
      this.productHeader.Text = "Product upgrades";
      this.productHeader.Width = 369;
      // 
      // productList
      // 
      this.productList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.productList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.productList.CheckBoxes = true;
      this.productList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.productHeader});
      this.productList.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.productList.FullRowSelect = true;
      this.productList.Location = new System.Drawing.Point(23, 94);
      this.productList.Name = "productList";
      this.productList.Size = new System.Drawing.Size(461, 182);
      this.productList.TabIndex = 1;
      this.productList.UseCompatibleStateImageBehavior = false;
      this.productList.View = System.Windows.Forms.View.Details;
      this.productList.Visible = false;
      // 
      // enableUpdates
      // 
      this.enableUpdates.AccessibleName = "Enable update check";
      this.enableUpdates.AutoSize = true;
      this.enableUpdates.Checked = true;
      this.enableUpdates.CheckState = System.Windows.Forms.CheckState.Checked;
      this.enableUpdates.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.enableUpdates.Location = new System.Drawing.Point(37, 141);
      this.enableUpdates.Name = "enableUpdates";
      this.enableUpdates.Size = new System.Drawing.Size(166, 17);
      this.enableUpdates.TabIndex = 22;
      this.enableUpdates.Text = "&Enable the check for updates";
      this.enableUpdates.UseVisualStyleBackColor = true;
      this.enableUpdates.CheckedChanged += new System.EventHandler(this.enableUpdates_CheckedChanged);
      // 
      // actionTableLayout
      // 
      this.actionTableLayout.ColumnCount = 2;
      this.actionTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.actionTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.actionTableLayout.Controls.Add(this.connectionIcon, 0, 0);
      this.actionTableLayout.Controls.Add(this.label1, 1, 1);
      this.actionTableLayout.Controls.Add(this.fetchLabel, 1, 2);
      this.actionTableLayout.Controls.Add(this.mosLoginIcon, 0, 1);
      this.actionTableLayout.Controls.Add(this.fetchIcon, 0, 2);
      this.actionTableLayout.Controls.Add(this.connectionLabel, 1, 0);
      this.actionTableLayout.Controls.Add(this.directionLabel, 1, 3);
      this.actionTableLayout.Controls.Add(this.productList, 1, 4);
      this.actionTableLayout.Location = new System.Drawing.Point(59, 164);
      this.actionTableLayout.Name = "actionTableLayout";
      this.actionTableLayout.RowCount = 5;
      this.actionTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.actionTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.actionTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.actionTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.actionTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.actionTableLayout.Size = new System.Drawing.Size(487, 284);
      this.actionTableLayout.TabIndex = 21;
      // 
      // connectionIcon
      // 
      this.connectionIcon.Image = global::WexInstaller.Properties.Resources.ActionOpen;
      this.connectionIcon.Location = new System.Drawing.Point(3, 3);
      this.connectionIcon.Name = "connectionIcon";
      this.connectionIcon.Size = new System.Drawing.Size(14, 16);
      this.connectionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.connectionIcon.TabIndex = 12;
      this.connectionIcon.TabStop = false;
      // 
      // label1
      // 
      this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.label1.Location = new System.Drawing.Point(23, 26);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(188, 13);
      this.label1.TabIndex = 15;
      this.label1.Text = "Login with My Oracle Support account";
      // 
      // fetchLabel
      // 
      this.fetchLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.fetchLabel.AutoSize = true;
      this.fetchLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.fetchLabel.Location = new System.Drawing.Point(23, 48);
      this.fetchLabel.Name = "fetchLabel";
      this.fetchLabel.Size = new System.Drawing.Size(168, 13);
      this.fetchLabel.TabIndex = 4;
      this.fetchLabel.Text = "Fetch product update information";
      // 
      // mosLoginIcon
      // 
      this.mosLoginIcon.Image = global::WexInstaller.Properties.Resources.ActionOpen;
      this.mosLoginIcon.Location = new System.Drawing.Point(3, 25);
      this.mosLoginIcon.Name = "mosLoginIcon";
      this.mosLoginIcon.Size = new System.Drawing.Size(14, 16);
      this.mosLoginIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.mosLoginIcon.TabIndex = 16;
      this.mosLoginIcon.TabStop = false;
      // 
      // fetchIcon
      // 
      this.fetchIcon.Image = global::WexInstaller.Properties.Resources.ActionOpen;
      this.fetchIcon.Location = new System.Drawing.Point(3, 47);
      this.fetchIcon.Name = "fetchIcon";
      this.fetchIcon.Size = new System.Drawing.Size(14, 16);
      this.fetchIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.fetchIcon.TabIndex = 14;
      this.fetchIcon.TabStop = false;
      // 
      // connectionLabel
      // 
      this.connectionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.connectionLabel.AutoSize = true;
      this.connectionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.connectionLabel.Location = new System.Drawing.Point(23, 4);
      this.connectionLabel.Name = "connectionLabel";
      this.connectionLabel.Size = new System.Drawing.Size(122, 13);
      this.connectionLabel.TabIndex = 3;
      this.connectionLabel.Text = "Connect to the Internet";
      // 
      // directionLabel
      // 
      this.directionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.directionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.directionLabel.ForeColor = System.Drawing.Color.Green;
      this.directionLabel.Location = new System.Drawing.Point(23, 69);
      this.directionLabel.Name = "directionLabel";
      this.directionLabel.Size = new System.Drawing.Size(438, 13);
      this.directionLabel.TabIndex = 5;
      this.directionLabel.Text = "The operation is complete.  Please click \'Next >\' to continue.";
      this.directionLabel.Visible = false;
      // 
      // skipUpdates
      // 
      this.skipUpdates.AccessibleName = "Skip update check";
      this.skipUpdates.AutoSize = true;
      this.skipUpdates.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.skipUpdates.Location = new System.Drawing.Point(37, 454);
      this.skipUpdates.Name = "skipUpdates";
      this.skipUpdates.Size = new System.Drawing.Size(250, 17);
      this.skipUpdates.TabIndex = 20;
      this.skipUpdates.Text = "&Skip the check for updates (not recommended)";
      this.skipUpdates.UseVisualStyleBackColor = true;
      this.skipUpdates.CheckedChanged += new System.EventHandler(this.skipUpdates_CheckedChanged);
      // 
      // UpgradeCheck
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.enableUpdates);
      this.Controls.Add(this.actionTableLayout);
      this.Controls.Add(this.skipUpdates);
      this.DoubleBuffered = true;
      this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.Name = "UpgradeCheck";
      this.Size = new System.Drawing.Size(560, 499);
      this.SubCaption = "Before continuing, the Installer will determine if updates are available for the" +
          " products you are about to install or upgrade.";
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.skipUpdates, 0);
      this.Controls.SetChildIndex(this.actionTableLayout, 0);
      this.Controls.SetChildIndex(this.enableUpdates, 0);
      this.actionTableLayout.ResumeLayout(false);
      this.actionTableLayout.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.connectionIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mosLoginIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fetchIcon)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
