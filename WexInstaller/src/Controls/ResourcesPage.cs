/*
 * Shows a white page of nine link tiles to MySQL web resources, with a banner, a divider and a
 * back button. The constructor builds the layout in InitializeComponent and only then fills in the
 * release notes tile's URL, which it derives from the version of the active catalog's server
 * product. On load, fonts are rescaled when the system DPI differs from 96. The back button hands
 * navigation to the hosting MainForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Properties;

namespace WexInstaller.Controls
{
    public class ResourcesPage : UserControl
    {
        private IContainer components;
        private PictureBox pictureBox1;
        private Label label1;
        private PictureBox pictureBox2;
        private ResourcesLink resourcesLink1;
        private ResourcesLink resourcesLink2;
        private ResourcesLink resourcesLink3;
        private ResourcesLink resourcesLink4;
        private ResourcesLink resourcesLink5;
        private ResourcesLink resourcesLink6;
        private ResourcesLink resourcesLink7;
        private Button backBtn;
        private ResourcesLink resourcesLink8;
        private ResourcesLink resourcesLink9;

        public ResourcesPage()
        {
            InitializeComponent();
            // This must run after InitializeComponent, which creates resourcesLink5 but leaves its
            // Url unset.
            resourcesLink5.Url = GetReleaseNotesLink();
        }

        /// <summary>
        /// returns a link to the release notes page based on the loaded server product version,
        /// otherwise the MySQL documentation page
        /// </summary>
        /// <returns></returns>
        private string GetReleaseNotesLink()
        {
            CatalogProduct serverProduct = ProductManager.ActiveCatalog.Products.Find(p => p.ReferencedProduct.IsServerProduct);
            string version = serverProduct != null ? serverProduct.ReferencedProduct.Version : string.Empty;

            // Only a three-part version builds a specific link: for example, "8.0.31" gives
            // "refman/8.0/en/news-8-0-31.html" after the documentation URL. A missing server
            // product, or a version with two or four parts, falls back to the documentation root.
            if (!string.IsNullOrEmpty(version) && version.Split('.').Length == 3)
            {
                string major = version.Split('.')[0];
                string minor = version.Split('.')[1];
                string rev = version.Split('.')[2];

                return Resources.MySQLDocumentationURL + "refman/" + major + "." + minor + "/en/news-" + major + "-" + minor + "-" + rev + ".html";
            }
            else
            {
                return Resources.MySQLDocumentationURL;
            }
        }

        /// <summary>
        /// Returns to the previous screen through the MainForm that hosts this page.
        /// </summary>
        private void backBtn_Click(object sender, EventArgs e)
        {
            (this.ParentForm as MainForm).GoBack();
        }

        //if system dpi is not 96, scale fonts.
        private void ResourcesPage_Load(object sender, EventArgs e)
        {
            if (Utilities.CurrentDPI != 96)
            {
                Utilities.MakeFontsNonAmbient(this);//for same font scaling for all controls.
                Utilities.ScaleControlFont(this);
            }
        }

        /// <summary>
        /// Releases the designer's component container only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            this.label1 = new Label();
            this.pictureBox2 = new PictureBox();
            this.backBtn = new Button();
            this.resourcesLink9 = new ResourcesLink();
            this.resourcesLink8 = new ResourcesLink();
            this.resourcesLink7 = new ResourcesLink();
            this.resourcesLink6 = new ResourcesLink();
            this.resourcesLink5 = new ResourcesLink();
            this.resourcesLink4 = new ResourcesLink();
            this.resourcesLink3 = new ResourcesLink();
            this.resourcesLink2 = new ResourcesLink();
            this.resourcesLink1 = new ResourcesLink();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Top;
            this.pictureBox1.Image = Resources.ResourcesBanner;
            this.pictureBox1.Location = new Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(784, 76);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 14F);
            this.label1.Location = new Point(27, 89);
            this.label1.Name = "label1";
            this.label1.Size = new Size(337, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Please select one of the following items.";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.Image = Resources.linkpanel_divider;
            this.pictureBox2.Location = new Point(31, 129);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(547, 7);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            // 
            // backBtn
            // 
            this.backBtn.AccessibleName = "Back to main screen";
            this.backBtn.BackColor = SystemColors.Control;
            this.backBtn.Location = new Point(672, 523);
            this.backBtn.Name = "backBtn";
            this.backBtn.Size = new Size(86, 26);
            this.backBtn.TabIndex = 0;
            this.backBtn.Text = Resources.BackButtonDefaultText;
            this.backBtn.UseVisualStyleBackColor = false;
            this.backBtn.Click += new EventHandler(this.backBtn_Click);
            // 
            // resourcesLink9
            // 
            this.resourcesLink9.BackColor = Color.White;
            this.resourcesLink9.Description = Resources.MySQLTutorialsDescription;
            this.resourcesLink9.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink9.Location = new Point(422, 423);
            this.resourcesLink9.Name = "resourcesLink9";
            this.resourcesLink9.Size = new Size(437, 66);
            this.resourcesLink9.TabIndex = 9;
            this.resourcesLink9.Title = "Tutorials";
            this.resourcesLink9.Url = Resources.MySQLTutorialsURL;
            // 
            // resourcesLink8
            // 
            this.resourcesLink8.BackColor = Color.White;
            this.resourcesLink8.Description = Resources.WorkBenchDescription;
            this.resourcesLink8.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink8.Location = new Point(422, 355);
            this.resourcesLink8.Name = "resourcesLink8";
            this.resourcesLink8.Size = new Size(437, 66);
            this.resourcesLink8.TabIndex = 8;
            this.resourcesLink8.Title = "MySQL Workbench Developer Central";
            this.resourcesLink8.Url = Resources.WorkBenchURL;
            // 
            // resourcesLink7
            // 
            this.resourcesLink7.BackColor = Color.White;
            this.resourcesLink7.Description = Resources.MySQLDevZoneDescription;
            this.resourcesLink7.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink7.Location = new Point(422, 288);
            this.resourcesLink7.Name = "resourcesLink7";
            this.resourcesLink7.Size = new Size(437, 66);
            this.resourcesLink7.TabIndex = 7;
            this.resourcesLink7.Title = "MySQL Dev Zone";
            this.resourcesLink7.Url = Resources.MySQLDevZoneURL;
            // 
            // resourcesLink6
            // 
            this.resourcesLink6.BackColor = Color.White;
            this.resourcesLink6.Description = Resources.MySQLDocumentationDescription;
            this.resourcesLink6.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink6.Location = new Point(422, 221);
            this.resourcesLink6.Name = "resourcesLink6";
            this.resourcesLink6.Size = new Size(437, 66);
            this.resourcesLink6.TabIndex = 6;
            this.resourcesLink6.Title = "MySQL Documentation";
            this.resourcesLink6.Url = Resources.MySQLDocumentationURL;
            // 
            // resourcesLink5
            // 
            this.resourcesLink5.BackColor = Color.White;
            this.resourcesLink5.Description = Resources.MySQLReleaseNotesDescription;
            this.resourcesLink5.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink5.Location = new Point(422, 153);
            this.resourcesLink5.Name = "resourcesLink5";
            this.resourcesLink5.Size = new Size(437, 66);
            this.resourcesLink5.TabIndex = 5;
            this.resourcesLink5.Title = "Release Notes";
            // 
            // resourcesLink4
            // 
            this.resourcesLink4.BackColor = Color.White;
            this.resourcesLink4.Description = Resources.MySQLWebinarsDescription;
            this.resourcesLink4.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink4.Location = new Point(57, 355);
            this.resourcesLink4.Name = "resourcesLink4";
            this.resourcesLink4.Size = new Size(358, 66);
            this.resourcesLink4.TabIndex = 4;
            this.resourcesLink4.Title = "Webinars";
            this.resourcesLink4.Url = Resources.MySQLWebinarsURL;
            // 
            // resourcesLink3
            // 
            this.resourcesLink3.BackColor = Color.White;
            this.resourcesLink3.Description = Resources.MySQLWhitePappersDescription;
            this.resourcesLink3.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink3.Location = new Point(57, 288);
            this.resourcesLink3.Name = "resourcesLink3";
            this.resourcesLink3.Size = new Size(358, 66);
            this.resourcesLink3.TabIndex = 3;
            this.resourcesLink3.Title = "White Papers";
            this.resourcesLink3.Url = Resources.MySQLWhitePappersURL;
            // 
            // resourcesLink2
            // 
            this.resourcesLink2.BackColor = Color.White;
            this.resourcesLink2.Description = Resources.MySQLProductsDescription;
            this.resourcesLink2.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink2.Location = new Point(57, 221);
            this.resourcesLink2.Name = "resourcesLink2";
            this.resourcesLink2.Size = new Size(358, 66);
            this.resourcesLink2.TabIndex = 2;
            this.resourcesLink2.Title = "Product Information";
            this.resourcesLink2.Url = Resources.MySQLProductsURL;
            // 
            // resourcesLink1
            // 
            this.resourcesLink1.BackColor = Color.White;
            this.resourcesLink1.Description = Resources.MySQLDescription;
            this.resourcesLink1.Font = new Font("Tahoma", 8.25F);
            this.resourcesLink1.Location = new Point(57, 153);
            this.resourcesLink1.Name = "resourcesLink1";
            this.resourcesLink1.Size = new Size(358, 66);
            this.resourcesLink1.TabIndex = 1;
            this.resourcesLink1.Title = "MySQL.com";
            this.resourcesLink1.Url = Resources.MySQLURL;
            // 
            // ResourcesPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.Controls.Add(this.resourcesLink9);
            this.Controls.Add(this.resourcesLink8);
            this.Controls.Add(this.backBtn);
            this.Controls.Add(this.resourcesLink7);
            this.Controls.Add(this.resourcesLink6);
            this.Controls.Add(this.resourcesLink5);
            this.Controls.Add(this.resourcesLink4);
            this.Controls.Add(this.resourcesLink3);
            this.Controls.Add(this.resourcesLink2);
            this.Controls.Add(this.resourcesLink1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "ResourcesPage";
            this.Size = new Size(784, 562);
            this.Load += new EventHandler(this.ResourcesPage_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
