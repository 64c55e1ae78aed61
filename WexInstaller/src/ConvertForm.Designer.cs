using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WexInstaller
{
  partial class ConvertForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertForm));
      this.detailsButton = new System.Windows.Forms.Button();
      this.convertProgressBar = new System.Windows.Forms.ProgressBar();
      this.convertLabel = new System.Windows.Forms.Label();
      this.detailsLog = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // detailsButton
      // 
      resources.ApplyResources(this.detailsButton, "detailsButton");
      this.detailsButton.Name = "detailsButton";
      this.detailsButton.UseVisualStyleBackColor = true;
      this.detailsButton.Click += new System.EventHandler(this.detailsButton_Click);
      // 
      // convertProgressBar
      // 
      resources.ApplyResources(this.convertProgressBar, "convertProgressBar");
      this.convertProgressBar.Name = "convertProgressBar";
      this.convertProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      // 
      // convertLabel
      // 
      resources.ApplyResources(this.convertLabel, "convertLabel");
      this.convertLabel.Name = "convertLabel";
      // 
      // detailsLog
      // 
      resources.ApplyResources(this.detailsLog, "detailsLog");
      this.detailsLog.Name = "detailsLog";
      // 
      // ConvertForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ControlBox = false;
      this.Controls.Add(this.detailsLog);
      this.Controls.Add(this.convertLabel);
      this.Controls.Add(this.convertProgressBar);
      this.Controls.Add(this.detailsButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = global::WexInstaller.Properties.Resources.mysql_installer;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ConvertForm";
      this.TopMost = true;
      this.Load += new System.EventHandler(this.ConvertForm_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button detailsButton;
    private System.Windows.Forms.ProgressBar convertProgressBar;
    private System.Windows.Forms.Label convertLabel;
    private System.Windows.Forms.TextBox detailsLog;
  }
}
