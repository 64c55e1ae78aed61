namespace WexInstaller
{
  partial class RemoveControl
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

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoveControl));
            this.Back = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.Help = new System.Windows.Forms.Button();
            this.Next = new System.Windows.Forms.Button();
            this.wizardPages = new WexInstaller.HiddenTabsControl();
            this.removeProgressTab = new System.Windows.Forms.TabPage();
            this.removeProgressPanel = new WexInstaller.RemoveProgress();
            this.removeFinalTab = new System.Windows.Forms.TabPage();
            this.removeFinalPanel = new WexInstaller.RemoveComplete();
            this.sideBarControl1 = new WexInstaller.SideBarControl();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.wizardPages.SuspendLayout();
            this.removeProgressTab.SuspendLayout();
            this.removeFinalTab.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Back
            // 
            this.Back.AccessibleDescription = "Back to main screen";
            this.Back.AccessibleName = "Back";
            this.Back.BackColor = System.Drawing.SystemColors.Control;
            this.Back.Enabled = false;
            this.Back.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Back.Location = new System.Drawing.Point(189, 3);
            this.Back.Name = "Back";
            this.Back.Size = new System.Drawing.Size(86, 26);
            this.Back.TabIndex = 3;
            this.Back.Text = global::WexInstaller.Properties.Resources.BackButtonDefaultText;
            this.Back.UseVisualStyleBackColor = false;
            this.Back.Click += new System.EventHandler(this.Back_Click);
            // 
            // Cancel
            // 
            this.Cancel.AccessibleDescription = "Cancel quit the installer.";
            this.Cancel.AccessibleName = "Cancel";
            this.Cancel.BackColor = System.Drawing.SystemColors.Control;
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Cancel.Location = new System.Drawing.Point(373, 3);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(86, 26);
            this.Cancel.TabIndex = 1;
            this.Cancel.Text = global::WexInstaller.Properties.Resources.CancelButtonDefaultText;
            this.Cancel.UseVisualStyleBackColor = false;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // Help
            // 
            this.Help.AccessibleDescription = "Help for the current wizard.";
            this.Help.AccessibleName = "Help";
            this.Help.BackColor = System.Drawing.SystemColors.Control;
            this.Help.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Help.Location = new System.Drawing.Point(465, 3);
            this.Help.Name = "Help";
            this.Help.Size = new System.Drawing.Size(86, 26);
            this.Help.TabIndex = 2;
            this.Help.Text = "&Help";
            this.Help.UseVisualStyleBackColor = false;
            this.Help.Visible = false;
            this.Help.Click += new System.EventHandler(this.Help_Click);
            // 
            // Next
            // 
            this.Next.AccessibleDescription = "Advance to the next page.";
            this.Next.AccessibleName = "Next";
            this.Next.BackColor = System.Drawing.SystemColors.Control;
            this.Next.Enabled = false;
            this.Next.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Next.Location = new System.Drawing.Point(281, 3);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(86, 26);
            this.Next.TabIndex = 0;
            this.Next.Text = global::WexInstaller.Properties.Resources.NextButtonDefaultText;
            this.Next.UseVisualStyleBackColor = false;
            this.Next.Click += new System.EventHandler(this.Next_Click);
            // 
            // wizardPages
            // 
            this.wizardPages.AccessibleDescription = "Wizard to guide you through the removal process for MySQL products.";
            this.wizardPages.AccessibleName = "RemovalWizard";
            this.wizardPages.Controls.Add(this.removeProgressTab);
            this.wizardPages.Controls.Add(this.removeFinalTab);
            this.wizardPages.Location = new System.Drawing.Point(220, 0);
            this.wizardPages.Multiline = true;
            this.wizardPages.Name = "wizardPages";
            this.wizardPages.SelectedIndex = 1;
            this.wizardPages.Size = new System.Drawing.Size(564, 505);
            this.wizardPages.TabIndex = 30;
            this.wizardPages.TabStop = false;
            this.wizardPages.SelectedIndexChanged += new System.EventHandler(this.wizardPages_SelectedIndexChanged);
            this.wizardPages.Deselected += new System.Windows.Forms.TabControlEventHandler(this.wizardPages_Deselected);
            // 
            // removeProgressTab
            // 
            this.removeProgressTab.BackColor = System.Drawing.Color.White;
            this.removeProgressTab.Controls.Add(this.removeProgressPanel);
            this.removeProgressTab.Location = new System.Drawing.Point(4, 22);
            this.removeProgressTab.Name = "removeProgressTab";
            this.removeProgressTab.Padding = new System.Windows.Forms.Padding(3);
            this.removeProgressTab.Size = new System.Drawing.Size(556, 479);
            this.removeProgressTab.TabIndex = 7;
            this.removeProgressTab.Text = "Remove Progress";
            // 
            // removeProgressPanel
            // 
            this.removeProgressPanel.BackColor = System.Drawing.SystemColors.Window;
            this.removeProgressPanel.Caption = "Remove Products";
            this.removeProgressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.removeProgressPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.removeProgressPanel.Location = new System.Drawing.Point(3, 3);
            this.removeProgressPanel.Name = "removeProgressPanel";
            this.removeProgressPanel.Size = new System.Drawing.Size(550, 473);
            this.removeProgressPanel.SubCaption = "The following products will be removed";
            this.removeProgressPanel.TabIndex = 4;
            // 
            // removeFinalTab
            // 
            this.removeFinalTab.BackColor = System.Drawing.Color.White;
            this.removeFinalTab.Controls.Add(this.removeFinalPanel);
            this.removeFinalTab.Location = new System.Drawing.Point(4, 22);
            this.removeFinalTab.Name = "removeFinalTab";
            this.removeFinalTab.Padding = new System.Windows.Forms.Padding(3);
            this.removeFinalTab.Size = new System.Drawing.Size(556, 479);
            this.removeFinalTab.TabIndex = 8;
            this.removeFinalTab.Text = "Remove Final";
            // 
            // removeFinalPanel
            // 
            this.removeFinalPanel.BackColor = System.Drawing.SystemColors.Window;
            this.removeFinalPanel.Caption = "Clean existing data?";
            this.removeFinalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.removeFinalPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.removeFinalPanel.Location = new System.Drawing.Point(3, 3);
            this.removeFinalPanel.Name = "removeFinalPanel";
            this.removeFinalPanel.Size = new System.Drawing.Size(550, 473);
            this.removeFinalPanel.SubCaption = "Please set the type of action text we need for  this page.";
            this.removeFinalPanel.TabIndex = 8;
            // 
            // sideBarControl1
            // 
            this.sideBarControl1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sideBarControl1.BackgroundImage")));
            this.sideBarControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.sideBarControl1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.sideBarControl1.Location = new System.Drawing.Point(0, 0);
            this.sideBarControl1.Name = "sideBarControl1";
            this.sideBarControl1.Size = new System.Drawing.Size(220, 562);
            this.sideBarControl1.TabIndex = 9;
            this.sideBarControl1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.Help);
            this.flowLayoutPanel1.Controls.Add(this.Cancel);
            this.flowLayoutPanel1.Controls.Add(this.Next);
            this.flowLayoutPanel1.Controls.Add(this.Back);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(220, 522);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(557, 37);
            this.flowLayoutPanel1.TabIndex = 31;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // RemoveControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.wizardPages);
            this.Controls.Add(this.sideBarControl1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RemoveControl";
            this.Size = new System.Drawing.Size(784, 562);
            this.Load += new System.EventHandler(this.RemoveControl_Load);
            this.wizardPages.ResumeLayout(false);
            this.removeProgressTab.ResumeLayout(false);
            this.removeFinalTab.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.Button Back;
    private System.Windows.Forms.Button Cancel;
    private System.Windows.Forms.Button Help;
    private System.Windows.Forms.Button Next;
    private HiddenTabsControl wizardPages;
    private System.Windows.Forms.TabPage removeProgressTab;
    private System.Windows.Forms.TabPage removeFinalTab;
    private SideBarControl sideBarControl1;
    private RemoveProgress removeProgressPanel;
    private RemoveComplete removeFinalPanel;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
  }
}
