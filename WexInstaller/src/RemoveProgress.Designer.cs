namespace WexInstaller
{
  partial class RemoveProgress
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
      this.enableDetails = new System.Windows.Forms.Button();
      this.detailedLog = new System.Windows.Forms.TextBox();
      this.detailsPanel = new System.Windows.Forms.Panel();
      this.borderPanel = new System.Windows.Forms.Panel();
      this.productList = new WexInstaller.Core.ListViewWex();
      this.blankHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.productHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.progressHeader = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
      this.spacer = new System.Windows.Forms.Label();
      this.detailsPanel.SuspendLayout();
      this.borderPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(249, 14);
      this.subCaptionLabel.TabIndex = 6;
      this.subCaptionLabel.Text = "The following products will be removed";
      // 
      // captionLabel
      // 
      this.captionLabel.Size = new System.Drawing.Size(139, 21);
      this.captionLabel.TabIndex = 5;
      this.captionLabel.Text = "Remove Products";
      // 
      // enableDetails
      // 
      this.enableDetails.AccessibleName = "Show details";
      this.enableDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.enableDetails.AutoSize = true;
      this.enableDetails.BackColor = System.Drawing.SystemColors.Control;
      this.enableDetails.Location = new System.Drawing.Point(26, 461);
      this.enableDetails.Name = "enableDetails";
      this.enableDetails.Size = new System.Drawing.Size(109, 27);
      this.enableDetails.TabIndex = 2;
      this.enableDetails.Text = "&Show Details >";
      this.enableDetails.UseVisualStyleBackColor = false;
      this.enableDetails.Visible = false;
      this.enableDetails.Click += new System.EventHandler(this.enableDetails_Click);
      // 
      // detailedLog
      // 
      this.detailedLog.AccessibleName = "Remove progress messages";
      this.detailedLog.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.detailedLog.Location = new System.Drawing.Point(0, 185);
      this.detailedLog.Multiline = true;
      this.detailedLog.Name = "detailedLog";
      this.detailedLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.detailedLog.Size = new System.Drawing.Size(520, 166);
      this.detailedLog.TabIndex = 1;
      this.detailedLog.Visible = false;
      // 
      // detailsPanel
      // 
      this.detailsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.detailsPanel.Controls.Add(this.borderPanel);
      this.detailsPanel.Controls.Add(this.spacer);
      this.detailsPanel.Controls.Add(this.detailedLog);
      this.detailsPanel.Location = new System.Drawing.Point(26, 108);
      this.detailsPanel.Name = "detailsPanel";
      this.detailsPanel.Size = new System.Drawing.Size(520, 351);
      this.detailsPanel.TabIndex = 18;
      // 
      // borderPanel
      // 
      this.borderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(160)))), ((int)(((byte)(160)))));
      this.borderPanel.Controls.Add(this.productList);
      this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.borderPanel.Location = new System.Drawing.Point(0, 0);
      this.borderPanel.Name = "borderPanel";
      this.borderPanel.Padding = new System.Windows.Forms.Padding(1);
      this.borderPanel.Size = new System.Drawing.Size(520, 179);
      this.borderPanel.TabIndex = 17;
      // 
      // productList
      // 
      this.productList.AccessibleName = "Products to remove";
      this.productList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.productList.CheckBoxes = true;
      this.productList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.blankHeader,
            this.productHeader,
            this.progressHeader});
      this.productList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.productList.GhostProductImages = false;
      this.productList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.productList.Location = new System.Drawing.Point(1, 1);
      this.productList.MultiSelect = false;
      this.productList.Name = "productList";
      this.productList.OwnerDraw = true;
      this.productList.ProgressBar = null;
      this.productList.ProgressBarCol = 0;
      this.productList.ProgressBarRow = 0;
      this.productList.ShowGroups = false;
      this.productList.ShowItemToolTips = true;
      this.productList.Size = new System.Drawing.Size(518, 177);
      this.productList.TabIndex = 0;
      this.productList.UseCompatibleStateImageBehavior = false;
      this.productList.View = System.Windows.Forms.View.Details;
      this.productList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.productList_ColumnClick);
      this.productList.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.productList_ColumnWidthChanging);
      this.productList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.productList_ItemChecked);
      // 
      // blankHeader
      // 
      this.blankHeader.Text = "";
      this.blankHeader.Width = 20;
      // 
      // productHeader
      // 
      this.productHeader.Text = "      Product";
      this.productHeader.Width = 407;
      // 
      // progressHeader
      // 
      this.progressHeader.Text = "Progress";
      this.progressHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.progressHeader.Width = 69;
      // 
      // spacer
      // 
      this.spacer.BackColor = System.Drawing.Color.Transparent;
      this.spacer.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.spacer.Location = new System.Drawing.Point(0, 179);
      this.spacer.Name = "spacer";
      this.spacer.Size = new System.Drawing.Size(520, 6);
      this.spacer.TabIndex = 19;
      this.spacer.Visible = false;
      // 
      // RemoveProgress
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Caption = "Remove Products";
      this.Controls.Add(this.enableDetails);
      this.Controls.Add(this.detailsPanel);
      this.Name = "RemoveProgress";
      this.SubCaption = "The following products will be removed";
      this.Load += new System.EventHandler(this.RemoveProgress_Load);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.detailsPanel, 0);
      this.Controls.SetChildIndex(this.enableDetails, 0);
      this.detailsPanel.ResumeLayout(false);
      this.detailsPanel.PerformLayout();
      this.borderPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
      
    }

    #endregion

    private System.Drawing.SolidBrush darkGrayBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkGray);
    private System.Drawing.Font titleFont = System.Drawing.SystemFonts.CaptionFont;

    private System.Windows.Forms.ListViewItem removingItem;
    private bool executed;

    private System.Windows.Forms.Button enableDetails;
    private System.Windows.Forms.TextBox detailedLog;
    private Core.ListViewWex productList;
    private System.Windows.Forms.ColumnHeader productHeader;
    private System.Windows.Forms.ColumnHeader progressHeader;
    private System.Windows.Forms.ColumnHeader blankHeader;
    private System.Windows.Forms.Panel detailsPanel;
    private System.Windows.Forms.Panel borderPanel;
    private System.Windows.Forms.Label spacer;
  }
}
