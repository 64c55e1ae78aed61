/*
 * Hosts the installer's main window, which shows one full-size page at a time through the Current
 * property. The install, modify, update and remove entry points first set per-product flags on
 * every product in ProductManager, then prepare the matching wizard, record the welcome page as
 * the single back target and switch to that wizard. Closing goes through CanClose, which may ask
 * the user to confirm and may let the install wizard refuse cancellation. When built with
 * skipWelcomeDialog, the form starts the update wizard as soon as it loads.
 */
using System;
using System.Windows.Forms;
using WexInstaller.Controls;
using WexInstaller.Core;
using WexInstaller.Properties;


namespace WexInstaller
{
	public class MainForm : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private WelcomeControl welcomeControl;
		private InstallWizardControl installWizardControl;
		/// <summary>
		/// One-level back target: GoBack returns to it and then clears it, so only one step back is
		/// possible.
		/// </summary>
		private UserControl last = null;
		private RemoveControl removeWizardControl;
		private ResourcesPage resourcesPage;
		private AboutPage aboutPage;
		private UserControl currentPage = null;
		private bool SkipWelcomeDialog = false;
		private UserControl Current
		{
			get
			{
				return currentPage;
			}
			set
			{
				// Reassigning the page already shown does nothing, so its layout and focus are
				// left alone.
				if ( currentPage != value )
				{
					// Clearing first leaves only the new page hosted; the first assignment in the
					// constructor also removes the five pages added by InitializeComponent.
					this.Controls.Clear();
					currentPage = value;
					this.Controls.Add( currentPage );
					currentPage.Dock = DockStyle.Fill;
					currentPage.Focus();
				}
			}
		}	

		public MainForm( bool skipWelcomeDialog )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if (InstallerConfiguration.Commercial)
			{
				Text = Resources.AppNameCommercial;
			}
			else
			{
				Text = Resources.AppName;
			}

			// Must follow InitializeComponent, since welcomeControl is only created there.
			Current = welcomeControl;

			if (InstallerConfiguration.IsDefault)
			{ //Center the form if it is the first time this install has been run on this machine
				Screen scr = Screen.PrimaryScreen;
				System.Drawing.Rectangle r = scr.WorkingArea;
				// Example: a 1920x1040 working area and an 800x600 form give (560, 220); only the
				// area's size is used, not its origin.
				Location = new System.Drawing.Point((r.Width - Width) / 2, (r.Height - Height) / 2);
			}
			else
			{ //Move the window to the last saved screen position
				SetDesktopLocation(InstallerConfiguration.Location.X, InstallerConfiguration.Location.Y);
			}

