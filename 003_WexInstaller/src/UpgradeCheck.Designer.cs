namespace WexInstaller
{
  partial class UpgradeCheck
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      this.actionLabel = new System.Windows.Forms.Label();
      this.skipUpdates = new System.Windows.Forms.CheckBox();
      this.fetchLabel = new System.Windows.Forms.Label();
      this.connectionLabel = new System.Windows.Forms.Label();
      this.connectionSuccessIcon = new System.Windows.Forms.PictureBox();
      this.fetchSuccessIcon = new System.Windows.Forms.PictureBox();
      this.connectionEmptyIcon = new System.Windows.Forms.PictureBox();
      this.fetchEmptyIcon = new System.Windows.Forms.PictureBox();
      this.currentActionIcon = new System.Windows.Forms.PictureBox();
      this.productList = new System.Windows.Forms.ListView();
      this.productHeader = new System.Windows.Forms.ColumnHeader();
      this.currentActionFailedIcon = new System.Windows.Forms.PictureBox();
      this.noUpdatesLabel = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.connectionSuccessIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fetchSuccessIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.connectionEmptyIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fetchEmptyIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.currentActionIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.currentActionFailedIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // actionLabel
      // 
      this.actionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.actionLabel.Font = new System.Drawing.Font("Tahoma", 10F);
      this.actionLabel.Location = new System.Drawing.Point(23, 80);
      this.actionLabel.Name = "actionLabel";
      this.actionLabel.Size = new System.Drawing.Size(523, 57);
      this.actionLabel.TabIndex = 2;
      this.actionLabel.Text = "Before the installation is performed, the Installer will check if there are newe" +
    "r versions of the products you are about to install / already installed are ava" +
    "ilable.";
      // 
      // skipUpdates
      // 
      this.skipUpdates.AutoSize = true;
      this.skipUpdates.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.skipUpdates.Location = new System.Drawing.Point(26, 423);
      this.skipUpdates.Name = "skipUpdates";
      this.skipUpdates.Size = new System.Drawing.Size(250, 17);
      this.skipUpdates.TabIndex = 0;
      this.skipUpdates.Text = "&Skip the check for updates (not recommended)";
      this.skipUpdates.UseVisualStyleBackColor = true;
      this.skipUpdates.CheckedChanged += new System.EventHandler(this.skipUpdates_CheckedChanged);
      // 
      // fetchLabel
      // 
      this.fetchLabel.AutoSize = true;
      this.fetchLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.fetchLabel.Location = new System.Drawing.Point(99, 180);
      this.fetchLabel.Name = "fetchLabel";
      this.fetchLabel.Size = new System.Drawing.Size(168, 13);
      this.fetchLabel.TabIndex = 4;
      this.fetchLabel.Text = "Fetch product update information";
      // 
      // connectionLabel
      // 
      this.connectionLabel.AutoSize = true;
      this.connectionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.connectionLabel.Location = new System.Drawing.Point(99, 154);
      this.connectionLabel.Name = "connectionLabel";
      this.connectionLabel.Size = new System.Drawing.Size(122, 13);
      this.connectionLabel.TabIndex = 5;
      this.connectionLabel.Text = "Connect to the Internet";
      // 
      // connectionSuccessIcon
      // 
      this.connectionSuccessIcon.BackColor = System.Drawing.Color.Transparent;
      this.connectionSuccessIcon.Image = global::WexInstaller.Properties.Resources.ActionDone;
      this.connectionSuccessIcon.Location = new System.Drawing.Point(80, 154);
      this.connectionSuccessIcon.Name = "connectionSuccessIcon";
      this.connectionSuccessIcon.Size = new System.Drawing.Size(16, 16);
      this.connectionSuccessIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.connectionSuccessIcon.TabIndex = 9;
      this.connectionSuccessIcon.TabStop = false;
      this.connectionSuccessIcon.Visible = false;
      // 
      // fetchSuccessIcon
      // 
      this.fetchSuccessIcon.Image = global::WexInstaller.Properties.Resources.ActionDone;
      this.fetchSuccessIcon.Location = new System.Drawing.Point(80, 180);
      this.fetchSuccessIcon.Name = "fetchSuccessIcon";
      this.fetchSuccessIcon.Size = new System.Drawing.Size(16, 16);
      this.fetchSuccessIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.fetchSuccessIcon.TabIndex = 10;
      this.fetchSuccessIcon.TabStop = false;
      this.fetchSuccessIcon.Visible = false;
      // 
      // connectionEmptyIcon
      // 
      this.connectionEmptyIcon.Image = global::WexInstaller.Properties.Resources.ActionOpen;
      this.connectionEmptyIcon.Location = new System.Drawing.Point(80, 154);
      this.connectionEmptyIcon.Name = "connectionEmptyIcon";
      this.connectionEmptyIcon.Size = new System.Drawing.Size(16, 16);
      this.connectionEmptyIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.connectionEmptyIcon.TabIndex = 12;
      this.connectionEmptyIcon.TabStop = false;
      // 
      // fetchEmptyIcon
      // 
      this.fetchEmptyIcon.Image = global::WexInstaller.Properties.Resources.ActionOpen;
      this.fetchEmptyIcon.Location = new System.Drawing.Point(80, 180);
      this.fetchEmptyIcon.Name = "fetchEmptyIcon";
      this.fetchEmptyIcon.Size = new System.Drawing.Size(16, 16);
      this.fetchEmptyIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.fetchEmptyIcon.TabIndex = 14;
      this.fetchEmptyIcon.TabStop = false;
      // 
      // currentActionIcon
      // 
      this.currentActionIcon.Image = global::WexInstaller.Properties.Resources.ActionCurrent;
      this.currentActionIcon.Location = new System.Drawing.Point(80, 153);
      this.currentActionIcon.Name = "currentActionIcon";
      this.currentActionIcon.Size = new System.Drawing.Size(16, 16);
      this.currentActionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.currentActionIcon.TabIndex = 15;
      this.currentActionIcon.TabStop = false;
      this.currentActionIcon.Visible = false;
      // 
      // productList
      // 
      this.productList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.productList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.productList.CheckBoxes = true;
      this.productList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.productHeader});
      this.productList.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.productList.FullRowSelect = true;
      this.productList.Location = new System.Drawing.Point(80, 214);
      this.productList.Name = "productList";
      this.productList.Size = new System.Drawing.Size(415, 153);
      this.productList.TabIndex = 1;
      this.productList.UseCompatibleStateImageBehavior = false;
      this.productList.View = System.Windows.Forms.View.Details;
      this.productList.Visible = false;
      // 
      // productHeader
      // 
      this.productHeader.Text = "Product upgrades";
      this.productHeader.Width = 369;
      // 
      // currentActionFailedIcon
      // 
      this.currentActionFailedIcon.Image = global::WexInstaller.Properties.Resources.ActionError;
      this.currentActionFailedIcon.Location = new System.Drawing.Point(80, 154);
      this.currentActionFailedIcon.Name = "currentActionFailedIcon";
      this.currentActionFailedIcon.Size = new System.Drawing.Size(16, 16);
      this.currentActionFailedIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.currentActionFailedIcon.TabIndex = 17;
      this.currentActionFailedIcon.TabStop = false;
      this.currentActionFailedIcon.Visible = false;
      // 
      // noUpdatesLabel
      // 
      this.noUpdatesLabel.Font = new System.Drawing.Font("Tahoma", 9F);
      this.noUpdatesLabel.ForeColor = System.Drawing.Color.DarkGreen;
      this.noUpdatesLabel.Location = new System.Drawing.Point(80, 214);
      this.noUpdatesLabel.Name = "noUpdatesLabel";
      this.noUpdatesLabel.Size = new System.Drawing.Size(236, 32);
      this.noUpdatesLabel.TabIndex = 18;
      this.noUpdatesLabel.Text = "All your MySQL products are up to date.  No update are available.";
      this.noUpdatesLabel.Visible = false;
      // 
      // UpgradeCheck
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.productList);
      this.Controls.Add(this.connectionLabel);
      this.Controls.Add(this.fetchLabel);
      this.Controls.Add(this.skipUpdates);
      this.Controls.Add(this.actionLabel);
      this.Controls.Add(this.connectionEmptyIcon);
      this.Controls.Add(this.currentActionIcon);
      this.Controls.Add(this.connectionSuccessIcon);
      this.Controls.Add(this.fetchEmptyIcon);
      this.Controls.Add(this.fetchSuccessIcon);
      this.Controls.Add(this.currentActionFailedIcon);
      this.Controls.Add(this.noUpdatesLabel);
      this.DoubleBuffered = true;
      this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.Name = "UpgradeCheck";
      this.Size = new System.Drawing.Size(560, 499);
      this.Controls.SetChildIndex(this.noUpdatesLabel, 0);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.currentActionFailedIcon, 0);
      this.Controls.SetChildIndex(this.fetchSuccessIcon, 0);
      this.Controls.SetChildIndex(this.fetchEmptyIcon, 0);
      this.Controls.SetChildIndex(this.connectionSuccessIcon, 0);
      this.Controls.SetChildIndex(this.currentActionIcon, 0);
      this.Controls.SetChildIndex(this.connectionEmptyIcon, 0);
      this.Controls.SetChildIndex(this.actionLabel, 0);
      this.Controls.SetChildIndex(this.skipUpdates, 0);
      this.Controls.SetChildIndex(this.fetchLabel, 0);
      this.Controls.SetChildIndex(this.connectionLabel, 0);
      this.Controls.SetChildIndex(this.productList, 0);
      ((System.ComponentModel.ISupportInitialize)(this.connectionSuccessIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fetchSuccessIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.connectionEmptyIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fetchEmptyIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.currentActionIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.currentActionFailedIcon)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label actionLabel;
    private System.Windows.Forms.CheckBox skipUpdates;
    private System.Windows.Forms.Label fetchLabel;
    private System.Windows.Forms.Label connectionLabel;
    private System.Windows.Forms.PictureBox connectionSuccessIcon;
    private System.Windows.Forms.PictureBox fetchSuccessIcon;
    private System.Windows.Forms.PictureBox connectionEmptyIcon;
    private System.Windows.Forms.PictureBox fetchEmptyIcon;
    private System.Windows.Forms.PictureBox currentActionIcon;
    private System.Windows.Forms.ListView productList;
    private System.Windows.Forms.ColumnHeader productHeader;
    private System.Windows.Forms.PictureBox currentActionFailedIcon;
    private System.Windows.Forms.Label noUpdatesLabel;
  }
}
