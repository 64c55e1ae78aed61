/*
 * A Windows Forms wizard that runs installer steps as pages of a tab control, with a sidebar
 * listing the same steps and Back, Next and Cancel buttons below. One of the Prepare methods
 * rebuilds the page list for install, modify or update, and ShowWizard then activates the first
 * page. Navigation goes through UpdateWizardPage, which moves the sidebar and the selection, or
 * closes or steps back on the parent MainForm at either end. Product configuration pages are
 * slotted in before the last page, with the shared StatusChanged handler detached while the pages
 * are reshuffled. Panels are activated and deactivated from the tab control's selection events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WexInstaller.Core;

namespace WexInstaller {
  public class InstallWizardControl : System.Windows.Forms.UserControl {

#region Class members and properties
    /// <summary>
    /// Holds the one delegate subscribed to the static InstallerPanel.StatusChanged, so
    /// RemoveFinalTabPage and Dispose detach exactly the instance the constructor attached.
    /// </summary>
    private EventHandler statusChanged;
    private System.ComponentModel.IContainer components;
    private InstallWizardSideBarControl installWizardSideBarControl1;
    private System.Windows.Forms.Button Back;
    private System.Windows.Forms.Button Cancel;
    private HiddenTabsControl wizardPages;
    private System.Windows.Forms.TabPage licenseTab;
    private LicenseAgreement licensePanel;
    private System.Windows.Forms.TabPage updateTab;
    private UpdateCheck updatePanel;
    private System.Windows.Forms.TabPage detailedUpdateTab;
    private UpgradeCheck detailedUpdatePanel;
    private System.Windows.Forms.TabPage typeTab;
    private InstallType typePanel;
    private System.Windows.Forms.TabPage featuresTab;
    private FeatureSelection featuresPanel;
    private System.Windows.Forms.TabPage requirementsTab;
    private CheckRequirements checkRequirementsPanel;
    private TabPage installProgressTab;
    private InstallProgress installProgressPanel;
    private TabPage completeTab;
    private InstallationComplete completePanel;
    private Button Next;
    private TabPage allConfigTab;
    private AllConfigOverview allConfigPanel;
    private FlowLayoutPanel buttonLayoutPanel;
    private Button Help;

    /// <summary>
    /// ShowWizard sets this to false; UpdateWizardPage sets it to true once Next moves past the
    /// last tab, just before the parent form closes.
    /// </summary>
    public bool WorkDone { get; set; }

    /// <summary>
    /// The panel is the first control on the selected tab; null when no tab is selected, or when
    /// that control is not an InstallerPanel.
    /// </summary>
    public InstallerPanel CurrentPanel {
      get {
        if (wizardPages.SelectedTab == null)
          return null;
        // Only the first child control is considered, so each tab is expected to hold at least one
        // control.
        return wizardPages.SelectedTab.Controls[0] as InstallerPanel;
      }
    }

#endregion
    public InstallWizardControl() {
      InitializeComponent();

      // StatusChanged is raised on the InstallerPanel type rather than an instance, so the handler
      // is kept in a field to be detached and reattached while pages are shuffled.
      statusChanged = new EventHandler(InstallerPanel_StatusChanged);
      InstallerPanel.StatusChanged += statusChanged;
    }

    /// <summary>
    /// Removal works with a new delegate because delegates for the same target and method compare
    /// equal.
    /// </summary>
    public void RemoveControllerUIChangeRequestHandler(Product p) {
      ProductConfigurationController controller = p.Controller;
      controller.ProductConfigurationUIChangeRequest -=
          new ProductConfigurationUIChangeHandler(ControllerUIChangeRequest);
    }

    /// <summary>
    /// Config pages must come before the final page, so that page is detached, the config pages are
    /// appended, and it is added back last.
    /// </summary>
    public void AddConfigPages(Product p) {
      // Detaching the last page also unsubscribes StatusChanged, so panel status changes do not
      // reach the buttons while pages are being added.
      System.Windows.Forms.TabPage tp = RemoveFinalTabPage();
      ProductConfigurationController controller = p.Controller;
      // The UI-change handler is attached only when the controller actually has pages.
      if (controller.NumPages > 0 && controller.Pages != null) {
        controller.ProductConfigurationUIChangeRequest +=
            new ProductConfigurationUIChangeHandler(ControllerUIChangeRequest);
        foreach (UserControl c in controller.Pages) {
          // Each page gets its own new tab titled Config; Next_Click and ShowConfigOverviewPage
          // find these tabs by that text.
          AddConfigPage(c, "Config");
        }
      }

      ReattachFinalTabPage(tp);
    }

    /// <summary>
    /// Removes every tab whose text matches, not just the first one.
    /// </summary>
    public void RemoveConfigPages(string tabText) {
      // Matching is on the tab's Text, exact and case-sensitive, as set by AddConfigPage.
      foreach (System.Windows.Forms.TabPage tp in wizardPages.TabPages) {
        if (tp.Text == tabText) {
          wizardPages.TabPages.Remove(tp);
        }
      }
      wizardPages.Refresh();
    }

    /// <summary>
    /// Install order is the optional license, then updates, setup type, features, requirements,
    /// progress, configuration overview and complete.
    /// </summary>
    public void PrepareTabsForInstall() {
      PrepareCommon();

      wizardPages.TabPages.Add(updateTab);
      wizardPages.TabPages.Add(typeTab);
      wizardPages.TabPages.Add(featuresTab);
      wizardPages.TabPages.Add(requirementsTab);
      wizardPages.TabPages.Add(installProgressTab);
      wizardPages.TabPages.Add(allConfigTab);
      wizardPages.TabPages.Add(completeTab);

      InitializeSidebarControl();
      // The sidebar gets an entry for the features tab before the tab is removed here, and ShowTab
      // then receives false for it; the tab returns only when ShowFeatureSelection(true) is
      // called.
      ShowFeatureSelection(false);
    }

    /// <summary>
    /// Modify skips the update check and setup type, so it starts at feature selection after the
    /// optional license.
    /// </summary>
    public void PrepareTabsForModify() {
      PrepareCommon();

      wizardPages.TabPages.Add(featuresTab);
      wizardPages.TabPages.Add(requirementsTab);
      wizardPages.TabPages.Add(installProgressTab);
      wizardPages.TabPages.Add(allConfigTab);
      wizardPages.TabPages.Add(completeTab);

      InitializeSidebarControl();
    }

    /// <summary>
    /// Update runs the optional license, apply updates, progress, configuration overview and
    /// complete.
    /// </summary>
    public void PrepareTabsForUpdate() {
      PrepareCommon();
      wizardPages.TabPages.Add(detailedUpdateTab);
      wizardPages.TabPages.Add(installProgressTab);
      wizardPages.TabPages.Add(allConfigTab);
      wizardPages.TabPages.Add(completeTab);

      InitializeSidebarControl();
    }

    public void ShowFeatureSelection(bool show) {
      if (show) {
        if (!wizardPages.TabPages.Contains(featuresTab)) {
          // Goes right after the current page, so it is the next page reached.
          wizardPages.TabPages.Insert(wizardPages.SelectedIndex + 1, featuresTab);
        }
      }
      else {
        // Remove has no effect when the tab is already absent, so hiding it twice does no harm.
        wizardPages.TabPages.Remove(featuresTab);
      }
      installWizardSideBarControl1.ShowTab(featuresTab.Text, show);
    }

    public void ShowWizard() {
      // Cleared so a wizard that is shown again does not report the previous run as done.
      WorkDone = false;

      // Setting SelectedIndex to its current value raises no event, so the handler is called
      // directly to activate the first panel.
      if (wizardPages.SelectedIndex == 0)
        WizardPages_SelectedIndexChanged(this, null);
      else
        wizardPages.SelectedIndex = 0;

      this.BringToFront();
      // An offset of 0 only syncs the sidebar with the current page.
      UpdateWizardPage(0);
    }

    /// <summary>
    /// Requires a selected tab, since CurrentPanel is null otherwise.
    /// </summary>
    public bool CancelActions() {
      return CurrentPanel.Cancel();
    }

    /// <summary>
    /// One handler serves every panel; the sender is cast to InstallerPanel and each button follows
    /// that panel's BackOk, NextOk and CancelOk answers.
    /// </summary>
    public void InstallerPanel_StatusChanged(object sender, System.EventArgs e) {
      InstallerPanel panel = sender as InstallerPanel;
      Back.Enabled = panel.BackOk();
      Next.Enabled = panel.NextOk();
      Cancel.Enabled = panel.CancelOk();
    }

    /// <summary>
    /// Rebuilds the sidebar from the current tab list, one entry per tab keyed by its text, so it
    /// must run after the Prepare methods have added their tabs.
    /// </summary>
    private void InitializeSidebarControl() {
      installWizardSideBarControl1.Tabs.Clear();
      foreach (System.Windows.Forms.TabPage tp in wizardPages.TabPages) {
        installWizardSideBarControl1.Tabs.Add(new SideBarTab(tp.Text, false, true, true));
      }
      // Assumes at least one tab has been added.
      installWizardSideBarControl1.Tabs[0].Selected = true;
    }

    /// <summary>
    /// Throws if there are no tabs, since the index would be -1. Button updates stay off until
    /// ReattachFinalTabPage runs.
    /// </summary>
    private TabPage RemoveFinalTabPage() {
      int lastIndex = wizardPages.TabPages.Count - 1;
      TabPage finalPage = wizardPages.TabPages[lastIndex];
      InstallerPanel.StatusChanged -= statusChanged;
      wizardPages.TabPages.Remove(finalPage);
      return finalPage;
    }

    /// <summary>
    /// The new tab takes tabName as its text and is added at the end, which is why callers detach
    /// the final page first.
    /// </summary>
    private void AddConfigPage(UserControl page, string tabName) {
      System.Windows.Forms.TabPage p = new TabPage(tabName);
      p.Controls.Add(page);
      page.Dock = System.Windows.Forms.DockStyle.Fill;
      p.Hide();
      wizardPages.TabPages.Add(p);
    }

    /// <summary>
    /// Matches on the Name of a child control rather than on the tab text; only the first matching
    /// tab is removed, and the method then returns.
    /// </summary>
    private void RemoveConfigPage(UserControl uc, string tabName) {
      foreach (System.Windows.Forms.TabPage tp in wizardPages.TabPages) {
        foreach (System.Windows.Forms.Control c in tp.Controls) {
          if (c.Name == uc.Name) {
            wizardPages.TabPages.Remove(tp);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Undoes RemoveFinalTabPage by adding the saved page back as the last tab and restoring
    /// StatusChanged; both callers use the two as a pair.
    /// </summary>
    private void ReattachFinalTabPage(TabPage finalPage) {
      wizardPages.TabPages.Add(finalPage);
      InstallerPanel.StatusChanged += statusChanged;
    }

    /// <summary>
    /// The optional page is added or removed just before the final page, just as AddConfigPages
    /// places pages.
    /// </summary>
    private void ControllerUIChangeRequest(object sender, ProductConfigurationUIChangeArgs pa, bool show) {
      System.Windows.Forms.TabPage tp = RemoveFinalTabPage();
      if (show) {
        AddConfigPage(pa.OptionalPage, "Config_Opt");
      }
      else {
        RemoveConfigPage(pa.OptionalPage, "Config_Opt");
      }

      ReattachFinalTabPage(tp);
    }

    /// <summary>
    /// offset is -1, 0 or 1. With 7 tabs, Next on index 6 gives 7, which is &gt;= 7,
    /// so the form closes. Going below 0 hands control back to the main form.
    /// </summary>
    private void UpdateWizardPage(int offset) {
      int pageNo = wizardPages.SelectedIndex;

      pageNo += offset;
      WorkDone = (pageNo >= wizardPages.TabCount);
      if (WorkDone) {
        (this.ParentForm as MainForm).Close();
      }
      else if (pageNo < 0) {
        (this.ParentForm as MainForm).GoBack();
      }
      else {
        // The sidebar is moved before the selection changes, so it already shows the new step when
        // the panel activates.
        string newTab = wizardPages.TabPages[pageNo].Text;
        installWizardSideBarControl1.SelectTab(newTab);
        // Repaints now, so the sidebar change is drawn before the panel switch.
        this.Update();
        wizardPages.SelectedIndex = Math.Max(pageNo, 0);
      }
    }

    private void ShowConfigOverviewPage() {
      // The overview is selected before the config tabs are removed, so the tab being removed is
      // no longer the selected one.
      wizardPages.SelectTab(allConfigTab);
      RemoveConfigPages("Config");
      RemoveConfigPages("Config_Opt");
    }

    private void PrepareCommon() {

      // Access the Handle property in order to create the control.
      // This is non-null, but we don't use the value.
      IntPtr h = wizardPages.Handle;

      // Clearing the selection first keeps Deselected and SelectedIndexChanged from running
      // against a page that is about to be removed.
      wizardPages.SelectedIndex = -1;
      wizardPages.TabPages.Clear();

      // Only show the first page if we need a license.
      if (InstallerConfiguration.DisplayLicenseAgreement) {
        wizardPages.TabPages.Add(licenseTab);
      }
    }

    private void Next_Click(object sender, EventArgs e) {
      // The panel's Next decides whether to advance; when it returns false, the wizard stays on
      // the current page.
      if (CurrentPanel.Next()) {
        // The second-to-last index with a Config tab means the last config page before Complete.
        // Next returns to the overview and drops the config pages instead of moving on.
        if (wizardPages.SelectedIndex == wizardPages.TabCount - 2) {
          // Example: an install list of seven tabs with two Config tabs added before Complete has
          // TabCount 9, and the last Config tab at index 7 equals 9 - 2.
          if (wizardPages.SelectedTab.Text == "Config" || wizardPages.SelectedTab.Text == "Config_Opt") {
            ShowConfigOverviewPage();
            return;
          }
        }
        UpdateWizardPage(1);
      }
    }

    private void Back_Click(object sender, EventArgs e) {
      // The panel's Back must return true before the wizard moves back a page; from index 0,
      // UpdateWizardPage hands control to MainForm.GoBack.
      if (CurrentPanel.Back())
        UpdateWizardPage(-1);
    }

    private void Cancel_Click(object sender, System.EventArgs e) {
      (this.ParentForm as MainForm).Close();
    }

    private void Help_Click(object sender, EventArgs e) {
      
    }

    private void WizardPages_Deselected(object sender, TabControlEventArgs e) {
      if (e.TabPage != null) {
        InstallerPanel panel = e.TabPage.Controls[0] as InstallerPanel;
        // Deactivates the panel of the tab being left, which is taken to be the tab's first
        // control.
        panel.Deactivate();
      }
    }

    private void WizardPages_SelectedIndexChanged(object sender, System.EventArgs e) {
      // Normally this isn't necessary but some paths don't show the control before disposing
      if (IsDisposed || wizardPages.SelectedTab == null || wizardPages.SelectedTab.Controls.Count == 0)
        return;

      InstallerPanel panel = wizardPages.SelectedTab.Controls[0] as InstallerPanel;
      // Activates the newly selected page's panel; ShowWizard calls this directly when index 0 is
      // already selected.
      panel.Activate();
    }

    private void InstallWizardControl_Load(object sender, EventArgs e) {
      // 96 DPI is the unscaled baseline, so fonts are only rescaled at other settings.
      if (Utilities.CurrentDPI != 96) {
        Utilities.MakeFontsNonAmbient(this);
        Utilities.ScaleControlFont(this);
      }
    }

    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        // A static event keeps a reference to this control, so without this the control would stay
        // reachable and keep receiving status changes after disposal.
        InstallerPanel.StatusChanged -= statusChanged;
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Every possible step tab is created and added here, but the Prepare methods clear the list
    /// and re-add only the tabs a mode needs. Back and Next start disabled until a panel's status
    /// enables them.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallWizardControl));
      this.Back = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      this.Next = new System.Windows.Forms.Button();
      this.buttonLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.Help = new System.Windows.Forms.Button();
      this.wizardPages = new WexInstaller.HiddenTabsControl();
      this.licenseTab = new System.Windows.Forms.TabPage();
      this.licensePanel = new WexInstaller.LicenseAgreement();
      this.updateTab = new System.Windows.Forms.TabPage();
      this.updatePanel = new WexInstaller.UpdateCheck();
      this.detailedUpdateTab = new System.Windows.Forms.TabPage();
      this.detailedUpdatePanel = new WexInstaller.UpgradeCheck();
      this.typeTab = new System.Windows.Forms.TabPage();
      this.typePanel = new WexInstaller.InstallType();
      this.featuresTab = new System.Windows.Forms.TabPage();
      this.featuresPanel = new WexInstaller.FeatureSelection();
      this.requirementsTab = new System.Windows.Forms.TabPage();
      this.checkRequirementsPanel = new WexInstaller.CheckRequirements();
      this.installProgressTab = new System.Windows.Forms.TabPage();
      this.installProgressPanel = new WexInstaller.InstallProgress();
      this.allConfigTab = new System.Windows.Forms.TabPage();
      this.allConfigPanel = new WexInstaller.AllConfigOverview();
      this.completeTab = new System.Windows.Forms.TabPage();
      this.completePanel = new WexInstaller.InstallationComplete();
      this.installWizardSideBarControl1 = new WexInstaller.InstallWizardSideBarControl();
      this.buttonLayoutPanel.SuspendLayout();
      this.wizardPages.SuspendLayout();
      this.licenseTab.SuspendLayout();
      this.updateTab.SuspendLayout();
      this.detailedUpdateTab.SuspendLayout();
      this.typeTab.SuspendLayout();
      this.featuresTab.SuspendLayout();
      this.requirementsTab.SuspendLayout();
      this.installProgressTab.SuspendLayout();
      this.allConfigTab.SuspendLayout();
      this.completeTab.SuspendLayout();
      this.SuspendLayout();
      // 
      // Back
      // 
      this.Back.AccessibleDescription = "Return to previous page";
      this.Back.AccessibleName = "Back";
      this.Back.BackColor = System.Drawing.SystemColors.Control;
      this.Back.Enabled = false;
      this.Back.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Back.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.Back.Location = new System.Drawing.Point(187, 3);
      this.Back.Name = "Back";
      this.Back.Size = new System.Drawing.Size(86, 26);
      this.Back.TabIndex = 3;
      this.Back.Text = global::WexInstaller.Properties.Resources.BackButtonDefaultText;
      this.Back.UseVisualStyleBackColor = false;
      this.Back.Click += new System.EventHandler(this.Back_Click);
      // 
      // Cancel
      // 
      this.Cancel.AccessibleDescription = "Cancel the installer";
      this.Cancel.AccessibleName = "Cancel";
      this.Cancel.BackColor = System.Drawing.SystemColors.Control;
      this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Cancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.Cancel.Location = new System.Drawing.Point(371, 3);
      this.Cancel.Name = "Cancel";
      this.Cancel.Size = new System.Drawing.Size(86, 26);
      this.Cancel.TabIndex = 1;
      this.Cancel.Text = global::WexInstaller.Properties.Resources.CancelButtonDefaultText;
      this.Cancel.UseVisualStyleBackColor = false;
      this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // Next
      // 
      this.Next.AccessibleDescription = "Advance to next page";
      this.Next.AccessibleName = "Next";
      this.Next.BackColor = System.Drawing.SystemColors.Control;
      this.Next.Enabled = false;
      this.Next.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.Next.Location = new System.Drawing.Point(279, 3);
      this.Next.Name = "Next";
      this.Next.Size = new System.Drawing.Size(86, 26);
      this.Next.TabIndex = 0;
      this.Next.Text = global::WexInstaller.Properties.Resources.NextButtonDefaultText;
      this.Next.UseVisualStyleBackColor = false;
      this.Next.Click += new System.EventHandler(this.Next_Click);
      // 
      // buttonLayoutPanel
      // 
      this.buttonLayoutPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
      this.buttonLayoutPanel.Controls.Add(this.Help);
      this.buttonLayoutPanel.Controls.Add(this.Cancel);
      this.buttonLayoutPanel.Controls.Add(this.Next);
      this.buttonLayoutPanel.Controls.Add(this.Back);
      this.buttonLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this.buttonLayoutPanel.Location = new System.Drawing.Point(220, 515);
      this.buttonLayoutPanel.Name = "buttonLayoutPanel";
      this.buttonLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
      this.buttonLayoutPanel.Size = new System.Drawing.Size(557, 37);
      this.buttonLayoutPanel.TabIndex = 101;
      this.buttonLayoutPanel.WrapContents = false;
      // 
      // Help
      // 
      this.Help.AccessibleDescription = "Show help";
      this.Help.AccessibleName = "Help";
      this.Help.BackColor = System.Drawing.SystemColors.Control;
      this.Help.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.Help.Location = new System.Drawing.Point(463, 3);
      this.Help.Name = "Help";
      this.Help.Size = new System.Drawing.Size(86, 26);
      this.Help.TabIndex = 2;
      this.Help.Text = "&Help";
      this.Help.UseVisualStyleBackColor = false;
      this.Help.Visible = false;
      this.Help.Click += new System.EventHandler(this.Help_Click);
      // 
      // wizardPages
      // 
      this.wizardPages.AccessibleName = "Installation Assistant";
      this.wizardPages.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      this.wizardPages.Controls.Add(this.licenseTab);
      this.wizardPages.Controls.Add(this.updateTab);
      this.wizardPages.Controls.Add(this.detailedUpdateTab);
      this.wizardPages.Controls.Add(this.typeTab);
      this.wizardPages.Controls.Add(this.featuresTab);
      this.wizardPages.Controls.Add(this.requirementsTab);
      this.wizardPages.Controls.Add(this.installProgressTab);
      this.wizardPages.Controls.Add(this.allConfigTab);
      this.wizardPages.Controls.Add(this.completeTab);
      this.wizardPages.Dock = System.Windows.Forms.DockStyle.Top;
      this.wizardPages.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.wizardPages.Location = new System.Drawing.Point(220, 0);
      this.wizardPages.Multiline = true;
      this.wizardPages.Name = "wizardPages";
      this.wizardPages.SelectedIndex = 0;
      this.wizardPages.Size = new System.Drawing.Size(564, 505);
      this.wizardPages.TabIndex = 4;
      this.wizardPages.TabStop = false;
      this.wizardPages.SelectedIndexChanged += new System.EventHandler(this.WizardPages_SelectedIndexChanged);
      this.wizardPages.Deselected += new TabControlEventHandler(this.WizardPages_Deselected);
      // 
      // licenseTab
      // 
      this.licenseTab.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      this.licenseTab.BackColor = System.Drawing.Color.White;
      this.licenseTab.Controls.Add(this.licensePanel);
      this.licenseTab.Location = new System.Drawing.Point(4, 40);
      this.licenseTab.Name = "licenseTab";
      this.licenseTab.Padding = new System.Windows.Forms.Padding(3);
      this.licenseTab.Size = new System.Drawing.Size(556, 461);
      this.licenseTab.TabIndex = 0;
      this.licenseTab.Text = "License Information";
      // 
      // licensePanel
      // 
      this.licensePanel.AccessibleName = "License";
      this.licensePanel.BackColor = System.Drawing.SystemColors.Window;
      this.licensePanel.Caption = "License Agreement";
      this.licensePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.licensePanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.licensePanel.Location = new System.Drawing.Point(3, 3);
      this.licensePanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.licensePanel.Name = "licensePanel";
      this.licensePanel.Size = new System.Drawing.Size(550, 455);
      this.licensePanel.SubCaption = "To install MySQL, you must accept the Oracle Software License Terms.";
      this.licensePanel.TabIndex = 0;
      // 
      // updateTab
      // 
      this.updateTab.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      this.updateTab.BackColor = System.Drawing.Color.White;
      this.updateTab.Controls.Add(this.updatePanel);
      this.updateTab.Location = new System.Drawing.Point(4, 40);
      this.updateTab.Name = "updateTab";
      this.updateTab.Size = new System.Drawing.Size(556, 461);
      this.updateTab.TabIndex = 1;
      this.updateTab.Text = "Find latest products";
      // 
      // updatePanel
      // 
      this.updatePanel.BackColor = System.Drawing.SystemColors.Window;
      this.updatePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.updatePanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.updatePanel.Location = new System.Drawing.Point(0, 0);
      this.updatePanel.Margin = new System.Windows.Forms.Padding(0);
      this.updatePanel.Name = "updatePanel";
      this.updatePanel.Size = new System.Drawing.Size(556, 461);
      this.updatePanel.TabIndex = 10;
      // 
      // detailedUpdateTab
      // 
      this.detailedUpdateTab.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      this.detailedUpdateTab.BackColor = System.Drawing.Color.White;
      this.detailedUpdateTab.Controls.Add(this.detailedUpdatePanel);
      this.detailedUpdateTab.Location = new System.Drawing.Point(4, 40);
      this.detailedUpdateTab.Name = "detailedUpdateTab";
      this.detailedUpdateTab.Size = new System.Drawing.Size(556, 461);
      this.detailedUpdateTab.TabIndex = 2;
      this.detailedUpdateTab.Text = "Apply updates";
      // 
      // detailedUpdatePanel
      // 
      this.detailedUpdatePanel.BackColor = System.Drawing.SystemColors.Window;
      this.detailedUpdatePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.detailedUpdatePanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.detailedUpdatePanel.Location = new System.Drawing.Point(0, 0);
      this.detailedUpdatePanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.detailedUpdatePanel.Name = "detailedUpdatePanel";
      this.detailedUpdatePanel.Size = new System.Drawing.Size(556, 461);
      this.detailedUpdatePanel.TabIndex = 0;
      // 
      // typeTab
      // 
      this.typeTab.AccessibleName = "Type tab";
      this.typeTab.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      this.typeTab.BackColor = System.Drawing.Color.White;
      this.typeTab.Controls.Add(this.typePanel);
      this.typeTab.Location = new System.Drawing.Point(4, 40);
      this.typeTab.Name = "typeTab";
      this.typeTab.Size = new System.Drawing.Size(556, 461);
      this.typeTab.TabIndex = 3;
      this.typeTab.Text = "Setup Type";
      // 
      // typePanel
      // 
      this.typePanel.AccessibleName = "Setup type page";
      this.typePanel.BackColor = System.Drawing.SystemColors.Window;
      this.typePanel.Caption = "Choosing a Setup Type";
      this.typePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.typePanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.typePanel.Location = new System.Drawing.Point(0, 0);
      this.typePanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.typePanel.Name = "typePanel";
      this.typePanel.Size = new System.Drawing.Size(556, 461);
      this.typePanel.SubCaption = "Please select the Setup Type that suits your use case.";
      this.typePanel.TabIndex = 3;
      // 
      // featuresTab
      // 
      this.featuresTab.BackColor = System.Drawing.Color.White;
      this.featuresTab.Controls.Add(this.featuresPanel);
      this.featuresTab.Location = new System.Drawing.Point(4, 40);
      this.featuresTab.Name = "featuresTab";
      this.featuresTab.Size = new System.Drawing.Size(556, 461);
      this.featuresTab.TabIndex = 4;
      this.featuresTab.Text = "Feature Selection";
      // 
      // featuresPanel
      // 
      this.featuresPanel.BackColor = System.Drawing.SystemColors.Window;
      this.featuresPanel.Caption = "Feature Selection";
      this.featuresPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.featuresPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.featuresPanel.Location = new System.Drawing.Point(0, 0);
      this.featuresPanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.featuresPanel.Name = "featuresPanel";
      this.featuresPanel.Size = new System.Drawing.Size(556, 461);
      this.featuresPanel.SubCaption = "Please select the products and features you would like to install on this machine" +
    ".";
      this.featuresPanel.TabIndex = 4;
      // 
      // requirementsTab
      // 
      this.requirementsTab.BackColor = System.Drawing.Color.White;
      this.requirementsTab.Controls.Add(this.checkRequirementsPanel);
      this.requirementsTab.Location = new System.Drawing.Point(4, 40);
      this.requirementsTab.Name = "requirementsTab";
      this.requirementsTab.Size = new System.Drawing.Size(556, 461);
      this.requirementsTab.TabIndex = 5;
      this.requirementsTab.Text = "Check Requirements";
      // 
      // checkRequirementsPanel
      // 
      this.checkRequirementsPanel.BackColor = System.Drawing.SystemColors.Window;
      this.checkRequirementsPanel.Caption = "Check Requirements";
      this.checkRequirementsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.checkRequirementsPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.checkRequirementsPanel.Location = new System.Drawing.Point(0, 0);
      this.checkRequirementsPanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.checkRequirementsPanel.Name = "checkRequirementsPanel";
      this.checkRequirementsPanel.Size = new System.Drawing.Size(556, 461);
      this.checkRequirementsPanel.SubCaption = "Please set the type of action text we need for  this page.";
      this.checkRequirementsPanel.TabIndex = 5;
      // 
      // installProgressTab
      // 
      this.installProgressTab.BackColor = System.Drawing.Color.White;
      this.installProgressTab.Controls.Add(this.installProgressPanel);
      this.installProgressTab.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.installProgressTab.Location = new System.Drawing.Point(4, 40);
      this.installProgressTab.Name = "installProgressTab";
      this.installProgressTab.Size = new System.Drawing.Size(556, 461);
      this.installProgressTab.TabIndex = 6;
      this.installProgressTab.Text = "Installation";
      // 
      // installProgressPanel
      // 
      this.installProgressPanel.BackColor = System.Drawing.SystemColors.Window;
      this.installProgressPanel.Caption = "Installation Progress";
      this.installProgressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.installProgressPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.installProgressPanel.Location = new System.Drawing.Point(0, 0);
      this.installProgressPanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.installProgressPanel.Name = "installProgressPanel";
      this.installProgressPanel.Size = new System.Drawing.Size(556, 461);
      this.installProgressPanel.SubCaption = "The following products will be installed or updated.";
      this.installProgressPanel.TabIndex = 6;
      // 
      // allConfigTab
      // 
      this.allConfigTab.BackColor = System.Drawing.Color.White;
      this.allConfigTab.Controls.Add(this.allConfigPanel);
      this.allConfigTab.Location = new System.Drawing.Point(4, 40);
      this.allConfigTab.Name = "allConfigTab";
      this.allConfigTab.Size = new System.Drawing.Size(556, 461);
      this.allConfigTab.TabIndex = 7;
      this.allConfigTab.Text = "Configuration";
      this.allConfigTab.UseVisualStyleBackColor = true;
      // 
      // allConfigPanel
      // 
      this.allConfigPanel.BackColor = System.Drawing.SystemColors.Window;
      this.allConfigPanel.Caption = "Configuration Overview";
      this.allConfigPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.allConfigPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.allConfigPanel.Location = new System.Drawing.Point(0, 0);
      this.allConfigPanel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
      this.allConfigPanel.Name = "allConfigPanel";
      this.allConfigPanel.Size = new System.Drawing.Size(556, 461);
      this.allConfigPanel.SubCaption = "The following products will now be configured.";
      this.allConfigPanel.TabIndex = 4;
      // 
      // completeTab
      // 
      this.completeTab.BackColor = System.Drawing.Color.White;
      this.completeTab.Controls.Add(this.completePanel);
      this.completeTab.Location = new System.Drawing.Point(4, 40);
      this.completeTab.Name = "completeTab";
      this.completeTab.Size = new System.Drawing.Size(556, 461);
      this.completeTab.TabIndex = 8;
      this.completeTab.Text = "Complete";
      // 
      // completePanel
      // 
      this.completePanel.BackColor = System.Drawing.SystemColors.Window;
      this.completePanel.Caption = "Installation Complete";
      this.completePanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.completePanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.completePanel.Location = new System.Drawing.Point(0, 0);
      this.completePanel.Name = "completePanel";
      this.completePanel.Size = new System.Drawing.Size(556, 461);
      this.completePanel.SubCaption = "The installation procedure has been completed.";
      this.completePanel.TabIndex = 8;
      // 
      // installWizardSideBarControl1
      // 
      this.installWizardSideBarControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("installWizardSideBarControl1.BackgroundImage")));
      this.installWizardSideBarControl1.Dock = System.Windows.Forms.DockStyle.Left;
      this.installWizardSideBarControl1.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.installWizardSideBarControl1.HiliteBackground = global::WexInstaller.Properties.Resources.WizardSelection;
      this.installWizardSideBarControl1.Location = new System.Drawing.Point(0, 0);
      this.installWizardSideBarControl1.Name = "installWizardSideBarControl1";
      this.installWizardSideBarControl1.Size = new System.Drawing.Size(220, 562);
      this.installWizardSideBarControl1.TabIndex = 100;
      this.installWizardSideBarControl1.TabStop = false;
      this.installWizardSideBarControl1.TabTop = 134;
      // 
      // InstallWizardControl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.Color.White;
      this.Controls.Add(this.buttonLayoutPanel);
      this.Controls.Add(this.wizardPages);
      this.Controls.Add(this.installWizardSideBarControl1);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "InstallWizardControl";
      this.Size = new System.Drawing.Size(784, 562);
      this.Load += new System.EventHandler(this.InstallWizardControl_Load);
      this.buttonLayoutPanel.ResumeLayout(false);
      this.wizardPages.ResumeLayout(false);
      this.licenseTab.ResumeLayout(false);
      this.updateTab.ResumeLayout(false);
      this.detailedUpdateTab.ResumeLayout(false);
      this.typeTab.ResumeLayout(false);
      this.featuresTab.ResumeLayout(false);
      this.requirementsTab.ResumeLayout(false);
      this.installProgressTab.ResumeLayout(false);
      this.allConfigTab.ResumeLayout(false);
      this.completeTab.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
