using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller
{
  public class WelcomeControl : UserControl
  {
    /// <summary>
    /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Each row is laid out the same way: the icon sits at x 186 and the link at x 251, with the
    /// description just below the link. The top, middle and bottom rows start near y 232, 319 and
    /// 405.
    /// </summary>
    private PictureBox topActionIcon;
    private PictureBox middleActionIcon;
    private PictureBox bottomActionIcon;
    private LinkLabel topActionLink;
    private LinkLabel middleActionLink;
    private LinkLabel bottomActionLink;
    private Label topDescriptionLabel;
    private Label middleDescriptionLabel;
    private Label bottomDescriptionLabel;
    /// <summary>
    /// label4 and label5 carry the fixed intro text and the "select an action" prompt, and nothing
    /// changes them after InitializeComponent.
    /// </summary>
    private Label label4;
    private Label label5;
    private Label copyrightLabel1;
    private Label copyrightLabel2;
    /// <summary>
    /// The title image is Welcome by default, and the constructor replaces it with Maintenance or
    /// UpdateProducts when the setup is not new.
    /// </summary>
    private PictureBox titleImage;

    /// <summary>
    /// InitializeComponent must run first, because the branch below writes into the controls it
    /// creates.
    /// </summary>
    public WelcomeControl ()
    {
      InitializeComponent ();

      // For a new setup every designer default stays: install, about and resources.
      if (!ProductManager.IsNewSetup) {
        // Sets the shared setup type that other parts of the installer read through
        // ProductManager.
        ProductManager.CurrentSetupType = "Add/Modify";
        // MSILaunched is set by Program.Main when the first argument names a catalog, and cleared
        // again by ConvertProducts. Without it, the rows read modify on top and check for updates
        // in the middle.
        if (!InstallerConfiguration.MSILaunched) {
          titleImage.Image = Properties.Resources.Maintenance;  
          topActionIcon.Image = Properties.Resources.ActionItemAddModify;
          topActionLink.Text = Properties.Resources.WelcomePageModifyLinkText;
          topDescriptionLabel.Text = Properties.Resources.WelcomePageModifyDescriptionText;

          middleActionIcon.Image = Properties.Resources.ActionItemCheckForUpdates;
          middleActionLink.Text = Properties.Resources.WelcomePageUpdateCheckLinkText;
          middleDescriptionLabel.Text = Properties.Resources.WelcomePageUpdateCheckDescriptionText;
        }
        else {
          // When MSI-launched, updating products moves to the top row and modify moves down to the
          // middle row.
          titleImage.Image = Properties.Resources.UpdateProducts;  
          topActionIcon.Image = Properties.Resources.ActionItemInstall;
          topActionLink.Text = Properties.Resources.WelcomePageUpdateProductsLinkText;
          topDescriptionLabel.Text = Properties.Resources.WelcomePageUpdateProductsDescriptionText;
          
          middleActionIcon.Image = Properties.Resources.ActionItemAddModify;
          middleActionLink.Text = Properties.Resources.WelcomePageModifyLinkText;
          middleDescriptionLabel.Text = Properties.Resources.WelcomePageModifyDescriptionText;
        }

        // Remove is the bottom action in both maintenance cases.
        bottomActionIcon.Image = Properties.Resources.ActionItemRemove;
        bottomActionLink.Text = Properties.Resources.WelcomePageRemoveLinkText;
        bottomDescriptionLabel.Text = Properties.Resources.WelcomePageRemoveDescriptionText;
      }
    }

    /// <summary>
    /// Mirrors the constructor: a new setup calls DoInstall, an MSI-launched run calls DoUpdate,
    /// and any other case calls DoModify. A change to the row order there must be matched here.
    /// </summary>
    private void topActionLinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (ProductManager.IsNewSetup)
        (ParentForm as MainForm).DoInstall ();
      else {
        if (InstallerConfiguration.MSILaunched)
          (ParentForm as MainForm).DoUpdate ();
        else
          (Parent as MainForm).DoModify ();
      }
    }

    /// <summary>
    /// A new setup calls ShowAbout, an MSI-launched run calls DoModify, and any other case calls
    /// DoUpdate, matching the middle row's label.
    /// </summary>
    private void middleActionLinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (ProductManager.IsNewSetup)
        (ParentForm as MainForm).ShowAbout ();
      else {
        if (InstallerConfiguration.MSILaunched)
          (Parent as MainForm).DoModify ();
        else
          (ParentForm as MainForm).DoUpdate ();
      }
    }

    /// <summary>
    /// A new setup calls ShowResources, and any maintenance case calls RemoveAll, matching the
    /// bottom row set in both maintenance branches.
    /// </summary>
    private void bottomActionLinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (ProductManager.IsNewSetup)
        (ParentForm as MainForm).ShowResources ();
      else
        (ParentForm as MainForm).RemoveAll ();
    }

    private void WelcomeControl_Load (object sender, System.EventArgs e)
    {
      // 96 DPI is the Windows 100% scale, at which the designer sizes are used as they are. At any
      // other value the fonts are first made non-ambient and then scaled.
      if (Utilities.CurrentDPI != 96)
      {
        Utilities.MakeFontsNonAmbient(this);
        Utilities.ScaleControlFont(this);
      }      
    }

    /// <summary>
    /// Disposes the container only when called from Dispose() rather than a finalizer, then lets
    /// the base class release the child controls.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose ();

      base.Dispose (disposing);
    }

    /// <summary>
    /// Creates every child control and gives it a fixed position, size, text or image. It wires the
    /// LinkClicked and Load handlers, then adds the controls to the page. BeginInit/EndInit on the
    /// picture boxes and SuspendLayout/ResumeLayout wrap the setup, so layout runs once at the end.
    /// </summary>
    private void InitializeComponent ()
    {
      this.topActionIcon = new System.Windows.Forms.PictureBox();
      this.middleActionIcon = new System.Windows.Forms.PictureBox();
      this.bottomActionIcon = new System.Windows.Forms.PictureBox();
      this.topActionLink = new System.Windows.Forms.LinkLabel();
      this.middleActionLink = new System.Windows.Forms.LinkLabel();
      this.bottomActionLink = new System.Windows.Forms.LinkLabel();
      this.topDescriptionLabel = new System.Windows.Forms.Label();
      this.middleDescriptionLabel = new System.Windows.Forms.Label();
      this.bottomDescriptionLabel = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.copyrightLabel1 = new System.Windows.Forms.Label();
      this.copyrightLabel2 = new System.Windows.Forms.Label();
      this.titleImage = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.topActionIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.middleActionIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bottomActionIcon)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.titleImage)).BeginInit();
      this.SuspendLayout();
      // 
      // topActionIcon
      // 
      this.topActionIcon.BackColor = System.Drawing.Color.Transparent;
      // Install is the new-setup icon, and the constructor replaces it for maintenance.
      this.topActionIcon.Image = Properties.Resources.ActionItemInstall;
      this.topActionIcon.Location = new System.Drawing.Point(186, 232);
      this.topActionIcon.Name = "topActionIcon";
      this.topActionIcon.Size = new System.Drawing.Size(49, 51);
      // With AutoSize the box takes the size of its image, so the size given above is only a
      // starting value and a swapped image resizes the box.
      this.topActionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.topActionIcon.TabIndex = 1;
      // Icons are left out of tab order. The links take TabIndex 0, 1 and 2, so Tab moves top,
      // middle, bottom.
      this.topActionIcon.TabStop = false;
      // 
      // middleActionIcon
      // 
      this.middleActionIcon.BackColor = System.Drawing.Color.Transparent;
      // About is the new-setup middle icon; maintenance replaces it with the check-for-updates or
      // modify icon.
      this.middleActionIcon.Image = Properties.Resources.ActionItemAbout;
      this.middleActionIcon.Location = new System.Drawing.Point(186, 319);
      this.middleActionIcon.Name = "middleActionIcon";
      this.middleActionIcon.Size = new System.Drawing.Size(42, 59);
      this.middleActionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.middleActionIcon.TabIndex = 3;
      this.middleActionIcon.TabStop = false;
      // 
      // bottomActionIcon
      // 
      this.bottomActionIcon.BackColor = System.Drawing.Color.Transparent;
      // Resources is the new-setup bottom icon; maintenance always replaces it with the remove
      // icon.
      this.bottomActionIcon.Image = Properties.Resources.ActionItemResources;
      this.bottomActionIcon.Location = new System.Drawing.Point(186, 405);
      this.bottomActionIcon.Name = "bottomActionIcon";
      this.bottomActionIcon.Size = new System.Drawing.Size(48, 44);
      this.bottomActionIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.bottomActionIcon.TabIndex = 4;
      this.bottomActionIcon.TabStop = false;
      // 
      // topActionLink
      // 
      this.topActionLink.AccessibleName = "Action";
      // The active, normal and visited link colors are all black, so the link looks the same in
      // every state.
      this.topActionLink.ActiveLinkColor = System.Drawing.Color.Black;
      // AutoSize lets the link grow to fit the longer text the constructor may set, so the width
      // 131 is only an initial value.
      this.topActionLink.AutoSize = true;
      this.topActionLink.BackColor = System.Drawing.Color.Transparent;
      this.topActionLink.LinkColor = System.Drawing.Color.Black;
      this.topActionLink.Location = new System.Drawing.Point(251, 232);
      this.topActionLink.Name = "topActionLink";
      this.topActionLink.Size = new System.Drawing.Size(131, 14);
      this.topActionLink.TabIndex = 0;
      this.topActionLink.TabStop = true;
      this.topActionLink.Text = "Install MySQL Products";
      this.topActionLink.VisitedLinkColor = System.Drawing.Color.Black;
      // A click on this link goes to topActionLinkClicked, which picks the action by the same
      // tests the constructor used.
      this.topActionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.topActionLinkClicked);
      // 
      // middleActionLink
      // 
      this.middleActionLink.AccessibleName = "Action";
      this.middleActionLink.ActiveLinkColor = System.Drawing.Color.Black;
      this.middleActionLink.AutoSize = true;
      this.middleActionLink.BackColor = System.Drawing.Color.Transparent;
      this.middleActionLink.LinkColor = System.Drawing.Color.Black;
      this.middleActionLink.Location = new System.Drawing.Point(251, 318);
      this.middleActionLink.Name = "middleActionLink";
      this.middleActionLink.Size = new System.Drawing.Size(82, 14);
      this.middleActionLink.TabIndex = 1;
      this.middleActionLink.TabStop = true;
      this.middleActionLink.Text = "About MySQL";
      this.middleActionLink.VisitedLinkColor = System.Drawing.Color.Black;
      this.middleActionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.middleActionLinkClicked);
      // 
      // bottomActionLink
      // 
      this.bottomActionLink.AccessibleName = "Action";
      this.bottomActionLink.ActiveLinkColor = System.Drawing.Color.Black;
      this.bottomActionLink.AutoSize = true;
      this.bottomActionLink.BackColor = System.Drawing.Color.Transparent;
      this.bottomActionLink.LinkColor = System.Drawing.Color.Black;
      this.bottomActionLink.Location = new System.Drawing.Point(251, 404);
      this.bottomActionLink.Name = "bottomActionLink";
      this.bottomActionLink.Size = new System.Drawing.Size(62, 14);
      this.bottomActionLink.TabIndex = 2;
      this.bottomActionLink.TabStop = true;
      this.bottomActionLink.Text = "Resources";
      this.bottomActionLink.VisitedLinkColor = System.Drawing.Color.Black;
      this.bottomActionLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.bottomActionLinkClicked);
      // 
      // topDescriptionLabel
      // 
      this.topDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
      // Description labels are not AutoSize. Their fixed 310-pixel width makes long resource texts
      // wrap inside a box about 41 to 45 pixels tall.
      this.topDescriptionLabel.Location = new System.Drawing.Point(252, 249);
      this.topDescriptionLabel.Name = "topDescriptionLabel";
      this.topDescriptionLabel.Size = new System.Drawing.Size(310, 41);
      this.topDescriptionLabel.TabIndex = 8;
      // This default text is replaced from resources whenever the setup is not new.
      this.topDescriptionLabel.Text = "Guide you through the installation and configuration of your MySQL products.";
      // 
      // middleDescriptionLabel
      // 
      this.middleDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
      this.middleDescriptionLabel.Location = new System.Drawing.Point(251, 335);
      this.middleDescriptionLabel.Name = "middleDescriptionLabel";
      this.middleDescriptionLabel.Size = new System.Drawing.Size(310, 43);
      this.middleDescriptionLabel.TabIndex = 9;
      this.middleDescriptionLabel.Text = "Learn more about MySQL products and better understand how you can benefit the mos" +
          "t.";
      // 
      // bottomDescriptionLabel
      // 
      this.bottomDescriptionLabel.BackColor = System.Drawing.Color.Transparent;
      this.bottomDescriptionLabel.Location = new System.Drawing.Point(251, 421);
      this.bottomDescriptionLabel.Name = "bottomDescriptionLabel";
      this.bottomDescriptionLabel.Size = new System.Drawing.Size(310, 45);
      this.bottomDescriptionLabel.TabIndex = 10;
      this.bottomDescriptionLabel.Text = "Get more information on how to install MySQL and configure it to run efficiently " +
          "on your machine.";
      // 
      // label4
      // 
      this.label4.BackColor = System.Drawing.Color.Transparent;
      // The intro text uses a 10-point font, larger than the control's 8.75-point base font.
      this.label4.Font = new System.Drawing.Font("Tahoma", 10F);
      this.label4.Location = new System.Drawing.Point(46, 136);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(509, 57);
      this.label4.TabIndex = 11;
      this.label4.Text = "The MySQL Installer guides you through the installation and configuration of your" +
          " MySQL products. Run it from the Start Menu to perform maintenance tasks later.";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.BackColor = System.Drawing.Color.Transparent;
      // A bold 9-point font sets the prompt apart from the action rows below it.
      this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label5.Location = new System.Drawing.Point(46, 193);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(206, 14);
      this.label5.TabIndex = 12;
      this.label5.Text = "Select one of the actions below:";
      // 
      // copyrightLabel1
      // 
      this.copyrightLabel1.AutoSize = true;
      this.copyrightLabel1.BackColor = System.Drawing.Color.Transparent;
      this.copyrightLabel1.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.copyrightLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
      this.copyrightLabel1.Location = new System.Drawing.Point(46, 520);
      this.copyrightLabel1.Name = "copyrightLabel1";
      this.copyrightLabel1.Size = new System.Drawing.Size(421, 11);
      this.copyrightLabel1.TabIndex = 22;
      this.copyrightLabel1.Text = "Copyright © 2014, Contoso and/or its affiliates. All rights reserved. Contoso is a " +
          "registered trademark of";
      this.copyrightLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // copyrightLabel2
      // 
      this.copyrightLabel2.AutoSize = true;
      this.copyrightLabel2.BackColor = System.Drawing.Color.Transparent;
      this.copyrightLabel2.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.copyrightLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
      this.copyrightLabel2.Location = new System.Drawing.Point(46, 531);
      this.copyrightLabel2.Name = "copyrightLabel2";
      this.copyrightLabel2.Size = new System.Drawing.Size(418, 11);
      this.copyrightLabel2.TabIndex = 24;
      this.copyrightLabel2.Text = "Contoso Corporation and/or its affiliates. Other names may be trademarks of their " +
          "respective owners.";
      this.copyrightLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // titleImage
      // 
      this.titleImage.BackColor = System.Drawing.Color.Transparent;
      // This default is kept only for a new setup, as noted at titleImage.
      this.titleImage.Image = Properties.Resources.Welcome;
      this.titleImage.Location = new System.Drawing.Point(46, 90);
      this.titleImage.Name = "titleImage";
      this.titleImage.Size = new System.Drawing.Size(145, 32);
      this.titleImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.titleImage.TabIndex = 25;
      this.titleImage.TabStop = false;
      // 
      // WelcomeControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      // The background image fills the fixed 784 by 562 page. Children with transparent BackColor
      // show it through.
      this.BackgroundImage = Properties.Resources.MySQLInstallerWelcomeBG;
      // Controls added earlier sit higher in z-order, so the title image is in front of the
      // others.
      this.Controls.Add(this.titleImage);
      this.Controls.Add(this.copyrightLabel2);
      this.Controls.Add(this.copyrightLabel1);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.bottomDescriptionLabel);
      this.Controls.Add(this.bottomActionLink);
      this.Controls.Add(this.middleActionLink);
      this.Controls.Add(this.topActionLink);
      this.Controls.Add(this.middleDescriptionLabel);
      this.Controls.Add(this.topDescriptionLabel);
      this.Controls.Add(this.topActionIcon);
      this.Controls.Add(this.middleActionIcon);
      this.Controls.Add(this.bottomActionIcon);
      // Double buffering draws the background image and transparent children off-screen, which
      // avoids flicker on repaint.
      this.DoubleBuffered = true;
      // Children with no font of their own inherit this 8.75-point base font, and
      // WelcomeControl_Load scales it at non-96 DPI.
      this.Font = new System.Drawing.Font("Tahoma", 8.75F);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "WelcomeControl";
      this.Size = new System.Drawing.Size(784, 562);
      // Load is wired here, so the DPI check runs when the control is first shown, after the
      // constructor has set its texts.
      this.Load += new System.EventHandler(this.WelcomeControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.topActionIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.middleActionIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bottomActionIcon)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.titleImage)).EndInit();
      // Layout was held back by SuspendLayout. It is resumed without an immediate pass, then
      // PerformLayout lays everything out once.
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
