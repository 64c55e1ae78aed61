using System.Windows.Forms;

namespace WexInstaller
{
  /// <summary>
  /// The borderless "please wait" window shown while the installer starts, until the main form or
  /// the conversion dialog has loaded. The one instance is kept in Program.waitForm.
  /// </summary>
  public class WaitForm : Form
  {
    private Label messageLabel;

    public WaitForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Shows the window without a modal loop, so it also works before Application.Run; DoEvents
    /// paints it at once.
    /// </summary>
    public static void ShowIt()
    {
      if (Program.waitForm == null)
        Program.waitForm = new WaitForm();
      Program.waitForm.Show();
      Application.DoEvents();
    }

    public static void HideIt()
    {
      if (Program.waitForm == null)
        return;
      // Closing a modeless form also disposes it.
      Program.waitForm.Close();
      Program.waitForm = null;
    }

    #region Designer

    private void InitializeComponent()
    {
      this.messageLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // messageLabel
      // 
      this.messageLabel.BackColor = System.Drawing.Color.White;
      this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.messageLabel.Location = new System.Drawing.Point(1, 1);
      this.messageLabel.Name = "messageLabel";
      this.messageLabel.Size = new System.Drawing.Size(298, 78);
      this.messageLabel.TabIndex = 0;
      this.messageLabel.Text = "Please wait while the installer starts...";
      this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // WaitForm
      // 
      this.BackColor = System.Drawing.SystemColors.ControlDark;
      this.ClientSize = new System.Drawing.Size(300, 80);
      this.ControlBox = false;
      this.Controls.Add(this.messageLabel);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "WaitForm";
      this.Padding = new System.Windows.Forms.Padding(1);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Please wait";
      this.UseWaitCursor = true;
      this.ResumeLayout(false);
    }

    #endregion
  }
}
