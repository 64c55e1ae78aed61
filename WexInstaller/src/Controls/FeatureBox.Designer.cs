namespace WexInstaller.Controls
{
  partial class FeatureBox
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

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.featureList = new System.Windows.Forms.TreeView();
      this.itemToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // featureList
      // 
      this.featureList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.featureList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.featureList.CheckBoxes = true;
      this.featureList.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
      this.featureList.Location = new System.Drawing.Point(3, 54);
      this.featureList.Name = "featureList";
      this.featureList.ShowLines = false;
      this.featureList.ShowPlusMinus = false;
      this.featureList.ShowRootLines = false;
      this.featureList.Size = new System.Drawing.Size(259, 247);
      this.featureList.TabIndex = 0;
      this.featureList.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.featureList_BeforeCheck);
      this.featureList.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.featureList_AfterCheck);
      this.featureList.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.featureList_DrawNode);
      this.featureList.MouseLeave += new System.EventHandler(this.featureList_MouseLeave);
      this.featureList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.featureList_MouseMove);
      // 
      // itemToolTip
      // 
      this.itemToolTip.AutoPopDelay = 10000;
      this.itemToolTip.InitialDelay = 500;
      this.itemToolTip.ReshowDelay = 100;
      this.itemToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
      this.itemToolTip.ToolTipTitle = "MySQL Installer";
      // 
      // FeatureBox
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.featureList);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Name = "FeatureBox";
      this.Size = new System.Drawing.Size(266, 306);
      this.Load += new System.EventHandler(this.FeatureBox_Load);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TreeView featureList;
    private System.Windows.Forms.ToolTip itemToolTip;
  }
}
