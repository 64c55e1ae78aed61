namespace WexInstaller
{
  partial class InstallationComplete
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.copyClipboard = new System.Windows.Forms.Button();
      this.copyEmail = new System.Windows.Forms.Button();
      this.startWorkbench = new System.Windows.Forms.CheckBox();
      this.migrateWithWorkbench = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Size = new System.Drawing.Size(298, 14);
      this.subCaptionLabel.Text = "The installation procedure has been completed.";
      // 
      // copyClipboard
      // 
      this.copyClipboard.AutoSize = true;
      this.copyClipboard.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.copyClipboard.Location = new System.Drawing.Point(26, 120);
      this.copyClipboard.Name = "copyClipboard";
      this.copyClipboard.Size = new System.Drawing.Size(140, 26);
      this.copyClipboard.TabIndex = 1;
      this.copyClipboard.Text = "C&opy Log to Clipboard";
      this.copyClipboard.UseVisualStyleBackColor = true;
      this.copyClipboard.Click += new System.EventHandler(this.copyClipboard_Click);
      // 
      // copyEmail
      // 
      this.copyEmail.AutoSize = true;
      this.copyEmail.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.copyEmail.Location = new System.Drawing.Point(173, 120);
      this.copyEmail.Name = "copyEmail";
      this.copyEmail.Size = new System.Drawing.Size(140, 26);
      this.copyEmail.TabIndex = 2;
      this.copyEmail.Text = "S&end Log to Support";
      this.copyEmail.UseVisualStyleBackColor = true;
      this.copyEmail.Visible = false;
      this.copyEmail.Click += new System.EventHandler(this.copyEmail_Click);
      // 
      // startWorkbench
      // 
      this.startWorkbench.AutoSize = true;
      this.startWorkbench.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.startWorkbench.Location = new System.Drawing.Point(26, 171);
      this.startWorkbench.Name = "startWorkbench";
      this.startWorkbench.Size = new System.Drawing.Size(201, 17);
      this.startWorkbench.TabIndex = 3;
      this.startWorkbench.Text = "&Start MySQL Workbench after Setup";
      this.startWorkbench.UseVisualStyleBackColor = true;
      this.startWorkbench.Visible = false;
      this.startWorkbench.CheckedChanged += new System.EventHandler(this.startWorkbench_CheckedChanged);
      // 
      // migrateWithWorkbench
      // 
      this.migrateWithWorkbench.AutoSize = true;
      this.migrateWithWorkbench.Enabled = false;
      this.migrateWithWorkbench.Location = new System.Drawing.Point(26, 195);
      this.migrateWithWorkbench.Name = "migrateWithWorkbench";
      this.migrateWithWorkbench.Size = new System.Drawing.Size(253, 17);
      this.migrateWithWorkbench.TabIndex = 4;
      this.migrateWithWorkbench.Text = "&Migrate data to new server format with Workbench";
      this.migrateWithWorkbench.UseVisualStyleBackColor = true;
      this.migrateWithWorkbench.Visible = false;
      // 
      // InstallationComplete
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.migrateWithWorkbench);
      this.Controls.Add(this.startWorkbench);
      this.Controls.Add(this.copyClipboard);
      this.Controls.Add(this.copyEmail);
      this.DoubleBuffered = true;
      this.Name = "InstallationComplete";
      this.SubCaption = "The installation procedure has been completed.";
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.copyEmail, 0);
      this.Controls.SetChildIndex(this.copyClipboard, 0);
      this.Controls.SetChildIndex(this.startWorkbench, 0);
      this.Controls.SetChildIndex(this.migrateWithWorkbench, 0);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Button copyClipboard;
    private System.Windows.Forms.Button copyEmail;
    private System.Windows.Forms.CheckBox startWorkbench;
    private System.Windows.Forms.CheckBox migrateWithWorkbench;
  }
}
