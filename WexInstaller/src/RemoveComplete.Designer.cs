namespace WexInstaller
{
  partial class RemoveComplete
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
      this.removeData = new System.Windows.Forms.CheckBox();
      this.uninstallApp = new System.Windows.Forms.CheckBox();
      this.RebootSystem = new System.Windows.Forms.CheckBox();
      this.RebootManually = new System.Windows.Forms.Label();
      this.removeMemAgentFiles = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.Visible = false;
      // 
      // captionLabel
      // 
      this.captionLabel.Size = new System.Drawing.Size(159, 21);
      this.captionLabel.Text = "Clean existing data?";
      // 
      // removeData
      // 
      this.removeData.AutoSize = true;
      this.removeData.Enabled = false;
      this.removeData.Location = new System.Drawing.Point(45, 117);
      this.removeData.Name = "removeData";
      this.removeData.Size = new System.Drawing.Size(147, 17);
      this.removeData.TabIndex = 1;
      this.removeData.Text = "Remove server datafiles.";
      this.removeData.UseVisualStyleBackColor = true;
      this.removeData.Visible = false;
      this.removeData.CheckedChanged += new System.EventHandler(this.removeData_CheckedChanged);
      // 
      // uninstallApp
      // 
      this.uninstallApp.AutoSize = true;
      this.uninstallApp.Enabled = false;
      this.uninstallApp.Location = new System.Drawing.Point(45, 139);
      this.uninstallApp.Name = "uninstallApp";
      this.uninstallApp.Size = new System.Drawing.Size(167, 17);
      this.uninstallApp.TabIndex = 2;
      this.uninstallApp.Text = "Uninstall the MySQL Installer.";
      this.uninstallApp.UseVisualStyleBackColor = true;
      this.uninstallApp.Visible = false;
      this.uninstallApp.CheckedChanged += new System.EventHandler(this.removeData_CheckedChanged);
      // 
      // RebootSystem
      // 
      this.RebootSystem.AutoSize = true;
      this.RebootSystem.Enabled = false;
      this.RebootSystem.Location = new System.Drawing.Point(45, 183);
      this.RebootSystem.Name = "RebootSystem";
      this.RebootSystem.Size = new System.Drawing.Size(144, 17);
      this.RebootSystem.TabIndex = 4;
      this.RebootSystem.Text = "Reboot the system now.";
      this.RebootSystem.UseVisualStyleBackColor = true;
      this.RebootSystem.Visible = false;
      this.RebootSystem.CheckedChanged += new System.EventHandler(this.RebootSystem_CheckedChanged);
      // 
      // RebootManually
      // 
      this.RebootManually.AutoSize = true;
      this.RebootManually.ForeColor = System.Drawing.Color.Red;
      this.RebootManually.Location = new System.Drawing.Point(45, 205);
      this.RebootManually.Name = "RebootManually";
      this.RebootManually.Size = new System.Drawing.Size(430, 13);
      this.RebootManually.TabIndex = 5;
      this.RebootManually.Text = "You will need to Reboot your system manually in order to complete the removal pro" +
    "cess.";
      this.RebootManually.Visible = false;
      // 
      // removeMemAgentFiles
      // 
      this.removeMemAgentFiles.AutoSize = true;
      this.removeMemAgentFiles.Location = new System.Drawing.Point(45, 161);
      this.removeMemAgentFiles.Name = "removeMemAgentFiles";
      this.removeMemAgentFiles.Size = new System.Drawing.Size(248, 17);
      this.removeMemAgentFiles.TabIndex = 6;
      this.removeMemAgentFiles.Text = "Remove MySQL Enterprise Monitor Agent Files";
      this.removeMemAgentFiles.UseVisualStyleBackColor = true;
      this.removeMemAgentFiles.Visible = false;
      // 
      // RemoveComplete
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Caption = "Clean existing data?";
      this.Controls.Add(this.removeMemAgentFiles);
      this.Controls.Add(this.RebootManually);
      this.Controls.Add(this.RebootSystem);
      this.Controls.Add(this.uninstallApp);
      this.Controls.Add(this.removeData);
      this.DoubleBuffered = true;
      this.Name = "RemoveComplete";
      this.Controls.SetChildIndex(this.captionLabel, 0);
      this.Controls.SetChildIndex(this.subCaptionLabel, 0);
      this.Controls.SetChildIndex(this.removeData, 0);
      this.Controls.SetChildIndex(this.uninstallApp, 0);
      this.Controls.SetChildIndex(this.RebootSystem, 0);
      this.Controls.SetChildIndex(this.RebootManually, 0);
      this.Controls.SetChildIndex(this.removeMemAgentFiles, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.CheckBox removeData;
    private System.Windows.Forms.CheckBox uninstallApp;
    private System.Windows.Forms.CheckBox RebootSystem;
    private System.Windows.Forms.Label RebootManually;
    private System.Windows.Forms.CheckBox removeMemAgentFiles;
  }
}
