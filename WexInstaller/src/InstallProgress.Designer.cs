namespace WexInstaller
{
	partial class InstallProgress
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallProgress));
			this.stateImages = new System.Windows.Forms.ImageList(this.components);
			this.actionLabel = new System.Windows.Forms.Label();
			this.enableDetails = new System.Windows.Forms.Button();
			this.detailsText = new System.Windows.Forms.TextBox();
			this.detailsPanel = new System.Windows.Forms.Panel();
			this.borderPanel = new System.Windows.Forms.Panel();
			this.productList = new WexInstaller.Core.ListViewWex();
			this.stateHeader = new System.Windows.Forms.ColumnHeader();
			this.productColumn = new System.Windows.Forms.ColumnHeader();
			this.statusColumn = new System.Windows.Forms.ColumnHeader();
			this.progressColumn = new System.Windows.Forms.ColumnHeader();
			this.notesColumn = new System.Windows.Forms.ColumnHeader();
			this.spacer = new System.Windows.Forms.Label();
			this.detailsPanel.SuspendLayout();
			this.borderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// subCaptionLabel
			// 
			this.subCaptionLabel.Size = new System.Drawing.Size(324, 14);
			this.subCaptionLabel.Text = "The following products will be installed or updated.";
			// 
			// stateImages
			// 
			this.stateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImages.ImageStream")));
			this.stateImages.TransparentColor = System.Drawing.Color.Transparent;
			this.stateImages.Images.SetKeyName(0, "check_mark.png");
			this.stateImages.Images.SetKeyName(1, "Download.png");
			this.stateImages.Images.SetKeyName(2, "Modify.png");
			this.stateImages.Images.SetKeyName(3, "Problem.png");
			this.stateImages.Images.SetKeyName(4, "warning_sign.png");
			// 
			// actionLabel
			// 
			this.actionLabel.Location = new System.Drawing.Point(23, 463);
			this.actionLabel.Name = "actionLabel";
			this.actionLabel.Size = new System.Drawing.Size(523, 26);
			this.actionLabel.TabIndex = 5;
			this.actionLabel.Text = "Click [Execute] to install or update the following packages";
			this.actionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// enableDetails
			// 
			this.enableDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.enableDetails.AutoSize = true;
			this.enableDetails.BackColor = System.Drawing.SystemColors.Control;
			this.enableDetails.Location = new System.Drawing.Point(26, 461);
			this.enableDetails.Name = "enableDetails";
			this.enableDetails.Size = new System.Drawing.Size(109, 27);
			this.enableDetails.TabIndex = 1;
			this.enableDetails.Text = "&Show Details >";
			this.enableDetails.UseVisualStyleBackColor = false;
			this.enableDetails.Visible = false;
			this.enableDetails.Click += new System.EventHandler(this.enableDetails_Click);
			// 
			// detailsText
			// 
			this.detailsText.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.detailsText.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.detailsText.Location = new System.Drawing.Point(0, 177);
			this.detailsText.Multiline = true;
			this.detailsText.Name = "detailsText";
			this.detailsText.ReadOnly = true;
			this.detailsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.detailsText.Size = new System.Drawing.Size(520, 174);
			this.detailsText.TabIndex = 9;
			this.detailsText.Visible = false;
			// 
			// detailsPanel
			// 
			this.detailsPanel.Controls.Add(this.borderPanel);
			this.detailsPanel.Controls.Add(this.spacer);
			this.detailsPanel.Controls.Add(this.detailsText);
			this.detailsPanel.Location = new System.Drawing.Point(26, 108);
			this.detailsPanel.Name = "detailsPanel";
			this.detailsPanel.Size = new System.Drawing.Size(520, 351);
			this.detailsPanel.TabIndex = 10;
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
			this.borderPanel.TabIndex = 12;
			// 
			// productList
			// 
			this.productList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.productList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.stateHeader,
			this.productColumn,
			this.statusColumn,
			this.progressColumn,
			this.notesColumn});
			this.productList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.productList.GhostProductImages = false;
			this.productList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.productList.Location = new System.Drawing.Point(1, 1);
			this.productList.MultiSelect = false;
			this.productList.Name = "productList";
			this.productList.OwnerDraw = true;
			this.productList.ProgressBar = null;
			this.productList.ProgressBarCol = 3;
			this.productList.ProgressBarRow = 0;
			this.productList.ShowGroups = false;
			this.productList.ShowItemToolTips = true;
			this.productList.Size = new System.Drawing.Size(518, 169);
			this.productList.StateImageList = this.stateImages;
			this.productList.TabIndex = 2;
			this.productList.UseCompatibleStateImageBehavior = false;
			this.productList.View = System.Windows.Forms.View.Details;
			this.productList.LinkActivate += new System.EventHandler<WexInstaller.Core.LinkActivationEventArgs>(this.productList_LinkActivate);
			// 
			// stateHeader
			// 
			this.stateHeader.Text = "";
			this.stateHeader.Width = 20;
			// 
			// productColumn
			// 
			this.productColumn.Text = "Product";
			this.productColumn.Width = 240;
			// 
			// statusColumn
			// 
			this.statusColumn.Text = "Status";
			this.statusColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusColumn.Width = 117;
			// 
			// progressColumn
			// 
			this.progressColumn.Text = "Progress";
			this.progressColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.progressColumn.Width = 72;
			// 
			// notesColumn
			// 
			this.notesColumn.Text = "Notes";
			this.notesColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.notesColumn.Width = 65;
			// 
			// spacer
			// 
			this.spacer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.spacer.Location = new System.Drawing.Point(0, 171);
			this.spacer.Name = "spacer";
			this.spacer.Size = new System.Drawing.Size(520, 6);
			this.spacer.TabIndex = 11;
			this.spacer.Visible = false;
			// 
			// InstallProgress
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.enableDetails);
			this.Controls.Add(this.actionLabel);
			this.Controls.Add(this.detailsPanel);
			this.DoubleBuffered = true;
			this.Name = "InstallProgress";
			this.SubCaption = "The following products will be installed or updated.";
			this.Controls.SetChildIndex(this.captionLabel, 0);
			this.Controls.SetChildIndex(this.subCaptionLabel, 0);
			this.Controls.SetChildIndex(this.detailsPanel, 0);
			this.Controls.SetChildIndex(this.actionLabel, 0);
			this.Controls.SetChildIndex(this.enableDetails, 0);
			this.detailsPanel.ResumeLayout(false);
			this.detailsPanel.PerformLayout();
			this.borderPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private WexInstaller.Core.ListViewWex productList;
		private System.Windows.Forms.ColumnHeader productColumn;
		private System.Windows.Forms.ColumnHeader statusColumn;
		private System.Windows.Forms.ColumnHeader progressColumn;
		private System.Windows.Forms.ImageList stateImages;
		private System.Windows.Forms.ColumnHeader notesColumn;
		private System.Windows.Forms.Label actionLabel;
		private System.Windows.Forms.Button enableDetails;
		private System.Windows.Forms.TextBox detailsText;
		private System.Windows.Forms.ColumnHeader stateHeader;
		private System.Windows.Forms.Panel detailsPanel;
		private System.Windows.Forms.Label spacer;
		private System.Windows.Forms.Panel borderPanel;
	}
}
