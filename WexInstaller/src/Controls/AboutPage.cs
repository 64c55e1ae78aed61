using System;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;
using WexInstaller.Properties;

namespace WexInstaller.Controls
{
    /// <summary>
    /// The About page: the application's name and versions, with a button back to the welcome
    /// page. It looks like the Resources page.
    /// </summary>
    public class AboutPage : UserControl
    {
        private PictureBox bannerBox;
        private Label nameLabel;
        private Label versionLabel;
        private Label descriptionLabel;
        private Button backBtn;

        public AboutPage()
        {
            InitializeComponent();
            nameLabel.Text = InstallerConfiguration.Commercial ? Resources.AppNameCommercial : Resources.AppName;
            // Shows both the application version and the version of the core library.
            versionLabel.Text = string.Format("Version {0} (core {1})", Application.ProductVersion, ProductManager.InstallerVersion);
        }

        /// <summary>
        /// This assumes the page is hosted on a MainForm. Any other parent makes the cast null.
        /// </summary>
        private void backBtn_Click(object sender, EventArgs e)
        {
            (this.ParentForm as MainForm).GoBack();
        }

        //if system dpi is not 96, scale fonts.
        private void AboutPage_Load(object sender, EventArgs e)
        {
            // 96 DPI is the size the layout was designed at. Fonts are made non-ambient first so
            // that each control's own font gets scaled.
            if (Utilities.CurrentDPI != 96)
            {
                Utilities.MakeFontsNonAmbient(this);
                Utilities.ScaleControlFont(this);
            }
        }

        private void InitializeComponent()
        {
            this.bannerBox = new PictureBox();
            this.nameLabel = new Label();
            this.versionLabel = new Label();
            this.descriptionLabel = new Label();
            this.backBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.bannerBox)).BeginInit();
            this.SuspendLayout();
            // 
            // bannerBox
            // 
            this.bannerBox.Dock = DockStyle.Top;
            this.bannerBox.Image = Resources.ResourcesBanner;
            this.bannerBox.Location = new Point(0, 0);
            this.bannerBox.Name = "bannerBox";
            this.bannerBox.Size = new Size(784, 76);
            this.bannerBox.TabIndex = 0;
            this.bannerBox.TabStop = false;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Font = new Font("Tahoma", 14F);
            this.nameLabel.Location = new Point(27, 89);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(88, 23);
            this.nameLabel.TabIndex = 1;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new Point(30, 125);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new Size(44, 14);
            this.versionLabel.TabIndex = 2;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new Point(30, 150);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(372, 14);
            this.descriptionLabel.TabIndex = 3;
            this.descriptionLabel.Text = "Installs, updates, configures and removes the products of the catalog.";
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
            // AboutPage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.Controls.Add(this.backBtn);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.bannerBox);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "AboutPage";
            this.Size = new Size(784, 562);
            this.Load += new EventHandler(this.AboutPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bannerBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
