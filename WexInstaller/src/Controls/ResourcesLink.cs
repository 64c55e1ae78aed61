using System;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller.Controls
{
    /// <summary>
    /// One entry of the Resources page: the title as a link that opens Url in the browser, and the
    /// description below it.
    /// </summary>
    public class ResourcesLink : UserControl
    {
        private LinkLabel titleLink;
        private Label descriptionLabel;

        public ResourcesLink()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return titleLink.Text; }
            set { titleLink.Text = value; }
        }

        public string Description
        {
            get { return descriptionLabel.Text; }
            set { descriptionLabel.Text = value; }
        }

        public string Url { get; set; }

        private void titleLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // An empty Url leaves the click without effect, so an entry can show just a title and
            // a description.
            if (string.IsNullOrEmpty(Url))
                return;
            try
            {
                Utilities.OpenBrowser(Url);
            }
            catch (Exception ex)
            {
                // No browser to start the link with is not a reason to end the installer.
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// The description sits 20 px below the title and is anchored on all four sides, so it
        /// grows with the control while the title sizes itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleLink = new LinkLabel();
            this.descriptionLabel = new Label();
            this.SuspendLayout();
            // 
            // titleLink
            // 
            this.titleLink.AutoSize = true;
            this.titleLink.Font = new Font("Tahoma", 9.75F, FontStyle.Bold);
            this.titleLink.LinkBehavior = LinkBehavior.HoverUnderline;
            this.titleLink.Location = new Point(0, 0);
            this.titleLink.Name = "titleLink";
            this.titleLink.Size = new Size(0, 16);
            this.titleLink.TabIndex = 0;
            this.titleLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.titleLink_LinkClicked);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.descriptionLabel.ForeColor = Color.DimGray;
            this.descriptionLabel.Location = new Point(0, 20);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(358, 46);
            this.descriptionLabel.TabIndex = 1;
            // 
            // ResourcesLink
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.titleLink);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "ResourcesLink";
            this.Size = new Size(358, 66);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
