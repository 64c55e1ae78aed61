/*
 * Runs the page that fetches the latest product manifest. The first Next starts ProductManager's
 * download and keeps the wizard on the page. The completion event is moved to the UI thread, and
 * ShowResult turns Back and Next on and relabels Next so that a second click moves on. The
 * executed flag is what turns Next from Execute into a plain step forward, and a ticked
 * skipUpdates box does the same without downloading. Cancel unhooks the completion handler before
 * cancelling the download.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WexInstaller.Core;
using WexInstaller.Properties;

namespace WexInstaller
{
  /// <summary>
  /// The install page "Find latest products": Next first downloads the latest product manifest
  /// (ProductManager reloads it when the download succeeds), unless the user skips the check.
  /// </summary>
  public class UpdateCheck : InstallerPanel
  {
    /// <summary>
    /// Set on the first Execute and never cleared, so a page shown again after Back offers the
    /// plain Next label.
    /// </summary>
    private bool executed;
    private PictureBox fetchIcon;
    private Label fetchLabel;
    private Label resultLabel;
    private CheckBox skipUpdates;

    public UpdateCheck()
    {
      InitializeComponent();
    }

    public override void Activate()
    {
      if (NextButton != null)
        NextButton.Text = executed || skipUpdates.Checked ? Resources.NextButtonDefaultText : Resources.NextButtonExecuteText;
      base.Activate();
    }

    /// <summary>
    /// The first click starts the download and stays on the page; the completion handler enables
    /// Next again, and a later click moves on.
    /// </summary>
    public override bool Next()
    {
      // After an attempt, whether it succeeded or failed, or with the check skipped, the base
      // allows the move.
      if (executed || skipUpdates.Checked)
        return base.Next();

      Logger.LogInformation("Begin product manifest download.");
      executed = true;
      nextOk = false;
      backOk = false;
      // Locked so the check cannot be skipped while the download runs.
      skipUpdates.Enabled = false;
      resultLabel.Visible = false;
      fetchIcon.Image = Resources.ActionCurrent;
      SignalChange();

      // Subscribed before the call, so a completion raised during DownloadManifest itself is still
      // caught.
      ProductManager.DownloadManifestCompleted += ProductManager_DownloadManifestCompleted;
      if (!ProductManager.DownloadManifest())
      {
        // Without a started download the handler is removed again, and ShowResult restores Next
        // and Back just as it does after a failed download.
        ProductManager.DownloadManifestCompleted -= ProductManager_DownloadManifestCompleted;
        ShowResult(false, "The download could not be started.");
      }
      // Returned in every case on this path, so the wizard stays on the page until the user clicks
      // again.
      return false;
    }

    public override bool Cancel()
    {
      ProductManager.DownloadManifestCompleted -= ProductManager_DownloadManifestCompleted;
      ProductManager.CancelDownload();
      return base.Cancel();
    }

    private void ProductManager_DownloadManifestCompleted(object sender, AsyncCompletedEventArgs e)
    {
      // The event may come from another thread; BeginInvoke posts the same handler with the same
      // arguments to the page's thread and returns.
      if (InvokeRequired)
      {
        BeginInvoke(new DownloadManifestCompleteHandler(ProductManager_DownloadManifestCompleted), sender, e);
        return;
      }
      // Removed on completion, so a later Execute does not find an earlier subscription still
      // attached.
      ProductManager.DownloadManifestCompleted -= ProductManager_DownloadManifestCompleted;
      if (!e.Cancelled && e.Error == null)
        ShowResult(true, "The latest product information has been downloaded.");
      else
        ShowResult(false, e.Error != null ? e.Error.Message : "The download was cancelled.");
    }

    private void ShowResult(bool success, string message)
    {
      fetchIcon.Image = success ? Resources.ActionDone : Resources.ActionError;
      resultLabel.ForeColor = success ? Color.DarkGreen : Color.Red;
      // A failure message is wrapped in a sentence saying the installer goes on with the products
      // it knows; both outcomes turn Next on.
      resultLabel.Text = success ? message : string.Format("The latest product information could not be downloaded: {0} The installer continues with the products it already knows.", message);
      resultLabel.Visible = true;
      nextOk = true;
      backOk = true;
      SignalChange();
      if (NextButton != null)
      {
        NextButton.Text = Resources.NextButtonDefaultText;
        NextButton.Focus();
      }
    }

    private void skipUpdates_CheckedChanged(object sender, EventArgs e)
    {
      // Only the label follows the box; Next itself checks skipUpdates.Checked when it is clicked.
      if (NextButton != null)
        NextButton.Text = skipUpdates.Checked ? Resources.NextButtonDefaultText : Resources.NextButtonExecuteText;
    }

    #region Designer

    private void InitializeComponent()
    {
      this.fetchIcon = new System.Windows.Forms.PictureBox();
      this.fetchLabel = new System.Windows.Forms.Label();
      this.resultLabel = new System.Windows.Forms.Label();
      this.skipUpdates = new System.Windows.Forms.CheckBox();
      ((System.ComponentModel.ISupportInitialize)(this.fetchIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // fetchIcon
      // 
      this.fetchIcon.Image = global::WexInstaller.Properties.Resources.ActionOpen;
      this.fetchIcon.Location = new System.Drawing.Point(37, 110);
      this.fetchIcon.Name = "fetchIcon";
      this.fetchIcon.Size = new System.Drawing.Size(16, 16);
      this.fetchIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.fetchIcon.TabIndex = 2;
      this.fetchIcon.TabStop = false;
      // 
      // fetchLabel
      // 
      this.fetchLabel.AutoSize = true;
      this.fetchLabel.Location = new System.Drawing.Point(59, 111);
      this.fetchLabel.Name = "fetchLabel";
      this.fetchLabel.Size = new System.Drawing.Size(229, 14);
      this.fetchLabel.TabIndex = 3;
      this.fetchLabel.Text = "Download the latest product information";
      // 
      // resultLabel
      // 
      this.resultLabel.Location = new System.Drawing.Point(37, 140);
      this.resultLabel.Name = "resultLabel";
      this.resultLabel.Size = new System.Drawing.Size(480, 60);
      this.resultLabel.TabIndex = 4;
      this.resultLabel.Visible = false;
      // 
      // skipUpdates
      // 
      this.skipUpdates.AccessibleName = "Skip the check for new products";
      this.skipUpdates.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.skipUpdates.AutoSize = true;
      this.skipUpdates.Location = new System.Drawing.Point(37, 438);
      this.skipUpdates.Name = "skipUpdates";
      this.skipUpdates.Size = new System.Drawing.Size(196, 18);
      this.skipUpdates.TabIndex = 5;
      this.skipUpdates.Text = "&Skip the check for new products";
      this.skipUpdates.UseVisualStyleBackColor = true;
      this.skipUpdates.CheckedChanged += new System.EventHandler(this.skipUpdates_CheckedChanged);
      // 
      // UpdateCheck
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Caption = "Find latest products";
      this.Controls.Add(this.skipUpdates);
      this.Controls.Add(this.resultLabel);
      this.Controls.Add(this.fetchLabel);
      this.Controls.Add(this.fetchIcon);
      this.Name = "UpdateCheck";
      this.SubCaption = "The installer can download the latest product information, so that the newest versions are offered. Press Execute to check now.";
      this.Controls.SetChildIndex(this.fetchIcon, 0);
      this.Controls.SetChildIndex(this.fetchLabel, 0);
      this.Controls.SetChildIndex(this.resultLabel, 0);
      this.Controls.SetChildIndex(this.skipUpdates, 0);
      ((System.ComponentModel.ISupportInitialize)(this.fetchIcon)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