			// Read later by MainForm_Load, which runs after this constructor.
			this.SkipWelcomeDialog = skipWelcomeDialog;
		}

		/// <summary>
		/// Method for starting the full install wizard
		/// </summary>
		public void DoInstall()
		{
			Logger.LogTrace("MainForm.DoInstall() called.");
			installWizardControl.PrepareTabsForInstall();
			last = welcomeControl;
			Current = installWizardControl;
            installWizardControl.ShowWizard();
		}

		/// <summary>
		/// Method for starting the modify install wizard
		/// </summary>
		public void DoModify()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				Logger.LogTrace("MainForm.DoModify() called.");
				foreach (ProductCategory cat in ProductManager.ProductCategories)
				{
					foreach (Product product in cat.Products)
					{
						// Modify works from what is already installed, so every product is told to
						// use its installed package before the tabs are prepared.
						product.UseCurrentlyInstalledPackage = true;
					}
				}
				installWizardControl.PrepareTabsForModify();
				last = welcomeControl;
				Current = installWizardControl;
				installWizardControl.ShowWizard();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Method for starting the upgrade install wizard
		/// </summary>
		public void DoUpdate()
		{
			Logger.LogTrace("MainForm.DoUpdate() called.");
			foreach (ProductCategory cat in ProductManager.ProductCategories)
			{
				foreach (Product product in cat.Products)
				{
					// Upgrades are pre-selected for installation; other products keep their
					// current ProposedInstalled value.
					product.UseCurrentlyInstalledPackage = false;
					if (product.IsUpgrade)
					{
						product.ProposedInstalled = true;
					}
				}
			}
			installWizardControl.PrepareTabsForUpdate();
			last = welcomeControl;
			Current = installWizardControl;
			installWizardControl.ShowWizard();
		}

		/// <summary>
		/// Method for starting the remove install wizard
		/// </summary>
		public void RemoveAll()
		{
			Logger.LogTrace("MainForm.RemoveAll() called.");
			foreach (ProductCategory cat in ProductManager.ProductCategories)
			{
				foreach (Product product in cat.Products)
				{
					// Unlike the other entry points, no tab preparation step is called here before
					// the remove wizard is shown.
					product.UseCurrentlyInstalledPackage = true;
				}
			}
			last = welcomeControl;
			Current = removeWizardControl;
			removeWizardControl.ShowWizard();
		}

		/// <summary>
		/// Method for returning to the last panel
		/// </summary>
		public void GoBack()
		{
			if (last != null)
			{
				Current = last;
				last = null;
			}
		}

		public void ShowAbout()
		{
			last = welcomeControl;
			Current = aboutPage;
		}

		public void ShowResources()
		{
			last = welcomeControl;
			Current = resourcesPage;	
		}

		public bool CanClose()
		{
			// The welcome page, or any InstallerPanel whose work is done, closes without asking.
			bool close = (Current == welcomeControl) || ((Current is InstallerPanel) && ((Current as InstallerPanel).WorkDone));
			
			if (!close)
			{
				if (Current == installWizardControl)
				{
					// On the install wizard, finishing either the whole wizard or just its current
					// panel is enough.
					close = installWizardControl.WorkDone || installWizardControl.CurrentPanel.WorkDone;
				}
				else if (Current == removeWizardControl)
				{
					close = removeWizardControl.WorkDone;
				}
			}
			if (!close)
			{
				DialogResult dr = MessageBox.Show(Resources.ConfirmCancelAndQuit,
					Resources.ConfirmCancellationTitle,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				close = dr == DialogResult.Yes;

				if (close && Current == installWizardControl)
				{
					// Even after the user confirms, the install wizard can still keep the form
					// open if CancelActions returns false.
					close = installWizardControl.CancelActions();
				}
			}
			return close;
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Saved before the close check, so the position is stored even when closing is
			// cancelled.
			InstallerConfiguration.Location = Location;
			e.Cancel = !CanClose();
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			WaitForm.HideIt();
			if (SkipWelcomeDialog)
			{
				// Goes straight to the update wizard, skipping the welcome page.
				DoUpdate();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.welcomeControl = new WexInstaller.WelcomeControl();
            this.installWizardControl = new WexInstaller.InstallWizardControl();
            this.resourcesPage = new WexInstaller.Controls.ResourcesPage();
            this.aboutPage = new WexInstaller.Controls.AboutPage();
            this.removeWizardControl = new WexInstaller.RemoveControl();
            this.SuspendLayout();
            // 
            // welcomeControl
            // 
            this.welcomeControl.BackColor = System.Drawing.SystemColors.Control;
            this.welcomeControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("welcomeControl.BackgroundImage")));
            this.welcomeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.welcomeControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.welcomeControl.Location = new System.Drawing.Point(0, 0);
            this.welcomeControl.Margin = new System.Windows.Forms.Padding(0);
            this.welcomeControl.Name = "welcomeControl";
            this.welcomeControl.Size = new System.Drawing.Size(785, 561);
            this.welcomeControl.TabIndex = 0;
            // 
            // installWizardControl
            // 
            this.installWizardControl.BackColor = System.Drawing.Color.White;
            this.installWizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.installWizardControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.installWizardControl.Location = new System.Drawing.Point(0, 0);
            this.installWizardControl.Margin = new System.Windows.Forms.Padding(0);
            this.installWizardControl.Name = "installWizardControl";
            this.installWizardControl.Size = new System.Drawing.Size(785, 561);
            this.installWizardControl.TabIndex = 3;
            this.installWizardControl.WorkDone = false;
            // 
            // resourcesPage
            // 
            this.resourcesPage.BackColor = System.Drawing.Color.White;
            this.resourcesPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resourcesPage.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.resourcesPage.Location = new System.Drawing.Point(0, 0);
            this.resourcesPage.Name = "resourcesPage";
            this.resourcesPage.Size = new System.Drawing.Size(785, 561);
            this.resourcesPage.TabIndex = 5;
            // 
            // aboutPage
            // 
            this.aboutPage.BackColor = System.Drawing.Color.White;
            this.aboutPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aboutPage.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.aboutPage.Location = new System.Drawing.Point(0, 0);
            this.aboutPage.Margin = new System.Windows.Forms.Padding(0);
            this.aboutPage.Name = "aboutPage";
            this.aboutPage.Size = new System.Drawing.Size(785, 561);
            this.aboutPage.TabIndex = 6;
            // 
            // removeWizardControl
            // 
            this.removeWizardControl.BackColor = System.Drawing.Color.White;
            this.removeWizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.removeWizardControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.removeWizardControl.Location = new System.Drawing.Point(0, 0);
            this.removeWizardControl.Name = "removeWizardControl";
            this.removeWizardControl.Size = new System.Drawing.Size(785, 561);
            this.removeWizardControl.TabIndex = 8;
            this.removeWizardControl.WorkDone = false;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(785, 561);
            this.Controls.Add(this.welcomeControl);
            this.Controls.Add(this.installWizardControl);
            this.Controls.Add(this.resourcesPage);
            this.Controls.Add(this.aboutPage);
            this.Controls.Add(this.removeWizardControl);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = global::WexInstaller.Properties.Resources.mysql_installer;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MySQL Installer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
