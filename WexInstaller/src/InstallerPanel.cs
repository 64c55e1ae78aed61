using System;
using System.Windows.Forms;

namespace WexInstaller
{
  /// <summary>
  /// The base of every wizard page. A page sits on a TabPage of the hosting wizard's tab control,
  /// shows a caption and a sub caption at its top, and tells the host through StatusChanged which
  /// of the wizard's Back, Next and Cancel buttons may be used.
  /// </summary>
  public class InstallerPanel : UserControl
  {
    #region Data Members
    protected Label captionLabel;
    protected Label subCaptionLabel;

    // Every button starts usable: pages only ever turn them off (for example the last page's
    // Back and Cancel), and the final page relies on Next being on.
    protected bool nextOk = true;
    protected bool backOk = true;
    protected bool cancelOk = true;

    /// <summary>
    /// Raised by SignalChange with the page as sender; hosts then read NextOk, BackOk and CancelOk.
    /// </summary>
    public static event EventHandler StatusChanged;
    #endregion

    #region Constructors

    public InstallerPanel()
    {
      InitializeComponent();
    }

    #endregion

    #region Properties

    public string Caption
    {
      get { return this.captionLabel.Text; }
      set { this.captionLabel.Text = value; }
    }

    public string SubCaption
    {
      get { return this.subCaptionLabel.Text; }
      set { this.subCaptionLabel.Text = value; }
    }

    public bool WorkDone { get; set; }

    /// <summary>
    /// The wizard control hosting this page (InstallWizardControl or RemoveControl), found above
    /// the TabPage and the tab control; null while the page is not hosted.
    /// </summary>
    protected Control ParentControl
    {
      get
      {
        Control parent = this.Parent;
        while (parent is TabPage || parent is TabControl)
          parent = parent.Parent;
        return parent;
      }
    }

    /// <summary>
    /// The hosting wizard's button named "Next"; null while the page is not hosted.
    /// </summary>
    protected Button NextButton
    {
      get
      {
        Control host = ParentControl;
        if (host == null)
          return null;
        foreach (Control c in host.Controls.Find("Next", true))
        {
          if (c is Button)
            return c as Button;
        }
        return null;
      }
    }

    #endregion

    #region Panel Methods

    /// <summary>
    /// Called when the page is shown. The base reports the page's button states to the host, so
    /// overrides set their flags first and then call it.
    /// </summary>
    public virtual void Activate()
    {
      SignalChange();
    }

    public virtual void Deactivate()
    {
    }

    /// <summary>
    /// Returns true when the wizard may move to the next page.
    /// </summary>
    public virtual bool Next()
    {
      return true;
    }

    /// <summary>
    /// Returns true when the wizard may move to the previous page.
    /// </summary>
    public virtual bool Back()
    {
      return true;
    }

    /// <summary>
    /// Returns true when the wizard may be left; pages stop their work here.
    /// </summary>
    public virtual bool Cancel()
    {
      return true;
    }

    public bool NextOk()
    {
      return nextOk;
    }

    public bool BackOk()
    {
      return backOk;
    }

    public bool CancelOk()
    {
      return cancelOk;
    }

    protected void SignalChange()
    {
      EventHandler handler = StatusChanged;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// The sub caption wraps at 522 pixels. Its size is set from the wrapped preferred size,
    /// because a self-sizing label under Mono keeps to one line.
    /// </summary>
    private void subCaptionLabel_TextChanged(object sender, EventArgs e)
    {
      this.subCaptionLabel.Size = this.subCaptionLabel.GetPreferredSize(new System.Drawing.Size(522, 0));
    }

    #endregion

    #region Designer

    private void InitializeComponent()
    {
      this.captionLabel = new System.Windows.Forms.Label();
      this.subCaptionLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // captionLabel
      // 
      this.captionLabel.AutoSize = true;
      this.captionLabel.BackColor = System.Drawing.Color.Transparent;
      this.captionLabel.Font = new System.Drawing.Font("Tahoma", 12.75F, System.Drawing.FontStyle.Bold);
      this.captionLabel.Location = new System.Drawing.Point(22, 20);
      this.captionLabel.Name = "captionLabel";
      this.captionLabel.Size = new System.Drawing.Size(71, 21);
      this.captionLabel.TabIndex = 0;
      this.captionLabel.Text = "Caption";
      // 
      // subCaptionLabel
      // 
      this.subCaptionLabel.BackColor = System.Drawing.Color.Transparent;
      this.subCaptionLabel.Location = new System.Drawing.Point(24, 52);
      this.subCaptionLabel.Name = "subCaptionLabel";
      this.subCaptionLabel.Size = new System.Drawing.Size(67, 14);
      this.subCaptionLabel.TabIndex = 1;
      this.subCaptionLabel.Text = "Sub caption";
      this.subCaptionLabel.FontChanged += new System.EventHandler(this.subCaptionLabel_TextChanged);
      this.subCaptionLabel.TextChanged += new System.EventHandler(this.subCaptionLabel_TextChanged);
      // 
      // InstallerPanel
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.subCaptionLabel);
      this.Controls.Add(this.captionLabel);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Name = "InstallerPanel";
      this.Size = new System.Drawing.Size(556, 461);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
