namespace WexInstaller
{
  partial class AllConfigOverview
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllConfigOverview));
      this.configStateImages = new System.Windows.Forms.ImageList(this.components);
      this.enableDetails = new System.Windows.Forms.Button();
      this.detailsText = new System.Windows.Forms.TextBox();
      this.lastError = new System.Windows.Forms.Label();
      this.detailsPanel = new System.Windows.Forms.Panel();
      this.borderPanel = new System.Windows.Forms.Panel();
      this.productList = new WexInstaller.Core.ListViewWex();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
      this.spacer = new System.Windows.Forms.Label();
      this.detailsPanel.SuspendLayout();
      this.borderPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(297, 14);
      this.subCaptionLabel.Text = "The following products will now be configured.";
      // 
      // configStateImages
      // 
      this.configStateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("configStateImages.ImageStream")));
      this.configStateImages.TransparentColor = System.Drawing.Color.Transparent;
      this.configStateImages.Images.SetKeyName(0, "MySQLInstallerConfig_Current.png");
      this.configStateImages.Images.SetKeyName(1, "MySQLInstallerConfig_Done.png");
      this.configStateImages.Images.SetKeyName(2, "MySQLInstallerConfig_Error.png");
      this.configStateImages.Images.SetKeyName(3, "MySQLInstallerConfig_Warning.png");
      // 
      // enableDetails
      // 
      this.enableDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.enableDetails.BackColor = System.Drawing.SystemColors.Control;
      this.enableDetails.Location = new System.Drawing.Point(26, 465);
      this.enableDetails.Name = "enableDetails";
      this.enableDetails.Size = new System.Drawing.Size(89, 23);
      this.enableDetails.TabIndex = 2;
      this.enableDetails.Text = "&Show Details >";
      this.enableDetails.UseVisualStyleBackColor = false;
      this.enableDetails.Click += new System.EventHandler(this.enableDetails_Click);
      // 
      // detailsText
      // 
      this.detailsText.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.detailsText.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.detailsText.Location = new System.Drawing.Point(0, 177);
      this.detailsText.Margin = new System.Windows.Forms.Padding(0);
      this.detailsText.Multiline = true;
      this.detailsText.Name = "detailsText";
      this.detailsText.ReadOnly = true;
      this.detailsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.detailsText.Size = new System.Drawing.Size(520, 174);
      this.detailsText.TabIndex = 1;
      this.detailsText.Visible = false;
      // 
      // lastError
      // 
      this.lastError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lastError.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lastError.ForeColor = System.Drawing.Color.Red;
      this.lastError.Location = new System.Drawing.Point(121, 465);
      this.lastError.Name = "lastError";
      this.lastError.Size = new System.Drawing.Size(419, 34);
      this.lastError.TabIndex = 11;
      // 
      // detailsPanel
      // 
      this.detailsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.detailsPanel.BackColor = System.Drawing.SystemColors.Window;
      this.detailsPanel.Controls.Add(this.borderPanel);
      this.detailsPanel.Controls.Add(this.spacer);
      this.detailsPanel.Controls.Add(this.detailsText);
      this.detailsPanel.Location = new System.Drawing.Point(26, 108);
      this.detailsPanel.Name = "detailsPanel";
      this.detailsPanel.Size = new System.Drawing.Size(520, 351);
      this.detailsPanel.TabIndex = 12;
      // 
      // borderPanel
      // 
      this.borderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
      this.borderPanel.Controls.Add(this.productList);
      this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.borderPanel.Location = new System.Drawing.Point(0, 0);
      this.borderPanel.Name = "borderPanel";
      this.borderPanel.Padding = new System.Windows.Forms.Padding(1);
      this.borderPanel.Size = new System.Drawing.Size(520, 171);
      this.borderPanel.TabIndex = 14;
      // 
      // productList
      // 
      this.productList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.productList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
      this.productList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.productList.GhostProductImages = true;
      this.productList.Location = new System.Drawing.Point(1, 1);
      this.productList.Name = "productList";
      this.productList.OwnerDraw = true;
      this.productList.ProgressBar = null;
      this.productList.ProgressBarCol = 0;
      this.productList.ProgressBarRow = 0;
      this.productList.Scrollable = false;
      this.productList.ShowItemToolTips = true;
      this.productList.Size = new System.Drawing.Size(518, 169);
      this.productList.StateImageList = this.configStateImages;
      this.productList.TabIndex = 0;
      this.productList.UseCompatibleStateImageBehavior = false;
      this.productList.View = System.Windows.Forms.View.Details;
      this.productList.LinkActivate += new System.EventHandler<WexInstaller.Core.LinkActivationEventArgs>(this.productList_LinkActivate);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "";
      this.columnHeader1.Width = 22;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Product";
      this.columnHeader2.Width = 240;
      // 
      // columnHeader3
      // 
      this.columnHeader3.Text = "Action to be performed";
      this.columnHeader3.Width = 176;
      // 
      // columnHeader4
      // 
      this.columnHeader4.Text = "Progress";
      this.columnHeader4.Width = 79;
      // 
      // spacer
      // 
      this.spacer.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.spacer.Location = new System.Drawing.Point(0, 171);
      this.spacer.Name = "spacer";
      this.spacer.Size = new System.Drawing.Size(520, 6);
      this.spacer.TabIndex = 13;
      this.spacer.Visible = false;
      // 
      // AllConfigOverview
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.enableDetails);
      this.Controls.Add(this.lastError);
      this.Controls.Add(this.detailsPanel);
      this.Name = "AllConfigOverview";
      this.SubCaption = "The following products will now be configured.";
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.detailsPanel, 0);
      this.Controls.SetChildIndex(this.lastError, 0);
      this.Controls.SetChildIndex(this.enableDetails, 0);
      this.detailsPanel.ResumeLayout(false);
      this.detailsPanel.PerformLayout();
      this.borderPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private WexInstaller.Core.ListViewWex productList;
    private System.Windows.Forms.Button enableDetails;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.TextBox detailsText;
    private System.Windows.Forms.ImageList configStateImages;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.Label lastError;
    private System.Windows.Forms.Panel detailsPanel;
    private System.Windows.Forms.Label spacer;
    private System.Windows.Forms.Panel borderPanel;
  }
}
