using System.Windows.Forms;
namespace WexInstaller
{
  partial class FeatureSelection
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureSelection));
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.catalogList = new System.Windows.Forms.ComboBox();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.label1 = new System.Windows.Forms.Label();
      this.catalogImageList = new System.Windows.Forms.ImageList(this.components);
      this.architectureCombobox = new System.Windows.Forms.ComboBox();
      this.featureToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.architectureLabel = new System.Windows.Forms.Label();
      this.featureTree = new WexInstaller.Controls.FeatureTreeView();
      this.featureBox = new WexInstaller.Controls.FeatureBox();
      this.driveSpace = new WexInstaller.Controls.DriveSpaceControl();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(506, 14);
      this.subCaptionLabel.Text = "Please select the products and features you would like to install on this machine" +
    ".";
      // 
      // captionLabel
      // 
      this.captionLabel.Size = new System.Drawing.Size(139, 21);
      this.captionLabel.Text = "Feature Selection";
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "ServerCategoryIcon.png");
      this.imageList1.Images.SetKeyName(1, "ConnectorCategoryIcon.png");
      this.imageList1.Images.SetKeyName(2, "AddOnsCategoryIcon.png");
      this.imageList1.Images.SetKeyName(3, "DocsCategoryIcon.png");
      // 
      // catalogList
      // 
      this.catalogList.AccessibleName = "Product catalog selection";
      this.catalogList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.catalogList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.catalogList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.catalogList.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.catalogList.FormattingEnabled = true;
      this.catalogList.ItemHeight = 18;
      this.catalogList.Location = new System.Drawing.Point(64, 125);
      this.catalogList.Name = "catalogList";
      this.catalogList.Size = new System.Drawing.Size(380, 24);
      this.catalogList.TabIndex = 0;
      this.catalogList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.catalogList_DrawItem);
      this.catalogList.SelectedIndexChanged += new System.EventHandler(this.catalogList_SelectedIndexChanged);
      // 
      // pictureBox2
      // 
      this.pictureBox2.Image = global::WexInstaller.Properties.Resources.wex_product_catalog;
      this.pictureBox2.Location = new System.Drawing.Point(26, 108);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new System.Drawing.Size(32, 45);
      this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBox2.TabIndex = 14;
      this.pictureBox2.TabStop = false;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(61, 108);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(98, 14);
      this.label1.TabIndex = 15;
      this.label1.Text = "Product Catalog:";
      // 
      // catalogImageList
      // 
      this.catalogImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("catalogImageList.ImageStream")));
      this.catalogImageList.TransparentColor = System.Drawing.Color.Transparent;
      this.catalogImageList.Images.SetKeyName(0, "MySQLInstallerProductCatalog_Download.png");
      this.catalogImageList.Images.SetKeyName(1, "MySQLInstallerProductCatalog_DownloadCom.png");
      this.catalogImageList.Images.SetKeyName(2, "MySQLInstallerProductCatalog_InPackage.png");
      this.catalogImageList.Images.SetKeyName(3, "MySQLInstallerProductCatalog_OnDisk.png");
      // 
      // architectureCombobox
      // 
      this.architectureCombobox.AccessibleName = "Architecture selection";
      this.architectureCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.architectureCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.architectureCombobox.Font = new System.Drawing.Font("Tahoma", 9.75F);
      this.architectureCombobox.FormattingEnabled = true;
      this.architectureCombobox.ItemHeight = 16;
      this.architectureCombobox.Items.AddRange(new object[] {
            "32-Bit",
            "64-Bit",
            "Any"});
      this.architectureCombobox.Location = new System.Drawing.Point(450, 125);
      this.architectureCombobox.Name = "architectureCombobox";
      this.architectureCombobox.Size = new System.Drawing.Size(96, 24);
      this.architectureCombobox.TabIndex = 1;
      this.featureToolTip.SetToolTip(this.architectureCombobox, "Only products of the selected architecture type will be shown in the list below.")
      ;
      this.architectureCombobox.SelectedIndexChanged += new System.EventHandler(this.architectureCombobox_SelectedIndexChanged);
      // 
      // architectureLabel
      // 
      this.architectureLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.architectureLabel.AutoSize = true;
      this.architectureLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.architectureLabel.Location = new System.Drawing.Point(451, 108);
      this.architectureLabel.Name = "architectureLabel";
      this.architectureLabel.Size = new System.Drawing.Size(79, 14);
      this.architectureLabel.TabIndex = 17;
      this.architectureLabel.Text = "Architecture:";
      // 
      // featureTree
      // 
      this.featureTree.AccessibleName = "Produc t selection";
      this.featureTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.featureTree.Architecture = WexInstaller.Core.CatalogArchitecture.Unknown;
      this.featureTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.featureTree.CheckBoxes = true;
      this.featureTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
      this.featureTree.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.featureTree.FullRowSelect = true;
      this.featureTree.HideSelection = false;
      this.featureTree.ImageIndex = 0;
      this.featureTree.ImageList = this.imageList1;
      this.featureTree.ItemHeight = 40;
      this.featureTree.Location = new System.Drawing.Point(26, 157);
      this.featureTree.Name = "featureTree";
      this.featureTree.SelectedImageIndex = 0;
      this.featureTree.ShowLines = false;
      this.featureTree.ShowPlusMinus = false;
      this.featureTree.ShowRootLines = false;
      this.featureTree.Size = new System.Drawing.Size(268, 256);
      this.featureTree.TabIndex = 2;
      this.featureTree.ProductInstallationProposalChanged += new System.EventHandler<WexInstaller.Controls.FeatureTreeView.ProductChangedEventArgs>(this.featureTree_ProductInstallationProposalChanged);
      this.featureTree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.featureTree_BeforeCheck);
      this.featureTree.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.featureTree_AfterCollapse);
      this.featureTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.featureTree_AfterSelect);
      // 
      // featureBox
      // 
      this.featureBox.AccessibleName = "Product t features selection";
      this.featureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.featureBox.BackColor = System.Drawing.SystemColors.Window;
      this.featureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.featureBox.Catalog = null;
      this.featureBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.featureBox.ListAllItems = false;
      this.featureBox.ListInstalledItems = false;
      this.featureBox.Location = new System.Drawing.Point(302, 157);
      this.featureBox.Name = "featureBox";
      this.featureBox.SelectedObject = null;
      this.featureBox.Size = new System.Drawing.Size(244, 256);
      this.featureBox.TabIndex = 3;
      // 
      // driveSpace
      // 
      this.driveSpace.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.driveSpace.BackColor = System.Drawing.Color.Transparent;
      this.driveSpace.Font = new System.Drawing.Font("Tahoma", 7F);
      this.driveSpace.Location = new System.Drawing.Point(173, 452);
      this.driveSpace.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
      this.driveSpace.Name = "driveSpace";
      this.driveSpace.Size = new System.Drawing.Size(373, 35);
      this.driveSpace.TabIndex = 9;
      this.driveSpace.TabStop = false;
      // 
      // FeatureSelection
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Caption = "Feature Selection";
      this.Controls.Add(this.architectureLabel);
      this.Controls.Add(this.architectureCombobox);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pictureBox2);
      this.Controls.Add(this.catalogList);
      this.Controls.Add(this.featureTree);
      this.Controls.Add(this.featureBox);
      this.Controls.Add(this.driveSpace);
      this.DoubleBuffered = true;
      this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.Name = "FeatureSelection";
      this.Size = new System.Drawing.Size(560, 499);
      this.SubCaption = "Please select the products and features you would like to install on this machine" +
    ".";
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.driveSpace, 0);
      this.Controls.SetChildIndex(this.featureBox, 0);
      this.Controls.SetChildIndex(this.featureTree, 0);
      this.Controls.SetChildIndex(this.catalogList, 0);
      this.Controls.SetChildIndex(this.pictureBox2, 0);
      this.Controls.SetChildIndex(this.label1, 0);
      this.Controls.SetChildIndex(this.architectureCombobox, 0);
      this.Controls.SetChildIndex(this.architectureLabel, 0);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Controls.DriveSpaceControl driveSpace;
    private ImageList imageList1;
    private Controls.FeatureBox featureBox;
    private WexInstaller.Controls.FeatureTreeView featureTree;
    private System.Windows.Forms.ComboBox catalogList;
    private System.Windows.Forms.PictureBox pictureBox2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ImageList catalogImageList;
    private ComboBox architectureCombobox;
    private ToolTip featureToolTip;
    private Label architectureLabel;
  }
}
